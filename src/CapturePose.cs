/*
 * Runs a pose-capture tool in Unity. The tool fetches a character's pose list as JSON and builds a
 * scroll view of NGUI buttons from it. Clicking a button plays that animation. The upload button
 * captures a screen rectangle to a PNG on disk, reads it back and posts it with the selected pose
 * id. Slider handlers map one value onto ambient, main-light and skybox-exposure settings, and a
 * FixedUpdate timer limits how often the environment lighting is refreshed. The file also holds
 * two font helpers: one builds a text mesh from a dynamic OS font, and one lists the installed OS
 * fonts as GUI buttons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using LitJson;


/// <summary>
/// Scene tool that owns the capture texture, the selected pose, the list of face clips and the
/// lighting ranges. Button handlers are wired by GameObject name in Start, so the scene must
/// contain objects with exactly those names.
/// </summary>
public class CapturePoseTool : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so if several instances exist, the last one to wake is the one referenced.
    /// </summary>
    public static CapturePoseTool GetInstance;
    public GameObject pannel;

    private void Awake()
    {
        GetInstance = this;
        if (pannel == null)
        {
            // With no panel assigned, the toggle acts on the whole hierarchy root, so
            // TriggerCapturePannel can hide everything under it.
            pannel = transform.root.gameObject;
        }
    }

    public void TriggerCapturePannel()
    {
        pannel.SetActive(!pannel.activeSelf);
    }

    /// <summary>
    /// Filled from the clicked button's id label and sent as the "id" form field on upload; it
    /// stays empty until a pose button is clicked.
    /// </summary>
    private string poseId = string.Empty;
    private GameObject clickedBtn = null;
    public UIInput uiInput;

    public Texture2D PhotoCompound;

    private bool isAO = true;
    private bool isShowShadow = true;
    /// <summary>
    /// Clip names starting with "face", gathered each time the pose list is fetched;
    /// OnClick_Btn_face cycles through them with faceIndex.
    /// </summary>
    private List<string> faceNames = new List<string>();
    private int faceIndex = 0;
    private bool isShowBound = true;
    /// <summary>
    /// Lighting ranges used by OnSliderValueChanged; LoadPresetValue overwrites all of them except
    /// hdrOrigin.
    /// </summary>
    public float	environmentMin;
    public float	environmentMax=1f;
    public float	mainLightMin;
    public float	mainLightMax = 0.5f;
    public float	hdrAdd = 1.2f;
    public float hdrOrigin = 1.3f;
    public float	addThread = 0.5f;

    /// <summary>
    /// Throttle state for DynamicGI refreshes: after a refresh, canUpdate stays false until
    /// FixedUpdate has counted timeRemain down from updateTime.
    /// </summary>
    private float updateTime = 0.1f;
    private float timeRemain = 0.1f;
    private bool canUpdate = true;

    private void Start()
    {
		UIEventListener.Get(GameObject.Find("Btn_LoadBG")).onClick = OnClick_Btn_LoadBG;
        UIEventListener.Get(GameObject.Find("Btn_LoadCharacter")).onClick = OnClick_Btn_LoadCharacter;
        UIEventListener.Get(GameObject.Find("Btn_Look")).onClick = OnClick_Btn_Look;
        UIEventListener.Get(GameObject.Find("Btn_face")).onClick = OnClick_Btn_face;
        UIEventListener.Get(GameObject.Find("Btn_UpdateData")).onClick = OnClick_Btn_Upload;
        UIEventListener.Get(GameObject.Find("Btn_bound")).onClick = OnClick_Btn_bound;
        UIEventListener.Get(GameObject.Find("Btn_requestData")).onClick = OnClick_Btn_SendRequest;
        UIEventListener.Get(GameObject.Find("Btn_Shadow")).onClick = OnClick_Btn_Shadow;

        Init();
		// Refreshes the light readout immediately and then once per second.
		InvokeRepeating("Invokeupdate", 0, 1);
    }

    private void Init()
    {
        // Aspect ratio as a float, for example 1920x1080 gives 1.777778, appended as the last
        // field of the pipe-separated init string.
        float tmpRatio = Screen.width * 1.0f / Screen.height;
        PlantformInteractions.GetInstance.InitUnityScene("0|0.1|1|" + tmpRatio.ToString());

        StartCoroutine(LoadBgImage());
        StartCoroutine(LoadPresetValue());

        Rect rect=RectCtr.Instance.GetCaptureRect();
        // The texture is the floored capture rect. StartCapture reads the full rect into it, so the
        // rect and this size must stay in step.
        PhotoCompound = new Texture2D(Mathf.FloorToInt(rect.width), Mathf.FloorToInt(rect.height), TextureFormat.RGB24, false);
    }

    void Invokeupdate()
    {
		// Rebuilt on each tick from the live scene: main light intensity, ambient intensity and
		// skybox exposure, each with two decimals.
		string lightInfo = 
			"mainLight: "+GameObject.Find("_MainLight").GetComponent<Light>().intensity.ToString("f2")
			+" ;envir: "+RenderSettings.ambientIntensity.ToString("f2") 
			+" ;exposure: "+RenderSettings.skybox.GetFloat("_Exposure").ToString("f2");
		GameObject.Find("Label_info").GetComponent<UILabel>().text = lightInfo;
    }


    void OnClick_Btn_SendRequest(GameObject btn)
    {
        try
        {
            Debug.Log("OnClick_Btn_SendRequest");
            // int.Parse throws on a non-numeric entry; the catch below absorbs it, and no request
            // is started.
            int characterId = int.Parse(uiInput.value);

            string path = "http://api.example:8001/index.php/Api_new/Index/get_upload_animations_json.html?character_id=" + characterId.ToString();

            // Started by name with the URL as its single argument.
            StartCoroutine("requestData",path);
        }
        catch 
        {
           
        }
        
    }

    IEnumerator requestData(string path)
    {
        // Old buttons are removed before the download starts, so the list is empty while the
        // request is pending.
        ResetScrollerView();
        WWW w = new WWW(path);
        yield return w;
        if (!string.IsNullOrEmpty(w.error))
        {
            Debug.LogError("requestData: " + w.error);
            yield break;
        }
        Debug.Log(w.text);

        GameObject poseBtnsScrollView = GameObject.Find("Scroll View_poseBtns");
        Debug.Log("here1");

        // Starts at 100 and drops 100 before each button, so buttons sit at y = 0, -100, -200 and
        // so on in the scroll view.
        float btnY = 100f;
        // The face list is rebuilt from this response only.
        faceNames.Clear();
        JsonData poses = JsonMapper.ToObject(w.text);
        // Each element must carry "id", "animation_clip_name" and "animation_image_url"; a
        // response that is not an array adds no buttons.
        if (poses.IsArray)
        {
            for (int i = 0; i < poses.Count; i++)
            {
                Debug.Log("hereloop : " + poses[i]["id"].ToString());
                btnY -= 100f;
                Debug.Log(poses[i]["id"].ToString());
                GameObject btn = loadPoseBtn(poses[i]["id"].ToString(), poses[i]["animation_clip_name"].ToString(), poses[i]["animation_image_url"].ToString());
                UIEventListener.Get(btn).onClick = OnClick_PoseBtn;
                btn.transform.parent = poseBtnsScrollView.transform;
                btn.transform.localPosition = new Vector3(-100, btnY, 0);
                btn.transform.localScale = Vector3.one * 1.4f;

                string faceStr = poses[i]["animation_clip_name"].ToString();
                if (faceStr.StartsWith("face"))
                {
                    faceNames.Add(faceStr);
                }
            }

        }

        // Moves the scroll view back to its start after children are replaced.
        poseBtnsScrollView.GetComponent<UIScrollView>().ResetPosition();
    }

    void ResetScrollerView()
    {
        GameObject poseBtnsScrollView = GameObject.Find("Scroll View_poseBtns");
        // Pose buttons are found by their UIDragScrollView component, so any other child carrying
        // one is destroyed too.
        UIDragScrollView[] btns = poseBtnsScrollView.GetComponentsInChildren<UIDragScrollView>();
        foreach(UIDragScrollView btn in btns)
        {
            Destroy(btn.gameObject);
        }

        Resources.UnloadUnusedAssets();
    }

    GameObject loadPoseBtn(string id, string name, string path)
    {
        Debug.Log("loadPoseBtn: id=" + id + " ; name= " + name + " ; path = " + path);
        GameObject go = GameObject.Instantiate(Resources.Load("captureTool/Btn_pose")) as GameObject;
        go.transform.FindChild("label_btn_name").GetComponent<UILabel>().text = name;
        go.transform.FindChild("label_id").GetComponent<UILabel>().text = id;

        go.name = name;

        // The image URL only decides the label: a non-empty URL means the pose already has a
        // picture.
        string state="not set";
        if(!string.IsNullOrEmpty(path))
        {
            state = "set";
        }
        go.transform.FindChild("label_state").GetComponent<UILabel>().text = state;
        return go;
    }

    void OnClick_PoseBtn(GameObject btn)
    {
        clickedBtn = btn;
        // The animation name is read back from the button's label rather than kept in a field, so
        // the label text is the source of truth.
        string poseName = btn.transform.FindChild("label_btn_name").GetComponent<UILabel>().text;
        poseId = btn.transform.FindChild("label_id").GetComponent<UILabel>().text;
        Debug.Log("OnClick_PoseBtn: " + poseName);

        PlantformInteractions.GetInstance.ChangeCharacterAnimation(poseName);
    }

    void OnClick_Btn_Upload(GameObject btn)
    {
        Debug.Log("OnClick_Btn_Upload");
        StartCoroutine(upLoadPicture());
    }

    IEnumerator upLoadPicture()
    {
        Debug.Log("upLoadPicture...");

        // Falls back to "pose1" when no button has been clicked; poseId is then still empty.
        string clickedName="pose1";
        if(clickedBtn != null)
        {
          clickedName = clickedBtn.transform.FindChild("label_btn_name").GetComponent<UILabel>().text;
        }

        string picName = clickedName + ".png";
        // The capture finishes and writes the PNG before the file is read back below.
        yield return StartCoroutine(this.StartCapture(picName));

        yield return new WaitForEndOfFrame();

        string url = "http://api.example:8001/index.php/Api_new/Uploadphoto/upload_pose.html";

        WWWForm wf = new WWWForm();

        byte[] bytes = System.IO.File.ReadAllBytes(GetPath(picName));
        yield return new WaitForEndOfFrame();
        wf.AddField("id", poseId);
        wf.AddBinaryData("photo", bytes);
        WWW w = new WWW(url, wf);

        // Shows progress on the clicked button as a two-decimal fraction, for example "0.50",
        // until the request completes.
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
            if (clickedBtn != null)
            {
                clickedBtn.transform.FindChild("label_state").GetComponent<UILabel>().text = w.uploadProgress.ToString("F2");
            }
        }

        yield return w;
        if (!string.IsNullOrEmpty(w.error))
        {
            Debug.LogError(w.error);
            if (clickedBtn != null)
            {
                clickedBtn.transform.FindChild("label_state").GetComponent<UILabel>().text = "failed";
            }

        }
        else
        {
            Debug.Log("upload picture complete");
            if (clickedBtn != null)
            {
                // Success restores the same "set" label that loadPoseBtn shows for poses with an
                // image URL.
                clickedBtn.transform.FindChild("label_state").GetComponent<UILabel>().text = "set";
            }
        }

        bytes = null;
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
    }

    IEnumerator StartCapture(string picName)
    {
        Debug.Log("StartCapture...");
        // ReadPixels must run after the frame is rendered; waiting for end of frame puts it after
        // rendering.
        yield return new WaitForEndOfFrame();
        Rect rect=RectCtr.Instance.GetCaptureRect();
        // Copies the capture rectangle from the active render target into the texture, starting at
        // its lower-left corner.
        PhotoCompound.ReadPixels(rect, 0, 0);
        PhotoCompound.Apply();
        yield return new WaitForEndOfFrame();
        // PNG bytes go to GetPath(picName), which is where upLoadPicture reads them from.
        byte[] bytes = PhotoCompound.EncodeToPNG();

        SaveToFile(bytes, picName);
        Debug.Log("save photo: " + GetPath(picName));
    }

    void OnClick_Btn_Erase(GameObject btn)
    {
        PlantformInteractions.GetInstance.OnClickTabBtn("擦除");
    }

    void OnClick_Btn_LoadBG(GameObject btn)
    {
        Debug.Log("OnClick_Btn_LoadBG");
        StartCoroutine(LoadBgImage());
    }


    void OnClick_Btn_LoadCharacter(GameObject btn)
    {
        Debug.Log("OnClick_Btn_LoadCharacter");
		PlantformInteractions.GetInstance.OnClickTabBtn("3D角色");
		// The platform tab call runs first; then the asset bundle is loaded.
		StartCoroutine(LoadCharacterSetting());
    }

    IEnumerator LoadCharacterSetting()
    {
		string path =string.Empty;
		// The bundle path depends on the platform: a local StreamingAssets file in the macOS
		// editor, a remote bundle on iPhone.
		if(Application.platform==RuntimePlatform.OSXEditor)
		{
			path = "file://"+Application.dataPath+"/StreamingAssets/asset_u3d.assetbundle";
		}
		
		if(Application.platform==RuntimePlatform.IPhonePlayer)
		{
			path ="http://assets.example/test/CapturePose/asset_ios.assetbundle";
		}
		
		Debug.Log(path);

		yield return StartCoroutine(CharacterAssetLoader2.GetInstance.TestStartDownLoad(path));

		yield return new WaitForEndOfFrame();
		
		// Applied one frame after the download, giving a default body pose and a default face
		// clip.
		CCharacterController.GetInstance.ChangeCharacterAnimation("pose1");
		CCharacterController.GetInstance.ChangeCharacterAnimation("face1");
    }

    void OnClick_Btn_Look(GameObject btn)
    {
        Debug.Log("OnClick_Btn_Look");

        // Horizontal look target is random between 0.2 and 0.8; vertical stays at 0.5.
        PlantformInteractions.GetInstance.SetLookScreenPos(Random.Range(0.2f, 0.8f), 0.5f);
    }

    void OnClick_Btn_AO(GameObject btn)
    {
        Debug.Log("OnClick_Btn_AO");
        isAO = !isAO;

        GameObject.Find("Label_AO").GetComponent<UILabel>().text = isAO.ToString();
    }

    void OnClick_Btn_Shadow(GameObject btn)
    {
        isShowShadow = !isShowShadow;

        // Intensity is passed as a string: "0.8" when shown, "0" when hidden.
        if (isShowShadow)
        {
            PlantformInteractions.GetInstance.ChangeShadowIntensity("0.8");
        }
        else
        {
            PlantformInteractions.GetInstance.ChangeShadowIntensity("0");
        }
    }

    void OnClick_Btn_face(GameObject btn)
    {
        Debug.Log("OnClick_Btn_face");
        // Without a controlled character it returns before the index moves, so no face is skipped.
        if (CCharacter.CurrentControlled == null)
        {
            return;
        }

        // With three faces, clicks play indexes 0, 1, 2, and the wrap below then returns to 0.
        // With no faces, nothing plays and the index stays 0.
        if (faceNames.Count > 0 && faceIndex<faceNames.Count)
        {
            PlantformInteractions.GetInstance.ChangeCharacterAnimation(faceNames[faceIndex]);
        }

        faceIndex++;

        if (faceIndex >= faceNames.Count)
        {
            faceIndex = 0;
        }
    }

    void OnClick_Btn_bound(GameObject btn)
    {
       
        // The flag flips only when a character exists, so it stays matched to what was last sent
        // to the bounds.
        if (CCharacter.CurrentControlled != null)
        {
           
            isShowBound = !isShowBound;
            CCharacter.CurrentControlled.characterBounds.ShowHideBounds(isShowBound);
        }
    }

    public void OnSliderValueChanged_Dir(float _value)
    {
        // Maps slider 0..1 to direction x in -1..1 with fixed y; for example 0.25 gives
        // "-0.5|-0.5".
        float directionX = _value * 2 - 1;
        string lightDirection = directionX.ToString() + "|-0.5";

        PlantformInteractions.GetInstance.ShadowPickerValueChanged(lightDirection);
    }

    public void OnSliderValueChanged(float _value)
    {
        // Ambient reaches its max at half the slider and holds there, while the main light rises
        // over the whole range. With the defaults and 0.75, ambient is 1 and main light is 0.375.
        float tmpEnv = environmentMin + (environmentMax - environmentMin) * Mathf.Clamp(_value, 0f, 0.5f) * 2;
        float tmpMain = mainLightMin + (mainLightMax - mainLightMin) * (_value);

        // Above addThread, exposure rises from hdrOrigin by up to hdrAdd: with defaults and 0.75,
        // it is 1.3 + 0.25 / 0.5 * 1.2 = 1.9.
        if (_value > addThread)
        {
            float hdrValue  = (_value- addThread) / (1f - addThread  ) * hdrAdd;
            RenderSettings.skybox.SetFloat("_Exposure", hdrOrigin+hdrValue);

            StartCoroutine(UpdateRenderSetting());

        }else if(RenderSettings.skybox.GetFloat("_Exposure")>hdrOrigin)
        {
            RenderSettings.skybox.SetFloat("_Exposure", hdrOrigin);

            StartCoroutine(UpdateRenderSetting());
        }
        
		LightAndShadowController.GetInstance.ChangeLightIntensity(tmpEnv, tmpMain);
    }

    IEnumerator UpdateRenderSetting()
    {
        // When the throttle is closed, the refresh is dropped rather than queued. A later slider
        // move after the 0.1-second window will refresh again.
        if (canUpdate)
        {
            yield return new WaitForEndOfFrame();

            DynamicGI.UpdateEnvironment();
            canUpdate = false;
            timeRemain = updateTime;
        }
        else
        {
            yield break;
        }
    }

    void FixedUpdate()
    {
        if (!canUpdate)
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed step, so the countdown advances
            // by fixed steps.
            timeRemain -= Time.deltaTime;
            if (timeRemain < 0)
            {
                canUpdate = true;
            }
        }
    }

    IEnumerator LoadBgImage()
    {
        Debug.Log("----LoadBgImage");
        // The sky picture is saved and handed on before the background download starts.
        yield return StartCoroutine(LoadPictureFromFtp());
        Debug.Log("----LoadBgImageOver");
          
        string url = "http://assets.example/test/CapturePose/bg.png";
        WWW w = new WWW(url);
        yield return w;
        if (!string.IsNullOrEmpty(w.error))
        {
            Debug.LogError("LoadBgImage\n" + w.error);
        }
        yield return new WaitForEndOfFrame();
        // Shown on the UITexture named "PhotoContainer".
        GameObject.Find("PhotoContainer").GetComponent<UITexture>().mainTexture = w.texture;
        Debug.Log("----LoadBgImageOver-setOver");
    }


    IEnumerator LoadPictureFromFtp()
    {
        string url = "http://assets.example/test/CapturePose/sky.png";
        WWW w = new WWW(url);
        yield return w;
        if (!string.IsNullOrEmpty(w.error))
        {
            Debug.LogError("LoadPictureFromFtp\n" + w.error);
            yield break;
        }

        // The sky bytes are written to disk and passed on as a file URL.
        SaveToFile(w.bytes, "screenshot.png");

        yield return new WaitForEndOfFrame();

        string tmpPath = "file://" + GetPath("screenshot.png");
        PlantformInteractions.GetInstance.SelectAPicture(tmpPath);
    }

    void SaveToFile(byte[] bytes, string saveName)
    {
        string fullPathName = GetPath(saveName);
        // All three branches call the same writer with the same path.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            FileUtils.WriteAllBytes(fullPathName, bytes);
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            FileUtils.WriteAllBytes(fullPathName, bytes);
        }
        else
        {
            FileUtils.WriteAllBytes(fullPathName, bytes);
        }

        Debug.Log("write file path = " + fullPathName);
        // Forces collection after large byte arrays, then unloads assets nothing references.
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
    }

    string GetPath(string _name)
    {
        string fullPath;
        string path = "/" + _name;

        // Mobile players write under persistentDataPath; every other platform uses dataPath. For
        // example, "pose1.png" becomes dataPath + "/pose1.png" in the editor.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            fullPath = Application.persistentDataPath + path;
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            fullPath = Application.persistentDataPath + path;
        }
        else
        {
            fullPath = Application.dataPath + path;
        }
        return fullPath;
    }

    IEnumerator LoadPresetValue()
    {
        string url = "http://assets.example/test/CapturePose/testLight.xml";
        WWW w = new WWW(url);
        yield return w;
        Debug.Log(w.text);

        // Despite the .xml name, the text is parsed as a JSON object whose keys match the field
        // names.
        JsonData jd = JsonMapper.ToObject(w.text);

        environmentMin = float.Parse(jd["environmentMin"].ToString());
        environmentMax = float.Parse(jd["environmentMax"].ToString());
        mainLightMin = float.Parse(jd["mainLightMin"].ToString());
        mainLightMax = float.Parse(jd["mainLightMax"].ToString());
        hdrAdd = float.Parse(jd["hdrAdd"].ToString());
        addThread = float.Parse(jd["addThread"].ToString());

        Debug.Log("all set!");
    }
}

/// <summary>
/// Builds a mesh of one textured quad per character of str, using glyph metrics from a dynamic OS
/// font.
/// </summary>
public class CustomFontMeshGenerator : MonoBehaviour
{
    private Font font;
    private Mesh mesh;

    private string str = "Hello World";

    /// <summary>
    /// Font.textureRebuilt is a static event fired for every font, so other fonts are ignored; when
    /// this font's atlas changes, the stored UVs are stale and the mesh is rebuilt.
    /// </summary>
    private void OnFontTextureRebuilt(Font changedFont)
    {
        Debug.Log("OnFontTextureRebuilt");
        if (changedFont != font)
        {
            return;
        }


        RebuildMesh();
    }

    private void RebuildMesh()
    {
        // Four vertices and six indices per character: "Hello World" has 11 characters, giving 44
        // vertices and 66 indices.
        var vertices = new Vector3[str.Length * 4];
        var triangles = new int[str.Length * 6];
        var uv = new Vector2[str.Length * 4];
        var pos = Vector3.zero;

        for (int i = 0; i < str.Length; ++ i)
        {
            CharacterInfo ch;
            font.GetCharacterInfo(str[i], out ch);

            vertices[4 * i] = pos + new Vector3(ch.minX, ch.maxY, 0);
            vertices[4 * i + 1] = pos + new Vector3(ch.maxX, ch.maxY, 0);
            vertices[4 * i + 2] = pos + new Vector3(ch.maxX, ch.minY, 0);
            vertices[4 * i + 3] = pos + new Vector3(ch.minX, ch.minY, 0);

            uv[4 * i] = ch.uvTopLeft;
            uv[4 * i + 1] = ch.uvTopRight;
            uv[4 * i + 2] = ch.uvBottomRight;
            uv[4 * i + 3] = ch.uvBottomLeft;

            // Each quad is split into the triangles (0,1,2) and (0,2,3) over top-left, top-right,
            // bottom-right, bottom-left.
            triangles[6 * i] = 4 * i;
            triangles[6 * i + 1] = 4 * i + 1;
            triangles[6 * i + 2] = 4 * i + 2;
            triangles[6 * i + 3] = 4 * i;
            triangles[6 * i + 4] = 4 * i + 2;
            triangles[6 * i + 5] = 4 * i + 3;

            // The pen moves right by the glyph advance, so quads sit side by side on one baseline.
            pos += new Vector3(ch.advance, 0, 0);
        }

        mesh.vertices = vertices;
        mesh.triangles = triangles;
        mesh.uv = uv;
    }

    private void Start()
    {
        font = Font.CreateDynamicFontFromOSFont("Helvetica", 16);
        Font.textureRebuilt += OnFontTextureRebuilt;

        // Glyphs must be in the atlas before GetCharacterInfo can return valid metrics in
        // RebuildMesh.
        font.RequestCharactersInTexture(str);

        mesh = new Mesh();
        GetComponent<MeshFilter>().mesh = mesh;
        GetComponent<MeshRenderer>().material = font.material;

        RebuildMesh();
    }

    private void Update()
    {
        // Requested every frame so the glyphs stay in the dynamic atlas; a rebuild raises
        // textureRebuilt and refreshes the mesh.
        font.RequestCharactersInTexture(str);
    }

    private void OnDestroy()
    {
        // Unsubscribes from the static event so a destroyed component is no longer called.
        Font.textureRebuilt -= OnFontTextureRebuilt;
    }
}


/// <summary>
/// Lists the installed OS fonts as immediate-mode buttons. Clicking one builds a size-12 dynamic
/// font and applies it to the GUI skin and to the NGUI label named "Label".
/// </summary>
public class LoadOSFonts : MonoBehaviour
{
    public Font newFont;

    private Vector2 scrollPos;
    private string[] fonts;

    void Start()
    {
        fonts = Font.GetOSInstalledFontNames();

        foreach (var f in fonts)
        {
            Debug.Log(f);
        }
    }

    void OnGUI()
    {
        // The scroll position persists between OnGUI calls through this field.
        scrollPos = GUILayout.BeginScrollView(scrollPos);
        foreach (var f in fonts)
        {
            if (GUILayout.Button(f, GUILayout.Height(30)))
            {
                newFont = Font.CreateDynamicFontFromOSFont(f, 12);

                GUI.skin.font = newFont;
                GameObject.Find("Label").GetComponent<UILabel>().trueTypeFont = newFont;
            }
        }
        GUILayout.EndScrollView();
    }
}
