/*
 * Collects the Animator controller's clips whose names start with a given prefix and crossfades to
 * them by list index or by clip name. Init must run first: it fills the list and picks layer 0 for
 * the pose and special prefixes and layer 1 for face. ChangePose checks that the state exists on
 * that layer before it crossfades.
 */
using UnityEngine;
using System.Collections.Generic;
[RequireComponent(typeof(Animator))]
public class AnimationController_Base : MonoBehaviour {
	public const string str_pose = "pose";
	public const string str_face = "face";
	public const string str_special ="special";
	public Animator anim;
	/// <summary>
	/// Stays 0 for prefixes other than the three constants.
	/// </summary>
	int layerIndex;
	public float crossFadeTime=0.2f;
	public  List<AnimationClip> animations = new List<AnimationClip> ();
	public bool IsShowBottom = true;
	public virtual void Init (string _anim_state_name)
	{ 

		//Animator原则超过了20是可以增加的，但是由于AnimationClip最后随着Animator一直在变数组，所以只在一开始加是最合适
		anim = GetComponent<Animator> ();
		AnimationClip[] clips = anim.runtimeAnimatorController.animationClips;
		foreach (AnimationClip clip in clips) {
			if (clip.name.StartsWith (_anim_state_name)) {
				animations.Add (clip);
			}
		}
		if (_anim_state_name.Equals (str_pose)||_anim_state_name.Equals (str_special)) {
			layerIndex = 0;
		} else if (_anim_state_name.Equals (str_face)) {
			layerIndex = 1;
		}

	}
	public virtual void ChangePose (int _index)
	{
		if (_index < animations.Count && _index >= 0) {			 
			int stateHash = Animator.StringToHash (animations [_index].name);
			if (anim.HasState (layerIndex, stateHash)) {				
				anim.CrossFade (animations [_index].name, crossFadeTime);
			} else {
				Debug.LogError ("there is not have the node");
			}
		} else {
			Debug.LogError ("there is not have the animation");
		}
	}
	public virtual bool ChangePose(string _stateName)
	{
		int index = -1;
		for (int i = 0; i < animations.Count; i++) {
			if (animations[i].name.Equals(_stateName))
			{
				index = i;
				break;
			}
		}
		// A missing name passes -1, so the index overload logs its error before this returns
		// false.
		ChangePose (index);
		if (index != -1) {
			return true;
		} else {
			return false;
		}
	}
	public virtual float GetAnimationClipTime(string _stateName)
	{
		float time = 0;
		for (int i = 0; i < animations.Count; i++) {
			if (animations[i].name.Equals(_stateName))
			{
				time = animations[i].length;
				return time;
			}
		}	
		// Zero when no clip has that name.
		return time;
	}
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
