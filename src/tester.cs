using UnityEngine;

public class tester : MonoBehaviour {

	public CCharacter cc;
	public CharacterData data;
	// Use this for initialization
	void Start () {
		// Requires a scene object named "Main Camera 1" and an EvenTouch_AR in the scene.
		Camera cam = GameObject.Find("Main Camera 1").GetComponent<Camera>();
		cc.InitAR(data, cam);

		EvenTouch_AR evenT = FindObjectOfType<EvenTouch_AR>();
		evenT.ChangeTarget(cc.transform);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
