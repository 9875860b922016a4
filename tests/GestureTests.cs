// Touch gestures on characters, tap selection, the gesture hinter, the hand and erase
// hints and their language, through the photo-edit scene and the start's touch commands.
using System.Linq;
using UnityEngine;
using Xunit;

public class GestureTests : SceneTest
{
    /// <summary>
    /// Set by StartTwo to the character that was CurrentControlled right after each add.
    /// </summary>
    CCharacter first, second;

    /// <summary>Level 1 with a photo and two characters; the second is selected and on top.</summary>
    void StartTwo()
    {
        StartEdit();
        AddCharacter("c1");
        first = CCharacter.CurrentControlled;
        AddCharacter("c2");
        second = CCharacter.CurrentControlled;
        Assert.NotEqual(first, second);
    }

    /// <summary>
    /// Screen position of the character's bounds object, used as the touch point for hitting that
    /// character.
    /// </summary>
    static Vector3 ScreenOf(CCharacter c)
    {
        return Camera.main.WorldToScreenPoint(c.characterBounds.transform.position);
    }

    /// <summary>
    /// Formats a screen point plus an offset as the rounded "x y" pair that touch commands take.
    /// </summary>
    static string At(Vector3 p, float dx = 0, float dy = 0)
    {
        return Mathf.RoundToInt(p.x + dx) + " " + Mathf.RoundToInt(p.y + dy);
    }

    /// <summary>Drags one finger from p by (dx, dy) in three moves, lifts it and lets the bounds catch up.</summary>
    void Drag(Vector3 p, float dx, float dy)
    {
        Run("touch " + At(p), "touch " + At(p, 25), "touch " + At(p, dx / 2, dy / 2), "touch " + At(p, dx, dy));
    }

    /// <summary>
    /// Two separate tap-and-release pairs at one point, then three frames before any selection
    /// check.
    /// </summary>
    void DoubleTap(Vector3 p)
    {
        Run("touch " + At(p), "release", "touch " + At(p), "release", "frames 3");
    }

    /// <summary>Presses the rotate handle (the fourth corner button) and drags it sideways.</summary>
    void DragRotateHandle()
    {
        Vector3 p = Find<Camera>("uiCamera").WorldToScreenPoint(Find("btnShadow").transform.position);
        Run("touch " + At(p), "touch " + At(p, 12), "touch " + At(p, 40, 5), "touch " + At(p, 80, 5));
    }

    /// <summary>
    /// Text of the label under the gesture hinter.
    /// </summary>
    static string HintLabel()
    {
        return Find("GestureHinter").GetComponentInChildren<UILabel>().text;
    }

    [Fact]
    public void DragMovesTheSelectedCharacterAndShowsTheDragHint()
    {
        StartTwo();
        Vector3 p = ScreenOf(second);
        Vector3 before = second.transform.position;
        Vector3 btn = Find("btnClose").transform.position;
        Drag(p, 150, -100);
        UISprite hint = Find<UISprite>("GestureHinter");
        Assert.Equal("gesture_01", hint.spriteName);
        Assert.Equal("Drag to move", HintLabel());
        Assert.True(hint.alpha > 0);
        Run("release", "frames 10");
        Assert.Equal(0f, hint.alpha);
        // The grab point is taken at the first move (25 px right), and the layer depth is kept.
        Vector3 moved = Camera.main.WorldToScreenPoint(second.transform.position) - Camera.main.WorldToScreenPoint(before);
        // So the 150 px drag moves the character 150 - 25 = 125 px in x, while y moves the full
        // -100 because the first move had no y offset.
        Assert.InRange(moved.x, 123, 127);
        Assert.InRange(moved.y, -102, -98);
        Assert.Equal(before.z, second.transform.position.z, 3);
        Assert.InRange((ScreenOf(second) - p).x, 123, 127);
        // The close button follows the character, shifting about 0.19 world units.
        Assert.InRange(Find("btnClose").transform.position.x - btn.x, 0.18f, 0.2f);
        Assert.DoesNotContain(lines, l => l.StartsWith("[error]"));
    }

    [Fact]
    public void NoMoveOutsideTheViewRectOrWithInputOff()
    {
        StartTwo();
        Vector3 before = second.transform.position;
        Rect view = EvenTouch_new.cameraViewRect;
        // A finger 50 px below the view rect's bottom edge moves nothing.
        Drag(new Vector3(375, view.yMin - 50, 0), 100, 0);
        Run("release");
        Assert.Equal(before, second.transform.position);
        // With the erase tab open the character's input is off, so even a drag right on it moves
        // nothing.
        Run("send PlantformInteractions OnClickTabBtn 擦除", "frames 2");
        Assert.False(Find<TapEvent>("CCharacterController").canInputCtrl);
        Drag(ScreenOf(second), 100, 0);
        Run("release");
        Assert.Equal(before, second.transform.position);
    }

    [Fact]
    public void TwistRotatesAndPinchScalesRelatively()
    {
        StartTwo();
        Quaternion rot = second.transform.rotation;
        // Two fingers turning about their midpoint rotate the selected character and set the
        // rotate_z_add state.
        Run("touch 300 825 450 825", "touch 305 805 445 845", "touch 312 790 438 860");
        Assert.NotEqual(rot, second.transform.rotation);
        Assert.Equal(EvenTouch.EventTouchState.rotate_z_add, EvenTouch_new.GetInstance.currentEventState);
        // The release ends the twist, so the next two fingers start a fresh pinch with a gap of
        // 150.
        Run("release", "touch 300 825 450 825", "touch 280 825 470 825", "touch 250 825 500 825");
        // The first spreading frame sets the base; the next adds (250 - 190) / 250.
        Assert.Equal(1.24f, second.transform.localScale.x, 3);
        Assert.Equal(EvenTouch.EventTouchState.scaleLarge, EvenTouch_new.GetInstance.currentEventState);
        Run("touch 300 825 450 825");
        // Closing the gap from 250 to 150 subtracts 100/150 of the current scale: 1.24 * (1 -
        // 0.667) is about 0.413.
        Assert.Equal(1.24f * (1 - 100f / 150f), second.transform.localScale.x, 3);
        Assert.Equal(EvenTouch.EventTouchState.scaleSmall, EvenTouch_new.GetInstance.currentEventState);
    }

    [Fact]
    public void RotateHandleShowsTheRotateHint()
    {
        StartTwo();
        Quaternion rot = second.transform.rotation;
        DragRotateHandle();
        UISprite hint = Find<UISprite>("GestureHinter");
        Assert.Equal("gesture_05", hint.spriteName);
        Assert.Equal("Two fingers to rotate", HintLabel());
        Assert.True(hint.alpha > 0);
        Assert.NotEqual(rot, second.transform.rotation);
        Run("release", "frames 10");
        Assert.Equal(0f, hint.alpha);
    }

    [Fact]
    public void DoubleTapSelectsTheOtherCharacterAndSingleTapFlashesIt()
    {
        StartTwo();
        Drag(ScreenOf(second), 150, 0);
        Run("release", "frames 10");
        // With the second character dragged away, a double tap on empty space at (80, 600) keeps
        // it selected. One 50 px left of the first character's bounds selects the first.
        DoubleTap(new Vector3(80, 600, 0));
        Assert.Equal(second, CCharacter.CurrentControlled);
        DoubleTap(ScreenOf(first) + new Vector3(-50, 0, 0));
        Assert.Equal(first, CCharacter.CurrentControlled);
        Assert.Equal(first.transform, EvenTouch_new.GetInstance.optionObj);
        // The newly selected character gets a smaller z than the other one.
        Assert.True(first.transform.position.z < second.transform.position.z);
        Transform box = second.characterBounds.transform.Find("boxBounds");
        Assert.Null(box.GetComponent<TweenColor>());
        // A single tap on the unselected character leaves the selection alone but adds a
        // TweenColor flash to its box bounds.
        Run("touch " + At(ScreenOf(second), 50), "release", "frames 12");
        Assert.Equal(first, CCharacter.CurrentControlled);
        Assert.NotNull(box.GetComponent<TweenColor>());
    }

    [Fact]
    public void DoubleTapOutOfTheCharacterStateOnlyTellsTheNativeSide()
    {
        StartTwo();
        Vector3 p = ScreenOf(second);
        Run("send PlantformInteractions OnClickTabBtn 贴纸", "frames 2");
        // Outside the character state a double tap only sends shakeView. Paster and filter send it
        // once each, erase not at all, and the selection stays on the second character.
        DoubleTap(p);
        Assert.Single(lines, "[android] shakeView()");
        Run("send PlantformInteractions OnClickTabBtn 滤镜", "frames 2");
        DoubleTap(p);
        Assert.Equal(2, lines.Count(l => l == "[android] shakeView()"));
        Run("send PlantformInteractions OnClickTabBtn 擦除", "frames 2");
        DoubleTap(p);
        Assert.Equal(2, lines.Count(l => l == "[android] shakeView()"));
        Assert.Equal(second, CCharacter.CurrentControlled);
    }

    [Fact]
    public void HandHintPlaysFollowsTheCharacterAndHidesOnRotate()
    {
        StartTwo();
        HandHintController hand = Find<HandHintController>("HandHintController");
        Run("send HandHintController ShowHandHint", "frames 3");
        // The hand hint plays a frame sequence whose textures are named with the prefix "frame".
        Assert.StartsWith("frame", hand.animTex.mainTexture.name);
        Assert.Equal("Slide sideways to rotate the character", Find<NoticeUICtr>("NoticeUICtr").GetComponentInChildren<UILabel>().text);
        Run("frames 8");
        Assert.Equal(1f, hand.GetComponent<UIWidget>().alpha);
        Camera ui = Find<Camera>("uiCamera");
        // After a drag the hint keeps playing, and its animation sits within 1 px of the moved
        // character's screen point.
        Drag(ScreenOf(second), 100, 0);
        Run("release", "frames 10");
        Assert.True(hand.IsShowHint);
        Vector3 off = ui.WorldToScreenPoint(hand.animTex.transform.position) - ScreenOf(second);
        Assert.InRange(new Vector2(off.x, off.y).magnitude, 0, 1);
        // Using the rotate handle hides the hand hint and frees its animation texture.
        DragRotateHandle();
        Run("frames 12");
        Assert.False(hand.IsShowHint);
        Assert.Equal(0f, hand.GetComponent<UIWidget>().alpha);
        Assert.Null(hand.animTex.mainTexture);
        Run("release");
    }

    [Fact]
    public void EraseHintLoadsItsArtAndHidesWhenAFingerLifts()
    {
        StartTwo();
        EraseHintController hint = Find<EraseHintController>("EraseHintController");
        Run("send PlantformInteractions OnClickTabBtn 擦除", "send EraseHintController ShowHandHint", "frames 12");
        Assert.Equal("BG", hint.bg.mainTexture.name);
        Assert.Equal("mask", hint.mask.mainTexture.name);
        Assert.NotNull(hint.animTex.mainTexture);
        Assert.Equal(1f, hint.GetComponent<UIWidget>().alpha);
        // A finger lifting, even one away from the photo at (100, 100), hides the erase hint and
        // releases its background and animation textures.
        Run("touch 100 100", "release", "frames 12");
        Assert.False(hint.IsShowHint);
        Assert.Equal(0f, hint.GetComponent<UIWidget>().alpha);
        Assert.Null(hint.bg.mainTexture);
        Assert.Null(hint.animTex.mainTexture);
    }

    [Fact]
    public void LanguageSwitchesTheHintTexts()
    {
        StartTwo();
        // The language message takes the language name; later hint texts, from the notice label to
        // the drag hint, follow it.
        Run("send LanguageController GetCurrentLanguage Chinese_Simplified", "send HandHintController ShowHandHint", "frames 2");
        Assert.Equal("左右滑动旋转角色", Find<NoticeUICtr>("NoticeUICtr").GetComponentInChildren<UILabel>().text);
        Run("send LanguageController GetCurrentLanguage Chinese_Traditional");
        Drag(ScreenOf(second), 100, 0);
        Assert.Equal("拖動移動", HintLabel());
        Run("release");
    }
}
