using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Edit-scene manipulator of the selected character: GetInputEvent recognises the gestures and
/// calls the overrides here (move, twist, pinch); the rotate handle comes through
/// RotateXYOptionObject(delta, speed). Every state change is raised through SetEventTouchState.
/// </summary>
[RequireComponent(typeof(GetInputEvent))]
public class EvenTouch_new : EvenTouch, IUICtrlBtnHandler
{
	private static EvenTouch_new instance;

	public static new EvenTouch_new GetInstance
	{
		get { return instance; }
	}

	private static Rect _cameraViewRect;

	/// <summary>
	/// Where touches count; also handed to the live GetInputEvent.
	/// </summary>
	public static Rect cameraViewRect
	{
		get { return _cameraViewRect; }
		set
		{
			_cameraViewRect = value;
			if (instance != null)
			{
				instance.inputEvent.cameraViewRect = value;
			}
		}
	}

	private GetInputEvent inputEvent;
	private Dictionary<Transform, Vector3> originScales = new Dictionary<Transform, Vector3>();
	private bool isRotatingXY;
	private bool hasGrabOffset;
	private float grabDepth;
	private Vector3 grabOffset;
	private float disSpeed = 1;

	void Awake()
	{
		instance = this;
		inputEvent = GetComponent<GetInputEvent>();
		inputEvent.InitInputEvent(Camera.main, typeof(CCharacter), this);
	}

	void Start()
	{
		// GetInputEvent.Start sets its default rect; the scene rect, once given, wins.
		if (_cameraViewRect.width > 0)
		{
			inputEvent.cameraViewRect = _cameraViewRect;
		}
	}

	public Transform optionObj
	{
		get { return inputEvent.optionObj; }
		set
		{
			// The first scale a character had when it was selected is what a reset goes back to.
			if (value != null && !originScales.ContainsKey(value))
			{
				originScales[value] = value.localScale;
			}
			inputEvent.ChangeOptionObject(value);
		}
	}

	public bool canInputCtrl
	{
		get { return inputEvent.canInputCtrl; }
		set { inputEvent.canInputCtrl = value; }
	}

	public bool IsOneFingerTouchedAbound
	{
		get { return inputEvent.IsOneFingerTouchedAbound; }
		set { inputEvent.IsOneFingerTouchedAbound = value; }
	}

	public Vector3 tempScaleOrigin
	{
		get
		{
			Vector3 scale;
			if (optionObj != null && originScales.TryGetValue(optionObj, out scale))
			{
				return scale;
			}
			return Vector3.one;
		}
	}

	/// <summary>
	/// GetInputEvent sends a fixed depth of 2 and its own offset; both are ignored so the
	/// character keeps its layer depth and the grab point stays under the finger.
	/// </summary>
	public override void MoveOptionObject(Vector3 touchPos, Vector3 offset)
	{
		Transform target = optionObj;
		if (target == null || isRotatingXY)
		{
			return;
		}
		Camera cam = Camera.main;
		if (!hasGrabOffset)
		{
			grabDepth = cam.WorldToScreenPoint(target.position).z;
			grabOffset = target.position - cam.ScreenToWorldPoint(new Vector3(touchPos.x, touchPos.y, grabDepth));
			hasGrabOffset = true;
		}
		target.position = cam.ScreenToWorldPoint(new Vector3(touchPos.x, touchPos.y, grabDepth)) + grabOffset;
		target.GetComponent<CCharacter>().characterBounds.RequestUpdateBoundsAndCornerPosition();
		SetEventTouchState(EventTouchState.move);
	}

	public override void RotateXYOptionObject(Vector3 delta)
	{
		Transform target = optionObj;
		if (target == null)
		{
			return;
		}
		CharacterBounds cb = target.GetComponent<CCharacter>().characterBounds;
		float speedEffect = 96f / Screen.height;
		// Turns about the bounds center so the character spins in place.
		target.RotateAround(cb.transform.position, Camera.main.transform.right, delta.y * speedEffect * disSpeed);
		target.RotateAround(cb.transform.position, Camera.main.transform.up, -delta.x * speedEffect * disSpeed);
		cb.RequestUpdateBoundsAndCornerPosition();

		if (Mathf.Abs(delta.y) > Mathf.Abs(delta.x))
		{
			SetEventTouchState(delta.y > 0 ? EventTouchState.rotate_x_add : EventTouchState.rotate_x_sub);
		}
		else
		{
			SetEventTouchState(delta.x > 0 ? EventTouchState.rotate_y_add : EventTouchState.rotate_y_sub);
		}
	}

	public void RotateXYOptionObject(Vector3 delta, float speed)
	{
		disSpeed = Mathf.Clamp(speed, 0.8f, 2.0f);
		RotateXYOptionObject(delta);
	}

	public override void RotateOptionObject(float rotateAngle, Vector3 axis)
	{
		Transform target = optionObj;
		if (target == null)
		{
			return;
		}
		hasGrabOffset = false;
		CharacterBounds cb = target.GetComponent<CCharacter>().characterBounds;
		target.RotateAround(cb.transform.position, target.up, -rotateAngle * 0.3f);
		cb.RequestUpdateBoundsAndCornerPosition();
		SetEventTouchState(rotateAngle > 0 ? EventTouchState.rotate_z_add : EventTouchState.rotate_z_sub);
	}

	/// <summary>
	/// ratio is relative: 0.1 grows the scale by 10%.
	/// </summary>
	public override void ScaleOptionObject(float ratio)
	{
		Transform target = optionObj;
		if (target == null)
		{
			return;
		}
		hasGrabOffset = false;
		target.localScale *= 1 + ratio;
		CCharacter character = target.GetComponent<CCharacter>();
		character.characterBounds.RequestUpdateBoundsAndCornerPosition();
		ShadowProjectorTool spt = character.shadowController.GetShadowProjector;
		if (spt)
		{
			spt.UpdateOrthographicSize();
		}
		SetEventTouchState(ratio > 0 ? EventTouchState.scaleLarge : EventTouchState.scaleSmall);
	}

	public override void SetOptionObjectTo(object param)
	{
		// A new press on the selected character takes a fresh grab point on its first move.
		hasGrabOffset = false;
	}

	/// <summary>
	/// Sent by GetInputEvent to this GameObject when the finger lifts or leaves the view.
	/// </summary>
	void OnReleaseTouch()
	{
		hasGrabOffset = false;
		SetEventTouchState(EventTouchState.none);
	}

	public void OnDragBtnStart()
	{
		isRotatingXY = true;
	}

	public void OnDragBtnMove(Vector3 delta, float speed)
	{
		RotateXYOptionObject(delta, speed);
	}

	public void OnDragBtnEnd()
	{
		isRotatingXY = false;
		SetEventTouchState(EventTouchState.none);
	}

	public void OnClicked(GameObject btn)
	{
	}
}
