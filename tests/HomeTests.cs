/*
 * Drives the home level 0 and the edit level 1 through the Player, sending messages and frame
 * steps, then checks the printed lines (mostly those tagged [android]) and the objects found in
 * the scene. Several checks depend on the order of the recorded lines, so some look only at the
 * last matching line. AndroidMessageTableReachesItsMethods walks one edit session through a table
 * of messages in order, and each check relies on the state that earlier rows left behind. That
 * session ends in the AR scene.
 */
using System;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

public class HomeTests : SceneTest
{
    [Fact]
    public void HomeOpensTheEditScene()
    {
        // Level 0 is the home scene; within five frames it reports its scene index to the Android
        // side.
        Start("0");
        Run("frames 5");
        Assert.Contains("[android] setSceneIndex(0)", lines);
        // openCamera with 1 loads the edit scene. Thirty frames let it announce the change, ask
        // for the screen configuration and finish laying out its widgets.
        Run("send openUtilSp openCamera 1", "frames 30");
        Assert.Contains("[android] whenChangeScene(true)", lines);
        Assert.Contains("[android] screenConfig()", lines);
        Assert.True(Saw("widget set over"));
        Assert.NotNull(Find("PhotoContainer"));
        Assert.DoesNotContain(lines, l => l.StartsWith("[error]"));
    }

    [Fact]
    public void HomeTellsTheActivityAndOpensTheARScene()
    {
        // The static index is set before start, so the home scene sees a pending page. It forwards
        // it as openActivityPage(2) and clears it to 0, as checked below.
        openUtilSp.index = 2;
        Start("0");
        Run("frames 2");
        // Equal on the filtered sequence also fixes the order: the scene-change notice comes
        // first, then the page request, then the index report.
        Assert.Equal(new[] { "[android] whenChangeScene(false)", "[android] openActivityPage(2)", "[android] setSceneIndex(0)" },
            lines.Where(l => l.StartsWith("[android]")));
        Assert.Equal(0, openUtilSp.index);
        // openCamera 2 and openARCamera yes change nothing: the home object stays and no fourth
        // [android] line appears.
        Run("send openUtilSp openCamera 2", "send openUtilSp openARCamera yes", "frames 3");
        Assert.NotNull(Find("openUtilSp"));
        Assert.Equal(3, lines.Count(l => l.StartsWith("[android]")));
        // Only openARCamera with 1 opens the AR scene, which asks for the native AR view.
        Run("send openUtilSp openARCamera 1", "frames 5");
        Assert.Contains("[android] showNativeArView()", lines);
        Assert.NotNull(Find("ArInteractions"));
    }

    [Fact]
    public void EditAndARGoBackHome()
    {
        StartEdit();
        // Cancel reports the scene change at once, before any frame runs, so it must be the very
        // last line; the page request follows only after frames.
        Run("send PlantformInteractions Cancel x");
        Assert.Equal("[android] whenChangeScene(true)", lines.Last());
        Run("frames 3");
        Assert.Contains("[android] openActivityPage(1)", lines);
        Run("send openUtilSp openCamera 1", "frames 10", "send PlantformInteractions CallHomeScene", "frames 3");
        // Earlier page requests stay in lines, so Last picks the most recent one.
        Assert.Equal("[android] openActivityPage(0)", lines.Last(l => l.Contains("openActivityPage")));
        // The camera is switched before going back, so the return from AR is checked with the
        // front camera active.
        Run("send openUtilSp openARCamera 1", "frames 5", "send ArInteractions liveArCameraToChange 1", "frames 5", "send ArInteractions liveArToBack 1", "frames 3");
        Assert.Equal("[android] openActivityPage(1)", lines.Last(l => l.Contains("openActivityPage")));
        Assert.NotNull(Find("openUtilSp"));
        // Back in AR, the scene is on the back camera again.
        Run("send openUtilSp openARCamera 1", "frames 5", "send ArInteractions ShowArChara " + CharacterJson("c1"), "frames 20");
        // After returning and reopening AR, the character target sits at (0, -1, 3) in front of
        // the back camera again.
        Assert.Equal(new Vector3(0, -1, 3), Find<EvenTouch_AR>("_characterController").target.position);
        Run("send ArInteractions liveArCameraToChange 1", "frames 5");
        Assert.Equal("Front Camera", Find<WebCam>("WebCam").deviceName);
        Assert.DoesNotContain(lines, l => l.StartsWith("[error]"));
    }

    [Fact]
    public void LanguageIsSimplifiedOnDesktop()
    {
        // The extra arguments pass through to the Player. A desktop platform selects simplified
        // Chinese, which the base class resets to English after the test.
        Start("0", "--platform", "WindowsEditor");
        Assert.Equal("Chinese_Simplified", Localization.language);
        Assert.Equal("双指旋转", Localization.Get("Label_Help_Rotate"));
    }

    [Fact]
    public void AndroidMessageTableReachesItsMethods()
    {
        StartEdit();
        string path = Application.dataPath + "/1.png";
        StateCtr state = StateCtr.GetInstance;
        FilterInfor filter = FilterInfor.GetInstance;
        LightAndShadowController light = LightAndShadowController.GetInstance;
        // Unlike Saw, which searches every line, this checks only the latest [android] line, so a
        // row passes only if its own message produced that output.
        Func<bool> saw(string text) => () => lines.Last(l => l.StartsWith("[android]")).Contains(text);
        Func<CCharacter> c = () => CCharacter.CurrentControlled;
        string sticker = "{\"sticker_url\":\"\",\"sticker_type\":\"text\",\"sticker_text\":\"Hi\",\"sticker_text_font\":\"song\","
            + "\"sticker_text_color\":\"255|0|0|255\",\"sticker_text_size\":\"40\",\"sticker_text_coordinates\":\"0|0|0.9|0.9\"}";
        // Rows run in order on one session. FilterSeekbar 0.25 expects blend 1 − 0.25 = 0.75.
        // SetLookScreenPos 0.2|0.8 expects (0.6, 0.9), that is (v + 1) / 2 per axis.
        // shadowController -0.4|0.4 expects yaw 315°. resetScene 1 expects the earlier Vintage 10
        // filter to be back to None. resetEraser expects a third read of the photo in all.
        var table = new (string, Func<bool>)[]
        {
            ("ShowView " + path, () => Saw("showNativeView()") && state._state == StateCtr.State.Character),
            ("SendCurTab 滤镜", () => state._state == StateCtr.State.Filter),
            ("SelectFilter Vintage 10", () => filter._currentFilter == "Vintage 10"),
            ("FilterSeekbar 0.25", () => filter.GetComponent<AmplifyColorEffect>().BlendAmount == 0.75f),
            ("SendCurTab 3D角色", () => state._state == StateCtr.State.Character),
            ("ShowChara " + CharacterJson("c1", "s1", "\"filterLimit\":{\"limitType\":\"yes\"}"), saw("resetScene()")),
            ("resetScene 1", () => filter._currentFilter == "None"),
            ("ShowChara " + CharacterJson("c1"), () => c().characterData.mCharacterID == "c1"),
            ("ChangeCharaPoseOrFace pose2", () => c().CurrentAnimation_pose == "pose2"),
            ("SetLookScreenPos 0.2|0.8", () => c().ControlBarPos == new Vector2(0.6f, 0.9f)),
            ("LslChangeLightIntensity 0.8", () => Mathf.Abs(light.mainLight.intensity - 0.24f) < 0.001f),
            ("LslChangeShadowIntensity 0.7", () => light.GetCurrentShadowIntensity() == 0.7f),
            ("shadowController -0.4|0.4", () => Mathf.Abs(light.transform.eulerAngles.y - 315f) < 0.1f),
            ("SendCurTab 擦除", () => state._state == StateCtr.State.Erase),
            ("Translucence true", () => Find<UITexture>("PhotoContainerTransformFront").enabled),
            ("WipeArea true", () => EraserTool.GetInstance.uiTex.color == EraserTool.GetInstance.colorShow),
            ("WipeAndRecover 2|3", () => EraserTool.GetInstance._opeartionMode == EraserTool.OpeartionMode.Recovery),
            ("resetEraser x", () => lines.Count(l => l == "[log] ReadChoosedPhoto path = file://" + path) == 3),
            ("SendCurTab 贴纸", () => state._state == StateCtr.State.Paster),
            ("ShowSticker " + sticker, () => PasterObjectController.GetInstance.HasTheType("text")),
            ("setNone none", () => state._state == StateCtr.State.none),
            ("ResultCaptureImage 1", () => Saw("[android] ToUploadEventActivity(") && Saw(".jpg:c1)")),
            ("SpecialCpu mt6795", () => CaptureScreen.isMZ),
            ("Cancel x", () => Find("openUtilSp") != null),
        };
        // SpecialCpu sets the static CaptureScreen.isMZ, which outlives the test. The finally
        // block clears it even when a row fails, so later tests start with it off.
        try
        {
            foreach (var (message, reached) in table)
            {
                // The three-second wait after each message lets loading and coroutines finish
                // before the row's check runs.
                Run("send PlantformInteractions " + message, "wait 3");
                // The message is passed as the assertion's text, so a failure names the row that
                // did not reach its method.
                Assert.True(reached(), message);
            }
        }
        finally
        {
            CaptureScreen.isMZ = false;
        }
        // Cancel has returned home, so the AR scene opens here with a second character; the
        // target's name starts with the series and character ids, s1_c2_.
        Run("send openUtilSp openARCamera 1", "frames 5", "send ArInteractions ShowArChara " + CharacterJson("c2"), "frames 20");
        Assert.StartsWith("s1_c2_", Find<EvenTouch_AR>("_characterController").target.name);
        Run("send ArInteractions liveArCameraToChange 1", "frames 5");
        Assert.Equal("Front Camera", Find<WebCam>("WebCam").deviceName);
        // The second switch brings back the back camera; the capture then asks Android to update
        // the album.
        Run("send ArInteractions liveArCameraToChange 1", "send ArInteractions liveArCapture 1", "wait 2");
        Assert.Contains(lines, l => l.StartsWith("[android] updateAlbum("));
        Run("send ArInteractions liveArToBack 1", "frames 3");
        Assert.NotNull(Find("openUtilSp"));
    }
}
