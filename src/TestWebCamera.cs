using UnityEngine;

/// <summary>
/// Test scene buttons that switch WebCam between the back and front cameras.
/// </summary>
public class TestWebCamera : MonoBehaviour {

	// Use this for initialization
	void Start () {
		GameObject.Find ("btn_back").GetComponent<UnityEngine.UI.Button> ().onClick.AddListener (OnClickBack);

		GameObject.Find ("btn_front").GetComponent<UnityEngine.UI.Button> ().onClick.AddListener (OnClickFront);
	}

	public void OnClickBack(){
		WebCam.GetInstance.OpenCamera_Back ();
	}

	public void OnClickFront(){
		WebCam.GetInstance.OpenCamera_Front ();
	}

	// Update is called once per frame
	void Update () {
		
	}
}
