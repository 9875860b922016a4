/*
 * Body variant of the base controller; Init and ChangePose forward to the base unchanged and add
 * no behaviour.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class AnimationController_Body : AnimationController_Base {

	public override void Init(string _state_name)
	{
		base.Init (_state_name);
	}




	public override void ChangePose (int _index){
		base.ChangePose (_index);
	}
	// Use this for initialization
	void Start () {
		
	}
}
