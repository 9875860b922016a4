using UnityEngine;

/// <summary>
/// Places, resets and announces the AR character (one at a time). Loading goes through
/// CharacterAssetLoader2; the events go to the ICharacterEventsHandler given to Init.
/// </summary>
public class CharacterControllerAR : MonoBehaviour
{
    // distance of the character in front of the camera
    public float distance = 3f;

    // how far below the camera the character stands (back camera)
    public float height = 1f;

    // length of the scale-in entrance
    public float appearanceTime = 0.5f;

    private AR.ICharacterEventsHandler eventsHandler;

    private CharacterAssetLoader2 loader;

    private CCharacter currentCharacter;

    // the scale InitAR gave the character
    private Vector3 originScale = Vector3.one;

    private bool hasFirstCharacter;

    #region 获取接口
    private static CharacterControllerAR _instance;
    public static CharacterControllerAR GetInstance
    {
        get { return _instance; }
    }
    #endregion

    void Awake()
    {
        _instance = this;
    }

    public void Init(AR.ICharacterEventsHandler _handler)
    {
        eventsHandler = _handler;
        loader = CharacterAssetLoader2.GetInstance;
        loader.OnLoadComplete += HandleOnLoadComplete;
        loader.OnErrorOccor += HandleOnErrorOccor;
    }

    private void OnDestroy()
    {
        if (loader != null)
        {
            loader.OnLoadComplete -= HandleOnLoadComplete;
            loader.OnErrorOccor -= HandleOnErrorOccor;
        }
    }

    public void RequestANewCharacter(string _jsonData)
    {
        CharacterData data = new CharacterData(_jsonData);
        if (currentCharacter != null)
        {
            Destroy(currentCharacter.gameObject);
            currentCharacter = null;
        }
        CharacterAssetLoader2.GetInstance.StartLoadAsset(data);
    }

    private void HandleOnLoadComplete(GameObject _newCharacter, CharacterData _data)
    {
        CCharacter character = _newCharacter.GetComponent<CCharacter>();
        character.InitAR(_data, Camera.main);
        // Set directly: ChangeCurrentBound would show or disable the box InitAR hid.
        CharacterBounds.currentBound = character.characterBounds;
        currentCharacter = character;
        originScale = character.transform.localScale;

        if (!hasFirstCharacter)
        {
            hasFirstCharacter = true;
            eventsHandler.FirstCharacterBorn(character);
        }
        eventsHandler.NewCharacterBorn(character, _data);
        eventsHandler.GetCurrentControlledCharacterChanged(character);

        ResetCharacterPosition(NewGyroscope.IsBackCamera);

        // entrance: grow from a tenth of the size
        AR.AppearanceScale.GetAppearance(_newCharacter, appearanceTime, originScale.x * 0.1f, originScale.x).Appearance(null);
    }

    private void HandleOnErrorOccor(string _error)
    {
        Debug.LogError(_error);
        eventsHandler.HandleLoadCharacterError(_error);
    }

    /// <summary>
    /// Back camera: the character stands distance ahead of the camera along its horizontal
    /// forward and height below it. Front camera: the character is centred on the camera's view
    /// at distance. Either way it faces the camera, gets its InitAR scale back and the light
    /// follows it.
    /// </summary>
    public void ResetCharacterPosition(bool isBackCamera)
    {
        if (currentCharacter == null)
        {
            return;
        }
        Transform cam = Camera.main.transform;
        Transform character = currentCharacter.transform;
        CharacterBounds bounds = currentCharacter.characterBounds;

        character.localScale = originScale;
        if (isBackCamera)
        {
            Vector3 forward = cam.forward;
            forward.y = 0f;
            forward.Normalize();
            character.rotation = Quaternion.LookRotation(-forward, Vector3.up);
            character.position = cam.position + forward * distance + Vector3.down * height;
        }
        else
        {
            Vector3 center = cam.position + cam.forward * distance;
            character.rotation = Quaternion.LookRotation(-cam.forward, cam.up);
            character.position = center;
            // move the middle of the bounds box, not the feet, onto the view's centre
            bounds.UpdateBoundsAndCornerPosition();
            character.position += center - CharacterBounds.GetCenter(bounds);
        }
        bounds.UpdateBoundsAndCornerPosition();

        ArInteractions arInteractions = eventsHandler as ArInteractions;
        if (arInteractions != null)
        {
            arInteractions.UpdateSunCenter(character.position, character.rotation);
        }
    }
}
