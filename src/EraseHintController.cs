/*
 * Shows an erase tutorial overlay, loading its textures from Resources only while it is visible.
 * ShowHandHint fades the widget in over 0.3 s and starts a frame animation. Update hides it on the
 * first touch end or left mouse release while IsShowHint is set. When the animation reports it is
 * over, a hide is scheduled two seconds later. Once alpha is 0, the animation is cleared and the
 * textures are released.
 */
using UnityEngine;

public class EraseHintController : HintController
{
	public UITexture animTex;
	public UITexture bg;
	public UITexture mask;

	private void Start()
	{
		// Start fully transparent with no textures, so nothing shows or stays loaded until
		// ShowHandHint.
		GetComponent<UIWidget>().alpha = 0;
		SetUITextureShow(false);
	}

	protected override void HandleOnTouchHint(EvenTouch_new.EventTouchState _currentState, EvenTouch_new.EventTouchState _lastState)
	{
		// Gestures are ignored here; Update does the hiding instead.
		return;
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
		// Guard so a repeat call neither reloads textures nor restarts the animation.
		if (IsShowing()) return;

		IsShowHint = true;
		HasShowedHint = true;

		TweenAlpha.Begin(gameObject, 0.3f, 1);
		SetUITextureShow(true);

		animTex.GetComponent<PlayImages>().StartDefaultSettingAnimation();
	}

	public override void HideHandHint()
	{
		base.HideHandHint();
	}

	public override void HideHandHintImmediately()
	{
		base.HideHandHintImmediately();
		// Cleanup runs here only if already transparent; otherwise TweenAlphaFinished does it when
		// alpha reaches 0.
		if (GetComponent<UIWidget>().alpha == 0)
		{
			//clear
			animTex.GetComponent<PlayImages>().EndToClear();
			SetUITextureShow(false);
		}
	}

	public override void TweenAlphaFinished()
	{
		if (GetComponent<UIWidget>().alpha == 0)
		{
			animTex.GetComponent<PlayImages>().EndToClear();
			SetUITextureShow(false);
		}
	}

	public override void PlayOverMessage(PlayImages.ImageArrayPlayMode _mode)
	{
		// Called by name, so the method name must stay HideHandHint.
		Invoke("HideHandHint", 2);
	}

	void Update()
	{
		if (IsShowHint)
		{
			if (Application.platform == RuntimePlatform.Android ||
			    Application.platform == RuntimePlatform.IPhonePlayer)
			{
				if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Ended)
				{
					HideHandHint();
				}
			} 
			else if(Input.GetMouseButtonUp(0))
			{
				HideHandHint();
			}
		}
	}

	void SetUITextureShow(bool isShow)
	{
		if (isShow)
		{
			bg.mainTexture = Resources.Load("EraseTeach/BG") as Texture;
			mask.mainTexture = Resources.Load("EraseTeach/mask") as Texture;

			// Reset to frame 0 so each showing starts from the first image.
			animTex.GetComponent<PlayImages>().SetFrame(0);
		}
		else
		{
			bg.mainTexture = null;
			mask.mainTexture = null;
			animTex.mainTexture = null;

			// With references dropped, the loaded textures become unused and can be unloaded.
			Resources.UnloadUnusedAssets();
		}
	}
}
