/*
 * Guides the player to rotate by side-swiping. ShowHandHint starts a frame animation, shows a
 * localized notice for 1.5 s, and makes the animation texture follow the controlled character as
 * seen by uicam. Any rotate gesture hides the hint while it is shown, and each hide path stops
 * that follow. One second after the animation reports it is over, HideHandHint runs; the animation
 * is cleared once alpha is 0.
 */
using UnityEngine;

/// <summary>
/// 引导动画，手势识别。
/// </summary>
public class HandHintController : HintController
{
    public		Camera			uicam;
	public 		UITexture		animTex;

	protected override void HandleOnTouchHint(EvenTouch_new.EventTouchState _currentState, EvenTouch_new.EventTouchState _lastState)
	{
		// Only the four rotate states dismiss the hint; other gesture states leave it up.
		if (_currentState == EvenTouch_new.EventTouchState.rotate_x_add ||
		    _currentState == EvenTouch_new.EventTouchState.rotate_x_sub ||
		    _currentState == EvenTouch_new.EventTouchState.rotate_y_add ||
		    _currentState == EvenTouch_new.EventTouchState.rotate_y_sub)
		{
			if (IsShowHint) HideHandHint();
		}
	}

	public override void HandleCaptureHide()
	{
		base.HandleCaptureHide();
	}
	
	protected override void HandleCaptureShow()
	{
		base.HandleCaptureShow();
	}

	public override void ShowHandHint()
	{
		base.ShowHandHint();

		animTex.GetComponent<PlayImages>().StartDefaultSettingAnimation();

		NoticeUICtr.GetInstance.ShowNotice(Localization.Get("Notice_SideSlide_Rotate"), 1.5f);

		UIFollow3DObject followCompt = UIFollow3DObject.Get(animTex.gameObject);
		// Follows the character under control at the moment the hint is shown.
		followCompt.OnInit(uicam, CCharacter.CurrentControlled.gameObject);
	}
	
	public override void HideHandHint()
	{
		base.HideHandHint();

		UIFollow3DObject followCompt = UIFollow3DObject.Get(animTex.gameObject);
		followCompt.StopFollow();
	}
	
	public override void HideHandHintImmediately()
	{
		base.HideHandHintImmediately();
		// Unlike the erase hint, no textures are released here; only the animation is cleared.
		if (GetComponent<UIWidget>().alpha == 0)
		{
			//clear
			animTex.GetComponent<PlayImages>().EndToClear();
		}

		UIFollow3DObject followCompt = UIFollow3DObject.Get(animTex.gameObject);
		followCompt.StopFollow();
	}

	public override void TweenAlphaFinished()
	{
		if (GetComponent<UIWidget>().alpha == 0)
		{
			animTex.GetComponent<PlayImages>().EndToClear();
		} 
	}

	public override void PlayOverMessage (PlayImages.ImageArrayPlayMode _mode)
	{
		// Called by name, so the method name must stay HideHandHint.
		Invoke("HideHandHint", 1);
	}
}
