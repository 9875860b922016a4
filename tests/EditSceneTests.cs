/*
 * Drives the photo-edit scene through StartEdit and Run, then checks four things: the viewport
 * rect the native side sends, the background photo, tab switching and keyboard shortcuts. Each
 * test starts the scene and sends PlantformInteractions messages or key commands. It then reads
 * the shared singletons (StateCtr, RectCtr, EraserTool, CaptureScreen) and named scene objects.
 * The Shown and State helpers bundle the checks that repeat: one on the three photo textures, one
 * on the current state pair.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class EditSceneTests : SceneTest
{
    /// <summary>
    /// Asserts that the photo, its transformed front copy and the eraser layer all show a texture
    /// of w by h, so one call checks that a new photo reached every layer.
    /// </summary>
    static void Shown(int w, int h)
    {
        foreach (string name in new[] { "PhotoContainer", "PhotoContainerTransformFront", "EraserTool" })
        {
            Assert.Equal(new[] { w, h }, new[] { Find<UITexture>(name).mainTexture.width, Find<UITexture>(name).mainTexture.height });
        }
    }

    /// <summary>
    /// Checks both the state and the sub-state on the StateCtr singleton, since the tests expect
    /// each tab to set a matching pair.
    /// </summary>
    static void State(StateCtr.State s, StateCtr.SubState sub)
    {
        Assert.Equal(s, StateCtr.GetInstance._state);
        Assert.Equal(sub, StateCtr.GetInstance._subState);
    }

    [Fact]
    public void ViewportSetUp()
    {
        StartEdit();
        Assert.Contains("[android] screenConfig()", lines);
        Assert.Equal(new Rect(0, 0.1f, 1, 0.5625f), RectCtr.Instance.SceneRect);
        // The tab message goes first. InitUnityScene then carries x|y|width|height as viewport
        // fractions, and the two frames come before any of the rect checks below.
        Run("send PlantformInteractions OnClickTabBtn 擦除", "send PlantformInteractions InitUnityScene 0|0.2|1|0.5", "frames 2");
        Rect capture = RectCtr.Instance.GetCaptureRect();
        Assert.Equal(new Rect(0, 0.2f, 1, 0.5f), RectCtr.Instance.SceneRect);
        // With the 750x1334 screen, height is 0.5 * 1334 = 667 and y is (1 - 0.2 - 0.5) * 1334 =
        // 400.2. So the capture rect measures y down from the top edge, while SceneRect measures
        // it up from the bottom.
        Assert.Equal("(x:0.00, y:400.20, width:750.00, height:667.00)", capture.ToString());
        State(StateCtr.State.SelectPhoto, StateCtr.SubState.SelectPhoto);
        Assert.Equal(new Rect(0, 0.2f, 1, 0.5f), EraserTool.PlayRect);
        Assert.Equal(capture, EraserTool.CaptureRect);
        // The three touch handlers get the pixel capture rect, not the fraction rect that PlayRect
        // and ScaleToFullScreen keep.
        Assert.All(new[] { EvenTouch_new.cameraViewRect, TapEvent.cameraViewRect, TouchCtrlUI.cameraViewRect }, r => Assert.Equal(capture, r));
        Assert.Equal(new Rect(0, 0.2f, 1, 0.5f), ScaleToFullScreen.GetRect);
        Texture2D compound = CaptureScreen.Instance.PhotoCompound;
        Assert.Equal(new[] { 750, 667 }, new[] { compound.width, compound.height });

        UIWidget surface = Find<UIWidget>("TextureSurface");
        Assert.Equal(new[] { 751, 668 }, new[] { surface.width, surface.height });
        // The top-left corner is the centre plus (-751/2, 668/2); its y of 400.2 lines up with the
        // capture rect's y.
        Vector3 topLeft = surface.transform.localPosition + new Vector3(-751 / 2f, 668 / 2f, 0);
        Assert.Equal(400.2f, topLeft.y, 1);
        Assert.Equal(topLeft + new Vector3(100, -100, 0), Find("ContainerLeft").transform.localPosition);
        // The two corner containers sit 100 px in from each side (651 = 751 - 100) and 100 px down
        // from the top; the Bigger magnifier is placed at the left one.
        Assert.Equal(topLeft + new Vector3(651, -100, 0), Find("ContainerRight").transform.localPosition);
        Assert.Equal(Find("ContainerLeft").transform.localPosition, Find("Bigger").transform.localPosition);
    }

    [Fact]
    public void ViewportValueWithoutFourNumbersChangesNothing()
    {
        StartEdit();
        Run("send PlantformInteractions OnClickTabBtn 擦除");
        Texture2D compound = CaptureScreen.Instance.PhotoCompound;
        // Three numbers are rejected as the wrong count and four non-numbers as a parse error.
        // Neither may reach the widget update that logs "widget set over", and Assert.Same below
        // shows the composed texture was not rebuilt.
        var seen = Run("send PlantformInteractions InitUnityScene 1|2|3", "send PlantformInteractions InitUnityScene a|b|c|d", "frames 2");
        Assert.Contains("[error] value = 1|2|3", seen);
        Assert.Contains("[log] float parse error value = a|b|c|d", seen);
        Assert.DoesNotContain(seen, l => l.Contains("widget set over"));
        Assert.Equal(new Rect(0, 0.1f, 1, 0.5625f), RectCtr.Instance.SceneRect);
        Assert.Equal(new Rect(0, 0.1f, 1, 0.5625f), EraserTool.PlayRect);
        Assert.Same(compound, CaptureScreen.Instance.PhotoCompound);
        // The erase tab sent before the bad values still holds, unlike the SelectPhoto state that
        // a valid viewport gives.
        State(StateCtr.State.Erase, StateCtr.SubState.Eraser);
    }

    [Fact]
    public void BackgroundPhoto()
    {
        StartEdit();
        string png = Image("a.png", 800, 600, Color.red);
        string jpg = Image("b.jpg", 1024, 768, Color.green);

        Run("send PlantformInteractions SelectAPicture file://" + png, "frames 3");
        Shown(800, 600);
        // The skybox cubemap is also filled from the photo. This reference is read again after the
        // second photo, so the test expects the same cubemap to be refilled rather than swapped.
        Cubemap sky = (Cubemap)RenderSettings.skybox.GetTexture("_Tex");
        Assert.Equal(Color.red, sky.GetPixels(CubemapFace.PositiveZ)[0]);

        // Android: the native side hands a plain path.
        var seen = Run("send PlantformInteractions ShowView " + jpg, "frames 3");
        Assert.Contains("[android] showNativeView()", seen);
        Shown(1024, 768);
        Assert.True(sky.GetPixels(CubemapFace.PositiveY)[0].g > 0.9f);

        Texture before = Find<UITexture>("PhotoContainer").mainTexture, erasing = Find<UITexture>("EraserTool").mainTexture;
        // A missing file must be reported by a line naming it, without the ReadChoosedPhoto text,
        // and must leave every layer's texture object as it was.
        seen = Run("send PlantformInteractions SelectAPicture file://" + data + "/missing.png", "frames 3");
        Assert.Contains(seen, l => l.Contains("missing.png") && !l.Contains("ReadChoosedPhoto"));
        Assert.Same(before, Find<UITexture>("PhotoContainer").mainTexture);
        Assert.Same(before, Find<UITexture>("PhotoContainerTransformFront").mainTexture);
        Assert.Same(erasing, Find<UITexture>("EraserTool").mainTexture);
    }

    [Fact]
    public void TabsLeaveTheOldStateAndEnterTheNew()
    {
        StartEdit();
        AddCharacter("c1");
        TapEvent tap = Find<TapEvent>("CCharacterController");
        EraserTool eraser = EraserTool.GetInstance;
        State(StateCtr.State.Character, StateCtr.SubState.ModelChoose);
        Assert.True(tap.canInputCtrl && Find<EvenTouch_new>("CCharacterController").canInputCtrl);
        Assert.True(Find("btnClose").activeSelf);

        Run("send PlantformInteractions OnClickTabBtn 擦除");
        State(StateCtr.State.Erase, StateCtr.SubState.Eraser);
        Assert.False(tap.canInputCtrl || Find<EvenTouch_new>("CCharacterController").canInputCtrl);
        Assert.False(Find("btnClose").activeSelf);
        Assert.Equal(EraserTool.OpeartionMode.Erase, eraser._opeartionMode);

        Run("send PlantformInteractions OnClickTabBtn 贴纸");
        State(StateCtr.State.Paster, StateCtr.SubState.Paster);
        Assert.Equal(EraserTool.OpeartionMode.None, eraser._opeartionMode);
        Assert.True(TouchCtrlUI.GetInstance.canInputCtrl);
        // The sticker JSON carries every field, with the unused ones as empty strings; the image
        // is 1.png under Application.dataPath.
        Run("send PlantformInteractions OnClickAPaster {\"sticker_url\":\"" + Application.dataPath + "/1.png\",\"sticker_type\":\"image\",\"sticker_text\":\"\","
            + "\"sticker_text_font\":\"\",\"sticker_text_color\":\"\",\"sticker_text_size\":\"\",\"sticker_text_coordinates\":\"\"}", "frames 2");
        Assert.Single(GameObject.FindGameObjectsWithTag("PasterItem"));

        Run("send PlantformInteractions OnClickTabBtn 滤镜");
        State(StateCtr.State.Filter, StateCtr.SubState.Filter);
        Assert.False(TouchCtrlUI.GetInstance.canInputCtrl);
        // Leaving the paster state turns the open sticker (tag PasterItem) into a confirmed one
        // (tag PasterItemSure).
        Assert.Empty(GameObject.FindGameObjectsWithTag("PasterItem"));
        Assert.Single(GameObject.FindGameObjectsWithTag("PasterItemSure"));

        Run("send PlantformInteractions OnClickTabBtn none");
        State(StateCtr.State.none, StateCtr.SubState.none);
        Run("send PlantformInteractions OnClickTabBtn 3D角色");
        Assert.True(tap.canInputCtrl && Find("btnClose").activeSelf);
    }

    [Fact]
    public void UnknownTabShutsTheOldToolAndKeepsTheState()
    {
        StartEdit();
        AddCharacter("c1");
        // An unrecognised tab value still turns off the character tool's input and close button,
        // but leaves the state pair as it was.
        Run("send PlantformInteractions OnClickTabBtn 3d");
        State(StateCtr.State.Character, StateCtr.SubState.ModelChoose);
        Assert.False(Find<TapEvent>("CCharacterController").canInputCtrl);
        Assert.False(Find("btnClose").activeSelf);

        // The same holds from erase: the unknown value keeps Erase/Eraser but drops the eraser
        // mode to None.
        Run("send PlantformInteractions OnClickTabBtn 擦除", "send PlantformInteractions OnClickTabBtn Erase");
        State(StateCtr.State.Erase, StateCtr.SubState.Eraser);
        Assert.Equal(EraserTool.OpeartionMode.None, EraserTool.GetInstance._opeartionMode);
    }

    [Fact]
    public void KeysSwitchTabsAndEraseOpacity()
    {
        StartEdit();
        UITexture front = Find<UITexture>("PhotoContainerTransformFront");
        // Keys mirror the tab messages: W erase, E paster, R filter, T none, Q character. Y and U
        // turn the erase front layer on and off, and the front layer stays off when Y is pressed
        // outside the erase state.
        Run("key W");
        State(StateCtr.State.Erase, StateCtr.SubState.Eraser);
        Run("key Y");
        Assert.True(front.enabled);
        Run("key U");
        Assert.False(front.enabled);
        Run("key E");
        State(StateCtr.State.Paster, StateCtr.SubState.Paster);
        Run("key R");
        State(StateCtr.State.Filter, StateCtr.SubState.Filter);
        Run("key T");
        State(StateCtr.State.none, StateCtr.SubState.none);
        Assert.Contains("[error] not in state", Run("key Y"));
        Assert.False(front.enabled);
        Run("key Q");
        State(StateCtr.State.Character, StateCtr.SubState.ModelChoose);
    }
}
