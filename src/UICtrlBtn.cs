using UnityEngine;

/// <summary>
/// Turns press, drag and release on an NGUI button into rotate-handle events, raised as events and
/// passed to an optional IUICtrlBtnHandler. A click without drag goes to the handler's OnClicked.
/// </summary>
public class UICtrlBtn : MonoBehaviour
{
	public event System.Action OnDragBtnStart;
	public event System.Action<Vector3, float> OnDragBtnMove;
	public event System.Action OnDragBtnEnd;

	private IUICtrlBtnHandler handler;

	public static UICtrlBtn GetUICtrlBtn(GameObject go)
	{
		UICtrlBtn btn = go.GetComponent<UICtrlBtn>();
		if (btn == null)
		{
			btn = go.AddComponent<UICtrlBtn>();
		}
		return btn;
	}

	// The camera is not needed: drag deltas come in screen pixels.
	public void Init(Camera _uiCam)
	{
	}

	public void Init(Camera _uiCam, IUICtrlBtnHandler _handler)
	{
		handler = _handler;
	}

	void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			if (OnDragBtnStart != null)
			{
				OnDragBtnStart();
			}
			if (handler != null)
			{
				handler.OnDragBtnStart();
			}
		}
		else
		{
			if (OnDragBtnEnd != null)
			{
				OnDragBtnEnd();
			}
			if (handler != null)
			{
				handler.OnDragBtnEnd();
			}
		}
	}

	/// <summary>
	/// delta is in screen pixels. The speed factor is 1 at rest and 2 at one screen height per
	/// second; receivers clamp it.
	/// </summary>
	void OnDrag(Vector2 delta)
	{
		float speed = 1;
		if (Time.deltaTime > 0)
		{
			speed = 1 + delta.magnitude / Time.deltaTime / Screen.height;
		}
		Vector3 move = new Vector3(delta.x, delta.y, 0);
		if (OnDragBtnMove != null)
		{
			OnDragBtnMove(move, speed);
		}
		if (handler != null)
		{
			handler.OnDragBtnMove(move, speed);
		}
	}

	void OnClick()
	{
		if (handler != null)
		{
			handler.OnClicked(gameObject);
		}
	}
}
