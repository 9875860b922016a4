/*
 * Connects the AR scene's touch input, camera switching, lighting and screen capture to controller
 * singletons, and receives character events as their handler. Start waits one frame, then
 * InitControllers looks up scene objects by name, registers this object with the character
 * controller and applies the default light JSON. Button handlers and string-based setters turn raw
 * values into calls on those controllers. SetLightData and UpdateSunCenter both end in
 * SetLightAndShadow, which reapplies a fixed intensity, shadow direction and shadow strength.
 * Capture callbacks hide the UI, flash a splash sprite and save the finished image to a path
 * chosen per platform.
 */
using System.IO;
using UnityEngine;
using System.Collections;
using System.Diagnostics;
using AR;
using LitJson;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
using Screen = UnityEngine.Screen;
using StackTrace = System.Diagnostics.StackTrace;

/// <summary>
/// Ar交互控制类. 处理非UI交互界面的中间部分
/// </summary>
public class ArInteractions : MonoBehaviour, AR.ICharacterEventsHandler
{
    /// <summary>
    /// Set in InitControllers; until then it is null, so NewCharacterBorn or OnClick_Rotate called
    /// earlier would throw.
    /// </summary>
    private EvenTouch_AR eventHandler = null;
    /// <summary>
    /// Assigned in Awake; if several instances exist, the last one to wake is the one returned.
    /// </summary>
    private static ArInteractions _instance;
    public static ArInteractions GetInstance { get { return _instance; } }

    //AR屏幕矫正器管理类.
    private NewGyroscope gyr;

    //角色数据.
    public CharacterData _data;
    //进度.
    private string testLocalPath = string.Empty;
    /// <summary>
    /// Raw value from the last OnSliderChangeLightIntensity call; it is stored before parsing, so
    /// it is kept even when parsing fails.
    /// </summary>
    public string TestSlider;
	string progress = string.Empty;
    //字符串灯光强度值. 
    private string strLightIntensityValue = string.Empty;

    //默认灯光数据
    private string defaultLightData = "{\"environmentMin\":\"0\",\"environmentMax\":\"1\",\"mainLightMin\":\"0\",\"mainLightMax\":\"0.3\",\"hdrAdd\":\"1.6\",\"addThread\":\"0.5\",\"reflectionMax\":\"1\",\"hdrOrigin\":\"1.3\"}";
    //字符串阴影方向. 
    private string str_SliderValue_LightDirection = "0.0|-0.2";

    void Awake()
    {
        _instance = this;
        gameObject.AddComponent<androidToos>();
    }

    /// <summary>
    /// Delays InitControllers until the end of the first frame rather than running it in Awake, so
    /// the by-name lookups and singleton calls there happen after that frame.
    /// </summary>
    IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();
        InitControllers();
    }

    private void InitControllers()
    {
        //初始化创建角色功能
        CharacterControllerAR.GetInstance.Init(this);
        // The touch handler must sit on the object named "_characterController"; it is later
        // retargeted in NewCharacterBorn and told which camera is active in OnClick_Rotate.
        eventHandler = GameObject.Find("_characterController").GetComponent<EvenTouch_AR>();

        // 设置ar天空盒
        Texture2D _tex = Resources.Load<Texture2D>("ARSky");
        LightAndShadowController.GetInstance.ChangeSkyBoxAR(_tex);
        // Applying the default JSON also runs SetLightAndShadow, so the fixed intensity, direction
        // and shadow strength are in place before any character appears.
        SetLightData(defaultLightData);
        // Captures the full screen and passes three callbacks: splash flashing, saving the image,
        // and hiding or showing the UI panel.
        CaptureScreenAr.GetInstance.InitCaptureScreen(new Rect(0, 0, Screen.width, Screen.height),CaptureSplash, CaptureComplete,CaptureShow);

        // The arrow indicator gets the reset button's show/hide method so it can toggle that
        // button itself; the click handler uses the GameObject overload of ResetCharacterPos.
        System.Action<bool> showHideResetBtn = GameObject.Find("ResetBtn").GetComponent<ResetBtnEffect>().ShowHideEvent;
        GameObject.Find("Arrow").GetComponent<ArrowIndecator>().InitShowHideEvent(showHideResetBtn);
        UIEventListener.Get(GameObject.Find("ResetBtn")).onClick = ResetCharacterPos;

        gyr = GameObject.Find("Main Camera").GetComponent<NewGyroscope>();
    }

    /// <summary>
    /// The parameter must be a boxed bool. On start the splash sprite is set to half alpha; on end
    /// it is set to half alpha and then faded to zero over 0.2 seconds.
    /// </summary>
    private void CaptureSplash(object param)
    {
        bool isStart = (bool)param;
        GameObject splash = GameObject.Find("SplashObj");
        if (isStart)
        {
            splash.GetComponent<UISprite>().alpha = 0.5f;
        }
        else
        {
            splash.GetComponent<UISprite>().alpha = 0.5f;
            TweenAlpha.Begin(splash, 0.2f, 0f);
        }
        Debug.Log("CaptureSplash: " + param);
    }

    private void CaptureComplete(object param)
    {

        // The parameter must be a Texture2D. The OSX editor writes into the project's data folder,
        // iOS into persistentDataPath, and Android into a picture folder; on any other platform
        // the encoded bytes are not written.
        Texture2D tex = (Texture2D)param;
        // JPG on Android, whose file name ends in .jpg; PNG elsewhere.
        byte[] bytes = Application.platform == RuntimePlatform.Android ? tex.EncodeToJPG() : tex.EncodeToPNG();
        string path=string.Empty;
        if (Application.platform == RuntimePlatform.OSXEditor)
        {
            path = Application.dataPath + "/ARPhoto.png";
            FileUtils.WriteAllBytes(path, bytes);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            path = Application.persistentDataPath + "/ARPhoto.png";
            FileUtils.WriteAllBytes(path, bytes);
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            // On Android the image goes to a picture folder and the album is told about it so it
            // appears in the gallery.
            string androidPath = ToolScript.getInstance.saveImagePath("CharacterCamera") + "/" + androidToos.getInstance.getPictureName() + ".jpg";
            Debug.Log("android path:" + androidPath);
            FileUtils.WriteAllBytes(androidPath, bytes);
            androidToos.getInstance.updateAlbum(androidPath);
            Debug.Log("updata to  album complete");
        }
        Debug.Log("CaptureComplete");
    }
	

    private void CaptureShow(object param)
    {
        // The parameter must be a boxed bool; false sets the whole PanelUI alpha to 0 and true
        // sets it back to 1.
        bool isVissible = (bool)param;
        if (isVissible)
        {
            GameObject.Find("PanelUI").GetComponent<UIPanel>().alpha = 1f;
        }
        else
        {
            GameObject.Find("PanelUI").GetComponent<UIPanel>().alpha = 0f;
        }
        
        Debug.Log("CaptureShow: "+param);
    }

    /// <summary>
    /// Reapplies fixed settings: intensity 0.5, shadow direction "-0.4|0.4" (135 degrees, length
    /// about 0.57) and shadow strength 0.6, overriding earlier slider values.
    /// </summary>
    void SetLightAndShadow()
    {
        OnSliderChangeLightIntensity("0.5");
        ShadowPickerValueChanged("-0.4|0.4");
        ChangeShadowIntensity("0.6");
    }

    void OnGUI()
    {
        // The debug buttons are drawn only in the OSX editor, so the iOS and Android branches
        // below never run from here.
        if (Application.platform != RuntimePlatform.OSXEditor)
        {
            return;
        }
        if (GUILayout.Button("Load character", GUILayout.Height(100)))
        {
            string path = string.Empty;
            string fileName = string.Empty;
            if (Application.platform == RuntimePlatform.OSXEditor)
            { 
                path = "file://" + Application.dataPath + "/StreamingAssets/asset_u3d.assetbundle";
                fileName = "asset_u3d.assetbundle";
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                path = "http://assets.example/test/CapturePose/asset_ios.assetbundle";
                fileName = "asset_ios.assetbundle";
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                path = "http://assets.example/test/CapturePose/asset_android.assetbundle";
                fileName = "asset_android.assetbundle";
            }

            // Example receives only the file name, so the full bundle path is picked up from
            // StreamingAssets rather than from this string.
            path = path + "?t=" + UnityEngine.Random.Range(0.0f, 100.0f);
            Example(fileName);
        }

        if (GUILayout.Button("rotate-front", GUILayout.Height(50)))
        {
            OnClick_Rotate("front");
        }
        if (GUILayout.Button("rotate-back", GUILayout.Height(50)))
        {
            OnClick_Rotate("back");
        }

        if (GUILayout.Button("center", GUILayout.Height(100)))
        {
            ResetCharacterPos();
        }
        if (GUILayout.Button("capture", GUILayout.Height(100)))
        {
            OnClick_Capture();
        }

    }
    private void Example(string fileName)
    {
        string tempPath = Path.Combine(Application.streamingAssetsPath, fileName);
        if (tempPath.Contains("://"))
        {
            _data.mPath = tempPath;
        }
        else
        {
            _data.mPath ="file://"+tempPath;
        }
       
        progress = _data.mPath;
        // The character is requested with _data's JSON after its mPath is replaced, so _data must
        // be assigned in the inspector.
        OnClick_NewARCharacter(_data.CreateJson());
    }


   /// <summary>
   /// Polls download progress each frame as a two-decimal string, saves the bytes to
   /// persistentDataPath/character.data, then requests a character from that local file URL.
   /// </summary>
   IEnumerator TestDownLoad(string path)
    {
        WWW w = new WWW(path);
        var Label = GameObject.Find("Label");
        while (!w.isDone)
        {
            progress = w.progress.ToString("f2");
            yield return new WaitForEndOfFrame();
        }
        yield return w;

        testLocalPath = Application.persistentDataPath + "/character.data";
        FileUtils.WriteAllBytes(testLocalPath, w.bytes);
        Debug.Log("over");
        yield return new WaitForEndOfFrame();

        _data.mPath = "file://" + testLocalPath;
        OnClick_NewARCharacter(_data.CreateJson());
    }

#region 交互事件.

    #region 界面按钮事件.

    public void OnClick_Back()
    {
        Debug.Log("OnClick_Back ");
        Application.LoadLevel(0);
    }
    /// <summary>
    /// 翻转按钮.并处理摄像头开关.
    /// </summary>
    public  void OnClick_Rotate(string webCam)
    {
        Debug.Log("OnClick_Rotate " + webCam);
        // The match is case-sensitive and exact; any string other than "front" takes the
        // back-camera branch.
        if (webCam.Equals("front"))
        {
            WebCam.GetInstance.OpenCamera_Front();
            NewGyroscope.IsBackCamera = false;
            // With the front camera, the gyroscope is turned off and the camera's local pose is
            // reset so the view no longer follows device motion.
            gyr.enabled = false;

            gyr.transform.localPosition = Vector3.zero;
            gyr.transform.localRotation = Quaternion.identity;

            eventHandler.isBackCameraOption = false;
            
            StartCoroutine(DelaySetCharacter(false));
        }
        else
        {
            WebCam.GetInstance.OpenCamera_Back();
            NewGyroscope.IsBackCamera = true;
            gyr.enabled = true;

            eventHandler.isBackCameraOption = true;
            
            StartCoroutine(DelaySetCharacter(true));

            // Only switching to the back camera deactivates the character manager buttons; the
            // front branch leaves them as they are.
            UICtrlCharacterManagerAR.GetInstance.ActiveBtns(false);

        }
    }

    /// <summary>
    /// 延时处理 背景及角色大小问题.
    /// </summary>
    /// <param name="isBack">是否是后置摄像头. true: 后置.false: 前置.</param>
    /// <returns></returns>
    private IEnumerator DelaySetCharacter(bool isBack)
    {
        // Waits four end-of-frame points after the camera switch before repositioning the
        // character and toggling its shadow, which is shown only for the back camera.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        CharacterControllerAR.GetInstance.ResetCharacterPosition(isBack);

        if (isBack)
        {
            LightAndShadowController.GetInstance.ShowHideShadow(true);
        }
        else
        {
            LightAndShadowController.GetInstance.ShowHideShadow(false);
        }
    }

    /// <summary>
    /// 拍照.
    /// </summary>
    public void OnClick_Capture()
    {
        Debug.Log("OnClick_Capture");
        CaptureScreenAr.GetInstance.ClickToCapture(true);
    }

    public void ResetCharacterPos()
    {
        CharacterControllerAR.GetInstance.ResetCharacterPosition(true);
    }

    /// <summary>
    /// Overload matching the NGUI click delegate, which passes the clicked GameObject; the argument
    /// is ignored.
    /// </summary>
    public void ResetCharacterPos(GameObject obj)
    {
        ResetCharacterPos();
    }

    public void ShowHideResetBtn(bool isShow)
    {
        GameObject.Find("ResetBtn").GetComponent<ResetBtnEffect>().ShowHideEvent(isShow);
    }

    public void OnClick_Record(string order)
    {
        Debug.Log("OnClick_Record " + order);
    }
#endregion

#region 使用Native 调用的方法.

public  void OnClick_NewARCharacter(string _jsonData)
    {
        Debug.Log("OnClick_NewARCharacter" + _jsonData);
        CharacterControllerAR.GetInstance.RequestANewCharacter(_jsonData);
    }

/// <summary>
/// 切换主光源及阴影.
/// </summary>
/// <param name="_value">_value.</param>
public void SetLightData(string _value)
{
    Debug.Log("SetLightData: " + _value);

    // Keys missing from the JSON leave the matching LightLimitValues field at its default; a value
    // that float.Parse cannot read throws out of this method.
    LightLimitValues values = new LightLimitValues();
    JsonData jsonData = JsonMapper.ToObject(_value);
    if (jsonData.Keys.Contains("environmentMin"))
    {
        values.environmentMin = float.Parse(jsonData["environmentMin"].ToString());
    }
    if (jsonData.Keys.Contains("environmentMax"))
    {
        values.environmentMax = float.Parse(jsonData["environmentMax"].ToString());
    }
    if (jsonData.Keys.Contains("mainLightMin"))
    {
        values.mainLightMin = float.Parse(jsonData["mainLightMin"].ToString());
    }
    if (jsonData.Keys.Contains("mainLightMax"))
    {
        values.mainLightMax = float.Parse(jsonData["mainLightMax"].ToString());
    }
    if (jsonData.Keys.Contains("hdrAdd"))
    {
        values.hdrAdd = float.Parse(jsonData["hdrAdd"].ToString());
    }
    if (jsonData.Keys.Contains("addThread"))
    {
        values.addThread = float.Parse(jsonData["addThread"].ToString());
    }
    if (jsonData.Keys.Contains("reflectionMax"))
    {
        values.reflectionMax = float.Parse(jsonData["reflectionMax"].ToString());
    }

    LightAndShadowController.GetInstance.SetLightData(values);
    // The fixed light and shadow values are applied after the limits, so they always follow a
    // SetLightData call.
    SetLightAndShadow();
    try
    {
    }
    catch
    {
        Debug.LogError("SetLightData error");
    }
}


#endregion

#endregion

    public void HandleLoadCharacterError(string _error)
    {
    }

    public void FirstCharacterBorn(CCharacter newCharacter)
    {
    }

    public void NewCharacterBorn(CCharacter _newCharacter, CharacterData _data)
    {
        // Retargets touch handling to the newest character so drags act on it.
        eventHandler.ChangeTarget(_newCharacter.transform);
    }

    public void GetCurrentControlledCharacterChanged(CCharacter newCharacter)
    {
        // Keeps the light controller's shadow target in step with the controlled character,
        // clearing it and logging an error when the character has no shadow controller.
        ShadowControllerNew shadowController = newCharacter.shadowController;
        if (shadowController != null)
        {
            LightAndShadowController.GetInstance.currentShadowController = shadowController;
        }
        else
        {
            LightAndShadowController.GetInstance.currentShadowController = null;
            Debug.LogError("no ShadowControllerNew");
        }
    }

    public void UpdateSunCenter(Vector3 pos, Quaternion rot)
    {
        LightAndShadowController.GetInstance.SunCenter.position = pos;
        LightAndShadowController.GetInstance.SunCenter.rotation = rot;
        // Moving the sun center also reapplies the fixed light and shadow values.
        SetLightAndShadow();
    }

    //角色全部被删除.
    public void AllCharacterDeleted()
    {
    }

    public void OnSliderChangeLightIntensity(string _value)
    {
        strLightIntensityValue = _value;
        try
        {
            // A value that cannot be parsed is logged and leaves the light intensity unchanged.
            float intensity = float.Parse(_value);
            LightAndShadowController.GetInstance.OnSliderChangeLightIntensity(intensity);
        }
        catch
        {
            Debug.LogError("OnSliderLightIntensity value : _value = " + _value);
        }
    }

    public void ShadowPickerValueChanged(string _value)
    {
        str_SliderValue_LightDirection = _value;
        float x = 0;
        float y = 0;
        try
        {
            // Input is "x|y". With other than two parts, the method logs and returns without
            // applying anything; a parse failure logs but continues with whatever of x and y was
            // already parsed.
            string[] values = _value.Split('|');
            if (values.Length != 2)
            {
                Debug.LogError("_value error: " + _value);
                return;
            }
            x = float.Parse(values[0]);
            y = float.Parse(values[1]);
        }
        catch
        {
            Debug.LogError("_value error: " + _value);
        }
        Vector2 vec = new Vector2(x, y);
        //亮度方向首先为 X轴的角度
        float angle = 0f;
        // Converts the point to an angle from the +X axis measured through 0 to 360 and a length.
        // Example "0.0|-0.2": the angle to +X is 90, y is not positive, so 270 is sent with length
        // 0.2. A point with y exactly 0 on +X gives 360.
        if (y > 0)
        {
            angle = Vector3.Angle(Vector3.right, vec - Vector2.zero);
        }
        else
        {
            angle = 360 - Vector3.Angle(Vector3.right, vec - Vector2.zero);
        }

        Vector2 changeValue = new Vector2(angle, Vector3.Magnitude(vec - Vector2.zero));
        LightAndShadowController.GetInstance.ShadowPickerValueChanged(changeValue);
    }

    public void ChangeShadowIntensity(string _shadowStrength)
    {
        // A value that cannot be parsed is logged, and a strength of 0.5 is applied instead.
        float strength = 0.5f;
        try
        {
            strength = float.Parse(_shadowStrength);
        }
        catch
        {
            Debug.LogError("value error, _shadowStrength = " + _shadowStrength);
        }

        LightAndShadowController.GetInstance.ChangeShadowIntensityAR(strength);
    }
}
