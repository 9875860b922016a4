/*
 * Exposes the most recently awakened PopController as a static instance and hides the edit-more
 * and warning popups at startup; the add-character popup is left as it is.
 */
using UnityEngine;

public class PopController : MonoBehaviour {
	private static PopController popCtrl;
	public static PopController GetInstance {
		get {
			return popCtrl;
		}
	}
	public PopFunctions pop_addCharacter;
	public PopFunctions pop_editMore;
	public PopFunctions pop_warning;

	void Awake(){
		popCtrl = this;
		pop_editMore.SpriteShowHide (false);
		pop_warning.SpriteShowHide (false);
	}

	void Update () {
	}
}
