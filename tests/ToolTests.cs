// The tool and test scenes: each job through its level, its buttons and the messages it sends.
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

public class ToolTests : SceneTest
{
    /// <summary>
    /// Any line the host printed with the error tag fails the test.
    /// </summary>
    void AssertNoErrors()
    {
        Assert.DoesNotContain(lines, l => l.StartsWith("[error]"));
    }

    [Fact]
    public void ModelTestLoadsPosesFacesFiltersAndRefreshesTheLightReadout()
    {
        // ModelTest reads its main light limit within five frames.
        Start("ModelTest");
        Run("frames 5");
        Assert.Equal(0.6f, Find<ModelTestUIManager>("ModelTestUIManager").mainLightMax);

        // The background button loads screenshot.png from the persistent data folder as the photo,
        // 640 pixels wide.
        Run("click Btn_LoadBG", "frames 5");
        Assert.Contains("[log] ReadChoosedPhoto path = file://" + Application.persistentDataPath + "/screenshot.png", lines);
        Assert.Equal(640, Find<UITexture>("PhotoContainer").mainTexture.width);

        // The bundle from the server yields a character with fewer faces than poses.
        Host.bundleAssets = () =>
        {
            // The replaced bundle yields three pose clips and two face clips, so the face button
            // has to wrap sooner than the pose button.
            GameObject c = Prefabs.Character();
            c.GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController(new[]
                { new AnimationClip("pose1", 1f), new AnimationClip("pose2", 1f), new AnimationClip("pose3", 1f), new AnimationClip("face1", 1f), new AnimationClip("face2", 1f) });
            return new[] { c };
        };
        Run("click Btn_LoadCharacter", "frames 10");
        // The loaded character appears in the platform's character list under the id test.
        Assert.Equal("test", Return("send PlantformInteractions GetAllCharacterList"));

        int from = lines.Count;
        Run("click Btn_pose", "click Btn_pose", "click Btn_face", "click Btn_face", "click Btn_face");
        // Each played clip is taken from the text after "= " in the logged lines since from; the
        // third face click wraps to face1.
        string[] played = lines.Skip(from).Where(l => l.Contains("_animationStateName = ")).Select(l => l.Substring(l.IndexOf("= ") + 2)).ToArray();
        Assert.Equal(new[] { "pose1", "pose2", "face1", "face2", "face1" }, played);

        Rect r = RectCtr.Instance.GetCaptureRect();
        float x = r.x + 0.75f * r.width;
        // Clicking three quarters across the capture rect at its centre height sets the look
        // target to (0.75, 0.5).
        Run("click Btn_Look", "mouse down " + x + " " + r.center.y, "mouse up " + x + " " + r.center.y);
        Assert.Equal(new Vector2(0.75f, 0.5f), CCharacter.CurrentControlled.ControlBarPos);

        Run("click Btn_bound");
        // isShow is private, so it is read by reflection after the bound button hides the bounds.
        Assert.False((bool)typeof(CharacterBounds).GetField("isShow", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(CCharacter.CurrentControlled.characterBounds));

        // The capture sends the upload page request to Android.
        Run("click Btn_capture", "frames 5");
        Assert.True(Saw("[android] ToUploadEventActivity("));

        string[] filters = FilterInfor.GetInstance.GetFilters;
        Run("click btn_next");
        Assert.Equal(filters[1], FilterInfor.GetInstance._currentFilter);
        // Two steps back from filters[1] pass index 0 and wrap to the last filter.
        Run("click btn_previous", "click btn_previous");
        Assert.Equal(filters[filters.Length - 1], FilterInfor.GetInstance._currentFilter);

        Run("click Btn_erase");
        Assert.True(StateCtr.GetInstance.isCurrentState(StateCtr.State.Erase));
        Run("click Btn_character");
        Assert.True(StateCtr.GetInstance.isCurrentState(StateCtr.State.Character));

        // Half a second lets the readout refresh, so the label starts with the new main light
        // intensity to two decimals.
        Run("send PlantformInteractions OnSliderChangeLightIntensity 0.1", "wait 0.5");
        Assert.StartsWith("mainLight: " + Find<Light>("_MainLight").intensity.ToString("f2") + " ;", Return("inspect Label_info UILabel.text"));
        AssertNoErrors();
    }

    [Fact]
    public void CapturePoseListsPosesUploadsAPictureAndTogglesItsPanel()
    {
        // The OSX editor platform is passed to the Player for this level.
        Start("CapturePose", "--platform", "OSXEditor");
        Run("frames 5");
        // The background texture is checked at pixel (5, 5): its green is 0.5.
        Color bg = ((Texture2D)Find<UITexture>("PhotoContainer").mainTexture).GetPixel(5, 5);
        Assert.Equal(0.5f, bg.g, 2);
        Assert.True(File.Exists(Application.dataPath + "/screenshot.png"));

        // A character id that is not a number sends no request.
        Run("send Input_characterId set_value abc", "click Btn_requestData", "frames 3");
        // The non-numeric id builds no list, so no pose1 row exists.
        Assert.Null(Find("pose1"));
        Run("send Input_characterId set_value 7", "click Btn_requestData", "frames 3");
        // Character 7 starts with pose1 without a picture ("not set") and pose2 with one ("set").
        Assert.Equal("not set", Return("inspect label_state UILabel.text"));
        Assert.Equal("set", Find("pose2").transform.Find("label_state").GetComponent<UILabel>().text);

        Run("click Btn_LoadCharacter", "frames 10");
        Assert.NotNull(CCharacter.CurrentControlled);

        // Updating pose1 uploads a picture and marks its row set.
        Run("click pose1", "click Btn_UpdateData", "frames 10");
        Assert.Equal("set", Find("pose1").transform.Find("label_state").GetComponent<UILabel>().text);
        string api = Path.Combine(Host.dataFolder, "servers", "api.example:8001");
        // The uploaded photo has the capture size, and the character's pose list now links pose1
        // to an image URL.
        Assert.Equal(CaptureTests.CaptureSize(), CaptureTests.SizeOf(Path.Combine(api, "photos", "1.png")));
        Assert.Contains("\"id\":\"1\",\"animation_clip_name\":\"pose1\",\"animation_image_url\":\"http", File.ReadAllText(Path.Combine(api, "poses_7.json")));

        int from = lines.Count;
        Run("click Btn_face", "click Btn_face", "click Btn_face");
        Assert.Equal(new[] { "face1", "face2", "face1" }, lines.Skip(from).Where(l => l.Contains("_animationStateName = ")).Select(l => l.Substring(l.IndexOf("= ") + 2)).ToArray());

        // The shadow button toggles the strength between 0 and 0.8.
        Run("click Btn_Look", "click Btn_bound", "click Btn_Shadow");
        Assert.Equal(0f, LightAndShadowController.GetInstance.GetCurrentShadowIntensity());
        Run("click Btn_Shadow");
        Assert.Equal(0.8f, LightAndShadowController.GetInstance.GetCurrentShadowIntensity(), 3);

        // The two sliders, as their change events call the tool.
        Run("send CapturePoseTool OnSliderValueChanged 0.7");
        // The intensity slider at 0.7 gives 0.1 + 0.5 × 0.7 = 0.45 for the main light, and
        // exposure 1.3 + 0.3 / 0.6 × 1.1 = 1.85.
        Assert.Equal(0.1f + 0.5f * 0.7f, Find<Light>("_MainLight").intensity, 3);
        Assert.Equal(1.3f + 0.3f / 0.6f * 1.1f, RenderSettings.skybox.GetFloat("_Exposure"), 3);
        Run("send CapturePoseTool OnSliderValueChanged_Dir 0.75");
        // A direction slider value of 0.75 corresponds to the picker point 0.5|-0.5.
        Assert.Equal("0.5|-0.5", Return("send PlantformInteractions GetSliderValue_LightDirection"));

        // Each call toggles the capture panel's root between inactive and active.
        Run("send PlantformInteractions TriggerCapturePannel");
        Assert.False(Find("UIRoot_CapturePose").activeSelf);
        Run("send PlantformInteractions TriggerCapturePannel");
        Assert.True(Find("UIRoot_CapturePose").activeSelf);

        // Character 8 has its own list: its one pose, pose2, without a picture.
        Run("send Input_characterId set_value 8", "click Btn_requestData", "frames 3");
        // Character 8's list has only pose2, so pose1's row is gone and the first row found is not
        // set.
        Assert.Null(Find("pose1"));
        Assert.Equal("not set", Return("inspect label_state UILabel.text"));
        AssertNoErrors();
    }

    [Fact]
    public void TestPasterAddsTheThreeStickersAndFetchesItsImageOnce()
    {
        // TestPaster fetches its image once the photo is chosen, and it writes paster.png with the
        // same bytes as 1.png.
        Start("TestPaster");
        Run("frames 3", "send PlantformInteractions SelectAPicture file://" + Application.dataPath + "/1.png", "frames 5");
        string paster = Application.persistentDataPath + "/paster.png";
        byte[] fetched = File.ReadAllBytes(paster);
        Assert.Equal(File.ReadAllBytes(Application.dataPath + "/1.png"), fetched);

        Run("click Btn_paster_image", "frames 3", "click Btn_paster_image_text", "frames 3", "click Btn_paster_text", "frames 3");
        // Confirmed stickers change tag, so both tags are counted to find all three.
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("PasterItem").Length + GameObject.FindGameObjectsWithTag("PasterItemSure").Length);
        Assert.True(Saw("\"sticker_type\":\"image_text\",\"sticker_text\":\"Hello\",\"sticker_text_font\":\"song\",\"sticker_text_color\":\"255|255|255|255\",\"sticker_text_size\":\"100\""));
        Assert.True(Saw("\"sticker_type\":\"text\""));
        AssertNoErrors();

        // With paster.png on disk the next start fetches nothing (the server has lost its file).
        File.Delete(Path.Combine(Host.dataFolder, "servers", "www.demo-assets.example", "test", "modelTest", "1.png"));
        // The server's copy is deleted, so an unchanged paster.png after restart shows that no
        // fetch ran.
        Start("TestPaster");
        Run("frames 3");
        Assert.Equal(fetched, File.ReadAllBytes(paster));
    }

    [Fact]
    public void TestFilterWalksTheFiltersAndTogglesLomo()
    {
        Start("testFilter");
        Run("frames 3");
        string[] names = FilterInfor.GetInstance.GetFilters;
        int n = names.Length;
        Run("click btn_previous");
        // Stepping back from the first filter wraps to the last; the label reads the name, a line
        // break and position/count.
        Assert.Equal(names[n - 1] + " \n " + n + "/" + n, Find<UILabel>("Label_filterInfo").text);
        Run("click btn_next");
        // Next from the last filter wraps to the first, 1/n.
        Assert.Equal(names[0] + " \n 1/" + n, Find<UILabel>("Label_filterInfo").text);
        Run("click btn_next");
        Assert.Equal(names[1], FilterInfor.GetInstance._currentFilter);

        // The lomo button toggles the lomo texture on and off.
        Run("click Btn_lomo");
        Assert.True(Find<UITexture>("lomo").enabled);
        Run("click Btn_lomo");
        Assert.False(Find<UITexture>("lomo").enabled);
    }

    [Fact]
    public void TestWebCameraSwitchesBetweenBackAndFront()
    {
        Start("TestWebCamera");
        Run("frames 10", "click btn_front");
        // The camera's device name is looked up among the webcam devices to check which way it
        // faces.
        Assert.True(WebCamTexture.devices.First(d => d.name == Return("inspect WebCam WebCam.deviceName")).isFrontFacing);
        Run("click btn_back");
        Assert.False(WebCamTexture.devices.First(d => d.name == Return("inspect WebCam WebCam.deviceName")).isFrontFacing);
        AssertNoErrors();
    }

    [Fact]
    public void TesterSetsThePlacedCharacterUpForAR()
    {
        Start("tester");
        Run("frames 5");
        // The tester places a character whose name starts with test_test_, gives it bounds and
        // makes it the AR controller's target.
        CCharacter cc = Find<tester>("tester").cc;
        Assert.StartsWith("test_test_", cc.name);
        Assert.NotNull(cc.characterBounds);
        Assert.Same(cc.transform, Find<EvenTouch_AR>("_characterController").target);
        AssertNoErrors();
    }

    [Fact]
    public void TestCharacterDataLogsTheParsedCharacter()
    {
        Start("testCharacterData");
        Run("frames 2");
        // The level logs the parsed character as JSON; the check covers the prefix up to the pose
        // list.
        Assert.True(Saw("[log] {\"mPath\":\"file://" + Application.streamingAssetsPath + "/asset_u3d.assetbundle\",\"mSerieID\":\"test\",\"mCharacterID\":\"test\",\"mPoseList\":[\"pose1\",\"pose2\",\"pose3\"]"));
        Assert.Equal("face1", Find<testCharacterData>("testCharacterData").data.mSelectFace);
    }
}
