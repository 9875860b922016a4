// The small components, each on its object of the "Components" level (or of the scene that holds it).
using System.Linq;
using UnityEngine;
using Xunit;

public class ComponentTests : SceneTest
{
    /// <summary>
    /// Starts the Components level with any launch arguments and runs three frames before the test
    /// looks anything up.
    /// </summary>
    void Components(params string[] args)
    {
        Start("Components", args);
        Run("frames 3");
    }

    /// <summary>
    /// Inclusive range check; the default tolerance is 0.01.
    /// </summary>
    static void Near(float expected, float actual, float tolerance = 0.01f)
    {
        Assert.InRange(actual, expected - tolerance, expected + tolerance);
    }

    [Fact]
    public void SquarePickerGivesTheDraggedValueClampedToItsArea()
    {
        Components();
        UIColorPicker picker = Find<UIColorPicker>("UIColorPicker");
        // A touch at 175,967 lands on the picker's centre, (0.5, 0.5); one at 400,1200 lies past
        // its corner and is clamped to (1, 0).
        Run("touch 175 967", "frames 10");
        Assert.Contains("[log] UIColorPicker value (0.5, 0.5)", lines);
        Run("touch 400 1200", "frames 10", "release");
        Near(1f, picker.pickedValue.x);
        Near(0f, picker.pickedValue.y);
        Run("send UIColorPicker SetValue 0.25|-1");
        Assert.Equal(new Vector2(0.25f, 0f), picker.pickedValue);
        Assert.Equal(new Vector3(50, 0, 0), picker.picker.localPosition);
        // Frames without a physics step (a frame rate above the physics rate) still start and end a drag.
        Time.fixedDeltaTime = 1000f;
        // The value is (0.25, 0) before this; ending at (0.5, 0.5) shows the first touch started a
        // drag with no physics step and the release ended it, or the touch at 400,1200 would have
        // clamped it to (1, 0).
        Run("touch 175 967", "frames 10", "release", "touch 400 1200", "frames 10", "release");
        Near(0.5f, picker.pickedValue.x);
        Near(0.5f, picker.pickedValue.y);
    }

    [Fact]
    public void CirclePickerGivesAngleAndDistanceOnTheRimAndMovesTheSphere()
    {
        Components();
        UIColorPickerCircle picker = Find<UIColorPickerCircle>("UIColorPickerCircle");
        // The touch sits at angle 90 and half the radius, and the sphere moves 1.2 × 0.5 × 2 = 1.2
        // beyond z 10.
        Run("touch 575 1017", "frames 10");
        Near(90f, picker.pickedValue.x);
        Near(0.5f, picker.pickedValue.y);
        Vector3 sphere = Find("Sphere").transform.position;
        Near(1.2f * 0.5f * 2f, sphere.z - 10f, 0.02f);
        Run("touch 575 1300", "frames 10", "release");
        Near(1f, picker.pickedValue.y);
        // Out-of-range input: the distance 2 comes back as 1, with the handle 100 units out along
        // x.
        Run("send UIColorPickerCircle SetValue 400|2");
        Assert.Equal(new Vector2(0, 1), picker.pickedValue);
        Assert.Equal(new Vector3(100, 0, 0), picker.picker.localPosition);
        Time.fixedDeltaTime = 1000f;
        // The release ends the drag without a physics step, so the later touch leaves the distance
        // at 0.5.
        Run("touch 575 1017", "frames 10", "release", "touch 575 1300", "frames 10", "release");
        Near(0.5f, picker.pickedValue.y);
    }

    [Fact]
    public void SlidersTurnAndScaleBetweenTheirLimits()
    {
        Components();
        Transform rotate = Find("SliderControllerRotate").transform;
        // The rotate slider maps 0.5 to 0 degrees and 0 to 45; a value of 3 lands on 315, that is
        // −45.
        Run("send SliderControllerRotate onInit 0.5");
        Near(0f, rotate.localEulerAngles.z);
        Run("send SliderControllerRotate onUpdateValue 0");
        Near(45f, rotate.localEulerAngles.z);
        Run("send SliderControllerRotate onUpdateValue 3");
        Near(315f, rotate.localEulerAngles.z);
        Transform scale = Find("SliderControllerScale").transform;
        Run("send SliderControllerScale onInit 0.5");
        Assert.Equal(Vector3.one, scale.localScale);
        Run("send SliderControllerScale onUpdateValue 1");
        Assert.Equal(new Vector3(2, 2, 1), scale.localScale);
        Run("send SliderControllerScale onUpdateValue 0");
        Assert.Equal(new Vector3(2, 2, 1), scale.localScale);
    }

    [Fact]
    public void Rotate90TurnsAndRecentresTheSliderRange()
    {
        Components();
        // Rotate90 turns the slider to 270, that is −90, and moves valueFrom from 45 to 45 − 90 =
        // −45, read back as 315; ResetRotate90 undoes both.
        Run("send SliderControllerRotate Rotate90");
        Transform t = Find("SliderControllerRotate").transform;
        Near(270f, t.localEulerAngles.z);
        Assert.Equal(315f, t.GetComponent<SliderControllerRotate>().valueFrom);
        Run("send SliderControllerRotate ResetRotate90");
        Near(0f, t.localEulerAngles.z);
        Assert.Equal(45f, t.GetComponent<SliderControllerRotate>().valueFrom);
    }

    [Fact]
    public void ScrollViewSpringsAClickedItemIntoTheBand()
    {
        Components();
        Transform view = Find("ScrollView").transform;
        // Positions are the scroll view's local x; after Item3 it rests at −375 and Item5 moves it
        // a further 150.6 left.
        Run("click Item3", "frames 10");
        Assert.Equal(-375f, view.localPosition.x);
        Run("click Item5", "frames 40");
        Near(-375f - 150.6f, view.localPosition.x, 0.1f);
        // Item1 (at 158) springs to 0.7 cell inside the capture square's left edge, the screen's.
        Run("click Item1", "frames 40");
        Near(-375f + 110.6f - 158f, view.localPosition.x, 0.1f);
    }

    [Fact]
    public void UIMoveEffectSlidesOutCallsBackAndSlidesIn()
    {
        Components();
        // 0.7 s in, the object has slid past −300; the callback logs it at −852, and a second
        // later it is back at (0, −300, 0).
        Run("send UIMoveEffect OnInitEffect", "wait 0.7");
        Assert.True(Find("UIMoveEffect").transform.localPosition.x < -300f);
        Run("wait 1");
        Assert.Contains("[log] UIMoveEffect out at (-852.0, 0.0, 0.0)", lines);
        Assert.Equal(new Vector3(0, -300, 0), Find("UIMoveEffect").transform.localPosition);
    }

    [Fact]
    public void BtnScaleEffectPulsesTheHighlightedButtonAndStops()
    {
        Components();
        GameObject btn = Find("BtnScaleEffect");
        Run("send BtnScaleEffect OnInitEffect", "wait 0.7");
        Assert.Equal(ColorCtr.GetInstance._hightLightBtnColor, btn.GetComponent<UIButton>().defaultColor);
        Assert.True(btn.transform.localScale.x > 1.01f);
        Run("wait 5");
        Assert.Equal(Vector3.one, btn.transform.localScale);
    }

    [Fact]
    public void ResetBtnEffectShowsWithItsRipplesAndHides()
    {
        // ResetBtn lives on level 2; shown, its sprite is up by 1.6 s and the first ripple by 1.9
        // s, and hiding turns off the sprite and both ripples within a frame.
        Start("2");
        Run("frames 3");
        ResetBtnEffect effect = Find<ResetBtnEffect>("ResetBtn");
        effect.ShowHideEvent(true);
        Run("wait 1.6");
        Assert.True(effect.GetComponent<UISprite>().enabled);
        Run("wait 0.3");
        Assert.True(effect.circle1.enabled);
        effect.ShowHideEvent(false);
        Run("frames 1");
        Assert.False(effect.GetComponent<UISprite>().enabled);
        Assert.False(effect.circle1.enabled || effect.circle2.enabled);
    }

    [Fact]
    public void ActiveEffectFlashesTheRendererAndRestoresIt()
    {
        Components();
        Renderer r = Find<Renderer>("ActiveEffect");
        // A second ShowEffect 0.1 s into the first still ends with the tween removed and red back
        // at 0.5.
        Run("send ActiveEffect ShowEffect", "wait 0.1", "send ActiveEffect ShowEffect");
        Assert.True(r.material.color.r > 0.55f);
        Run("wait 1.3");
        Assert.Null(r.GetComponent<TweenColor>());
        Near(0.5f, r.material.color.r);
    }

    [Fact]
    public void SelectionMarkerFollowsItsTargetAndHidesDuringACapture()
    {
        Components();
        Transform marker = Find("CEffectObject").transform;
        Renderer arrow = Find<Renderer>("Arrow");
        Assert.False(arrow.enabled);
        Assert.Equal(new[] { "[error] send: no GameObject named 'Nowhere'" }, Run("send CEffectObject SelectEffectInit Nowhere"));
        // Once given a target the arrow shows and the marker sits at (2, √0.75 ≈ 0.866); a capture
        // hides the arrow until five frames later.
        Run("send CEffectObject SelectEffectInit EffectTarget", "frames 2");
        Assert.True(arrow.enabled);
        Near(2f, marker.position.x);
        Near(Mathf.Sqrt(0.75f), marker.position.y);
        Run("send CaptureScreen InitCaptureScreen", "frames 2", "send CaptureScreen ClickToCapture 0");
        Assert.False(arrow.enabled);
        Run("frames 5");
        Assert.True(arrow.enabled);
    }

    [Fact]
    public void AudioControllersPlayTheClip()
    {
        Components();
        // inspect answers with a "[return] " line holding the value, read as the last line of the
        // step.
        Run("send AudioController PlayAudio Click");
        Assert.Equal("[return] click", Run("inspect AudioController AudioSource.clip.name").Last());
        Assert.Equal("[return] True", Run("inspect AudioController AudioSource.isPlaying").Last());

        Start("2");
        Run("send ARAudioController PlayTouchAudio tap");
        Assert.Equal("[return] True", Run("inspect ARAudioController ARAudioController.touchAS.isPlaying").Last());
    }

    [Fact]
    public void MakeFullScreenFitsTheTargetToTheCaptureSquare()
    {
        Components();
        Transform backdrop = Find("Backdrop").transform;
        Run("send StaticCalls MakeFull");
        // height is 20 × tan 30° ≈ 11.547, so the scale works out to (0.92077 − 0.35907) × 11.547
        // ≈ 6.486 and the y position to ((0.92077 + 0.35907) / 2 − 0.5) × 11.547 + 0.01 ≈ 1.626.
        float height = 20f * Mathf.Tan(30f * Mathf.Deg2Rad);
        Near((0.92077464f - 479f / 1334f) * height, backdrop.localScale.x);
        Assert.Equal(backdrop.localScale.x, backdrop.localScale.y);
        Near(((0.92077464f + 479f / 1334f) * 0.5f - 0.5f) * height + 0.01f, backdrop.localPosition.y);
    }

    [Fact]
    public void SetLogoPosSizesTheLogoByResolution()
    {
        Components();
        // The logo is 111 wide by default; launched as IPhonePlayer it is 170 wide and 101.6 up.
        Assert.Equal(111, Find<UIWidget>("SetLogoPos").width);
        Components("--platform", "IPhonePlayer");
        Assert.Equal(170, Find<UIWidget>("SetLogoPos").width);
        Near(101.6f, Find("SetLogoPos").transform.localPosition.y);
    }

    [Fact]
    public void UIToolsShowAndHidePanelsAndColliders()
    {
        Components();
        GameObject tools = Find("UITools"), child = Find("UIToolsChild");
        // HideViews turns off both panels and the child's collider; ShowView turns the top
        // object's panel and collider back on but not the child's panel.
        Run("send StaticCalls HideViews");
        Assert.False(child.GetComponent<UIPanel>().enabled || child.GetComponent<BoxCollider>().enabled || tools.GetComponent<UIPanel>().enabled);
        Run("send StaticCalls ShowView");
        Assert.True(tools.GetComponent<UIPanel>().enabled && tools.GetComponent<BoxCollider>().enabled);
        Assert.False(child.GetComponent<UIPanel>().enabled);
    }

    [Fact]
    public void MarkShadowKeepsTheMarkBetweenTheBones()
    {
        Components();
        Find("BoneRight").transform.localPosition = new Vector3(3, 2, -1);
        Run("frames 2");
        Assert.Equal(new Vector3(1, 0, -0.5f), Find("MarkShadow").transform.localPosition);
    }

    [Fact]
    public void TextInputScaleSizesTheCaptionToItsFrameOrTheFrameToIt()
    {
        Components();
        UIWidget frame = Find<UIWidget>("CaptionFrame"), label = Find<UIWidget>("TextInputScale");
        // Widening the frame to 400 makes the label 320 by 50 within two frames;
        // ResizeSelfAccordingtoLabel works the other way and sizes the frame to 370 by 100.
        frame.width = 400;
        Run("frames 2");
        Assert.Equal(320, label.width);
        Assert.Equal(50, label.height);
        Run("send TextInputScale ResizeSelfAccordingtoLabel");
        Assert.Equal(370, frame.width);
        Assert.Equal(100, frame.height);
    }

    [Fact]
    public void AppearanceEffectSpawnsTheEffectsAndFinishes()
    {
        Components();
        Run("send StaticCalls AppearanceEffect", "frames 1");
        Assert.Equal(3, Object.FindObjectsOfType<MeshRenderer>().Count(m => m.name == "Sparkle(Clone)"));
        Assert.Equal("[return] True", Run("inspect AppearanceEffect AppearanceEffect.IsChanging").Last());
        Run("wait 0.4");
        Assert.Equal("[return] False", Run("inspect AppearanceEffect AppearanceEffect.IsChanging").Last());
    }

    [Fact]
    public void AppearanceJumpInJumpsWithTheGrowingShadow()
    {
        Components();
        GameObject target = Find("AppearanceJumpIn");
        Transform shadow = Find("SimpleShadow").transform;
        // The shadow grows during the jump; by 0.8 s the target has landed at (0, −1, 10) and the
        // shadow object is gone.
        Run("send StaticCalls AppearanceJumpIn", "wait 0.3");
        Assert.True(shadow.localScale.x > 0.05f);
        Run("wait 0.5");
        Assert.Equal(new Vector3(0, -1, 10), target.transform.position);
        Assert.Null(Find("SimpleShadow"));
    }

    [Fact]
    public void AppearanceScaleScalesIn()
    {
        Components();
        GameObject target = Find("AppearanceScale");
        string seen = "";
        AR.AppearanceScale a = AR.AppearanceScale.GetAppearance(target, 0.5f, 0.1f, 2f);
        // The first delegate appends b, the second strips trailing c's then appends one, the third
        // appends f, so any run of second-delegate calls leaves a single c; "bcfc" is first,
        // second, third, then the second once more, while scale goes from 0.1 to 2 within 0.8 s.
        a.SetDelegate(p => seen += "b", p => seen = seen.TrimEnd('c') + "c", p => seen += "f");
        a.Appearance(null);
        Assert.Equal(Vector3.one * 0.1f, target.transform.localScale);
        Run("wait 0.8");
        Assert.Equal(Vector3.one * 2f, target.transform.localScale);
        Assert.Equal("bcfc", seen);
    }

    [Fact]
    public void BodyPartIdentifyMarksTheCharactersBones()
    {
        StartEdit();
        AddCharacter("c1");
        string name = CCharacter.CurrentControlled.name;
        Assert.Equal("[return] head", Run("inspect " + name + " CCharacter.head.name").Last());
        Assert.Equal("[return] neck", Run("inspect " + name + " CCharacter.neck.name").Last());
    }

    [Fact]
    public void PopShowsTheTextAndFadesOut()
    {
        Start("1");
        // The pop shows its text at full alpha by 0.6 s and has faded out by 2.9 s; OnFinish hides
        // one early, fading it within 0.3 s.
        Run("frames 3", "send PopFunctions OnInit hello", "wait 0.6");
        GameObject pop = Find("PopFunctions");
        Assert.Equal("hello", pop.GetComponentInChildren<UILabel>().text);
        Assert.Equal(1f, pop.GetComponent<UIWidget>().alpha);
        Run("wait 2.3");
        Assert.Equal(0f, pop.GetComponent<UIWidget>().alpha);
        Run("send PopFunctions OnInit", "wait 0.6", "send PopFunctions OnFinish", "wait 0.3");
        Assert.Equal(0f, pop.GetComponent<UIWidget>().alpha);
    }

    [Fact]
    public void TestQuaterionTurnsTheCubeOnKeys()
    {
        Components();
        Transform cube = Find("Cube").transform;
        // Key A turns the cube to y 180; with TestQuat set to 30 degrees about z, key S leaves z
        // at 330, that is −30.
        Run("key A");
        Near(180f, cube.eulerAngles.y);
        Find<TestQuaterion>("TestQuaterion").TestQuat = Quaternion.Euler(0, 0, 30);
        Run("key S");
        Near(330f, cube.eulerAngles.z);
    }

    [Fact]
    public void DemoSceneTargetEmitsAndMoves()
    {
        Components();
        Run("send DemoSceneTarget OnTriggerEnter", "frames 2");
        Assert.Equal(30, Find<ParticleSystem>("HitEffect").particleCount);
        Assert.NotEqual(Vector3.zero, Find("DemoSceneTarget").transform.position);
    }

    [Fact]
    public void BackAsksForTheMenuLevel()
    {
        Components();
        // The tap at 75,1307 asks for level Menu, which the run cannot load, and the label font
        // stays unset.
        Run("mouse down 75 1307", "mouse up 75 1307");
        Assert.True(Saw("[error] Level 'Menu' (-1) couldn't be loaded"));
        Assert.Equal("null", Return("inspect Label UILabel.trueTypeFont"));
    }

    [Fact]
    public void LoadOSFontsListsFontsAndAClickSetsOne()
    {
        Components();
        // Every installed font name is logged; the tap at 300,1289 puts the second name's font on
        // the label, or leaves it null when there are fewer than two.
        string[] fonts = Font.GetOSInstalledFontNames();
        Assert.All(fonts, f => Assert.Contains("[log] " + f, lines));
        Run("mouse down 300 1289", "mouse up 300 1289");
        Assert.Equal(fonts.Length > 1 ? fonts[1] + " (UnityEngine.Font)" : "null", Return("inspect Label UILabel.trueTypeFont"));
    }

    [Fact]
    public void CustomFontMeshGeneratorBuildsTheTextMesh()
    {
        Components();
        // 44 vertices and 66 indices are consistent with 11 quads of 4 vertices and 6 indices
        // each.
        Mesh mesh = Find<MeshFilter>("CustomFontMeshGenerator").sharedMesh;
        Assert.Equal(44, mesh.vertexCount);
        Assert.Equal(66, mesh.triangles.Length);
    }

    [Fact]
    public void ChargeModeSwitcherCyclesTheModes()
    {
        Components();
        TapDetector tap = Find<TapDetector>("ChargeModeSwitcher");
        // One tap reaches _lowSpeed and three more reach _fixed, the mode moving on at each tap.
        Run("mouse down 665 1274", "mouse up 665 1274");
        Assert.Equal(_ChargeMode._lowSpeed, tap.chargeMode);
        Run("mouse down 665 1274", "mouse up 665 1274", "mouse down 665 1274", "mouse up 665 1274", "mouse down 665 1274", "mouse up 665 1274");
        Assert.Equal(_ChargeMode._fixed, tap.chargeMode);
    }

    [Fact]
    public void RTSCamOrbitsOnDragAndZoomsOnPinchAndWheel()
    {
        Components();
        Transform cam = Find("RTSCam_RotateObject").transform;
        // A 100-pixel one-finger drag orbits over 10 degrees; a pinch spreading two touches from
        // 100 to 200 pixels apart brings z below −8.5, and a scroll of 0.1 raises z by more than
        // 0.2.
        Run("touch 300 600", "touch 400 600", "release", "frames 5");
        Assert.True(cam.eulerAngles.y > 10f);
        Run("frames 60", "touch 300 600 400 600", "touch 250 600 450 600", "release", "frames 10");
        Assert.True(cam.localPosition.z < -8.5f);
        float z = cam.localPosition.z;
        Run("scroll 0.1", "frames 10");
        Assert.True(cam.localPosition.z > z + 0.2f);
    }
}
