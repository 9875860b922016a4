/*
 * Copies bigger's local position onto this object every frame.
 */
using UnityEngine;

public class biggerbg : MonoBehaviour {
    public Transform bigger;
 
	void Start () {
	    

    }
	
	void Update () {
           transform.localPosition = bigger.localPosition;
    }
}
