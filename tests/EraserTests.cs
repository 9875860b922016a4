/*
 * Exercises the erase tool by driving screen touches through Run and reading back EraserTool.tex,
 * whose alpha the tests read as erased (1) or kept (0). StartErase opens the erase tab and sets
 * tool and brush size through EraseSet. Stroke turns coordinate pairs into one touch sequence, and
 * A and ErasedCount sample the mask. The tests cover painting, brush radius, the magnifier,
 * recover, move and zoom, undo, tint and opacity, resets, and the cases where nothing may be
 * painted.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The eraser of the photo-edit scene: strokes at real screen pixels over the photo (750x1334 screen,
// photo square from y 450 to 1200; a screen x maps to texture x * 640/750, screen y 700 to row 160).
public class EraserTests : SceneTest
{
    /// <summary>
    /// The set string is tool|size: the tests use 1 for erase, 2 for recover and 3 for move, with
    /// sizes 0 to 4.
    /// </summary>
    void StartErase(string set = "1|2")
    {
        StartEdit();
        Run("send PlantformInteractions OnClickTabBtn 擦除", "send PlantformInteractions EraseSet " + set);
    }

    // One finger down at the first point, moved through the others, lifted.
    void Stroke(params int[] xy)
    {
        for (int i = 0; i < xy.Length; i += 2)
        {
            Run("touch " + xy[i] + " " + xy[i + 1]);
        }
        Run("release", "frames 3");
    }

    static EraserTool Eraser { get { return Find<EraserTool>("EraserTool"); } }

    /// <summary>
    /// Alpha of the eraser's mask texture at a texture pixel (not a screen pixel).
    /// </summary>
    static float A(int x, int y)
    {
        return Eraser.tex.GetPixel(x, y).a;
    }

    /// <summary>
    /// Counts mask pixels above half alpha, so 0 means nothing is erased anywhere.
    /// </summary>
    static int ErasedCount()
    {
        return Eraser.tex.GetPixels().Count(c => c.a > 0.5f);
    }

    [Fact]
    public void EraseSetsTheMaskAlongTheStroke()
    {
        StartErase();
        Assert.False(Eraser.hasEditPhoto);
        Stroke(300, 700, 400, 700, 500, 700);
        Assert.True(Eraser.hasEditPhoto);
        // Normal: radius 35*640/750 = 29 texture pixels about row 160, stamps at x 256, 298 and the
        // last point 341.
        Assert.Equal(1f, A(256, 160));
        // Worked checks against the 29-pixel radius: row 186 is 26 from the centre row and inside,
        // row 192 is 32 away and outside. Row 130 is 30 above and just outside, and x 100 lies
        // left of the first stamp's edge at 256 - 29 = 227.
        Assert.Equal(1f, A(298, 186));
        Assert.Equal(1f, A(341, 160));
        Assert.Equal(0f, A(298, 192));
        Assert.Equal(0f, A(256, 130));
        Assert.Equal(0f, A(100, 160));
        // The brush sprite sits where the track last moved (screen x 350), the magnifier camera moved toward it.
        Camera ui = Find<Camera>("uiCamera");
        Assert.Equal(350f, ui.WorldToScreenPoint(Find("UISprite").transform.position).x, 0);
        Assert.True(Find("biggerCam").transform.localPosition.x < -1f);
    }

    [Fact]
    public void StampRadiusFollowsBrushSize()
    {
        StartErase();
        int[] radius = { 12, 21, 29, 38, 46 };
        for (int size = 0; size < 5; size++)
        {
            // Strokes are 130 screen px apart (about 111 texture px), more than twice the largest
            // 46-pixel radius, so no dab overlaps an earlier one. For size 2, x 320 gives tx 273,
            // and rows 187 and 191 straddle radius 29.
            int x = 60 + size * 130;
            Run("send PlantformInteractions EraseSet 1|" + size);
            Stroke(x, 700, x, 700);
            int tx = x * 640 / 750;
            Assert.Equal(1f, A(tx, 160 + radius[size] - 2));
            Assert.Equal(0f, A(tx, 160 + radius[size] + 2));
        }
    }

    [Fact]
    public void MagnifierSwitchesCornerNearTheFinger()
    {
        StartErase();
        Transform view = Find("Bigger").transform;
        Assert.Equal(-275f, view.localPosition.x, 0);
        Run("send PlantformInteractions EraseSet 1|4");
        Assert.False(Find<UIPanel>("UIPanel").enabled);
        // The second touch makes this a move. Only then does the magnifier panel turn on, and it
        // jumps from -275 to 276, the side away from a finger at x 120-130.
        Run("touch 120 1080", "touch 130 1070", "frames 10");
        Assert.True(Find<UIPanel>("UIPanel").enabled);
        Assert.Equal(276f, view.localPosition.x, 0);
        Run("touch 600 1080", "frames 10");
        Assert.Equal(-275f, view.localPosition.x, 0);
        Run("release");
        Assert.False(Find<UIPanel>("UIPanel").enabled);
    }

    [Fact]
    public void RecoverClearsOnlyWhereItPasses()
    {
        StartErase();
        Stroke(300, 700, 400, 700, 500, 700);
        Run("send PlantformInteractions EraseSet 2|0");
        // A size-0 recover dab at screen 300 (texture 256) clears that spot but not x 298, 42
        // pixels away. Texture x 500 was never erased, since the stroke's coverage ends near 341 +
        // 29 = 370.
        Stroke(300, 700, 300, 700);
        Assert.Equal(0f, A(256, 160));
        Assert.Equal(1f, A(298, 160));
        Assert.Equal(0f, A(500, 160));
        Assert.Equal(Eraser.t.GetPixel(256, 160).r, Eraser.tex.GetPixel(256, 160).r);
    }

    [Fact]
    public void MoveDragsAndZoomsWithoutPainting()
    {
        StartErase("3|0");
        Transform photo = Find("EraserTool").transform;
        Vector3 start = photo.localPosition;
        Stroke(300, 700, 350, 720, 400, 740);
        // A drag of (100, 40) screen pixels moves the photo by the same amounts in local units.
        Assert.Equal(start.x + 100, photo.localPosition.x, 1);
        Assert.Equal(start.y + 40, photo.localPosition.y, 1);
        Run("touch 300 700 450 700", "touch 250 700 500 700", "touch 150 700 600 700", "release", "frames 2");
        Assert.True(photo.localScale.x > 1.2f);
        Run("touch 300 700 450 700", "touch 350 700 400 700", "touch 370 700 380 700", "release",
            "touch 300 700 450 700", "touch 350 700 400 700", "touch 370 700 380 700", "release", "frames 2");
        // Two closing pinches, each shrinking the finger gap from 150 to 10, end at exactly 1, so
        // zooming out stops at the unscaled size.
        Assert.Equal(1f, photo.localScale.x);
        Assert.Equal(0, ErasedCount());
        Assert.False(Eraser.hasEditPhoto);
    }

    [Fact]
    public void UndoRevertsStrokesNewestFirst()
    {
        StartErase();
        // Undo with no history changes nothing and logs no error.
        Run("send PlantformInteractions EraseUndo");
        Assert.Equal(0, ErasedCount());
        Stroke(300, 700, 400, 700);
        int first = ErasedCount();
        Stroke(300, 900, 400, 900);
        // The recover dab is the third undoable step. The following undos peel off the recover,
        // then the second stroke, then the first, and a fourth undo leaves the empty mask as it
        // is.
        Run("send PlantformInteractions EraseSet 2|2");
        Stroke(300, 700, 300, 700);
        Assert.Equal(0f, A(256, 160));
        Run("send PlantformInteractions EraseUndo");
        Assert.Equal(1f, A(256, 160));
        Run("send PlantformInteractions EraseUndo");
        Assert.Equal(first, ErasedCount());
        Run("send PlantformInteractions EraseUndo");
        Assert.Equal(0, ErasedCount());
        Run("send PlantformInteractions EraseUndo");
        Assert.Equal(0, ErasedCount());
        Assert.DoesNotContain(lines, l => l.StartsWith("[error]"));
    }

    [Fact]
    public void OpacityAndEraseAreaToggleAndTheAreaTintHidesDuringCapture()
    {
        StartErase();
        UITexture front = Find<UITexture>("PhotoContainerTransformFront");
        UITexture edit = Find<UITexture>("EraserTool");
        Run("send PlantformInteractions EraseOpacity true");
        Assert.True(front.enabled);
        Run("send PlantformInteractions EraseOpacity false");
        Assert.False(front.enabled);
        Run("send PlantformInteractions ShowEraseRect True");
        Assert.Equal(Eraser.colorShow, edit.color);
        Run("send PlantformInteractions ShowEraseRect False");
        Assert.Equal(Color.white, edit.color);
        // One frame after the capture request the tint is already off, so the captured image is
        // untinted. It is back once the upload message has been sent.
        Run("send PlantformInteractions ShowEraseRect True", "send PlantformInteractions OnClickConfirmToCaptureImage", "frames 1");
        Assert.Equal(Color.white, edit.color);
        Run("frames 5");
        Assert.Contains(lines, l => l.StartsWith("[android] ToUploadEventActivity"));
        Assert.Equal(Eraser.colorShow, edit.color);
    }

    [Fact]
    public void LimitResetBringsBackTheUntouchedPhoto()
    {
        StartErase();
        Stroke(300, 700, 400, 700);
        Run("send PlantformInteractions EraseOpacity true");
        Assert.True(Eraser.hasEditPhoto);
        // Choosing a character whose eraseLimit is part makes the scene ask the native side for
        // resetScene; confirming with SureToResetLimitFunction clears the mask and hides the front
        // layer.
        Run("send PlantformInteractions OnClickTabBtn 3D角色",
            "send PlantformInteractions OnClickACharacter " + CharacterJson("c1", "s1", "\"eraseLimit\":{\"limitType\":\"part\"}"));
        Assert.Contains("[android] resetScene()", lines);
        Run("send PlantformInteractions SureToResetLimitFunction");
        Assert.Equal(0, ErasedCount());
        Assert.False(Eraser.hasEditPhoto);
        Assert.False(Find<UITexture>("PhotoContainerTransformFront").enabled);
    }

    [Fact]
    public void ResetEraserReloadsThePhotoOnAndroid()
    {
        Start("1");
        Run("frames 3", "send PlantformInteractions ShowView " + Application.dataPath + "/1.png", "frames 5",
            "send PlantformInteractions OnClickTabBtn 擦除", "send PlantformInteractions EraseSet 1|2");
        Stroke(300, 700, 400, 700);
        Assert.NotEqual(0, ErasedCount());
        // The cleared mask is checked five frames after the message, after ShowView's photo has
        // been reloaded.
        Run("send PlantformInteractions resetEraser x", "frames 5");
        Assert.Equal(0, ErasedCount());
        Assert.False(Eraser.hasEditPhoto);
    }

    [Fact]
    public void OutsideTheStateOrTheRectNothingChanges()
    {
        StartEdit();
        foreach (string m in new[] { "EraseSet 1|2", "EraseUndo", "EraseOpacity true", "ShowEraseRect True" })
        {
            Assert.Contains("[error] not in state", Run("send PlantformInteractions " + m));
        }
        Assert.False(Find<UITexture>("PhotoContainerTransformFront").enabled);
        Assert.Equal(Color.white, Find<UITexture>("EraserTool").color);
        Stroke(300, 700, 400, 700);
        Assert.Equal(0, ErasedCount());
        Run("send PlantformInteractions OnClickTabBtn 擦除", "send PlantformInteractions EraseSet 1|2");
        // This stroke starts at y 300, below the photo that begins at y 450, and moves onto it; a
        // stroke begun outside the rect paints nothing even where it later passes over the photo.
        Stroke(375, 300, 375, 500, 375, 700);
        Assert.Equal(0, ErasedCount());
        Run("send PlantformInteractions OnClickTabBtn 滤镜");
        Stroke(300, 700, 400, 700);
        Assert.Equal(0, ErasedCount());
        Assert.False(Eraser.hasEditPhoto);
    }
}
