/*
 * Tests stickers on the edit level's sticker tab: adding the three types, selecting them,
 * gestures, a sticker's own buttons, and how confirm, cancel and a character's limits decide which
 * stickers survive. Add sends a sticker JSON and returns the button under the newest entry of the
 * controller's live list, so tests keep handles to what they added. At projects a widget's world
 * position into screen pixels through uiCamera. The touch commands take those pixels, so gestures
 * land where the sticker is drawn.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StickerTests : SceneTest
{
    const string P = "send PlantformInteractions ";
    /// <summary>
    /// The level's own 640x480 photo.
    /// </summary>
    string Photo { get { return Application.dataPath + "/1.png"; } }

    /// <summary>Level 1 with its photo, a second 64x128 image and the sticker tab open.</summary>
    string StartStickers()
    {
        StartEdit();
        // A second white image of another size lets the checks tell the picture behind each
        // sticker by its texture size; Dispose removes the data folder.
        string path = Image("small.png", 64, 128, Color.white);
        Run(P + "OnClickTabBtn 贴纸");
        return path;
    }

    static string Json(string type, string url)
    {
        // The colour 128|128|128|255 and size 30 are what the caption label checks expect.
        return "{\"sticker_url\":\"" + url + "\",\"sticker_type\":\"" + type + "\",\"sticker_text\":\"Hi\",\"sticker_text_font\":\"song\","
            + "\"sticker_text_color\":\"128|128|128|255\",\"sticker_text_size\":\"30\",\"sticker_text_coordinates\":\"0|0|0.9|0.9\"}";
    }

    PasterItemBtn Add(string type, string url)
    {
        Run(P + "OnClickAPaster " + Json(type, url), "frames 2");
        // Live holds the holder objects; the button sits below each one, so it is looked up under
        // the last holder.
        return Live.Last().GetComponentInChildren<PasterItemBtn>();
    }

    static List<GameObject> Live { get { return PasterObjectController.GetInstance.LivePasterList; } }

    static string At(Component c, float dx = 0, float dy = 0) { return At(c.gameObject, dx, dy); }

    static string At(GameObject c, float dx = 0, float dy = 0)
    {
        // dx and dy are screen pixels added after projection, and the sum is rounded so the touch
        // command gets whole numbers.
        Vector3 p = Find<Camera>("uiCamera").WorldToScreenPoint(c.transform.position);
        return Mathf.RoundToInt(p.x + dx) + " " + Mathf.RoundToInt(p.y + dy);
    }

    void Tap(string at)
    {
        // Ten frames after release let the tap's selection settle before the next check.
        Run("touch " + at, "release", "frames 10");
    }

    [Fact]
    public void AddEachTypeSelectsAndListsIt()
    {
        string small = StartStickers();
        PasterItemBtn image = Add("image", Photo);
        PasterItemBtn caption = Add("image_text", small);
        PasterItemBtn text = Add("text", "");
        Assert.Equal(new[] { image, caption, text }, Live.Select(g => g.GetComponentInChildren<PasterItemBtn>()));
        Assert.All(Live, g => Assert.Equal("PlaceHolder", g.transform.parent.name));
        // The image sticker keeps the photo's 640 width; the caption uses small.png, whose height
        // is 128.
        Assert.Equal(640, image.GetComponent<UITexture>().mainTexture.width);
        Assert.Equal(128, caption.GetComponent<UITexture>().mainTexture.height);
        UILabel label = caption.GetComponentInChildren<UILabel>();
        Assert.Equal("Hi", label.text);
        Assert.Equal(30, label.fontSize);
        // The red channel comes from 128 in the colour string: 128 / 255.
        Assert.Equal(128 / 255f, label.color.r, 3);
        Assert.Equal("Hi", text.GetComponentInChildren<UIInput>().value);
        // The newest sticker is selected and shows its close button; the two earlier ones do not.
        Assert.True(text.state && text.ObjClose.GetComponent<UISprite>().enabled);
        Assert.False(image.state || caption.state || image.ObjClose.GetComponent<UISprite>().enabled);

        // A file that does not exist is logged, and no sticker is added.
        Run(P + "OnClickAPaster " + Json("image", data + "/none.png"));
        Assert.True(Saw("[error] bytes is null"));
        // Once the tab has switched to 3D角色, a new sticker is refused, so the count stays at
        // three.
        Run(P + "OnClickTabBtn 3D角色", P + "OnClickAPaster " + Json("image", Photo));
        Assert.True(Saw("[error] not in state"));
        Assert.Equal(3, Live.Count);
    }

    [Fact]
    public void GesturesMoveTurnAndScaleTheSelectedSticker()
    {
        StartStickers();
        PasterItemBtn a = Add("image", Photo);
        Transform t = a.transform;
        Vector3 start = t.localPosition;
        // One finger moving 40 px right and 20 px up shifts the local position by (40, 20), so UI
        // units match screen pixels here.
        Run("touch " + At(a), "touch " + At(a, 20, 10), "touch " + At(a, 40, 20), "release");
        Assert.True(Vector3.Distance(start + new Vector3(40, 20, 0), t.localPosition) < 0.5f);

        UITexture tex = a.GetComponent<UITexture>();
        // Two fingers start 80 px apart on each side and spread to 160, which widens the texture
        // past 300.
        Run("touch " + At(a, 40) + " " + At(a, -40), "touch " + At(a, 60) + " " + At(a, -60), "touch " + At(a, 80) + " " + At(a, -80), "release");
        Assert.True(tex.width > 300);
        int width = tex.width;
        // The pair keeps its spread but tilts, so the sticker turns instead of growing.
        Run("touch " + At(a, 80) + " " + At(a, -80), "touch " + At(a, 80, 20) + " " + At(a, -80, -20), "touch " + At(a, 80, 40) + " " + At(a, -80, -40), "release");
        Assert.NotEqual(0f, t.eulerAngles.z);

        // The scale button: dragged straight outward it only resizes, dragged sideways it turns.
        t.rotation = Quaternion.identity;
        // Dragging the scale button outward along its diagonal grows the width by more than a
        // fifth and keeps the angle within 1°.
        Run("touch " + At(a.ObjScale), "touch " + At(a.ObjScale, 10, -10), "touch " + At(a.ObjScale, 100, -100), "release");
        Assert.True(tex.width > width * 1.2f);
        Assert.True(Mathf.Abs(Mathf.DeltaAngle(t.eulerAngles.z, 0)) < 1f);
        // A drag with a sideways part turns the sticker by more than 10°.
        Run("touch " + At(a.ObjScale), "touch " + At(a.ObjScale, 12, 0), "touch " + At(a.ObjScale, 150, 50), "release");
        Assert.True(Mathf.Abs(Mathf.DeltaAngle(t.eulerAngles.z, 0)) > 10f);
        // A touch that begins in a frame without a physics step still drags.
        Time.fixedDeltaTime = 1000f;
        start = t.localPosition;
        Run("touch " + At(a), "touch " + At(a, 20, 10), "touch " + At(a, 40, 20), "release");
        Assert.True(Vector3.Distance(start + new Vector3(40, 20, 0), t.localPosition) < 0.5f);
        Assert.DoesNotContain(lines, l => l.StartsWith("[error]"));
    }

    [Fact]
    public void TapsSelectAndDeselect()
    {
        StartStickers();
        PasterItemBtn a = Add("image", Photo);
        // a is dragged 200 px to the left, so b, which is placed at the same start, does not cover
        // it.
        Run("touch " + At(a), "touch " + At(a, -100), "touch " + At(a, -200), "release");
        PasterItemBtn b = Add("image", Photo);
        // Adding a sticker selects it and deselects the others.
        Assert.True(b.state && !a.state);
        Tap(At(a));
        Assert.True(a.state && !b.state);
        Assert.Equal(a.transform, TouchCtrlUI.GetInstance.optionObj);
        // The point 300 px above a is empty; a tap there deselects every sticker and clears the
        // touch target.
        Tap(At(a, 0, 300));
        Assert.False(a.state || b.state);
        Assert.Null(TouchCtrlUI.GetInstance.optionObj);
    }

    [Fact]
    public void ButtonsCloseMirrorRecolourAndEdit()
    {
        string small = StartStickers();
        PasterItemBtn caption = Add("image_text", small);
        UIInput input = caption.GetComponentInChildren<UIInput>();
        // The edit button focuses the caption's input field.
        Tap(At(caption.ObjEdit));
        Assert.True(input.isSelected);
        Tap(At(caption.ObjRotate));
        Assert.Equal(UIBasicSprite.Flip.Horizontally, caption.GetComponent<UITexture>().flip);
        // The close button removes the sticker from Live and destroys its label clone too.
        Tap(At(caption.ObjClose));
        Assert.Empty(Live);
        Assert.Null(Find("PasterLabel(Clone)"));

        PasterItemBtn text = Add("text", "");
        UILabel label = text.GetComponentInChildren<UILabel>();
        // The colour button toggles the text between black and white; its sprite shows the colour
        // the next tap will give.
        Tap(At(text.ObjColor));
        Assert.Equal(Color.black, label.color);
        Assert.Equal("white", text.ObjColor.GetComponent<UISprite>().spriteName);
        Tap(At(text.ObjColor));
        Assert.Equal(Color.white, label.color);
    }

    [Fact]
    public void ConfirmKeepsCancelRemovesLeavingConfirms()
    {
        StartStickers();
        PasterItemBtn kept = Add("image", Photo);
        // Confirm retags the holder as PasterItemSure and turns off selection and the close
        // button.
        Run(P + "ClosePaster confirm", "frames 1");
        Assert.Equal("PasterItemSure", kept.transform.parent.tag);
        Assert.False(kept.state || kept.ObjClose.GetComponent<UISprite>().enabled);

        Run(P + "OnClickTabBtn 贴纸");
        Add("text", "");
        Add("image", Photo);
        // Cancel removes both unconfirmed stickers, text and image; the confirmed one stays, and
        // only one button is left in the scene.
        Run(P + "ClosePaster cancel", "frames 1");
        Assert.Equal(new[] { kept.transform.parent.gameObject }, Live);
        Assert.Single(Object.FindObjectsOfType(typeof(PasterItemBtn)));

        Run(P + "OnClickTabBtn 贴纸");
        PasterItemBtn left = Add("text", "");
        // Leaving the tab confirms the pending sticker just as confirm does, so it stays in Live.
        Run(P + "OnClickTabBtn 3D角色", "frames 1");
        Assert.Equal("PasterItemSure", left.transform.parent.tag);
        Assert.Equal(2, Live.Count);
    }

    [Fact]
    public void LimitResetAfterCancelDeletesOnlyLiveStickersOfTheRefusedType()
    {
        string small = StartStickers();
        Add("image", Photo);
        Add("text", "");
        Run(P + "ClosePaster confirm", P + "OnClickTabBtn 贴纸");
        Add("image_text", small);
        // The image_text sticker is cancelled before the character arrives.
        Run(P + "ClosePaster cancel", "frames 1");
        AddCharacter("c1", extra: "\"pasterTypeLimit\":{\"limitType\":\"part\",\"containsArr\":[\"text\"]}");
        // The log shows the cancelled image_text no longer counts; only the confirmed image and
        // text do.
        Assert.True(Saw("hasImage = True | hasImage_text = False | hasText = True"));
        Assert.Contains("[android] resetScene()", lines);
        // Accepting the reset deletes the image sticker, which the character's limit refuses, and
        // keeps the text.
        Run(P + "SureToResetLimitFunction", "frames 1");
        Assert.Equal(new[] { "text" }, Live.Select(g => g.GetComponentInChildren<PasterItemBtn>().currentType));
    }

    [Fact]
    public void CharacterLimitRefusesStickerTypes()
    {
        StartEdit();
        AddCharacter("c1", extra: "\"pasterTypeLimit\":{\"limitType\":\"part\",\"containsArr\":[\"text\"]}");
        // Under the part limit that lists only text, the image is refused and the reason is
        // logged.
        Run(P + "OnClickTabBtn 贴纸", P + "OnClickAPaster " + Json("image", Photo));
        Assert.Empty(Live);
        Assert.True(Saw("pasterTypeLimit ~part"));
        Add("text", "");
        Assert.Single(Live);

        // Deleting the characters leaves the stickers, so the text sticker is still there.
        Run(P + "DeleteAllCharacters", P + "OnClickTabBtn 3D角色");
        AddCharacter("c2", extra: "\"pasterTypeLimit\":{\"limitType\":\"yes\"}");
        // The yes limit refuses even text, so Live still holds only the earlier sticker.
        Run(P + "OnClickTabBtn 贴纸", P + "OnClickAPaster " + Json("text", ""));
        Assert.True(Saw("pasterTypeLimit ~yes"));
        Assert.Single(Live);
    }
}
