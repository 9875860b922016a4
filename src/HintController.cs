using UnityEngine;

/// <summary>
/// Base of the tutorial hints: a widget root that fades in and out (0.3 s), listens to the gesture
/// hints of EvenTouch_new and hides itself while the screen is captured.
/// </summary>
public class HintController : MonoBehaviour
{
	public bool IsShowHint { get; set; }
	public bool HasShowedHint { get; set; }

	private UIWidget widget;
	private float alphaBeforeCapture;
	private bool hasFinishedCallback;

	protected void Awake()
	{
		widget = GetComponent<UIWidget>();
		widget.alpha = 0;
	}

	protected void OnEnable()
	{
		EvenTouch_new.OnTouchHint += HandleOnTouchHint;
		CaptureScreen.CaptureHide += HandleCaptureHide;
		CaptureScreen.CaptureShow += HandleCaptureShow;
	}

	protected void OnDisable()
	{
		EvenTouch_new.OnTouchHint -= HandleOnTouchHint;
		CaptureScreen.CaptureHide -= HandleCaptureHide;
		CaptureScreen.CaptureShow -= HandleCaptureShow;
	}

	protected virtual void HandleOnTouchHint(EvenTouch_new.EventTouchState _currentState, EvenTouch_new.EventTouchState _lastState)
	{
	}

	public virtual void HandleCaptureHide()
	{
		alphaBeforeCapture = widget.alpha;
		widget.alpha = 0;
	}

	protected virtual void HandleCaptureShow()
	{
		widget.alpha = alphaBeforeCapture;
	}

	public virtual void ShowHandHint()
	{
		if (IsShowing()) return;

		IsShowHint = true;
		HasShowedHint = true;
		FadeTo(1);
	}

	public virtual void HideHandHint()
	{
		CancelInvoke("HideHandHint");
		IsShowHint = false;
		FadeTo(0);
	}

	public virtual void HideHandHintImmediately()
	{
		TweenAlpha tween = GetComponent<TweenAlpha>();
		if (tween != null)
		{
			tween.enabled = false;
		}
		widget.alpha = 0;
		IsShowHint = false;
	}

	public virtual void TweenAlphaFinished()
	{
	}

	public virtual void PlayOverMessage(PlayImages.ImageArrayPlayMode _mode)
	{
	}

	/// <summary>
	/// Shown, or still fading out.
	/// </summary>
	protected bool IsShowing()
	{
		return IsShowHint || widget.alpha > 0;
	}

	private void FadeTo(float alpha)
	{
		TweenAlpha tween = TweenAlpha.Begin(gameObject, 0.3f, alpha);
		// Begin re-uses the tween on this object, which keeps its finished callbacks, so it is added once.
		if (!hasFinishedCallback)
		{
			tween.AddOnFinished(new EventDelegate(this, "TweenAlphaFinished"));
			hasFinishedCallback = true;
		}
	}
}
