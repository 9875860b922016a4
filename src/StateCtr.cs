/*
 * Keeps the app's current main state and sub-state in a lazily created shared instance. SetState
 * sets both together, and isCurrentState checks one or both of them.
 */
using UnityEngine;

public class StateCtr {
    public enum State
    {
        SelectPhoto,
        Character,
        Erase,
        Paster,
        Filter,
        none
    }

    public enum SubState
    {
        SelectPhoto,
        ModelChoose,
		LightCtr,
		ShadowCtr,
		Paster,
		Eraser,
		Filter,
        none
    }

    /// <summary>
    /// Before any SetState, both fields hold their default, the first enum member, SelectPhoto.
    /// </summary>
    public State _state;
    public SubState _subState;
	static StateCtr _statectr;


	public static StateCtr GetInstance{
		get{
			if(_statectr == null){
				_statectr = new StateCtr();
				return _statectr;
			}
			return _statectr;
		}
	}
	///setState
	public void SetState(State main,SubState sub){
		_state = main;
		_subState = sub;
	}

	//是否处于该状态
	public bool isCurrentState(State main){
		if (main == _state) {
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Matches only when both the main state and the sub-state equal the stored pair.
	/// </summary>
	public bool isCurrentState(State main,SubState sub){
		if (main == _state && sub == _subState) {
			return true;
		} else {
			return false;
		}
	}


}
