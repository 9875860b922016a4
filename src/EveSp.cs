/*
 * On Android only, at scene start, asks the native activity to open the album and reports this
 * scene's index to the native helper.
 */
using UnityEngine;

public class EveSp : MonoBehaviour {
	// Use this for initialization
	void Start () {
		if(Application.platform == RuntimePlatform.Android){
			ToolScript.getInstance.openAlbum();
			androidToos.getInstance.whenChangeScene(false);
			androidToos.getInstance.setSceneIndex(Application.loadedLevel);
			Debug.Log("currentScene:" + Application.loadedLevel);
		}
	}

}
