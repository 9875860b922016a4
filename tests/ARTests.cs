/*
 * Scene tests for the AR mode, started as "2". Each test feeds Run a script of command strings
 * (frame steps, waits, one- or two-point touches, keys, mouse events and messages to
 * ArInteractions), then asserts on components got through Find, on singletons and on the collected
 * log lines. Most tests first call Place and then read the character back through Target, which is
 * the target field of the EvenTouch_AR component on _characterController. (0, -1, 3) recurs as the
 * character's spot after a placement or reset.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ARTests : SceneTest
{
    /// <summary>
    /// A one-finger touch that moves a single pixel and then lifts, used as the smallest edit
    /// before the edit button is checked.
    /// </summary>
    static readonly string[] Nudge = { "touch 375 500", "touch 376 500", "release" };
    Transform Target { get { return Find<EvenTouch_AR>("_characterController").target; } }
    /// <summary>
    /// The first edit button counts as shown only above 0.99 alpha, so a button midway through a
    /// fade reads as hidden.
    /// </summary>
    static bool Btn() { return UICtrlCharacterManagerAR.GetInstance.btns[0].alpha > 0.99f; }

    void Place(params string[] args)
    {
        // Extra arguments go to Start after the scene name; the character message follows 3 frames
        // in and gets 20 frames to load.
        Start("2", args);
        Run("frames 3", "send ArInteractions OnClick_NewARCharacter " + CharacterJson("c1"), "frames 20");
    }

    static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True((expected - actual).magnitude < 0.01f, "expected " + expected + " got " + actual);
    }

    [Fact]
    public void PlaceLoadsTheCharacterAndASecondReplacesIt()
    {
        Start("2");
        // Swapping asset_u3d for missing in the JSON makes the load fail, which must log an error
        // and leave Target null; the valid send after it shows a failed load does not block the
        // next one.
        Run("frames 3", "send ArInteractions OnClick_NewARCharacter " + CharacterJson("c1").Replace("asset_u3d", "missing"), "frames 10");
        Assert.Contains(lines, l => l.StartsWith("[error] load character failed"));
        Assert.Null(Target);
        Run("send ArInteractions OnClick_NewARCharacter " + CharacterJson("c1"), "frames 20");
        Transform first = Target;
        Assert.StartsWith("s1_c1_", first.name);
        // A fresh placement sits at (0, -1, 3) with scale 1.5, and its shadowController becomes
        // LightAndShadowController's current one.
        Near(new Vector3(0, -1, 3), first.position);
        Assert.Equal(1.5f, first.localScale.x, 3);
        Assert.NotNull(first.GetComponent<AR.AppearanceScale>());
        Assert.Same(first.GetComponent<CCharacter>().shadowController, LightAndShadowController.GetInstance.currentShadowController);
        Run("send ArInteractions ShowArChara " + CharacterJson("c2"), "frames 20");
        Assert.StartsWith("s1_c2_", Target.name);
        // Unity's == on objects is true for a destroyed object whose reference is still held, so
        // this checks that the first character was destroyed; Assert.Null would fail here.
        Assert.True(first == null);
    }

    [Fact]
    public void TouchesDragTwistAndPinchWithASound()
    {
        Place();
        AudioSource sound = Find<ARAudioController>("ARAudioController").GetComponent<AudioSource>();
        // No release between moves, so the sound must already play during the drag, and a drag
        // toward larger screen x must move the character toward larger x.
        Run("touch 375 400", "touch 400 420", "touch 450 450");
        Assert.True(sound.isPlaying);
        Assert.True(Target.position.x > 0.1f);
        // In the two-point twist the first point's y falls by 20 per step while the second's rises
        // by 20.
        Run("release", "frames 20", "touch 300 400 450 400", "touch 300 380 450 420", "touch 300 360 450 440", "release");
        // With precision 0 the yaw is rounded to whole degrees, so it must have left 180 by at
        // least half a degree.
        Assert.NotEqual(180f, Target.eulerAngles.y, 0);
        // Pinch: the points go from 150 to 170 to 190 pixels apart, and the scale must grow past
        // 1.6 from the 1.5 of placement.
        Run("frames 20", "touch 300 400 450 400", "touch 290 400 460 400", "touch 280 400 470 400", "release");
        float pinched = Target.localScale.x;
        Assert.True(pinched > 1.6f);
        Run("key I");
        Assert.True(Target.localScale.x > pinched);
        Run("key O", "key O");
        Assert.True(Target.localScale.x < pinched);
    }

    [Fact]
    public void OffScreenShowsTheArrowOnTheEdgeAndResetBringsItBack()
    {
        Place();
        // Three full-width swipes along y 700, each from x 10 to 740, push the character far
        // enough to bring up the arrow.
        for (int i = 0; i < 3; i++)
        {
            Run("touch 10 700", "touch 370 700", "touch 740 700", "release");
        }
        UISprite arrow = Find<UISprite>("Arrow");
        Assert.True(arrow.enabled);
        // on the inset right edge (0.99 of the width), where the line to the screen centre crosses it
        Assert.Equal(0.99f * 750, UICamera.mainCamera.WorldToScreenPoint(arrow.transform.position).x, 1);
        // After 2 seconds the reset button must be shown; clicking it must restore the placement
        // spot and hide both the arrow and the button.
        Run("wait 2");
        Assert.True(Find<UISprite>("ResetBtn").enabled);
        Run("click ResetBtn");
        Near(new Vector3(0, -1, 3), Target.position);
        Assert.False(arrow.enabled);
        Assert.False(Find<UISprite>("ResetBtn").enabled);
    }

    [Fact]
    public void CamerasSwitchAndTheFrontButtonTurnsTheCharacter()
    {
        Place();
        WebCam cam = Find<WebCam>("WebCam");
        Renderer shadow = Find<Renderer>("shadowPlane_simple");
        // liveArCameraToChange 1 toggles the camera: this send switches to the front camera and
        // off the gyroscope, the one near the end switches back.
        Run("send ArInteractions liveArCameraToChange 1", "frames 3");
        Assert.Equal("Front Camera", cam.deviceName);
        Assert.False(Find<NewGyroscope>("Main Camera").enabled);
        Near(new Vector3(0, -1, 3), Target.position);
        Run("frames 2");
        Assert.False(shadow.enabled);
        // front camera: the bounds' middle on the view's centre, at the set distance
        Near(new Vector3(0, 0, 3), CharacterBounds.GetCenter(Target.GetComponent<CCharacter>().characterBounds));
        // On the front camera a Nudge leaves the edit button shown, unlike the back camera in
        // EditButtonFadesFiveSecondsAfterTheLastEdit.
        Run(Nudge);
        Run("frames 10");
        Assert.True(Btn());
        // The button's world position becomes screen pixels through the UI camera, and a 40-pixel
        // drag starting on it must turn the yaw below 178 degrees.
        Vector3 b = UICamera.mainCamera.WorldToScreenPoint(UICtrlCharacterManagerAR.GetInstance.btns[0].transform.position);
        Run("touch " + b.x + " " + b.y, "touch " + (b.x + 20) + " " + b.y, "touch " + (b.x + 40) + " " + b.y, "release");
        Assert.True(Target.eulerAngles.y < 178f);
        Run("send ArInteractions liveArCameraToChange 1", "frames 5");
        Assert.Equal("Back Camera", cam.deviceName);
        Assert.True(Find<NewGyroscope>("Main Camera").enabled && shadow.enabled);
        Near(new Vector3(0, -1, 3), Target.position);
    }

    [Fact]
    public void PlacementFollowsTheGyroCameraOnTheBackCamera()
    {
        Place();
        // The attitude is composed so that Main Camera ends at Euler (30, 90, 0), as asserted
        // next: facing +x and pitched 30 degrees down.
        Host.gyroAttitude = Quaternion.Inverse(Quaternion.Euler(90f, 180f, 0f)) * Quaternion.Euler(30f, 90f, 0f) * Quaternion.Inverse(new Quaternion(0, 0, 1, 0));
        Run("frames 1", "send ArInteractions ResetCharacterPos");
        Near(new Vector3(30f, 90f, 0f), Camera.main.transform.eulerAngles);
        // level ahead of the camera at the set distance, one unit below, facing it
        Near(new Vector3(3, -1, 0), Target.position);
        // With the camera's level forward (1, 0, 0), 3 units ahead and 1 below gives (3, -1, 0);
        // yaw 270 points the character's forward along -x.
        Assert.Equal(270f, Target.eulerAngles.y, 1);
    }

    [Fact]
    public void EditButtonFadesFiveSecondsAfterTheLastEdit()
    {
        Place();
        Run(Nudge);
        Run("frames 10");
        // On the back camera a Nudge leaves the edit button hidden.
        Assert.False(Btn());
        Run("send ArInteractions liveArCameraToChange 1", "frames 5");
        Run(Nudge);
        Run("wait 4");
        Assert.True(Btn());
        // The second Nudge restarts the count: 4.5 seconds after it (8.5 after the first) the
        // button is still shown, and only at 5.5 seconds is it faded and its GameObject inactive.
        Run(Nudge);
        Run("wait 4.5");
        Assert.True(Btn());
        Run("wait 1");
        Assert.False(Btn());
        Assert.False(UICtrlCharacterManagerAR.GetInstance.btns[0].gameObject.activeSelf);
    }

    [Fact]
    public void CaptureOnAndroidWritesThePhotoAndTellsTheAlbum()
    {
        Place();
        Run("send ArInteractions liveArCapture 1");
        // Steps single frames, at most 60, until the log shows CaptureShow: False, so the alpha
        // checks below fall on that frame.
        for (int i = 0; i < 60 && !Saw("CaptureShow: False"); i++)
        {
            Run("frames 1");
        }
        // PanelUI is hidden on that frame and back at full alpha two frames later, while the
        // splash is still above 0.4 alpha.
        Assert.Equal(0f, Find<UIPanel>("PanelUI").alpha);
        Run("frames 2");
        Assert.Equal(1f, Find<UIPanel>("PanelUI").alpha);
        Assert.True(Find<UISprite>("SplashObj").alpha > 0.4f);
        Run("wait 1", "send ArInteractions OnClick_Capture", "wait 2");
        Assert.Equal(0f, Find<UISprite>("SplashObj").alpha);
        Assert.Contains("[android] TipForPhotoSaveSuccess()", lines);
        // The 22-character prefix "[android] updateAlbum(" is skipped and Length - 23 also drops
        // the closing parenthesis, leaving the bare path.
        string[] photos = lines.Where(l => l.StartsWith("[android] updateAlbum(")).Select(l => l.Substring(22, l.Length - 23)).ToArray();
        // Two album updates are expected, one for each capture sent above (liveArCapture and
        // OnClick_Capture).
        Assert.Equal(2, photos.Length);
        Assert.All(photos, p => Assert.True(p.Contains("/CharacterCamera/") && p.EndsWith(".jpg") && File.Exists(p)));
    }

    [Fact]
    public void LightStartsAtTheDefaultsAndFollowsTheCharacter()
    {
        Start("2");
        Run("frames 3");
        Light light = Find<Light>("LightAndShadowController");
        Assert.Equal(0.15f, light.intensity, 3);
        Run("send ArInteractions OnClick_NewARCharacter " + CharacterJson("c1"), "frames 20");
        var shadow = Target.GetComponent<CCharacter>().shadowController.GetShadowProjector.GetComponent<DynamicShadowProjector.ShadowTextureRenderer>();
        Assert.Equal(0.6f, shadow.shadowColor.a, 3);
        // No frame step follows these three messages, so their effect on the light and the shadow
        // must show at once.
        Run("send ArInteractions OnSliderChangeLightIntensity 0.8", "send ArInteractions ChangeShadowIntensity 0.9", "send ArInteractions ShadowPickerValueChanged 0.5|0");
        Assert.Equal(0.24f, light.intensity, 3);
        Assert.Equal(0.9f, shadow.shadowColor.a, 3);
        Assert.Equal(270f, light.transform.eulerAngles.y, 1);
        Run("send ArInteractions SetLightData {\"mainLightMax\":\"1\"}");
        Assert.Equal(0.5f, light.intensity, 3);
        // After a drag and a reset, the light's SunCenter must sit on the character's position.
        Run("touch 375 400", "touch 450 400", "release", "send ArInteractions ResetCharacterPos");
        Near(Target.position, LightAndShadowController.GetInstance.SunCenter.position);
    }

    [Fact]
    public void EditorDebugButtonsWork()
    {
        // The click y values fit row middles counted up from the bottom of a 1334-pixel-high
        // screen, e.g. 1334 - 50 = 1284 for load and 1334 - 125 = 1209 for rotate-front.
        Start("2", "--platform", "OSXEditor");
        // GUILayout rows from the top: load 100, rotate-front 50, rotate-back 50, center 100, capture 100
        Run("frames 3", "mouse down 100 1284", "mouse up 100 1284", "frames 20");
        Assert.StartsWith("test_test_", Target.name);
        Run("mouse down 100 1209", "mouse up 100 1209", "frames 5");
        Assert.Equal("Front Camera", Find<WebCam>("WebCam").deviceName);
        Run("mouse down 100 1159", "mouse up 100 1159", "frames 5");
        Assert.Equal("Back Camera", Find<WebCam>("WebCam").deviceName);
        // A mouse drag from x 375 to 600 must move the character right, as a touch drag does.
        Run("mouse down 375 700", "mouse drag 600 700", "mouse up 600 700");
        Assert.True(Target.position.x > 0.1f);
        Run("mouse down 100 1084", "mouse up 100 1084");
        Near(new Vector3(0, -1, 3), Target.position);
        // The capture row must have written ARPhoto.png under Application.dataPath within the
        // 2-second wait.
        Run("mouse down 100 984", "mouse up 100 984", "wait 2");
        Assert.True(File.Exists(Application.dataPath + "/ARPhoto.png"));
    }
}
