/*
 * Checks the filter tab's AmplifyColorEffect on the FilterInfor object, the lomo overlay and the
 * per-series watermark. It sends PlantformInteractions and FilterInfor messages and reads the
 * component state back. Effect and Mark call Find on every access, so each read looks the
 * component up again. StartFilter enters the filter state that the filter messages need, and
 * WaterMark builds the JSON fragment that AddCharacter takes.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Filters, lomo and the series watermark of the photo-edit scene.
public class FilterTests : SceneTest
{
    static AmplifyColorEffect Effect { get { return Find<AmplifyColorEffect>("FilterInfor"); } }

    static UITexture Mark { get { return Find<UITexture>("WaterMarkController"); } }

    void StartFilter()
    {
        StartEdit();
        Run("send PlantformInteractions OnClickTabBtn 滤镜");
    }

    /// <summary>
    /// Writes a white image of the given size and returns the waterMarkPath field pointing at its
    /// plain path.
    /// </summary>
    string WaterMark(string name, int width, int height)
    {
        return "\"waterMarkPath\":\"" + Image(name, width, height, Color.white) + "\"";
    }

    [Fact]
    public void FilterTurnsTheEffectOnAndOff()
    {
        StartFilter();
        Run("send PlantformInteractions OnSelectFilter Old Film");
        Assert.True(Effect.enabled);
        Assert.Equal("Old Film", Effect.LutTexture.name);
        Run("send PlantformInteractions OnSelectFilter Vintage 10", "send PlantformInteractions OnFilterSliderChange 0.3");
        Assert.Equal("Vintage 10", Effect.LutTexture.name);
        // The blend amount is one minus the slider value: 1 - 0.3 = 0.7.
        Assert.Equal(0.7f, Effect.BlendAmount, 4);
        Run("send FilterInfor ManageFilter false");
        Assert.False(Effect.enabled);
        // Turning the filter back on restores the last chosen LUT rather than clearing it.
        Run("send FilterInfor ManageFilter true");
        Assert.Equal("Vintage 10", Effect.LutTexture.name);
        Run("send PlantformInteractions OnSelectFilter None");
        Assert.False(Effect.enabled);
        Assert.Null(Effect.LutTexture);
        // The names come back as one comma-separated string of 28 entries.
        Assert.Equal(28, Return("send PlantformInteractions GetAllFilterNames").Split(',').Length);
        // After the component is removed, a later filter selection must still log no error.
        Run("send PlantformInteractions DeleteFilterComponent", "frames 1", "send PlantformInteractions OnSelectFilter Old Film");
        Assert.Null(Find<AmplifyColorEffect>("FilterInfor"));
        Assert.DoesNotContain(lines, l => l.StartsWith("[error]"));
    }

    [Fact]
    public void SliderKeepsNoneOffAndAnUnknownFilterIsAnError()
    {
        StartFilter();
        Run("send PlantformInteractions OnSelectFilter none", "send PlantformInteractions OnFilterSliderChange 0.25");
        Assert.False(Effect.enabled);
        // The lowercase none is stored as None, and the slider does not switch the effect on for
        // it.
        Assert.Equal("None", Find<FilterInfor>("FilterInfor")._currentFilter);
        Run("send PlantformInteractions OnSelectFilter No Such");
        // An unknown name enables the effect with no LUT and logs the failed load path under
        // FilterImage.
        Assert.True(Effect.enabled);
        Assert.Null(Effect.LutTexture);
        Assert.True(Saw("[error] load filter error:  FilterImage/No Such"));
    }

    [Fact]
    public void FilterMessagesNeedTheFilterState()
    {
        StartEdit();
        foreach (string m in new[] { "OnSelectFilter Old Film", "OnFilterSliderChange 0.3", "OnClickLomo true" })
        {
            Assert.Contains("[error] not in state", Run("send PlantformInteractions " + m));
        }
        Assert.False(Effect.enabled);
        Assert.False(Find<UITexture>("lomo").enabled);
    }

    [Fact]
    public void LomoShowsAndHides()
    {
        StartFilter();
        UITexture lomo = Find<UITexture>("lomo");
        Assert.False(lomo.enabled);
        Run("send PlantformInteractions OnClickLomo true");
        Assert.True(lomo.enabled);
        Run("send PlantformInteractions OnClickLomo False");
        Assert.False(lomo.enabled);
        Run("send PlantformInteractions OnClickLomo True");
        Assert.True(lomo.enabled);
        // True and false are parsed in any case. Any other value logs an error and leaves the
        // overlay as it was.
        Assert.Contains("[error] OnClickLomo: on", Run("send PlantformInteractions OnClickLomo on"));
        Assert.True(lomo.enabled);
        Run("send PlantformInteractions OnClickLomo false");
        Assert.False(lomo.enabled);
    }

    [Fact]
    public void SeriesWatermarkShowsHidesInCaptureAndGoes()
    {
        StartEdit();
        Assert.False(Mark.enabled);
        AddCharacter("c1", "s1", WaterMark("wm1.png", 120, 40));
        Assert.True(Mark.enabled);
        Assert.Equal(120, Mark.width);
        Assert.Equal(40, Mark.height);
        // Like the erase tint, the watermark is faded to 0 for the capture and restored once the
        // upload message is sent.
        Run("send PlantformInteractions OnClickConfirmToCaptureImage", "frames 1");
        Assert.Equal(0f, Mark.alpha);
        Run("frames 5");
        Assert.Contains(lines, l => l.StartsWith("[android] ToUploadEventActivity"));
        Assert.Equal(1f, Mark.alpha);
        Run("send PlantformInteractions DeleteAllCharacters", "frames 3");
        Assert.False(Mark.enabled);
        Assert.Null(Mark.mainTexture);
    }

    [Fact]
    public void WatermarkIsFetchedOncePerSeries()
    {
        StartEdit("--platform", "OSXEditor");
        AddCharacter("c1", "s1", WaterMark("wm1.png", 120, 40));
        // wm2.png does not exist yet, so the first watermark stays. After the file is written,
        // another character of series s2 loads it at 90x30, so the earlier failed load did not
        // block a retry.
        AddCharacter("c2", "s2", "\"waterMarkPath\":\"file://" + Path.Combine(data, "wm2.png") + "\"");
        Assert.Equal(120, Mark.width);
        Image("wm2.png", 90, 30, Color.white);
        AddCharacter("c3", "s2", "\"waterMarkPath\":\"file://" + Path.Combine(data, "wm2.png") + "\"");
        Assert.Equal(90, Mark.width);
        Assert.Equal(30, Mark.height);
        // Counts the missing-file lines before returning to series s1, to show that switching back
        // adds no new failed fetch.
        int fetches = lines.Count(l => l.Contains("No such image file!"));
        AddCharacter("c4", "s1", WaterMark("wm1.png", 120, 40));
        Assert.Equal(120, Mark.width);
        Assert.Equal(fetches, lines.Count(l => l.Contains("No such image file!")));
        // A series with no watermark path hides the watermark.
        AddCharacter("c5", "s3");
        Assert.False(Mark.enabled);
    }
}
