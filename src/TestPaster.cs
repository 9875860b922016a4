/*
 * Test harness for stickers: Start logs the sticker data, binds three type buttons to one handler
 * and starts caching a sticker image. The handler sets the type, and for the two text variants a
 * text size, on the shared data, then sends its JSON to the platform. LoadPaster points
 * sticker_url at a local paster.png first and downloads only when that file is missing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TestPaster : MonoBehaviour {

	public PasterData data;

	// Use this for initialization
	void Start () {
		UnityEngine.Debug.Log ("Data ========\n");
		UnityEngine.Debug.Log (data.CreateJson());

		UIEventListener.Get (GameObject.Find ("Btn_paster_image")).onClick = onClickBtn;

		UIEventListener.Get (GameObject.Find ("Btn_paster_image_text")).onClick = onClickBtn;

		UIEventListener.Get (GameObject.Find ("Btn_paster_text")).onClick = onClickBtn;

		UIEventListener.Get (GameObject.Find ("Btn_LoadBG")).onClick = onClickBtn_loadBg;

		StartCoroutine (LoadPaster ());
	}

	void onClickBtn_loadBg(GameObject btn){

	}

	void onClickBtn(GameObject btn){
		PlantformInteractions.GetInstance.OnClickTabBtn ("贴纸");
		// Branches on the clicked button's name; an unmatched name sends the data unchanged.
		if (btn.name.Equals ("Btn_paster_image")) {
			data.sticker_type = "image";
		} else if (btn.name.Equals ("Btn_paster_image_text")) {
			data.sticker_type = "image_text";
			data.sticker_text_size = "100";
		} else if (btn.name.Equals ("Btn_paster_text")) {
			data.sticker_type = "text";
			data.sticker_text_size = "40";
		}
		PlantformInteractions.GetInstance.OnClickAPaster (data.CreateJson());
	}

	void OnClick_paster(GameObject btn){
		Debug.Log ("OnClick_paster");
		PlantformInteractions.GetInstance.OnClickTabBtn ("贴纸");

		PlantformInteractions.GetInstance.OnClickAPaster (data.CreateJson());
	}

	IEnumerator LoadPaster(){

		string savePath = Application.dataPath+"/paster.png";
		// Only the Windows player uses the data folder; every other platform uses persistent
		// storage.
		if (Application.platform != RuntimePlatform.WindowsPlayer) {
			savePath = Application.persistentDataPath+"/paster.png";
		}

		// The URL is set before any download, so clicks made during it already reference the file
		// path.
		data.sticker_url = savePath;

		if (FileUtils.IsExist (savePath)) {
			Debug.Log ("===============saveOver");
			yield break;
		}

		string path = "http://www.demo-assets.example/test/modelTest/1.png";
		WWW w = new WWW (path);

		while (!w.isDone) {
			Debug.Log (w.progress);
			yield return new WaitForEndOfFrame ();
		}
		yield return w;

		// A failed request writes nothing, so the next run downloads again.
		if (!string.IsNullOrEmpty (w.error)) {
			yield break;
		}
		FileUtils.WriteAllBytes (savePath, w.bytes);
		Debug.Log ("===============saveOver");
	}

	// Update is called once per frame
	void Update () {
		
	}
}
