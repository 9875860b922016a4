/*
 * Manages a scene character's runtime setup and a shared static roster of all characters. Init or
 * InitAR attaches the shadow, bounds, animation and screen-placement helpers, then selects the
 * face and pose stored in CharacterData; only Init also adds the character to AllCharacterList. A
 * character's position in that list picks one of five render layers and a depth. Adding, removing
 * or reordering therefore reassigns layers from the affected index onward. Each frame, Update
 * passes a look target to the head-look controller and, after a pose change, can keep refreshing
 * bounds until a timer runs out. Static events tell listeners when CurrentControlled changes or
 * the roster empties.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Instance state is usable only after Init or InitAR has run. Until then the animation controllers
/// and the bounds and shadow references are null, and GetPoseCount, the Change*Animation methods
/// and SetShadowRealDirection dereference them.
/// </summary>
public class CCharacter : MonoBehaviour
{
    public delegate void VoidDelegate();

    /// <summary>
    /// Raised after Init, InitAR or RemoveCharacter reassigns CurrentControlled; DeleteAllCharacter
    /// does not raise it.
    /// </summary>
    public static event VoidDelegate OnCurrentControlledChanged;

    /// <summary>
    /// Raised when RemoveCharacter empties the roster, and once per DeleteAllCharacter call even if
    /// the list was already empty.
    /// </summary>
    public static event VoidDelegate OnAllDeleted;

    /// <summary>
    /// States for LookAtCameraSwitch. Only close (0) and hold (1) change isLookFunctionOpen; look
    /// (2) is stored but leaves the flag as it was.
    /// </summary>
    public const int lookState_look = 2;

    public const int lookState_hold = 1;

    public const int lookState_close = 0;

    // static property
    public static CCharacter CurrentControlled;

    /// <summary>
    /// Ordered roster. A character's index selects its entry in characterLayers, and the last
    /// element counts as the top and becomes CurrentControlled after a removal.
    /// </summary>
    public static List<CCharacter> AllCharacterList = new List<CCharacter>();

    // from database
    public CharacterData characterData;

    /// <summary>
    /// Last state name requested for each channel. It is set even when the change fails, so it may
    /// name a state that is not playing.
    /// </summary>
    public string CurrentAnimation_pose = string.Empty;

    public string CurrentAnimation_face = string.Empty;

    public string CurrentAnimation_special = string.Empty;

    // make time
    public float makeTime;

    // animatition
    private AnimationController_Base anim_pose;

    private AnimationController_Base anim_face;

    private AnimationController_Base anim_special;

    // makeinscreen
    public MakeInScreen makeInScreen;

    // shadow
    public ShadowControllerNew shadowController;

    // character bounds
    public CharacterBounds characterBounds;

    // for reference link
    public SkinnedMeshRenderer[] mainBodyRenders;

    /// <summary>
    /// Chooses per-frame bounds refreshing for the length of the new pose clip instead of one
    /// delayed refresh.
    /// </summary>
    public bool isAlwaysUpdateBounds;

    /// <summary>
    /// Seconds left for per-frame bounds refreshing. ChangeBodyAnimation resets it to the clip
    /// length plus 0.2 and Update counts it down.
    /// </summary>
    private float updatingBoundTime = 2f;

    /// <summary>
    /// True while Update should refresh bounds every frame.
    /// </summary>
    private bool isUpdatingAnimation;

    /// <summary>
    /// Layer names indexed by roster position, so the roster must stay at five characters or fewer.
    /// SetCharacterPosZ maps each name to a depth.
    /// </summary>
    private static List<string> characterLayers = new List<string>()
        {
                "character1",
                "character2",
                "character3",
                "character4",
                "character5"
        };

    /// <summary>
    /// Name of the layer last applied by SetCharacterLayer.
    /// </summary>
    public string characterLayerName = string.Empty;

    // shadow   
    public static bool isUseRealDirectionShadow = true;

    // light
    public float ColorIntensityStrength = 3f;

    // look function
    private HeadLookController hlc;

    private RootMotion.FinalIK.FBBIKHeadEffector headEffecter;

    /// <summary>
    /// Last state passed to LookAtCameraSwitch.
    /// </summary>
    public int lookState_current;

    /// <summary>
    /// Gates Update's writes of the look target; the close state clears it.
    /// </summary>
    public bool isLookFunctionOpen = true;

    public Texture snapImage;

    public GameObject shadowObj;

    /// <summary>
    /// Goal rotation that Update eases lookTargetTrans toward, combined with originLookForward.
    /// Start and InitLookPos set it.
    /// </summary>
    private Quaternion targetRot;

    private Quaternion targetRotTemp;

    /// <summary>
    /// While true, Update keeps easing toward targetRot, and it clears this flag once the rotation
    /// is within 0.5 degrees.
    /// </summary>
    private bool isLookTo;

    /// <summary>
    /// Set only when neck and head BodyPartIdentify markers were found; the look methods return
    /// early while it is false.
    /// </summary>
    public bool hasLookCameraFunction;

    /// <summary>
    /// Child transform whose world position becomes the head-look target each frame.
    /// </summary>
    public Transform lookTargetTrans;

    /// <summary>
    /// Normalized (0..1, 0..1) control position. InitLookPos resets it to the centre (0.5, 0.5),
    /// and GetLookPlaneCorner stores its raw input here.
    /// </summary>
    public Vector2 ControlBarPos = new Vector3(0, 0);

    private BodyPartIdentify spine1;

    private BodyPartIdentify spine2;

    private BodyPartIdentify neck;

    private BodyPartIdentify head;

    /// <summary>
    /// Rotation composed after targetRot to orient lookTargetTrans.
    /// </summary>
    public Quaternion originLookForward;

    private Vector3 touchedScreenPos;

    /// <summary>
    /// Stops SetAndroidGlossness from running twice, since each pass would multiply the glossiness
    /// again.
    /// </summary>
    public bool hasSetAndroidGlossness;

    /// <summary>
    /// Stored settings for one look segment. InitCharacterLookFunction reads entry 0 for the neck
    /// segment and entry 1 for the spine segment, and uses fixed defaults when an entry is absent.
    /// </summary>
    private struct s_segmentValue
    {
        public float thresholdAngleDifference;

        public float bendingMultiplier;

        public float maxAngleDifference;

        public float maxBendingAngle;

        public float responsiveness;

        public float effect;
    }

    /// <summary>
    /// Segment settings in neck-then-spine order, read only by InitCharacterLookFunction.
    /// </summary>
    private List<s_segmentValue> segList = new List<s_segmentValue>();

    /// <summary>
    /// Number of pose clips known to the pose controller; Init or InitAR must have run first.
    /// </summary>
    public int GetPoseCount
    {
        get
        {
            return anim_pose.animations.Count;
        }
    }

    public int GetFaceCount
    {
        get
        {
            return anim_face.animations.Count;
        }
    }

    // init static functions
    public static void InitCCharacter()
    {
        // Resets the static roster without destroying characters or raising events.
        CurrentControlled = null;
        AllCharacterList.Clear();
    }

    // all character functions
    public static void AddCharacter(CCharacter _character)
    {
        if (AllCharacterList == null)
        {
            AllCharacterList = new List<CCharacter>();
        }
        // The newcomer is appended, so it takes the highest index and the last used layer. For
        // example, the third character added lands at index 2, which gives layer character3 and
        // depth 22.
        AllCharacterList.Add(_character);
        Debug.Log(_character.name + " was added");
        // makeInScreen and characterBounds must already be set, because layering also repositions
        // the character in depth and refreshes its bounds.
        HandleLayer_Add(_character);
    }

    public static void RemoveCharacter(CCharacter _character)
    {
        if (AllCharacterList != null)
        {
            if (_character != null)
            {
                if (AllCharacterList.Contains(_character))
                {
                    // The index is read before removal so HandleLayer_Remove can relayer everyone
                    // who shifted down. Removing A from [A, B, C] gives B character1 and C
                    // character2.
                    int _lastIndex = AllCharacterList.IndexOf(_character);
                    AllCharacterList.Remove(_character);
                    HandleLayer_Remove(_lastIndex);
                    if (AllCharacterList.Count != 0)
                    {
                        // Control passes to the last, topmost remaining character, not to a
                        // neighbour of the removed one.
                        CurrentControlled = AllCharacterList[AllCharacterList.Count - 1];
                        if (OnCurrentControlledChanged != null)
                        {
                            OnCurrentControlledChanged();
                        }
                    }
                    else
                    {
                        if (OnAllDeleted != null)
                        {
                            OnAllDeleted();
                        }
                    }
                    Debug.Log(_character.name + " was removed");
                }
            }
        }
    }

    public static void DeleteAllCharacter()
    {
        if (AllCharacterList != null)
        {
            // Destruction runs over a snapshot array, so the loop does not depend on the list
            // staying unchanged.
            CCharacter[] tempList = new CCharacter[AllCharacterList.Count];
            AllCharacterList.CopyTo(tempList);
            foreach (CCharacter item in tempList)
            {
                // Unity destroys objects at the end of the frame, so each character's OnDestroy,
                // which removes its shadow and bounds objects, runs after this method returns.
                GameObject.Destroy(item.gameObject);
            }

            Resources.UnloadUnusedAssets();

            CurrentControlled = null;
            // The list is cleared directly rather than through RemoveCharacter, so no relayering
            // happens and OnCurrentControlledChanged is not raised.
            AllCharacterList.Clear();

            if (OnAllDeleted != null)
            {
                OnAllDeleted();
            }
        }
    }

    /// <summary>
    /// Linear search on mCharacterID. Returns the first match in roster order, or null when nothing
    /// matches or the roster is empty.
    /// </summary>
    public static CCharacter GetCharacter(string _characterID)
    {
        if (AllCharacterList.Count == 0)
        {
            Debug.Log("(AllCharacterList.Count == 0");
            return null;
        }
        else
        {
            for (int i = 0; i < AllCharacterList.Count; i++)
            {
                if (AllCharacterList[i].characterData.mCharacterID.Equals(_characterID))
                {
                    return AllCharacterList[i];
                }
            }
            return null;
        }
    }

    public static void ShowCharacters()
    {
        foreach (CCharacter item in AllCharacterList)
        {
            // makeTime is the Time.time recorded when the character was initialised.
            Debug.Log(item.name + "--" + item.makeTime);
        }
    }

    /// <summary>
    /// Moves the whole hierarchy, including the root because GetComponentsInChildren returns it,
    /// onto the named layer. It then optionally sets the depth for that layer and moves the bounds
    /// object to the root's new layer.
    /// </summary>
    private static void SetCharacterLayer(CCharacter _character, string _layerName, bool isSetPosZ = true)
    {
        Transform[] childTrans = _character.GetComponentsInChildren<Transform>();
        foreach (Transform child in childTrans)
        {
            // Children already on the floor layer keep it.
            if (child.gameObject.layer != LayerMask.NameToLayer("floor"))
            {
                child.gameObject.layer = LayerMask.NameToLayer(_layerName);
            }
        }
        _character.characterLayerName = _layerName;
        // InitAR passes false, so the character's depth is left alone.
        if (isSetPosZ)
        {
            SetCharacterPosZ(_character.gameObject, _layerName);
        }
        if (_character.characterBounds != null)
        {
            _character.characterBounds.SetBoundsLayer(_character.gameObject.layer);
        }
    }

    public static void HandleLayer_Add(CCharacter _character)
    {
        // Only characters already in the roster get a layer; any other character is ignored.
        int _index = AllCharacterList.IndexOf(_character);
        if (_index >= 0)
        {
            SetCharacterLayer(_character, characterLayers[_index]);
        }
    }

    public static void HandleLayer_Remove(int _lastIndex)
    {
        // update all layer after _lastIndex
        if (_lastIndex >= 0)
        {
            // Characters before the removed index kept their positions, so only those from that
            // index onward need new layers.
            for (int i = _lastIndex; i < AllCharacterList.Count; i++)
            {
                SetCharacterLayer(AllCharacterList[i], characterLayers[i]);
            }
        }
    }

    public static void HandleLayer_SetTop(CCharacter _character)
    {
        int _index = AllCharacterList.IndexOf(_character);
        if (_index >= 0)
        {
            // Appending first and then removing the old index moves the character to the end: A in
            // [A, B, C] gives [A, B, C, A], then [B, C, A]. Positions from the old index onward
            // are relayered.
            AllCharacterList.Add(_character);
            AllCharacterList.RemoveAt(_index);
            //update all layer
            for (int i = _index; i < AllCharacterList.Count; i++)
            {
                SetCharacterLayer(AllCharacterList[i], characterLayers[i]);
            }
        }
    }

    public static void HandleLayer_SetBottom(CCharacter _character)
    {
        int _index = AllCharacterList.IndexOf(_character);
        if (_index >= 0)
        {
            // Inserting at 0 shifts the old entry up one place, hence RemoveAt(_index + 1): C in
            // [A, B, C] gives [C, A, B, C], then [C, A, B]. Every position changes, so all are
            // relayered.
            AllCharacterList.Insert(0, _character);
            AllCharacterList.RemoveAt(_index + 1);
            //update all layer
            for (int i = 0; i < AllCharacterList.Count; i++)
            {
                SetCharacterLayer(AllCharacterList[i], characterLayers[i]);
            }
        }
    }

    // others functions
    private void CheckComponents(bool isRemoveAnimationController, bool isRemoveMakeInScreen, bool isRemoveCollider, bool isRemoveBounds)
    {
        // Destroys each AnimationController_Base on this object and nulls the fields, so the init
        // code adds three new controllers.
        if (isRemoveAnimationController)
        {
            AnimationController_Base[] all_anim = gameObject.GetComponents<AnimationController_Base>();
            foreach (AnimationController_Base item in all_anim)
            {
                Destroy(item);
            }
            anim_pose = null;
            anim_face = null;
            anim_special = null;
        }

        if (isRemoveMakeInScreen)
        {
            // The MakeInScreen component is removed so the init code adds a new one.
            MakeInScreen _makeInScreen = gameObject.GetComponent<MakeInScreen>();
            if (_makeInScreen != null)
            {
                Destroy(_makeInScreen);
                _makeInScreen = null;
                makeInScreen = null;
            }
        }

        // Collider and Rigidbody are removed only by Init; InitAR passes false and keeps them.
        if (isRemoveCollider)
        {
            if (gameObject.GetComponent<Collider>() != null)
            {
                Destroy(gameObject.GetComponent<CapsuleCollider>());
            }
            if (gameObject.GetComponent<Rigidbody>() != null)
            {
                Destroy(gameObject.GetComponent<Rigidbody>());
            }
        }

        if (isRemoveBounds)
        {
            if (characterBounds != null)
            {
                // A bounds component parented to this transform is kept. Otherwise the reference
                // is dropped, so init instantiates a new bounds object.
                if (characterBounds.ParentTrans != transform)
                {
                    characterBounds = null;
                }
            }
        }
    }

    /// <summary>
    /// Setup for the AR path. It works like Init but skips the roster, the look setup and collider
    /// removal, ties the screen helper to relativeCam, shows the bounds with state_none and scales
    /// the model by 1.5.
    /// </summary>
    public void InitAR(CharacterData _data, Camera relativeCam)
    {
        // The Time.time suffix keeps loads made at different times apart; the shadow and bounds
        // objects derive their names from this one.
        gameObject.name = _data.mSerieID + "_" + _data.mCharacterID + "_" + Time.time;

        // init components
        characterData = _data;
        CheckComponents(true, true, false, true);
        makeTime = Time.time;

        // load shadow
        if (shadowObj == null)
        {
            // Both prefabs must load for a shadow to be built; otherwise only an error is logged.
            UnityEngine.Object shadowPrefab = Resources.Load("prefabs/_ShadowController");
            UnityEngine.Object projectorPrefab = Resources.Load("prefabs/SoftShadowProjector");

            if (shadowPrefab && projectorPrefab)
            {
                shadowObj = GameObject.Instantiate(shadowPrefab) as GameObject;
                shadowObj.name = transform.name + "floor";
                shadowObj.transform.localPosition = Vector3.zero;
                shadowObj.transform.localRotation = Quaternion.identity;
                shadowObj.transform.localScale = Vector3.one;

                shadowController = shadowObj.GetComponent<ShadowControllerNew>();
                GameObject shadowProj = GameObject.Instantiate(projectorPrefab) as GameObject;
                shadowController.Init(transform, (shadowProj.transform));
                // The projector takes the character's current layer.
                shadowProj.layer = gameObject.layer;

                Debug.Log("load _shadowController complete");
            }
            else
            {
                Debug.LogError("no _shadowController object");
            }
        }

        // add animation component
        if (anim_pose == null)
        {
            anim_pose = gameObject.AddComponent<AnimationController_Base>();
        }
        if (anim_face == null)
        {
            anim_face = gameObject.AddComponent<AnimationController_Base>();
        }
        if (anim_special == null)
        {
            anim_special = gameObject.AddComponent<AnimationController_Base>();
        }

        // The three controllers sit on the same GameObject and are told apart only by the field
        // that holds each one and the channel name passed to Init.
        anim_pose.Init("pose");
        anim_face.Init("face");
        anim_special.Init("special");

        anim_face.IsShowBottom = false;
        anim_pose.IsShowBottom = false;
        anim_special.IsShowBottom = false;

        // make in screen
        if (makeInScreen == null)
        {
            makeInScreen = gameObject.AddComponent<MakeInScreen>();
        }
        // Here MakeInScreen is initialised without a depth, whereas under Init it gets one later
        // through SetCharacterPosZ.
        makeInScreen.InitMakeInScreen();
        makeInScreen.relativeCam = relativeCam;
        // make character bounds
        if (characterBounds == null)
        {
            // The bounds object is a separate, unparented scene object, which is why OnDestroy
            // destroys it explicitly.
            var boundsObj = GameObject.Instantiate(Resources.Load("characterBounds")) as GameObject;
            boundsObj.name = gameObject.name + "_characterBounds";
            characterBounds = boundsObj.GetComponent<CharacterBounds>();
            characterBounds.Init(transform, Camera.main.transform, mainBodyRenders);
            characterBounds.SetBoundsLayer(gameObject.layer);
            // The bounds start with ShowBounds(state_none).
            characterBounds.ShowBounds(CharacterBounds.state_none);
        }

        // Invoke finds the method by name, so renaming UpdateCharacterBounds would silently stop
        // this refresh. The delay covers the pose cross-fade plus 0.2 s.
        Invoke("UpdateCharacterBounds", anim_pose.crossFadeTime + 0.2f);

        // mSelectFace and mSelectPose are strings, so the string overloads run and write the
        // selection back into characterData.
        ChangeFaceAnimation(_data.mSelectFace);

        ChangeBodyAnimation(_data.mSelectPose);

        //make real shadow directiom
        if (isUseRealDirectionShadow)
        {
            // Shadow orientation uses the bounds size, which is why the bounds are built earlier.
            SetShadowRealDirection(true);
        }

        //scale 
        transform.localScale *= 1.5f;

        CurrentControlled = this;
        if (OnCurrentControlledChanged != null)
        {
            OnCurrentControlledChanged();
        }

        // set layer first
        // new character is always added inot 1st place index0
        SetCharacterLayer(this, "character1", false);

        // fix glossness for android
        if (Application.platform == RuntimePlatform.Android)
        {
            if (!hasSetAndroidGlossness)
            {
                SetAndroidGlossness();
                hasSetAndroidGlossness = true;
            }
        }
    }

    /// <summary>
    /// Full setup for a new character: look function, components, shadow, animations, roster entry,
    /// placement and starting rotation. Order matters: makeInScreen and characterBounds must exist
    /// before AddCharacter, whose layering step repositions the character and updates its bounds.
    /// </summary>
    public void Init(CharacterData _data)
    {
        gameObject.name = _data.mSerieID + "_" + _data.mCharacterID + "_" + Time.time;
        // init components
        InitCharacterLookFunction();

        characterData = _data;
        // Unlike InitAR, this also strips the collider and rigidbody.
        CheckComponents(true, true, true, true);
        makeTime = Time.time;

        // load shadow
        if (shadowObj == null)
        {
            UnityEngine.Object shadowPrefab = Resources.Load("prefabs/_ShadowController");
            UnityEngine.Object projectorPrefab = Resources.Load("prefabs/SoftShadowProjector");

            if (shadowPrefab && projectorPrefab)
            {
                shadowObj = GameObject.Instantiate(shadowPrefab) as GameObject;
                shadowObj.name = transform.name + "floor";
                shadowObj.transform.localPosition = Vector3.zero;
                shadowObj.transform.localRotation = Quaternion.identity;
                shadowObj.transform.localScale = Vector3.one;

                shadowController = shadowObj.GetComponent<ShadowControllerNew>();
                GameObject shadowProj = GameObject.Instantiate(projectorPrefab) as GameObject;
                // Unlike InitAR, the projector keeps its prefab layer here.
                shadowController.Init(transform, (shadowProj.transform));

                Debug.Log("load _shadowController complete");
            }
            else
            {
                Debug.LogError("no _shadowController object");
            }
        }

        // add animation component
        if (anim_pose == null)
        {
            anim_pose = gameObject.AddComponent<AnimationController_Base>();
        }
        if (anim_face == null)
        {
            anim_face = gameObject.AddComponent<AnimationController_Base>();
        }
        if (anim_special == null)
        {
            anim_special = gameObject.AddComponent<AnimationController_Base>();
        }

        anim_pose.Init("pose");
        anim_face.Init("face");
        anim_special.Init("special");

        anim_face.IsShowBottom = false;
        anim_pose.IsShowBottom = false;
        anim_special.IsShowBottom = false;

        // make in screen
        if (makeInScreen == null)
        {
            makeInScreen = gameObject.AddComponent<MakeInScreen>();
        }

        // make character bounds
        if (characterBounds == null)
        {
            var boundsObj = GameObject.Instantiate(Resources.Load("characterBounds")) as GameObject;
            boundsObj.name = gameObject.name + "_characterBounds";
            characterBounds = boundsObj.GetComponent<CharacterBounds>();
            characterBounds.Init(transform, Camera.main.transform, mainBodyRenders);
        }

        Invoke("UpdateCharacterBounds", anim_pose.crossFadeTime + 0.2f);

        ChangeFaceAnimation(_data.mSelectFace);

        ChangeBodyAnimation(_data.mSelectPose);

        if (isUseRealDirectionShadow)
        {
            SetShadowRealDirection(true);
        }

        // Joins the roster at the end, which assigns layer and depth from the new index.
        AddCharacter(this);

        // The change event is raised only after centring and the bounds update below.
        CurrentControlled = this;

        // fix pos
        makeInScreen.MakeCenterPose();
        // Bounds are recomputed right after centring, not only by the delayed Invoke.
        characterBounds.UpdateBounds();

        if (OnCurrentControlledChanged != null)
        {
            OnCurrentControlledChanged();
        }

        // Replaces the current rotation with a fixed 20 degree tilt about x and a half turn about
        // y.
        transform.localRotation = Quaternion.Euler(20f, -180f, 0f);
        if (hasLookCameraFunction)
        {
            InitLookPos();
        }

        // fix glossness for android
        if (Application.platform == RuntimePlatform.Android)
        {
            if (!hasSetAndroidGlossness)
            {
                SetAndroidGlossness();
                hasSetAndroidGlossness = true;
            }
        }
    }

    /// <summary>
    /// The index overloads forward to the controllers without updating CurrentAnimation_* or
    /// characterData.
    /// </summary>
    public void ChangeFaceAnimation(int _index)
    {
        anim_face.ChangePose(_index);
    }

    public void ChangeBodyAnimation(int _index)
    {
        anim_pose.ChangePose(_index);
    }

    public void ChangeSpecialAnimation(int _index)
    {
        anim_special.ChangePose(_index);
    }

    /// <summary>
    /// On success the name is also saved to characterData.mSelectFace; on failure only
    /// CurrentAnimation_face changes and an error is logged.
    /// </summary>
    public void ChangeFaceAnimation(string _stateName)
    {
        bool result = anim_face.ChangePose(_stateName);
        if (result)
        {
            CurrentAnimation_face = _stateName;
            characterData.mSelectFace = _stateName;
        }
        else
        {
            CurrentAnimation_face = _stateName;
            Debug.LogError("change  animation face failed");
        }
    }

    public void ChangeBodyAnimation(string _stateName)
    {
        bool result = anim_pose.ChangePose(_stateName);
        if (result)
        {
            CurrentAnimation_pose = _stateName;
            characterData.mSelectPose = _stateName;
            // bounds
            if (!isAlwaysUpdateBounds)
            {
                // Bounds refresh once, after the cross-fade plus 0.2 s.
                Invoke("UpdateCharacterBounds", anim_pose.crossFadeTime + 0.2f);
            }
            else
            {
                // Update then refreshes bounds every frame for the clip length plus 0.2 s, so a
                // 1.5 s clip keeps refreshing for about 1.7 s.
                float animClipTime = anim_pose.GetAnimationClipTime(_stateName);
                updatingBoundTime = animClipTime + 0.2f;
                isUpdatingAnimation = true;
            }
        }
        else
        {
            CurrentAnimation_pose = _stateName;
            Debug.LogError("change  animation pose failed");
        }
    }

    /// <summary>
    /// Target of the name-based Invoke calls; characterBounds must be set.
    /// </summary>
    private void UpdateCharacterBounds()
    {
        characterBounds.UpdateBounds();
    }

    public void UpdateBoundsAndCornerPosition()
    {
        characterBounds.UpdateBoundsAndCornerPosition();
        // Also resizes the shadow projector to match the new bounds.
        shadowController.GetShadowProjector.UpdateOrthographicSize();
    }

    public void ChangeSpecialAnimation(string _stateName)
    {
        bool result = anim_special.ChangePose(_stateName);
        if (result)
        {
            CurrentAnimation_special = _stateName;
        }
        else
        {
            CurrentAnimation_special = _stateName;
            Debug.LogError("change  animation special failed");
        }
    }

    private void Start()
    {
        // Seeds the look rotations from the spawn rotation; InitLookPos may overwrite them later.
        targetRot = transform.rotation;
        targetRotTemp = transform.rotation;
    }

    /// <summary>
    /// Alternative look setup that bends the head through a FinalIK full-body biped and a head
    /// effector on lookTargetTrans, instead of HeadLookController. It destroys any existing
    /// HeadLookController. Bend bones are neck 0.7 and head 0.9, followed by spine2 0.5 and spine1
    /// 0.3 when both spine markers exist.
    /// </summary>
    private void InitCharacterLookFunction2()
    {
        BodyPartIdentify[] bodyParts = gameObject.GetComponentsInChildren<BodyPartIdentify>();

        if (bodyParts != null && bodyParts.Length > 0)
        {
            // get lookTargetTrans
            lookTargetTrans = transform.FindChild("lookTargetTrans");
            // With no child named lookTargetTrans, one is created at the camera position, and the
            // fixed rotation Euler(0, -90, -90) becomes the look forward. An existing child's
            // local rotation is used as the forward instead.
            if (lookTargetTrans == null)
            {
                lookTargetTrans = new GameObject("lookTargetTrans").transform;
                lookTargetTrans.parent = transform;
                //init position
                lookTargetTrans.position = Camera.main.transform.position;
                originLookForward = Quaternion.Euler(0, -90, -90);
                lookTargetTrans.rotation = originLookForward;
            }
            else
            {
                originLookForward = lookTargetTrans.localRotation;
            }

            for (int i = 0; i < bodyParts.Length; i++)
            {
                if (bodyParts[i].bodyPart == BodyPartIdentify.Struct_BodyPart.spine1)
                {
                    spine1 = bodyParts[i];
                }
                else if (bodyParts[i].bodyPart == BodyPartIdentify.Struct_BodyPart.spine2)
                {
                    spine2 = bodyParts[i];
                }
                else if (bodyParts[i].bodyPart == BodyPartIdentify.Struct_BodyPart.neck)
                {
                    neck = bodyParts[i];
                }
                else if (bodyParts[i].bodyPart == BodyPartIdentify.Struct_BodyPart.head)
                {
                    head = bodyParts[i];
                }
            }
            if (neck != null && head != null)
            {
                hlc = gameObject.GetComponent<HeadLookController>();
                if (hlc != null)
                {
                    Destroy(hlc);
                }
                RootMotion.FinalIK.FullBodyBipedIK ik = gameObject.GetComponent<RootMotion.FinalIK.FullBodyBipedIK>();
                if (ik == null)
                {
                    ik = gameObject.AddComponent<RootMotion.FinalIK.FullBodyBipedIK>();
                }
                ik.AutoDetectReferences();
                headEffecter = lookTargetTrans.gameObject.GetComponent<RootMotion.FinalIK.FBBIKHeadEffector>();
                if (headEffecter == null)
                {
                    headEffecter = lookTargetTrans.gameObject.AddComponent<RootMotion.FinalIK.FBBIKHeadEffector>();
                }
                // Position and rotation weights are zero, so only bending toward the target takes
                // effect, at the head marker's lookStrength.
                headEffecter.positionWeight = 0;
                headEffecter.rotationWeight = 0;
                headEffecter.bendWeight = head.lookStrength;
                headEffecter.Init(ik);
                RootMotion.FinalIK.FBBIKHeadEffector.BendBone neck1 = new RootMotion.FinalIK.FBBIKHeadEffector.BendBone();
                neck1.transform = neck.transform;
                neck1.weight = 0.7f;
                RootMotion.FinalIK.FBBIKHeadEffector.BendBone head1 = new RootMotion.FinalIK.FBBIKHeadEffector.BendBone();
                head1.transform = head.transform;
                head1.weight = 0.9f;
                headEffecter.bendBones = new RootMotion.FinalIK.FBBIKHeadEffector.BendBone[] { neck1, head1 };
                // hasLookCameraFunction is set before LookAtCameraSwitch, because that method
                // returns early while it is false.
                hasLookCameraFunction = true;
                LookAtCameraSwitch(lookState_hold);
            }
            else
            {
                hlc = null;
                headEffecter = null;
                hasLookCameraFunction = false;
                LookAtCameraSwitch(lookState_close);
                return;
            }
            if (spine1 != null && spine2 != null)
            {
                RootMotion.FinalIK.FBBIKHeadEffector.BendBone spine1Temp = new RootMotion.FinalIK.FBBIKHeadEffector.BendBone();
                spine1Temp.transform = spine1.transform;
                spine1Temp.weight = 0.3f;
                RootMotion.FinalIK.FBBIKHeadEffector.BendBone spine2Temp = new RootMotion.FinalIK.FBBIKHeadEffector.BendBone();
                spine2Temp.transform = spine2.transform;
                spine2Temp.weight = 0.5f;
                RootMotion.FinalIK.FBBIKHeadEffector.BendBone[] oldBones = headEffecter.bendBones;
                // The spine bones are appended after neck and head, growing the array from 2 to 4
                // entries.
                RootMotion.FinalIK.FBBIKHeadEffector.BendBone[] newBones = new RootMotion.FinalIK.FBBIKHeadEffector.BendBone[2 + oldBones.Length];
                for (int i = 0; i < oldBones.Length; i++)
                {
                    newBones[i] = oldBones[i];
                }
                newBones[oldBones.Length] = spine2Temp;
                newBones[oldBones.Length + 1] = spine1Temp;
                headEffecter.bendBones = newBones;
            }
        }
    }

    /// <summary>
    /// Look setup used by Init. It collects the spine1, spine2, neck and head markers and builds
    /// HeadLookController segments from them. Neck and head are required; without them the look
    /// function stays off. When a part is marked twice, the later marker wins.
    /// </summary>
    private void InitCharacterLookFunction()
    {
        BodyPartIdentify[] bodyParts = gameObject.GetComponentsInChildren<BodyPartIdentify>();

        if (bodyParts != null && bodyParts.Length > 0)
        {
            for (int i = 0; i < bodyParts.Length; i++)
            {
                if (bodyParts[i].bodyPart == BodyPartIdentify.Struct_BodyPart.spine1)
                {
                    spine1 = bodyParts[i];
                }
                else if (bodyParts[i].bodyPart == BodyPartIdentify.Struct_BodyPart.spine2)
                {
                    spine2 = bodyParts[i];
                }
                else if (bodyParts[i].bodyPart == BodyPartIdentify.Struct_BodyPart.neck)
                {
                    neck = bodyParts[i];
                }
                else if (bodyParts[i].bodyPart == BodyPartIdentify.Struct_BodyPart.head)
                {
                    head = bodyParts[i];
                }
            }

            if (neck != null && head != null)
            {
                hlc = gameObject.GetComponent<HeadLookController>();
                if (hlc == null)
                {
                    hlc = gameObject.AddComponent<HeadLookController>();
                    // overrideAnimation is set only on a newly added controller; an existing one
                    // keeps its setting.
                    hlc.overrideAnimation = true;
                }
                // Segments are cleared so a repeated init does not stack duplicates.
                hlc.segments.Clear();
                hasLookCameraFunction = true;
                BendingSegment neckSeg01 = new BendingSegment();
                neckSeg01.firstTransform = neck.transform;
                neckSeg01.lastTransform = head.transform;

                if (segList.Count > 0)
                {
                    neckSeg01.thresholdAngleDifference = segList[0].thresholdAngleDifference;
                    neckSeg01.bendingMultiplier = segList[0].bendingMultiplier;
                    neckSeg01.maxAngleDifference = segList[0].maxAngleDifference;
                    // The neck bend is clamped to 0..38 degrees. Without stored settings the head
                    // marker's LookAngle is clamped instead, so a LookAngle of 50 yields 38.
                    neckSeg01.maxBendingAngle = Mathf.Clamp(segList[0].maxBendingAngle, 0, 38);
                    neckSeg01.responsiveness = segList[0].responsiveness;
                    hlc.effect = segList[0].effect;
                }
                else
                {
                    neckSeg01.thresholdAngleDifference = 0;
                    neckSeg01.bendingMultiplier = 0.7f;
                    neckSeg01.maxAngleDifference = 15;
                    neckSeg01.maxBendingAngle = Mathf.Clamp(head.LookAngle, 0, 38);
                    neckSeg01.responsiveness = 4;
                }

                hlc.segments.Add(neckSeg01);
            }
            else
            {
                hlc = null;
                hasLookCameraFunction = false;
                return;
            }

            if (spine1 != null && spine2 != null)
            {
                hlc = gameObject.GetComponent<HeadLookController>();

                if (hlc != null)
                {
                    BendingSegment spine01 = new BendingSegment();
                    spine01.firstTransform = spine1.transform;
                    spine01.lastTransform = spine2.transform;

                    if (segList.Count > 1)
                    {
                        spine01.thresholdAngleDifference = segList[1].thresholdAngleDifference;
                        spine01.bendingMultiplier = segList[1].bendingMultiplier;
                        spine01.maxAngleDifference = segList[1].maxAngleDifference;
                        // Stored spine settings are clamped to 0..20, while the default path caps
                        // spine2.LookAngle at 38 with no lower bound.
                        spine01.maxBendingAngle = Mathf.Clamp(segList[1].maxBendingAngle, 0, 20);
                        spine01.responsiveness = segList[1].responsiveness;
                    }
                    else
                    {
                        spine01.thresholdAngleDifference = 30;
                        spine01.bendingMultiplier = 0.6f;
                        spine01.maxAngleDifference = 90;
                        spine01.maxBendingAngle = Mathf.Min(spine2.LookAngle, 38);
                        spine01.responsiveness = 2.5f;
                    }

                    hlc.segments.Add(spine01);
                }
            }

            // Created at local origin; InitLookPos, called later by Init, moves it to the camera.
            if (lookTargetTrans == null)
            {
                lookTargetTrans = new GameObject("lookTargetTrans").transform;
                lookTargetTrans.parent = transform;
            }

            if (hlc != null)
            {
                // Controller start-up is deferred by one second through a name-based Invoke of
                // InitHLC.
                Invoke("InitHLC", 1);
            }
        }
    }

    private void ChangeLookCameraEffect(float _effect)
    {
    }

    /// <summary>
    /// Passes the largest axis of the bounds box scale to the shadow, so (0.5, 1.2, 0.4) gives 1.2,
    /// or 0.8 when no bounds exist.
    /// </summary>
    public void SetShadowRealDirection(bool isRealDirection)
    {
        float max_boundsScale = 0.8f;
        if (characterBounds != null)
        {
            Vector3 boundsScale = characterBounds.GetBoxBoundsScale;
            max_boundsScale = Mathf.Max(new float[] { boundsScale.x, boundsScale.y, boundsScale.z });
        }
        shadowController.InitShadowDirection(isRealDirection, max_boundsScale);
    }


    private void Update()
    {
        if (hasLookCameraFunction && isLookFunctionOpen && isLookTo)
        {
            // Each frame covers 10 times deltaTime of the remaining rotation, so the target
            // approaches the goal rather than landing on it; the 0.5 degree threshold ends the
            // easing.
            if (Quaternion.Angle(lookTargetTrans.rotation, targetRot * originLookForward) > 0.5f)
            {
                lookTargetTrans.rotation = Quaternion.Lerp(lookTargetTrans.rotation, targetRot * originLookForward, Time.deltaTime * 10);
            }
            else
            {
                isLookTo = false;
            }
        }

        if (hasLookCameraFunction && isLookFunctionOpen && hlc != null)
        {
            if (lookTargetTrans != null)
            {
                // While the look function is open, the head-look controller follows the target's
                // world position every frame.
                hlc.target = lookTargetTrans.position;
            }
        }

        if (isUpdatingAnimation)
        {
            updatingBoundTime -= Time.deltaTime;
            // Bounds refresh every frame, including the frame in which the timer goes negative.
            UpdateCharacterBounds();

            if (updatingBoundTime < 0)
            {
                isUpdatingAnimation = false;
            }
        }
    }

    /// <summary>
    /// Called by name through Invoke, one second after InitCharacterLookFunction.
    /// </summary>
    public void InitHLC()
    {
        if (hlc != null)
        {
            hlc.StartInit();
        }
    }

    /// <summary>
    /// Once hlc is null, Update stops writing a head-look target.
    /// </summary>
    public void DestroyHLC()
    {
        if (hlc != null)
        {
            Destroy(hlc);
            hlc = null;
        }
    }

    /// <summary>
    /// Resets the look: a half turn about y combined with originLookForward, the target placed at
    /// the main camera, and the control position centred.
    /// </summary>
    public void InitLookPos()
    {
        if (!hasLookCameraFunction)
        {
            return;
        }
        targetRot = Quaternion.Euler(0, 180, 0);
        lookTargetTrans.rotation = targetRot * originLookForward;
        lookTargetTrans.position = Camera.main.transform.position;

        targetRotTemp = targetRot;
        ControlBarPos = new Vector2(0.5f, 0.5f);
    }

    /// <summary>
    /// Places the look target under a screen point at half the camera-space depth of the character
    /// root. With the root 10 units in front of the camera, the target sits 5 units out.
    /// </summary>
    public void SetLookPos(Vector3 screenPos, Vector2 _controlBarPos)
    {
        if (!hasLookCameraFunction)
        {
            Debug.LogError("hasLookCameraFunction is false");
            return;
        }
        touchedScreenPos = screenPos;

        //new drag look
        Vector3 pos = Camera.main.transform.InverseTransformPoint(transform.position);
        Vector3 mousePos = Camera.main.ScreenToWorldPoint(new Vector3(touchedScreenPos.x, touchedScreenPos.y, pos.z * 0.5f));
        lookTargetTrans.position = mousePos;
    }

    //finalik controlor look to point
    public void GetLookPlaneCorner(float x, float y)
    {
        // Maps a control position (x, y) in 0..1 onto a square one unit in front of the head, with
        // corners one unit from its centre along the character's local diagonals. pos3 is
        // lower-left, pos4 lower-right and pos1 upper-left; ControlBarPos keeps the input before
        // any flip.
        ControlBarPos = new Vector2(x, y);
        Vector3 squareCenter = head.transform.position + transform.forward * 1;
        Vector3 pos1 = squareCenter + transform.TransformDirection(new Vector3(-1, 1, 0)).normalized;
        Vector3 pos2 = squareCenter + transform.TransformDirection(new Vector3(1, 1, 0)).normalized;
        Vector3 pos3 = squareCenter + transform.TransformDirection(new Vector3(-1, -1, 0)).normalized;
        Vector3 pos4 = squareCenter + transform.TransformDirection(new Vector3(1, -1, 0)).normalized;


        // The flips keep the control in viewer terms. When the character faces the camera with a
        // matching up, its right is the viewer's left, so x is mirrored; an upside-down view
        // mirrors y as well.
        if (Vector3.Dot(transform.forward, Camera.main.transform.forward) > 0)
        {
            // pos4 to pos2
            if (Vector3.Dot(transform.up, Camera.main.transform.up) > 0)
            {
                //do nothing
            }
            else
            {
                x = 1 - x;
                y = 1 - y;
            }
        }
        else
        {
            // pos3 to pos1
            if (Vector3.Dot(transform.up, Camera.main.transform.up) > 0)
            {
                x = 1 - x;
            }
            else
            {
                y = 1 - y;
            }
        }
        // The result is fs = pos3 + (pos4 - pos3)·x + (pos1 - pos3)·y, so x = y = 0.5 gives
        // squareCenter and x = 1, y = 0 gives pos4.
        Vector3 xs = pos3 + (pos4 - pos3) * x;
        Vector3 ys = pos3 + (pos1 - pos3) * y;
        Vector3 fs = xs - pos3 + ys;

        lookTargetTrans.position = fs;
    }

    private Quaternion GetLookPosition(Vector3 screenPos)
    {
        // Rotation from the head toward the same half-depth screen point SetLookPos uses. It
        // measures from the FinalIK head reference when there is one, else from the head marker,
        // and headEffecter must be set.
        touchedScreenPos = screenPos;

        Vector3 pos = Camera.main.transform.InverseTransformPoint(transform.position);
        Vector3 mousePos = Camera.main.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, pos.z * 0.5f));
        Vector3 neckPos = Vector3.zero;
        if (headEffecter.ik != null && headEffecter.ik.references.head != null)
        {
            neckPos = headEffecter.ik.references.head.position;
        }
        else
        {
            neckPos = head.transform.position;
        }

        return Quaternion.LookRotation(mousePos - neckPos, transform.up);
    }

    public void LookAtCameraSwitch(int _lookState)
    {
        // if lookStare is 0 turn to close, 
        // if lookstate is 1 look look , fix hold

        if (!hasLookCameraFunction)
        {
            Debug.LogError("LookAtCameraSwitch ,  hasLookCameraFunction = false");
            return;
        }

        // The state is stored before the close and hold checks, so lookState_current can hold
        // values that change nothing else.
        lookState_current = _lookState;

        Debug.Log("lookState_current = " + lookState_current);

        if (lookState_current == lookState_close)
        {
            isLookFunctionOpen = false;
        }
        else if (lookState_current == lookState_hold)
        {
            isLookFunctionOpen = true;
        }
    }

    private void OnDestroy()
    {
        // The shadow and bounds objects were created unparented, so they are removed here along
        // with the character.
        if (shadowObj != null)
        {
            Destroy(shadowObj);
        }

        if (characterBounds != null)
        {
            Destroy(characterBounds.gameObject);
        }
    }

    //function...
    private static void SetCharacterPosZ(GameObject target, string layerName)
    {
        // Depths step down by 10 from character1 (42) to character5 (2); any other name also gets
        // 2.
        float _initZ = 2f;
        switch (layerName)
        {
            case "character1":
                _initZ = 42f;
                break;
            case "character2":
                _initZ = 32f;
                break;
            case "character3":
                _initZ = 22f;
                break;
            case "character4":
                _initZ = 12f;
                break;
            case "character5":
                _initZ = 2f;
                break;
            default:
                break;
        }

        // The chosen depth goes to InitMakeInScreen, and only the z of the resulting centre is
        // applied, keeping x and y. The target needs a CCharacter with makeInScreen and
        // characterBounds set.
        target.GetComponent<CCharacter>().makeInScreen.InitMakeInScreen(_initZ);
        Vector3 _centerPos = target.GetComponent<CCharacter>().makeInScreen.GetTargetPosCenter();
        target.transform.position = new Vector3(target.transform.position.x, target.transform.position.y, _centerPos.z);
        target.GetComponent<CCharacter>().characterBounds.UpdateBoundsAndCornerPosition();
    }

    private void SetAndroidGlossness()
    {
        // fix glossness for android
        Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
        foreach (Renderer item in renderers)
        {
            foreach (Material _mat in item.materials)
            {
                // Scales each material's _Glossiness to 13% of its value, so 0.6 becomes 0.078.
                // Renderer.materials returns per-renderer instances, so shared materials are left
                // unchanged.
                float glossness = _mat.GetFloat("_Glossiness");
                _mat.SetFloat("_Glossiness", glossness * 0.13f);
            }
        }
    }
}
