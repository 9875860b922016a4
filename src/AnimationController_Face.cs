/*
 * Face variant of the base controller; Init and ChangePose forward unchanged, and it adds a public
 * current value of 0.3.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class AnimationController_Face : AnimationController_Base {

	public float current = 0.3f;

	public override void Init (string _state_name)
	{
		base.Init(_state_name);
	}
	public override void ChangePose (int _index){
		base.ChangePose (_index);
	}
	// Use this for initialization
	void Start () {
	
	}

}
