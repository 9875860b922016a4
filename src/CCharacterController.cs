/*
 * Acts as the scene-wide hub for characters. Platform requests arrive as JSON in
 * RequestANewCharacter, which either starts an asset load through CharacterAssetLoader2 or clones
 * a character already in the scene. Both paths end in LoadNewCharacterFromLocal, which initialises
 * the CCharacter and reports it to PlantformInteractions. Any change of the controlled character,
 * whether signalled by CCharacter events or by a double tap, runs through
 * GetCurrentControlledCharacterChanged, which retargets touch input, bounds, shadow and watermark.
 * The static instance is published in OnEnable, while eventouch is only assigned in Start, so
 * methods that touch eventouch need Start to have run.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 角色控制其 容易引用 
/// 负责切换角色，和角色上下层级的控制
/// !!!通过Mgr 文件夹下的MessageCenter  将各方的信息传送到  plantForm
/// !!!PlantformInteractions 存储所有接口
/// </summary>
[RequireComponent(typeof(EvenTouch_new))]
public class CCharacterController : MonoBehaviour
{
    /// <summary>
    /// Cleared to null by AllCharacterDeleted once every character is gone.
    /// </summary>
    public SerieItem currentSerieItem;
    public SerieItem tempSerieItem;
    public string folder_character_path = "series_maidou/maidou/";
    public string file_character_prefab = "maidou";
    private const string file_character_detail = "charactersInfo.xml";

    /// <summary>
    /// Touch component on the same GameObject, fetched or added in Start. Its optionObj is pointed
    /// at the controlled character's transform whenever the selection changes.
    /// </summary>
    private EvenTouch_new eventouch;

    /// <summary>
    /// 用于记录有更新角色 情况下的临时角色
    /// </summary>
    private static CCharacter currentControlledTemp;
    /// <summary>
    /// Debounce flag for DeleteCurrentCharacter. While it is true, further delete requests are
    /// ignored. Update clears it once deletingTime drops below zero.
    /// </summary>
    private bool isDeletingCharacter;
    /// <summary>
    /// Countdown in seconds. Every accepted delete resets it to 1, so the next delete is accepted
    /// only about one second later, whatever the starting value here.
    /// </summary>
    private float deletingTime = 0.5f;

    #region 获取接口
    /// <summary>
    /// Set in OnEnable and never cleared, so the most recently enabled controller is the one
    /// GetInstance returns.
    /// </summary>
    private static CCharacterController sCharacterController = null;
    public static CCharacterController GetInstance
    {
        get { return sCharacterController; }
    }
    #endregion
    private void InitBtns()
    {
    }

    /// <summary>
    /// Switches touch manipulation by enabling or disabling the whole EvenTouch_new component.
    /// InputCtrlSwitch instead leaves the component enabled and flips its canInputCtrl flag.
    /// </summary>
    public void AdjustCharacterTransform(bool _isOpen)
    {
        eventouch.enabled = _isOpen;
    }

    /// <summary>
    /// Each subscription here is paired with a removal in OnDisable, so repeated enable and disable
    /// cycles do not stack duplicate handlers.
    /// </summary>
    private void OnEnable()
    {
        sCharacterController = this;
        CCharacter.OnCurrentControlledChanged += GetCurrentControlledCharacterChanged;
        CCharacter.OnAllDeleted += AllCharacterDeleted;
    }

    private void OnDisable()
    {
        CCharacter.OnCurrentControlledChanged -= GetCurrentControlledCharacterChanged;
        CCharacter.OnAllDeleted -= AllCharacterDeleted;
    }

    /// <summary>
    /// Logs locally and forwards the same text to the platform. Start also subscribes this method
    /// to the asset loader's error event.
    /// </summary>
    public void HandleOnErrorOccor(string _error)
    {
        Debug.LogError(_error);
        PlantformInteractions.GetInstance.HandleOnErrorOccor(_error);
    }

    /// <summary>
    /// Static setup of CCharacter and CharacterBounds runs before the loader callbacks are hooked.
    /// eventouch must exist before optionObj is read or written.
    /// </summary>
    void Start()
    {
        CCharacter.InitCCharacter();

        CharacterBounds.InitCharacterBounds();
        // Successful asset loads go straight into LoadNewCharacterFromLocal, the same method the
        // clone path ends in.
        CharacterAssetLoader2.GetInstance.OnLoadComplete += LoadNewCharacterFromLocal;
        CharacterAssetLoader2.GetInstance.OnErrorOccor += HandleOnErrorOccor;
        // The RequireComponent attribute normally guarantees the component is present; the
        // AddComponent fallback still covers a null result.
        eventouch = gameObject.GetComponent<EvenTouch_new>();
        if (eventouch == null)
        {
            eventouch = gameObject.AddComponent<EvenTouch_new>();
        }
        //如果角色加载成功
        if (eventouch.optionObj == null && CCharacter.AllCharacterList.Count != 0)
        {
            ///角色触摸的选择onjectre设置为CCharacte
            eventouch.optionObj = CCharacter.AllCharacterList[0].transform;
        }
    }

    private void DebugCharacterList()
    {
        Debug.Log("-----------DebugCharacterList---------");
        Debug.Log("Count = " + CCharacter.AllCharacterList.Count);
        for (int i = 0; i < CCharacter.AllCharacterList.Count; i++)
            Debug.Log(CCharacter.AllCharacterList[i].name);
    }

    /// <summary>
    /// Invoked by LoadNewCharacterFromLocal when the scene goes from no controlled character to
    /// one. It notifies the platform first and then applies the normal selection setup.
    /// </summary>
    public void FirstCharacterBorn()
    {
        Debug.Log("FirstCharacterBorn");

        PlantformInteractions.GetInstance.FirstCharacterBorn();

        GetCurrentControlledCharacterChanged();
    }

    /// <summary>
    /// Returns null for a null target, when five or more characters already exist, or when
    /// instantiation throws or yields nothing. For example, with 5 entries in AllCharacterList the
    /// request is refused before any copy is made.
    /// </summary>
    public CCharacter CloneCharacter(CCharacter _target)
    {
        if (_target == null)
        {
            return null;
        }

        if (CCharacter.AllCharacterList.Count >= 5)
        {

            Debug.LogError("Reach the max num of 5!");
            return null;
        }

        CCharacter clone;

        try
        {
            // Instantiating a component copies its whole GameObject hierarchy and returns the
            // matching component on the copy.
            clone = Instantiate(_target) as CCharacter;
            if (clone != null)
            {
                return clone;
            }
            else
            {
                Debug.LogError("CloneCharacter failed");
                return null;
            }
        }
        catch
        {
            Debug.LogError("CloneCharacter failed");
            return null;
        }
    }

    /// <summary>
    /// Does nothing when no character is controlled, or while a previous delete is still inside its
    /// debounce window. The character is taken out of the static list before its GameObject is
    /// destroyed. Unity is then asked to unload assets that are no longer referenced.
    /// </summary>
    public void DeleteCurrentCharacter()
    {
        if (CCharacter.CurrentControlled == null)
            return;
        if (isDeletingCharacter)
        {
            return;
        }
        isDeletingCharacter = true;
        deletingTime = 1f;
        CCharacter tempCharacter = CCharacter.CurrentControlled;
        CCharacter.RemoveCharacter(tempCharacter);
        Destroy(tempCharacter.gameObject);
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Runs the delete debounce countdown on frame time. Once deletingTime goes negative,
    /// DeleteCurrentCharacter accepts requests again.
    /// </summary>
    void Update()
    {
        if (isDeletingCharacter)
        {
            deletingTime -= Time.deltaTime;
            if (deletingTime < 0)
            {
                isDeletingCharacter = false;
            }
        }
    }

    /// <summary>
    /// Chooses a path by character ID. An ID not yet in the scene starts an asynchronous asset
    /// load, whose result arrives later through OnLoadComplete. An ID already present is cloned
    /// from that instance immediately. A refused clone, such as one hitting the five-character cap,
    /// ends with nothing loaded.
    /// </summary>
    public void RequestANewCharacter(string _jsonData)
    {
        CharacterData data = new CharacterData(_jsonData);
        CCharacter existing = CCharacter.GetCharacter(data.mCharacterID);

        if (existing == null)
        {
            Debug.Log("========load");
            CharacterAssetLoader2.GetInstance.StartLoadAsset(data);
        }
        else
        {
            Debug.Log("======--------==clone");
            CCharacter clone = CloneCharacter(existing);
            if (clone != null)
            {
                LoadNewCharacterFromClone(clone.gameObject, data);
            }
        }
    }

    /// <summary>
    /// Strips per-instance parts that were copied along with the source: the shadow reference, any
    /// ShadowProjectorTool child object, and whatever DestroyHLC removes. The clone then goes
    /// through the same initialisation as a freshly loaded character.
    /// </summary>
    public void LoadNewCharacterFromClone(GameObject _newCharacter, CharacterData _data)
    {
        _newCharacter.GetComponent<CCharacter>().shadowObj = null;
        ShadowProjectorTool tempShadow = _newCharacter.GetComponentInChildren<ShadowProjectorTool>();
        if (tempShadow != null)
        {
            Destroy(tempShadow.gameObject);
        }
        _newCharacter.GetComponent<CCharacter>().DestroyHLC();
        LoadNewCharacterFromLocal(_newCharacter, _data);
    }

    public void LoadNewCharacterFromLocal(GameObject _newCharacter, CharacterData _data)
    {
        // Snapshot taken before Init and the platform call. Comparing against it afterwards
        // detects the moment the first controlled character appears.
        currentControlledTemp = CCharacter.CurrentControlled;
        if (_newCharacter != null)
        {
            CCharacter character = _newCharacter.GetComponent<CCharacter>();

            character.Init(_data);
            PlantformInteractions.GetInstance.LoadNewCharacterFromLocal(_newCharacter, _data);

        }
        else
        {
            Debug.LogError("wrong data ,return a invalid character");
        }

        // Fires only on the transition from no controlled character to one. Later additions, while
        // a character is already controlled, skip FirstCharacterBorn.
        if (currentControlledTemp == null && CCharacter.CurrentControlled != null)
        {
            FirstCharacterBorn();
            currentControlledTemp = CCharacter.CurrentControlled;   
        }
    }

    /// <summary>
    /// Does nothing when no character is controlled. Otherwise it points touch input and the bounds
    /// frame at the controlled character, sets or clears the global shadow controller, and swaps
    /// the watermark. It also closes the look state when the character lacks that feature, notifies
    /// the platform, and raises the character to the top layer when others exist.
    /// </summary>
    public void GetCurrentControlledCharacterChanged()
    {
        if (CCharacter.CurrentControlled != null)
        {
            Debug.Log("GetCurrentControlledCharacterChanged");
            eventouch.optionObj = CCharacter.CurrentControlled.transform;
            //更改边界框
            CharacterBounds.ChangeCurrentBound(CCharacter.CurrentControlled.characterBounds);

            ShadowControllerNew sController = CCharacter.CurrentControlled.shadowController;
            if (sController != null)
            {
                LightAndShadowController.GetInstance.currentShadowController = sController;
            }
            else
            {
                LightAndShadowController.GetInstance.currentShadowController = null;
                Debug.LogError("no ShadowControllerNew");
            }

            // Only the current character's serie watermark shows: at once when already loaded,
            // else when WaterMarkController.LoadImageComplete gets it; none without a path.
            CharacterData wmData = CCharacter.CurrentControlled.characterData;
            WaterMarkController wm = WaterMarkController.GetInstance;
            // Removing first ensures the previous series' watermark never stays on screen beside
            // the new one.
            wm.RemoveWaterMark();
            if (wm.WaterMarkList.ContainsKey(wmData.mSerieID))
            {
                wm.ShowWaterMark(wmData.mSerieID);
            }
            else if (!string.IsNullOrEmpty(wmData.waterMarkPath))
            {
                string url = wmData.waterMarkPath.Contains("://") ? wmData.waterMarkPath : "file://" + wmData.waterMarkPath;
                wm.GetComponent<AsyncGetImage>().SetAsyncImage(url, wm.gameObject, new AsyncGetImage.Struct_WaterMark { serieID = wmData.mSerieID });
            }

            bool hasLookFuc = CCharacter.CurrentControlled.hasLookCameraFunction;
            // Characters without look-camera support are forced into the closed look state so that
            // they never stay in another look state.
            if (!hasLookFuc)
            {
                CCharacter.CurrentControlled.lookState_current = CCharacter.lookState_close;
            }
            if (PlantformInteractions.GetInstance != null)
            {
                PlantformInteractions.GetInstance.GetCurrentControlledCharacterChanged();
            }
            // With a single character there is nothing to reorder, so layering is only touched
            // when two or more exist.
            if (CCharacter.AllCharacterList.Count > 1)
            {
                SetCharacterToTop();
            }

        }
    }

    #region 删除所有角色

    /// <summary>
    /// Only delegates. The cleanup runs later in AllCharacterDeleted, when CCharacter raises
    /// OnAllDeleted.
    /// </summary>
    public void DeleteAllCharacters()
    {
        CCharacter.DeleteAllCharacter();
    }

    /// <summary>
    /// Handler for CCharacter.OnAllDeleted. It clears the series item and the watermark, then tells
    /// the platform.
    /// </summary>
    public void AllCharacterDeleted()
    {

        Debug.Log("Get the message of all  CCharacter deleted");

        GetInstance.currentSerieItem = null;
        WaterMarkController.GetInstance.RemoveWaterMark();

        PlantformInteractions.GetInstance.AllCharacterDeleted();
    }


    /// <summary>
    /// Routes by name prefix: names starting with pose go to the body, face to the face, and
    /// special to special animations. For example, pose_2 plays as a body animation, while a name
    /// with none of these prefixes is ignored. Nothing happens when no character is controlled.
    /// </summary>
    public void ChangeCharacterAnimation(string _animationStateName)
    {
        Debug.Log("ChangeCharacterAnimation---_animationStateName = " + _animationStateName);
        if (CCharacter.CurrentControlled != null)
        {
            if (_animationStateName.StartsWith("pose"))
            {
                CCharacter.CurrentControlled.ChangeBodyAnimation(_animationStateName);
            }
            else if (_animationStateName.StartsWith("face"))
            {
                CCharacter.CurrentControlled.ChangeFaceAnimation(_animationStateName);
            }
            else if (_animationStateName.StartsWith("special"))
            {
                CCharacter.CurrentControlled.ChangeSpecialAnimation(_animationStateName);
            }
        }
    }

    /// <summary>
    /// Returns the first character whose GameObject name matches exactly, compared
    /// case-sensitively, or null when none does.
    /// </summary>
    public CCharacter GetCharacterObject(string _characterName)
    {
        CCharacter found = null;
        foreach (CCharacter character in CCharacter.AllCharacterList)
        {
            if (character.name.Equals(_characterName))
            {
                found = character;
                break;
            }
        }
        return found;
    }

    #endregion



    #region player Touch Events
    /// <summary>
    ///  double tap on a object
    /// </summary>
    /// <param name="_doubleClickedTarget">_doubleClickedTarget.</param>
    public void DoubleClickObject(GameObject _doubleClickedTarget)
    {
        // Only hits carrying CharacterBounds count. In the Character state the tapped character
        // becomes the controlled one and selection setup runs. In the Erase state nothing happens.
        // In every other state the platform is told about the tap instead.
        CharacterBounds bounds = _doubleClickedTarget.GetComponent<CharacterBounds>();
        if (bounds != null)
        {
            if (StateCtr.GetInstance._state == StateCtr.State.Character)
            {
                CCharacter.CurrentControlled = bounds.ParentTrans.GetComponent<CCharacter>();
                GetCurrentControlledCharacterChanged();
            }
            else if (StateCtr.GetInstance._state != StateCtr.State.Erase)
            {
                PlantformInteractions.GetInstance.TouchACharacterWhenOutOfState(bounds.ParentTrans.GetComponent<CCharacter>());
            }
        }
    }



    /// <summary>
    /// 单点触及到已经被选中的角色
    /// </summary>
    public void TouchASelectedCharacter(CCharacter _rayCharacter)
    {
        Debug.Log("TouchASelectedCharacter");
        {
            if (_rayCharacter != null)
            {
                // The platform is notified for any non-null touched character. The press effect
                // below is added only when that character is the controlled one.
                PlantformInteractions.GetInstance.TouchACharacter(_rayCharacter);

                if (CCharacter.CurrentControlled != null && _rayCharacter == CCharacter.CurrentControlled)
                {
                    _rayCharacter.characterBounds.PressEffect();
                }
            }
        }
    }

    /// <summary>
    /// 松开触摸时 取消当前边界框的按压效果
    /// </summary>
    public void OnReleaseTouch()
    {
        // Releases whichever bound is current, regardless of which character was pressed.
        if (CharacterBounds.currentBound != null)
        {
            CharacterBounds.currentBound.ReleaseEffect();
        }
    }


    /// <summary>
    /// Shows the unSelected effect on a touched character that is not the controlled one, without
    /// changing the selection. Returns early when either character is null.
    /// </summary>
    public void TouchAUnSelectedCharacter(CCharacter _rayCharacter)
    {
        if (_rayCharacter == null || CCharacter.CurrentControlled == null)
        {
            return;
        }


        //切换选中的角色
        if (_rayCharacter != CCharacter.CurrentControlled)
        {
            _rayCharacter.characterBounds.ShowEffect("unSelected");
        }

        Debug.Log("TouchAUnSelectedCharacter");
    }

    /// <summary>
    /// 选中角色上移一级
    /// </summary>
    public void SetCharacterToTop()
    {
        if (CCharacter.CurrentControlled != null)
        {

            // Layer order itself is handled entirely by CCharacter; this method only guards
            // against a missing controlled character.
            CCharacter.HandleLayer_SetTop(CCharacter.CurrentControlled);
        }
    }

    /// <summary>
    /// 选中角色下移一级
    /// </summary>
    public void SetCharacterToBottom()
    {
        if (CCharacter.CurrentControlled != null)
        {
            CCharacter.HandleLayer_SetBottom(CCharacter.CurrentControlled);
        }
    }


    #endregion

    /*
     * 打开  关闭   所有CCharacter 输入控制权限   
     */
    public void InputCtrlSwitch(bool isOpen)
    {
        // Sets the same flag on TapEvent, when present, and on the touch component. Each is
        // checked separately because either may be absent.
        TapEvent tapevent = GetComponent<TapEvent>();
        if (tapevent)
        {
            tapevent.canInputCtrl = isOpen;
        }
        if (eventouch)
        {
            eventouch.canInputCtrl = isOpen;
        }
    }


    /// <summary>
    /// Re-centres the controlled character through its makeInScreen helper and restores the scale
    /// the touch component recorded as original.
    /// </summary>
    public void ResetCharacterPosition()
    {
        if (CCharacter.CurrentControlled != null)
        {
            CCharacter.CurrentControlled.makeInScreen.MakeCenterPose();
            CCharacter.CurrentControlled.transform.localScale = eventouch.tempScaleOrigin;
        }
    }

    /// <summary>
    /// Reports the series of the first character in the list as the scene's series, and the string
    /// "0" when there are no characters.
    /// </summary>
    public string GetSerieID()
    {
        int count = CCharacter.AllCharacterList.Count;

        if (count == 0)
        {
            return "0";
        }
        else
        {
            return CCharacter.AllCharacterList[0].characterData.mSerieID;
        }
    }

    /// <summary>
    /// Collects character IDs in list order. The result is an empty list when no characters exist.
    /// </summary>
    public List<string> GetAllCharactersID()
    {

        List<string> CharactersIDList = new List<string>();

        for (int i = 0, max = CCharacter.AllCharacterList.Count; i < max; i++)
        {
            CharactersIDList.Add(CCharacter.AllCharacterList[i].characterData.mCharacterID);
        }

        return CharactersIDList;
    }


    /// <summary>
    /// Returns false when no character is controlled.
    /// </summary>
    public bool HasLookCameraFunction()
    {
        if (CCharacter.CurrentControlled != null)
        {
            return CCharacter.CurrentControlled.hasLookCameraFunction;
        }
        return false;
    }


}
