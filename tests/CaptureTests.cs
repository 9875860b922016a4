/*
 * Drives a photo save through the native confirm message and checks the logged native calls, the
 * UI hidden during the capture and restored after, and the saved JPEG. Uploads pulls the path and
 * character list from the upload log lines, SizeOf decodes a saved file and CaptureSize floors the
 * capture rect, so each test can compare photo size with rect size. Other tests cover the editor
 * and special-chip paths, overlapping saves, and the native queries and panels.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class CaptureTests : SceneTest
{
    const string Save = "send PlantformInteractions OnClickConfirmToCaptureImage";

    /// <summary>The path and the list of each ToUploadEventActivity call among the lines.</summary>
    static string[][] Uploads(System.Collections.Generic.IEnumerable<string> seen)
    {
        const string call = "[android] ToUploadEventActivity(";
        // Cuts the prefix and the closing bracket, then splits at the last ".jpg:" so the path
        // keeps its extension (+4) and the list starts after the colon (+5): "[android]
        // ToUploadEventActivity(/d/a.jpg:c1|c2)" gives ["/d/a.jpg", "c1|c2"].
        return seen.Where(l => l.StartsWith(call)).Select(l => l.Substring(call.Length, l.Length - call.Length - 1))
            .Select(s => new[] { s.Substring(0, s.LastIndexOf(".jpg:") + 4), s.Substring(s.LastIndexOf(".jpg:") + 5) }).ToArray();
    }

    internal static int[] SizeOf(string file)
    {
        // The 2×2 size is a placeholder; LoadImage resizes the texture to the decoded image, and
        // the assert fails the test when the bytes do not decode.
        Texture2D t = new Texture2D(2, 2);
        Assert.True(t.LoadImage(File.ReadAllBytes(file)));
        return new[] { t.width, t.height };
    }

    internal static int[] CaptureSize()
    {
        Rect r = RectCtr.Instance.GetCaptureRect();
        return new[] { Mathf.FloorToInt(r.width), Mathf.FloorToInt(r.height) };
    }

    [Fact]
    public void SaveOnAndroidUploadsWithTheCharacters()
    {
        StartEdit();
        AddCharacter("c1");
        AddCharacter("c2");
        Run("send PlantformInteractions OnClickTabBtn 擦除", "send PlantformInteractions ShowEraseRect true",
            "send PlantformInteractions OnClickTabBtn 滤镜", "send PlantformInteractions OnSelectFilter Vibrance");
        UIWidget mark = Find<UITexture>("WaterMarkController");

        // These checks run right after the save message with no frame between: the state is none,
        // the close button and erase rect are hidden and the watermark is transparent.
        Run(Save);
        Assert.Equal(StateCtr.State.none, StateCtr.GetInstance._state);
        Assert.False(Find("btnClose").activeSelf);
        Assert.Equal(0f, mark.alpha);
        Assert.False(EraserTool.GetInstance.IsShowEraseRect);
        // Five frames later the watermark and erase rect are back, and exactly one upload carries
        // the character IDs joined by "|" in the order added.
        var seen = Run("frames 5");
        Assert.Equal(1f, mark.alpha);
        Assert.True(EraserTool.GetInstance.IsShowEraseRect);
        Assert.Contains("[android] saveImagePath(CharacterCamera)", seen);
        string[] upload = Uploads(seen).Single();
        Assert.Equal("c1|c2", upload[1]);
        Assert.StartsWith(Path.GetFullPath(data), upload[0]);
        // The photo is the floored capture rect (CaptureScreen.StartInit).
        Assert.Equal(CaptureSize(), SizeOf(upload[0]));

        // With no characters left, a ResultCaptureImage message yields another upload whose list
        // is empty and whose file is new and on disk.
        Run("send PlantformInteractions DeleteAllCharacters", "frames 2", "send PlantformInteractions ResultCaptureImage x");
        string[] second = Uploads(Run("frames 5")).Single();
        Assert.Equal("", second[1]);
        Assert.NotEqual(upload[0], second[0]);
        Assert.True(File.Exists(second[0]));
    }

    [Fact]
    public void SaveInTheEditorWritesScreenshotUnderDataPath()
    {
        Start("1", "--platform", "OSXEditor");
        Run("frames 5");
        Assert.Equal(640, Find<UITexture>("PhotoContainer").mainTexture.width);
        var seen = Run(Save, "frames 5");
        // The editor platform logs no native call and no error, and writes the photo to
        // screenshot.jpg under Application.dataPath.
        Assert.DoesNotContain(seen, l => l.StartsWith("[android]") || l.StartsWith("[error]"));
        Assert.Equal(CaptureSize(), SizeOf(Application.dataPath + "/screenshot.jpg"));
    }

    [Fact]
    public void SpecialChipCapturesThroughAScreenshot()
    {
        StartEdit();
        try
        {
            Run("send PlantformInteractions SpecialCpu mt6000");
            Assert.False(CaptureScreen.isMZ);
            Run("send PlantformInteractions SpecialCpu mt6795", Save, "frames 10");
            Assert.True(CaptureScreen.isMZ);
            Assert.False(File.Exists(Application.persistentDataPath + "/ssss.png"));
            // ScaleTextureCutOut crops the floored capture rect.
            Assert.Equal(CaptureSize(), SizeOf(Uploads(lines).Single()[0]));
        }
        finally
        {
            // isMZ is static, so it is reset here or it would carry into later tests run in the
            // same process.
            CaptureScreen.isMZ = false;
        }
    }

    [Fact]
    public void SecondSaveWhileOneRunsLogsAndResetsTheFlag()
    {
        StartEdit();
        // Two saves in one step: the second is refused with one logged error and only one upload
        // happens, and a later save uploads again, so the flag does not stay set.
        var seen = Run(Save, Save, "frames 5");
        Assert.Single(seen, "[error] capture failed");
        Assert.Single(Uploads(seen));
        Assert.Single(Uploads(Run(Save, "frames 5")));
    }

    [Fact]
    public void NativeQueriesWithNoCharacterAnswerEmpty()
    {
        StartEdit();
        Assert.Equal("", Return("send PlantformInteractions GetCurrentCharacterJson"));
        Assert.Equal("", Return("send PlantformInteractions GetAllCharacterList"));
        Assert.Equal("{\"hasFunction\":\"false\",\"xPos\":\"0\",\"yPos\":\"0\"}", Return("send PlantformInteractions GetCharacterLookCameraState"));
        Assert.Equal("false", Return("send PlantformInteractions IsCharacterHasLookCameraFunction"));
    }

    [Fact]
    public void NativePanelsAndRefusals()
    {
        StartEdit();
        // With no character the light button cannot be clicked; once one is added it opens the
        // native panel with the light and shadow values in that order.
        Assert.Equal(new[] { "[error] click: a touch on btnLight does not reach it (no collider, disabled, hidden or covered)" }, Run("click btnLight"));
        AddCharacter("c1");
        Run("send PlantformInteractions OnSliderChangeLightIntensity 0.4", "send PlantformInteractions ChangeShadowIntensity 0.6");
        Assert.Contains("[android] showCharaControlPop(0.4, 0.6)", Run("click btnLight"));
        string json = Return("send PlantformInteractions GetCurrentCharacterJson");
        string look = Return("send PlantformInteractions IsCharacterHasLookCameraFunction");
        Assert.Contains("[android] showCharaEditPop(" + json + ", " + look + ")", Run("click btnEdit"));

        Assert.Equal(new[] { "[android] addCharaMore()", "[android] loadSceneDialog(false)" },
            Run("send PlantformInteractions CanNotAddMoreCharacter").Where(l => l.StartsWith("[android]")));
        Assert.Equal(new[] { "[android] addDifferentSeriesTip()", "[android] loadSceneDialog(false)" },
            Run("send PlantformInteractions CanNotAddDiffrentSerieCharacter").Where(l => l.StartsWith("[android]")));
    }
}
