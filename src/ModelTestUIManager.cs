/*
 * Drives a test scene's UI: Start binds named buttons to click handlers, then Init sets up the
 * scene and loads preset lighting values, and a repeating call refreshes a lighting readout every
 * half second. Most handlers pass a string or JSON payload to the PlantformInteractions singleton,
 * while others cycle pose, face or filter indices, toggle bounds, or start coroutines that
 * download a picture or a preset file. The picture path writes the downloaded bytes to a fixed
 * screenshot.png location and only then hands that file's URL on. canUpdate, timeRemain and
 * updateTime form a throttle that UpdateRenderSetting consumes and FixedUpdate refills.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class ModelTestUIManager : MonoBehaviour {
	
	public GameObject btn_loadModel;

	public GameObject characterPrefab;

	/// <summary>
	/// Character payload whose mPath is overwritten on every load; its CreateJson output is what
	/// the platform receives.
	/// </summary>
	public CharacterData _data;

	private bool isAO=true;

	/// <summary>
	/// Pose and face indices are 1-based and name the next clip to play as "pose" or "face" plus
	/// the index.
	/// </summary>
	private int poseIndex = 1;
	private int faceIndex = 1;
	/// <summary>
	/// Index into the FilterInfor filter list, wrapped at both ends by the previous and next
	/// handlers.
	/// </summary>
	int filterIndex = 0;

	private bool isShowBound = true;

	private bool hasDownLoaded = false;

	public string NewCharacterJson = "";

	// Use this for initialization
	void Start () {
		// The first five buttons are looked up without a check, so the scene must contain them;
		// the later ones are bound only if present.
		UIEventListener.Get(GameObject.Find ("Btn_LoadBG")).onClick = OnClick_Btn_LoadBG;

		UIEventListener.Get (GameObject.Find ("Btn_LoadCharacter")).onClick = OnClick_Btn_LoadCharacter;

		UIEventListener.Get (GameObject.Find ("Btn_Look")).onClick = OnClick_Btn_Look;

		UIEventListener.Get (GameObject.Find ("Btn_UpdateData")).onClick = OnClick_Btn_Update;

		UIEventListener.Get (GameObject.Find ("Btn_bound")).onClick = OnClick_Btn_bound;

		if (GameObject.Find("Btn_erase")) {
			UIEventListener.Get(GameObject.Find ("Btn_erase")).onClick = OnClick_Btn_Erase;
		}

		if (GameObject.Find ("Btn_character")) {
			UIEventListener.Get (GameObject.Find ("Btn_character")).onClick = OnClick_Btn_Character;
		}

		if (GameObject.Find ("Btn_pose")) {
			UIEventListener.Get (GameObject.Find ("Btn_pose")).onClick = OnClick_Btn_pose;
		}

		if (GameObject.Find ("Btn_face")) {
			UIEventListener.Get (GameObject.Find ("Btn_face")).onClick = OnClick_Btn_face;
		}

		if (GameObject.Find ("Btn_capture")) {
			UIEventListener.Get (GameObject.Find ("Btn_capture")).onClick = OnClick_Capture;
		}

		if (GameObject.Find ("btn_previous")) {
			UIEventListener.Get (GameObject.Find ("btn_previous")).onClick = OnClickFilter_last;
		}
		if (GameObject.Find ("btn_next")) {
			UIEventListener.Get (GameObject.Find ("btn_next")).onClick = OnClickFilter_next;
		}

		// Init runs after the handlers are bound; the readout is invoked by method name at once
		// and then every 0.5 s, so renaming Invokeupdate stops it.
		Init ();

		InvokeRepeating ("Invokeupdate", 0f, 0.5f);
	}

	/// <summary>
	/// Toggled by the Look button; while true, each left click inside the capture rect is forwarded
	/// as a look position.
	/// </summary>
	private bool isSettingLookScreenPos = false;
		
	// Update is called once per frame
	void Update () {

		if (isSettingLookScreenPos) {
			if (Input.GetMouseButtonDown (0)) {
				
				Vector3 screenPos = Input.mousePosition;

				Rect rect = RectCtr.Instance.GetCaptureRect ();

				if (rect.Contains (screenPos)) {
					// The vertical value is made relative to the rect: with rect.y 100, height 400
					// and a click at y 300 it is (300-100)/400 = 0.5; x is divided by the width
					// alone.
					PlantformInteractions.GetInstance.SetLookScreenPos ((screenPos.x / rect.width), ((screenPos.y - rect.y) / rect.height));
				}
			}
		}
	}

	void Init(){
		// The setup string is passed as is; preset values are fetched asynchronously and arrive
		// later.
		PlantformInteractions.GetInstance.InitUnityScene ("0|0.1|1|0.5625");
		StartCoroutine (LoadPresetValue ());
	}


	void Invokeupdate(){
		// Reads the light on _MainLight and the skybox's _Exposure on every tick, formatting each
		// value to two decimals; both objects must exist or every tick throws.
		string lightInfo = "mainLight: " + GameObject.Find ("_MainLight").GetComponent<Light> ().intensity.ToString("f2") + " ;envir: " + RenderSettings.ambientIntensity.ToString("f2") + " ;exposure: " + RenderSettings.skybox.GetFloat ("_Exposure").ToString("f2") + "; \nreflection: " + RenderSettings.reflectionIntensity.ToString ("f2");
		GameObject.Find ("Label_info").GetComponent<UILabel> ().text = lightInfo;
	}



	void OnClick_Capture(GameObject btn){
		Debug.Log ("OnClick_Capture");
		PlantformInteractions.GetInstance.OnClickConfirmToCaptureImage ();
	}


	void OnClick_Btn_Character(GameObject btn){
		PlantformInteractions.GetInstance.OnClickTabBtn ("3D角色");
	}


	void OnClick_Btn_LoadEnvir(GameObject btn){
		if (btn.name.Equals ("Btn_evir1")) {
			LightAndShadowController.GetInstance.setCubemapController.SetCubMapFrontAndTop ("tu_74");
		} else if (btn.name.Equals ("Btn_evir2")) {
			LightAndShadowController.GetInstance.setCubemapController.SetCubMapFrontAndTop ("tu_80");
		} else if (btn.name.Equals ("Btn_evir3")) {
			LightAndShadowController.GetInstance.setCubemapController.SetCubMapFrontAndTop ("tu_90");
		}
	}

	/// <summary>
	/// Both coroutines run concurrently and neither waits for the other.
	/// </summary>
	void OnClick_Btn_Update(GameObject btn){
		Debug.Log ("OnClick_Btn_Update");
		StartCoroutine (LoadPictureFromFtp ());
		StartCoroutine (LoadPresetValue ());
	}

	void OnClick_Btn_Erase(GameObject btn){

		PlantformInteractions.GetInstance.OnClickTabBtn ("擦除");
		Debug.Log ("OnClick_Btn_Erase");
	}

	void OnClick_Btn_LoadBG(GameObject btn){
		Debug.Log ("OnClick_Btn_LoadBG");
		StartCoroutine (LoadPictureFromFtp());
	}

	/// <summary>
	/// Read fresh on each access, so the wrap bounds follow the current filter list.
	/// </summary>
	string[] filterNames{
		get{ return FilterInfor.GetInstance.GetFilters; }
	}

	void OnClickFilter_last(GameObject btn){
		// Stepping back from 0 wraps to the last filter: with three filters, starting from 0 gives
		// 2, 1, 0, 2.
		filterIndex--;
		if (filterIndex < 0) {
			filterIndex = filterNames.Length-1;
		}
		FilterInfor.GetInstance.ChangeFilterByIndex (filterIndex);
	}

	void OnClickFilter_next(GameObject btn){
		filterIndex++;
		// Moving past the last index wraps to 0.
		if (filterIndex > filterNames.Length-1) {
			filterIndex = 0;
		}
		FilterInfor.GetInstance.ChangeFilterByIndex (filterIndex);
	}


	void OnClick_Btn_LoadCharacter(GameObject btn){

		Caching.CleanCache ();
		Debug.Log ("OnClick_Btn_LoadCharacter");

		PlantformInteractions.GetInstance.OnClickTabBtn ("3D角色");
		string path = string.Empty;

		// Windows loads the bundle from StreamingAssets, iOS and Android from remote URLs; on any
		// other platform path stays empty and only the query suffix is sent.
		if (Application.platform == RuntimePlatform.WindowsPlayer) {
			path = "file://" + Application.dataPath + "/StreamingAssets/asset_u3d.assetbundle";
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			path = "http://www.demo-assets.example/test/modelTest/asset_ios.assetbundle";
		} else if (Application.platform == RuntimePlatform.Android) {
			path = "http://www.demo-assets.example/test/CapturePose/asset_android.assetbundle";
		}

		// A random query value such as "?t=42.17" gives each load a different URL.
		path = path+"?t="+Random.Range(0f,100f).ToString ();
		Debug.Log (path);
		_data.mPath = path;
		// mPath is set first so the JSON carries the new path.
		PlantformInteractions.GetInstance.OnClickACharacter (_data.CreateJson());



	}

	void OnClick_Btn_Look(GameObject btn){
		Debug.Log ("OnClick_Btn_Look");

		isSettingLookScreenPos = !isSettingLookScreenPos;
	}

	void OnClick_Btn_AO(GameObject btn){
		Debug.Log ("OnClick_Btn_AO");

		// The label shows "True" or "False", the bool's own text.
		isAO = !isAO;

		GameObject.Find("Label_AO").GetComponent<UILabel>().text = isAO.ToString ();
	}


	void OnClick_Btn_pose(GameObject btn){
		Debug.Log ("OnClick_Btn_pose");

		// Without a controlled character nothing plays and the index stays unchanged.
		if (CCharacter.CurrentControlled == null) {
			return;
		}

		// Plays the current clip, then advances: with GetPoseCount 3 the clips cycle pose1, pose2,
		// pose3, pose1.
		PlantformInteractions.GetInstance.ChangeCharacterAnimation ("pose"+poseIndex.ToString());
		if (poseIndex < CCharacter.CurrentControlled.GetPoseCount) {
			poseIndex++;
		} else {
			poseIndex = 1;
		}

	}

	void OnClick_Btn_face(GameObject btn){
		Debug.Log ("OnClick_Btn_face");

		if (CCharacter.CurrentControlled == null) {
			return;
		}

		PlantformInteractions.GetInstance.ChangeCharacterAnimation ("face"+faceIndex.ToString());


		// Same cycle as poses, bounded by GetFaceCount.
		if (faceIndex < CCharacter.CurrentControlled.GetFaceCount) {
			faceIndex++;
		} else {
			faceIndex = 1;
		}
	}

	void OnClick_Btn_bound(GameObject btn){
		if (CCharacter.CurrentControlled != null) {
			// The flag flips only while a character exists, so it stays in step with what was last
			// shown.
			isShowBound = !isShowBound;
			CCharacter.CurrentControlled.characterBounds.ShowHideBounds (isShowBound);
		}
	}

	public void OnSliderValueChanged_Dir(float _value){

		// Maps the slider's 0..1 to -1..1: 0.25 gives -0.5, sent as "-0.5|-0.5" with a fixed
		// second component.
		float directionX = _value * 2 - 1;

		string lightDirection = directionX.ToString()+"|-0.5";

		PlantformInteractions.GetInstance.ShadowPickerValueChanged (lightDirection);
	}

	public void OnSliderValueChanged_intensity(float _value){

		PlantformInteractions.GetInstance.ChangeShadowIntensity (_value.ToString ());
	}


	/// <summary>
	/// Lighting limits hold these defaults until LoadPresetValue overwrites them from the preset
	/// file.
	/// </summary>
	public float environmentMin;
	public float environmentMax=1f;
	public float mainLightMin;
	public float mainLightMax=0.5f;

	public float hdrAdd=1.2f;
	public float hdrOrigin=1.3f;


	/// <summary>
	/// 环境光强度追加值
	/// </summary>
	public float addThread=0.5f;

	public float reflectionMax = 1;


	public void Slider_reflextion(float value)
	{
		RenderSettings.reflectionIntensity = value;
		DynamicGI.UpdateEnvironment ();
	}

	public void OnSliderValueChanged(float _value){

		PlantformInteractions.GetInstance.OnSliderChangeLightIntensity (_value.ToString());
	}

	IEnumerator UpdateRenderSetting(){
		// Runs the environment update at end of frame, then blocks further runs for updateTime
		// seconds until FixedUpdate sets canUpdate again.
		if (canUpdate) {
			yield return new WaitForEndOfFrame ();
			DynamicGI.UpdateEnvironment ();

			canUpdate = false;

			timeRemain = updateTime;
		} else {
			yield break;
		}
	}

	float updateTime = 0.1f;

	float timeRemain = 0.1f;

	bool canUpdate = true;

	public string eraseSetStr = "1|0";


	public void SliderUpdateEraseSize(float value){

		// Slider 0..1 becomes an integer 0..4 by truncation: 0.6 gives 2.4, truncated to 2, sent
		// as "1|2".
		int size =(int)(value*4);

		eraseSetStr = "1" + "|" + size.ToString();

		PlantformInteractions.GetInstance.EraseSet (eraseSetStr);
	}

	public void OnInputChange(string str){

		Debug.Log ("OnInputChange: " + str);

		try{
			// Non-numeric input is logged and the eraser size is left as it was.
			int _size = int.Parse(str);

			EraserTool.GetInstance.retureSize = _size;
		}catch{
			Debug.LogError (str);
		}
			

	}

	void FixedUpdate(){
		if (!canUpdate) {
			// Time.deltaTime inside FixedUpdate is the fixed step; the throttle reopens once
			// timeRemain drops below zero.
			timeRemain -= Time.deltaTime;

			if (timeRemain < 0) {
				canUpdate = true;
			}
		}
	}


	IEnumerator LoadPictureFromFtp(){

		GameObject btn = GameObject.Find ("Btn_LoadBG");
		Caching.CleanCache ();
		// Remote by default; Windows and macOS players read 1.png beside the data folder instead.
		string url = "http://www.demo-assets.example/test/modelTest/1.png"+"?t="+Random.Range(0f,100f).ToString ();

		if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer) {
			url = "file://" + Application.dataPath+"/1.png";
		}

		Debug.Log (url);
		WWW w = new WWW (url);

		while (!w.isDone) {
			// Shows progress on the button label, for example "0.45", until the request finishes.
			btn.GetComponentInChildren<UILabel> ().text = "图片\n" + w.progress.ToString ("f2");
			yield return new WaitForEndOfFrame ();
		}
		yield return w;

		// A failed request is logged and ends here; nothing is written or selected.
		if (!string.IsNullOrEmpty (w.error)) {
			Debug.LogError ("LoadPictureFromFtp\n" + w.error);
			yield break;
		}

		SaveToFile (w.bytes);
		yield return new WaitForEndOfFrame ();

		// The picture is handed over as a file URL to the copy just saved by SaveToFile, so
		// the write has to come first.
		string path = "file://"+GetPath();


		PlantformInteractions.GetInstance.SelectAPicture (path);
	}



	void SaveToFile(byte[] bytes){


		string path = GetPath ();

		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			FileUtils.WriteAllBytes (path, bytes);
		} else if (Application.platform == RuntimePlatform.Android) {
			FileUtils.WriteAllBytes (path, bytes);
		} else {
			FileUtils.WriteAllBytes (path, bytes);
		}

		System.GC.Collect ();
		Resources.UnloadUnusedAssets ();
	}

	/// <summary>
	/// Mobile players use the persistent data folder and others the data folder, so SaveToFile and
	/// LoadPictureFromFtp resolve the same file.
	/// </summary>
	string GetPath(){
		string dataPath = "/screenshot.png";
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			return Application.persistentDataPath + dataPath;
		} else if (Application.platform == RuntimePlatform.Android) {
			return Application.persistentDataPath + dataPath;
		} else {
			return Application.dataPath + dataPath;
		}
	}

	IEnumerator LoadPresetValue(){
		Caching.CleanCache ();
		Resources.UnloadUnusedAssets ();
		string url = "http://www.demo-assets.example/test/modelTest/lightXML/testLight.xml"+"?t="+Random.Range(0f,100f).ToString ();
		print ("url = " + url);
		WWW w = new WWW (url);
		yield return w;
		Debug.Log (w.text);



		// The body is parsed as JSON; each of the eight keys must be present and parse as a float,
		// or the coroutine stops with the earlier fields already updated.
		JsonData jd = JsonMapper.ToObject (w.text);

		environmentMin = float.Parse(jd ["environmentMin"].ToString ());
		environmentMax = float.Parse(jd ["environmentMax"].ToString ());

		mainLightMin = float.Parse(jd ["mainLightMin"].ToString ());
		mainLightMax = float.Parse(jd ["mainLightMax"].ToString ());

		hdrAdd = float.Parse(jd ["hdrAdd"].ToString ());
		hdrOrigin = float.Parse(jd ["hdrOrigin"].ToString ());

		addThread = float.Parse(jd ["addThread"].ToString ());
		reflectionMax = float.Parse(jd ["reflectionMax"].ToString ());

		// Only hdrOrigin is pushed to the controller; the other values stay on this component.
		LightAndShadowController.GetInstance.lightLimits.hdrOrigin = hdrOrigin;

		print("all set!");
	}

}
