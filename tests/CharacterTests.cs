// Characters in the photo-edit scene: load, clone, limits, select, delete, corner buttons,
// animation, head-look and the rotate handle, through the messages the native side sends.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class CharacterTests : SceneTest
{
    /// <summary>
    /// Target object and trailing space for native messages; a method name and its argument follow.
    /// </summary>
    const string Send = "send PlantformInteractions ";

    static CCharacter Current { get { return CCharacter.CurrentControlled; } }

    /// <summary>
    /// The touches between the tab click and the release make the stroke; the asserts confirm each
    /// edit took before the limit tests depend on them.
    /// </summary>
    void Edits()
    {
        // an erase stroke, a filter and a text sticker
        Run(Send + "OnClickTabBtn 擦除", "touch 300 800", "touch 350 820", "touch 400 850", "touch 450 900", "release",
            Send + "OnClickTabBtn 滤镜", Send + "OnSelectFilter Old Film", Send + "OnClickTabBtn 贴纸",
            Send + "OnClickAPaster {\"sticker_url\":\"\",\"sticker_type\":\"text\",\"sticker_text\":\"hi\",\"sticker_text_font\":\"\","
                + "\"sticker_text_color\":\"\",\"sticker_text_size\":\"\",\"sticker_text_coordinates\":\"\"}", "frames 3");
        Assert.True(EraserTool.GetInstance.hasEditPhoto);
        Assert.Equal("Old Film", FilterInfor.GetInstance._currentFilter);
        Assert.Single(PasterObjectController.GetInstance.LivePasterList);
    }

    [Fact]
    public void AddPlacesSelectsAndPinsTheCornerButtons()
    {
        StartEdit();
        AddCharacter("c1");
        // Adding shows the loading dialog, closes it and asks native for the light JSON.
        Assert.True(Saw("[android] loadSceneDialog(true)") && Saw("[android] loadSceneDialog(false)") && Saw("[android] getLightJson()"));
        CCharacter c1 = Current;
        Assert.Equal("c1", c1.characterData.mCharacterID);
        Assert.Equal("character1", c1.characterLayerName);
        Assert.Equal(LayerMask.NameToLayer("character1"), c1.gameObject.layer);
        // The first character stands at z 42, centred in x on the capture rect seen at that depth;
        // each later add stands 10 nearer, so z goes 42, 32, 22.
        Assert.Equal(42f, c1.transform.position.z, 3);
        Rect r = RectCtr.Instance.GetCaptureRect();
        Vector3 centre = Camera.main.ScreenToWorldPoint(new Vector3(r.center.x, r.center.y, 42));
        Assert.Equal(centre.x, c1.transform.position.x, 3);
        Assert.Equal(new[] { "pose1", "face1" }, c1.GetComponent<Animator>().layerStates);
        Assert.NotNull(c1.shadowObj);
        Assert.Same(c1.characterBounds, CharacterBounds.currentBound);

        Camera ui = Find<Camera>("uiCamera");
        // The close button is pinned to the bounds' left-top corner, converted into the UI
        // camera's local space, to two decimals.
        Vector3 corner = ui.transform.InverseTransformPoint(c1.characterBounds.posLeftTop);
        Assert.Equal(corner.x, Find("btnClose").transform.localPosition.x, 2);
        Assert.Equal(corner.y, Find("btnClose").transform.localPosition.y, 2);
        Assert.True(Find<UISprite>("btnShadow").enabled);

        AddCharacter("c2");
        Assert.Equal("c2", Current.characterData.mCharacterID);
        Assert.Equal("character2", Current.characterLayerName);
        Assert.Equal(32f, Current.transform.position.z, 3);

        // Adding an ID already present clones it: a new instance with the same ID, listed again in
        // add order.
        AddCharacter("c1");
        Assert.True(Saw("==clone"));
        Assert.Equal(3, CCharacter.AllCharacterList.Count);
        Assert.Equal("c1", Current.characterData.mCharacterID);
        Assert.NotSame(c1, Current);
        Assert.Equal(22f, Current.transform.position.z, 3);
        Assert.Equal("c1|c2|c1", Return(Send + "GetAllCharacterList"));
    }

    [Fact]
    public void AddOutOfStateOrWithAMissingBundleAddsNothing()
    {
        StartEdit();
        // A character message sent while the sticker tab is active is refused; one whose bundle is
        // missing fails to load, the loading dialog still ends closed, and nothing is added or
        // selected.
        Run(Send + "OnClickTabBtn 贴纸", Send + "OnClickACharacter " + CharacterJson("c1"), "frames 10");
        Assert.True(Saw("[error] not in state"));
        string missing = CharacterJson("c1").Replace("asset_u3d.assetbundle", "none.assetbundle");
        Run(Send + "OnClickTabBtn 3D角色", Send + "OnClickACharacter " + missing, "frames 10");
        Assert.True(Saw("[error] load character failed"));
        Assert.Equal("[android] loadSceneDialog(false)", lines.Last(l => l.Contains("loadSceneDialog")));
        Assert.Empty(CCharacter.AllCharacterList);
        Assert.Null(Current);
    }

    [Fact]
    public void MaxNumLimitRefusesPastTheCount()
    {
        StartEdit();
        // Of the three adds only two succeed, and the max-count toast is shown.
        AddCharacter("c1", extra: "\"maxNumLimit\":\"2\"");
        AddCharacter("c1", extra: "\"maxNumLimit\":\"2\"");
        AddCharacter("c2");
        Assert.Equal(2, CCharacter.AllCharacterList.Count);
        Assert.True(Saw("[android] TosMsg(已添加当前模型的最大数量)"));
    }

    [Fact]
    public void OtherSeriesYesRefusesAnotherSeries()
    {
        StartEdit();
        // With limitType yes on c1, a character of series s2 is refused with a toast while one of
        // series s1 is accepted.
        AddCharacter("c1", extra: "\"otherSeriesLimit\":{\"limitType\":\"yes\"}");
        AddCharacter("c2", "s2");
        Assert.Single(CCharacter.AllCharacterList);
        Assert.True(Saw("[android] TosMsg(当前模型不能和其他系列的模型同时添加)"));
        AddCharacter("c2", "s1");
        Assert.Equal(2, CCharacter.AllCharacterList.Count);
    }

    [Fact]
    public void OtherSeriesPartAllowsOnlyTheListedSeries()
    {
        StartEdit();
        // With limitType part, only series in containsArr may join: s2 is refused, another c1 in
        // s1 carrying the same limit joins, and s3 joins.
        AddCharacter("c1", extra: "\"otherSeriesLimit\":{\"limitType\":\"part\",\"containsArr\":[\"s3\"]}");
        AddCharacter("c2", "s2");
        Assert.Single(CCharacter.AllCharacterList);
        AddCharacter("c1", "s1", "\"otherSeriesLimit\":{\"limitType\":\"part\",\"containsArr\":[\"s3\"]}");
        AddCharacter("c3", "s3");
        Assert.Equal("c1|c1|c3", Return(Send + "GetAllCharacterList"));
    }

    [Fact]
    public void ClashingLimitsAskForAResetThatClearsTheNamedEdits()
    {
        StartEdit();
        Edits();
        // The new character forbids erasing and filters and allows only image stickers, which
        // clash with the edits above, so the add asks native for a reset and adds nothing;
        // confirming clears the filter and the text sticker.
        AddCharacter("c1", extra: "\"eraseLimit\":{\"limitType\":\"yes\"},\"filterLimit\":{\"limitType\":\"yes\"},"
            + "\"pasterTypeLimit\":{\"limitType\":\"part\",\"containsArr\":[\"image\"]}");
        Assert.True(Saw("[android] resetScene()"));
        Assert.Empty(CCharacter.AllCharacterList);
        Run(Send + "SureToResetLimitFunction", "frames 2");
        Assert.Equal("None", FilterInfor.GetInstance._currentFilter);
        Assert.Empty(PasterObjectController.GetInstance.LivePasterList);
    }

    [Fact]
    public void TheAndroidResetMessageClearsOnlyWhatWasNamed()
    {
        StartEdit();
        Edits();
        // Here only filters clash; the resetScene reply clears the filter but leaves the erase and
        // the sticker, after which the same character can be added.
        AddCharacter("c1", extra: "\"filterLimit\":{\"limitType\":\"yes\"}");
        Assert.Empty(CCharacter.AllCharacterList);
        Run(Send + "resetScene ok", "frames 2");
        Assert.Equal("None", FilterInfor.GetInstance._currentFilter);
        Assert.True(EraserTool.GetInstance.hasEditPhoto);
        Assert.Single(PasterObjectController.GetInstance.LivePasterList);
        AddCharacter("c1", extra: "\"filterLimit\":{\"limitType\":\"yes\"}");
        Assert.Single(CCharacter.AllCharacterList);
    }

    [Fact]
    public void ForbiddenTabsAreRefused()
    {
        StartEdit();
        // Each forbidden tab leaves the state on Character and shows one forbidden-use toast, so
        // three tabs give three toasts.
        AddCharacter("c1", extra: "\"eraseLimit\":{\"limitType\":\"yes\"},\"filterLimit\":{\"limitType\":\"yes\"},\"pasterTypeLimit\":{\"limitType\":\"yes\"}");
        foreach (string tab in new[] { "擦除", "贴纸", "滤镜" })
        {
            Run(Send + "OnClickTabBtn " + tab);
            Assert.Equal(StateCtr.State.Character, StateCtr.GetInstance._state);
        }
        Assert.Equal(3, lines.Count(l => l.StartsWith("[android] TosMsg(当前模型禁止使用")));
    }

    [Fact]
    public void CloseDeletesTheCurrentAndDeleteAllClearsAll()
    {
        StartEdit();
        AddCharacter("c1");
        CCharacter c1 = Current;
        AddCharacter("c2");
        // Close deletes the current character and selection returns to the one left;
        // DeleteAllCharacters then clears the list and the selection and hides the close button.
        Run("click btnClose", "frames 2");
        Assert.Same(c1, Current);
        Assert.Single(CCharacter.AllCharacterList);
        Run(Send + "DeleteAllCharacters", "frames 2");
        Assert.Empty(CCharacter.AllCharacterList);
        Assert.Null(Current);
        Assert.False(Find<UISprite>("btnClose").enabled);
        Assert.True(Saw("all  CCharacter deleted"));
    }

    [Fact]
    public void AnimationChangesTheLayerAndTheReportedJson()
    {
        StartEdit();
        AddCharacter("c1");
        Animator anim = Current.GetComponent<Animator>();
        // Pose and face play on separate layers and are reported in the character JSON; a special
        // animation replaces layer 0 and an unknown pose logs an error, and neither changes the
        // reported JSON.
        Run(Send + "ChangeCharacterAnimation pose2", Send + "ChangeCharacterAnimation face2", "frames 1");
        Assert.Equal(new[] { "pose2", "face2" }, anim.layerStates);
        string json = Return(Send + "GetCurrentCharacterJson");
        Assert.Contains("\"mSelectPose\":\"pose2\",\"mSelectFace\":\"face2\"", json);
        Run(Send + "ChangeCharacterAnimation special1");
        Assert.Equal("special1", anim.layerStates[0]);
        Run(Send + "ChangeCharacterAnimation pose9");
        Assert.True(Saw("[error] change  animation pose failed"));
        Assert.Equal(json, Return(Send + "GetCurrentCharacterJson"));
    }

    [Fact]
    public void HeadLooksTowardTheSetPosition()
    {
        StartEdit();
        AddCharacter("c1");
        Transform head = Find("head").transform, neck = Find("neck").transform, target = Find("lookTargetTrans").transform;
        Quaternion neckRest = neck.rotation, spineRest = Find("spine2").transform.rotation;
        // Three frames after the look point is set the target is right of and below the head but
        // the neck has not moved; two seconds at 1|1 turn the neck at least 5 degrees nearer the
        // target and turn spine2 too.
        Run(Send + "SetLookScreenPosStr 0.5|-0.5", "frames 3");
        Assert.True(target.position.x > head.position.x && target.position.y < head.position.y);
        Assert.Equal(neckRest, neck.rotation);
        Run(Send + "SetLookScreenPosStr 1|1", "wait 2");
        Vector3 toTarget = target.position - head.position;
        Assert.True(Vector3.Angle(neck.forward, toTarget) < Vector3.Angle(neckRest * Vector3.forward, toTarget) - 5);
        Assert.True(Quaternion.Angle(spineRest, Find("spine2").transform.rotation) > 1);
        Run(Send + "SetLookScreenPosStr 0.5|-0.5");
        // The look state echoes the last position strings sent.
        Assert.Equal("{\"hasFunction\":\"true\",\"xPos\":\"0.5\",\"yPos\":\"-0.5\"}", Return(Send + "GetCharacterLookCameraState"));
    }

    [Fact]
    public void DraggingTheFourthCornerTurnsAboutTheBoundsCentre()
    {
        StartEdit();
        AddCharacter("c1");
        // The press starts on btnShadow and drags 90 pixels right, putting the bounds in
        // state_sphere; after release the yaw has changed by over 5 degrees while the distance to
        // the bounds centre is unchanged, a turn about that centre.
        Vector3 p = Find<Camera>("uiCamera").WorldToScreenPoint(Find("btnShadow").transform.position);
        Vector3 centre = Current.characterBounds.transform.position;
        float radius = Vector3.Distance(centre, Current.transform.position);
        float yaw = Current.transform.eulerAngles.y;
        Run("touch " + (int)p.x + " " + (int)p.y, "touch " + ((int)p.x + 20) + " " + (int)p.y, "touch " + ((int)p.x + 90) + " " + (int)p.y);
        Assert.Equal(CharacterBounds.state_sphere, Current.characterBounds.CurrentControlState);
        Run("release", "frames 2");
        Assert.True(Mathf.Abs(Mathf.DeltaAngle(yaw, Current.transform.eulerAngles.y)) > 5);
        Assert.Equal(radius, Vector3.Distance(centre, Current.transform.position), 2);
    }
}
