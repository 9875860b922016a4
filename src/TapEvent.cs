using UnityEngine;

/// <summary>
/// Tap and double tap on characters, detected by MyTouch.TouchEventTrigger. Only taps inside
/// cameraViewRect count. The results go as messages to this GameObject (CCharacterController).
/// </summary>
public class TapEvent : MonoBehaviour, MyTouch.ITapEventHandler
{
	public static Rect cameraViewRect;

	public bool canInputCtrl = true;

	void Start()
	{
		MyTouch.TouchEventTrigger trigger = GetComponent<MyTouch.TouchEventTrigger>();
		if (trigger == null)
		{
			trigger = gameObject.AddComponent<MyTouch.TouchEventTrigger>();
		}
		trigger.OnInit(this);
	}

	public void OnTap(Vector3 position)
	{
		if (!canInputCtrl)
		{
			return;
		}
		CharacterBounds bounds = GetTappedBounds(position);
		if (bounds == null)
		{
			return;
		}
		CCharacter character = bounds.ParentTrans.GetComponent<CCharacter>();
		if (character != null && character != CCharacter.CurrentControlled)
		{
			gameObject.SendMessage("TouchAUnSelectedCharacter", character, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Sent even when input is off: DoubleClickObject checks the state itself.
	/// </summary>
	public void OnDoubleTap(Vector3 position)
	{
		CharacterBounds bounds = GetTappedBounds(position);
		if (bounds != null)
		{
			gameObject.SendMessage("DoubleClickObject", bounds.gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// The first hit carrying CharacterBounds; the character roots have no collider, their bounds
	/// object has. The UI layer (5) is skipped.
	/// </summary>
	private CharacterBounds GetTappedBounds(Vector3 position)
	{
		if (!cameraViewRect.Contains(position))
		{
			return null;
		}
		Ray ray = Camera.main.ScreenPointToRay(position);
		RaycastHit[] hits = Physics.RaycastAll(ray, Mathf.Infinity, ~(1 << 5));
		foreach (RaycastHit hit in hits)
		{
			CharacterBounds cb = hit.transform.GetComponent<CharacterBounds>();
			if (cb != null)
			{
				return cb;
			}
		}
		return null;
	}
}
