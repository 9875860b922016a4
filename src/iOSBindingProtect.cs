using UnityEngine;

/// <summary>
/// Both callbacks are empty, so this component adds no behaviour of its own.
/// </summary>
public class iOSBindingProtect : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	void FixedUpdate () {
		
	}
}
