using UnityEngine;
using System;

public class EvenTouch : MonoBehaviour, MyTouch.IControlTarget {
	public enum EventTouchState{
		none,
		rotate_x_sub,
		rotate_x_add,


		rotate_y_sub,
		rotate_y_add,
		
		rotate_z_sub,
		rotate_z_add,
		move,
		scaleLarge,
		scaleSmall
	};

	public EventTouchState currentEventState = EventTouchState.none;
	private EventTouchState lastEventState; 
	public delegate void EventTouchDelegate(EventTouchState _currentState, EventTouchState _lastState);

	public static event EventTouchDelegate OnEventTouchStateChange;
	public static event EventTouchDelegate OnTouchHint;

	protected static EvenTouch _instance;

	public static EvenTouch GetInstance{
		get{ return _instance;}
	}

	/// <summary>
	/// Setting the same state again does nothing. The old state is saved first so both listeners
	/// get it, and state-change listeners run before hint listeners.
	/// </summary>
	protected void SetEventTouchState(EventTouchState s){
		if(s == currentEventState) {
			return;
		}
		lastEventState = currentEventState;
		currentEventState = s;
		if(OnEventTouchStateChange != null) {
			OnEventTouchStateChange(s, lastEventState);
		}
		if(OnTouchHint != null) {
			OnTouchHint(s, lastEventState);
		}
	}
	
	public virtual void ChangeTarget(Transform newTarget){}
	public virtual void MoveOptionObject(Vector3 touchPos, Vector3 offset){ }
	public virtual void RotateXYOptionObject(Vector3 delta){}
	public virtual void RotateOptionObject(float rotateAngle, Vector3 axis){}
	public virtual void ScaleOptionObject(float ratio){}
	
	public virtual void OnBeginCtrl(object param){}
	public virtual void OnEndCtrl(object param){}
	public virtual void SetOptionObjectTo(object param){}
}

public class EvenTouch_AR : EvenTouch, IUICtrlBtnHandler {
	public Camera eventCamera;
	public Transform target;

	public GetInputEvent _gestureRecognizer;
	public ArrowIndecator arrow;
	private Vector3 originPos;
	private Quaternion originRot;
	private Vector3 originScale;
	private bool hasInit;
	private bool isRotatingXY;

	public Action beginEditDelegate;
	public Action endEditDelegate;

	public EvenTouch_AR() {
		
	}

	private static GetInputEvent.OnActionComplete ds;
	void Start() {
		// Ties drag speed to screen height. On a 1920-pixel screen this is 0.05, so a 100-pixel
		// drag with disSpeed 1 turns 5 degrees.
		SpeedEffect = 96f / Screen.height;
		arrow = GameObject.Find("Arrow").GetComponent<ArrowIndecator>();
		arrow.Hide();
	}
	private float SpeedEffect = 1;
	private float disSpeed = 1;
	void InitGetGestureTool()
	{
		// Set first so later ChangeTarget calls skip setup and the sound handler is not subscribed
		// again.
		hasInit = true;
		_gestureRecognizer.InitInputEvent(eventCamera, typeof(CCharacter), this);
		_gestureRecognizer.oneActionComplete += (object param) => {
			ARAudioController.GetInstance.PlaySceneAudio("dida");
		};
	}

	public override void ChangeTarget(Transform newTarget)
	{
		if(!hasInit) {
			InitGetGestureTool();
		}
		_gestureRecognizer.ChangeOptionObject(newTarget);
		target = newTarget;
		originPos = target.position;
		originRot = target.rotation;
		originScale = target.localScale;
		StartEditing();
	}

	public override void MoveOptionObject(Vector3 touchPos, Vector3 tempOffset)
	{
		if(target == null) {
			return ;
		}
		// Moves are ignored from OnDragBtnMove until OnDragBtnEnd, so a rotation drag does not
		// also move the model.
		if(isRotatingXY) {
			return ;
		}
		// ScreenToWorldPoint treats touchPos.z as the distance in front of the camera, and the
		// offset is added afterwards in world units.
		target.position = eventCamera.ScreenToWorldPoint(touchPos) + tempOffset;
		
		// Assigned directly, so no state event is raised.
		currentEventState = EventTouchState.move;
		target.GetComponent<CCharacter>().characterBounds.RequestUpdateBoundsAndCornerPosition();
		StartEditing();
	}

	public override void RotateXYOptionObject(Vector3 delta)
	{
		if(target == null) {
			return ;
		}
		CharacterBounds cb = target.GetComponent<CCharacter>().characterBounds;
		// Both turns pivot on the bounds object. A vertical drag turns about the camera's right
		// axis, and a horizontal drag turns about its up axis with the sign flipped.
		target.RotateAround(cb.transform.position, Camera.main.transform.right, delta.y * SpeedEffect * disSpeed);
		target.RotateAround(cb.transform.position, Camera.main.transform.up, -delta.x * SpeedEffect * disSpeed);
		currentEventState = EventTouchState.rotate_x_add;

		//更新最近点
		cb.RequestUpdateBoundsAndCornerPosition();
	}


	public void RotateXYOptionObject(Vector3 delta, float speed){
		currentEventState = EventTouchState.rotate_x_add;
		// A speed of 3 becomes 2.0 and 0.5 becomes 0.8. The value stays in the field for later
		// single-argument rotations.
		disSpeed = Mathf.Clamp(speed, 0.8f, 2.0f);
		RotateXYOptionObject (delta);
		if(target == null) {
			return ;
		}
		target.GetComponent<CCharacter>().characterBounds.RequestUpdateBoundsAndCornerPosition();
	}

	public override void RotateOptionObject(float rotateAngle, Vector3 axis)
	{
		CharacterBounds cb = target.GetComponent<CCharacter>().characterBounds;

		currentEventState = EventTouchState.rotate_x_add;
		if(isBackCameraOption)
		{
			// In back-camera mode the model spins about its own up axis in the opposite direction,
			// otherwise about the camera's view axis; either way 10 degrees becomes 3.
			target.RotateAround(cb.transform.position, target.up, -rotateAngle * 0.3f);
		}
		else
			target.RotateAround(cb.transform.position, Camera.main.transform.forward, rotateAngle * 0.3f);
		cb.RequestUpdateBoundsAndCornerPosition();
	}
	
	public override void ScaleOptionObject(float ratio)
	{
		if(target == null) {
			return ;
		}
		// Scales all axes at once: 0.02 gives 102 percent and -0.02 gives 98 percent. Because
		// Update calls this every frame a key is held, the change compounds.
		target.gameObject.transform.localScale*=1+ratio;
		target.GetComponent<CCharacter>().characterBounds.RequestUpdateBoundsAndCornerPosition();
		ShadowProjectorTool spt = target.GetComponent<CCharacter>().shadowController.GetShadowProjector;
		if(spt)
		{
			spt.UpdateOrthographicSize();
		}
	}

	public override void OnBeginCtrl(object param)
	{
	
	}

	public override void OnEndCtrl(object param)
	{

	}

	public override void SetOptionObjectTo(object param)
	{
		if(target == null)
			return;
		// Only "clicked selected" has an effect, which is to restart the editing timer; other
		// values are ignored.
		if(param is string) {
			if(((string)param).Equals("clicked selected")) {
				StartEditing();
			} else if(((string)param).Equals("clicked unselected")) {
			}
		}
	}

	/// <summary>
	/// Points the arrow from the character's screen center toward the bounds corner nearest the
	/// screen center, stopping halfway. Corners are flattened to z 0, so the distances are on
	/// screen. On ties the if-chain picks left-top, then left-bottom, then right-top.
	/// </summary>
	void CheckIfoutofScreen()
	{
		if(target != null)
		{
			Vector3 center = new Vector3(Screen.width*0.5f, Screen.height*0.5f, 0);
			
			
			Vector3 p1 = target.GetComponent<CCharacter>().characterBounds.posLeftTop;
			p1 = eventCamera.WorldToScreenPoint(p1);
			p1.z = 0;
			float distancePos1 = Vector3.SqrMagnitude(center - p1);
			
			Vector3 p2 = target.GetComponent<CCharacter>().characterBounds.posLeftBottom;
			p2 = eventCamera.WorldToScreenPoint(p2);
			p2.z = 0;
			float distancePos2 = Vector3.SqrMagnitude(center - p2);
			
			Vector3 p3 = target.GetComponent<CCharacter>().characterBounds.posRightTop;
			p3 = eventCamera.WorldToScreenPoint(p3);
			p3.z = 0;
			float distancePos3 = Vector3.SqrMagnitude(center - p3);
			
			Vector3 p4 = target.GetComponent<CCharacter>().characterBounds.PosRightBottom;
			p4 = eventCamera.WorldToScreenPoint(p4);
			p4.z = 0;
			float distancePos4 = Vector3.SqrMagnitude(center - p4);
			
			
			
			float minValue = Mathf.Min(new float[]{distancePos1, distancePos2, distancePos4, distancePos3});
			Vector3 ArrowTarget = Vector3.zero;				
			if(minValue == distancePos1) {
				ArrowTarget = p1;
			} else if(minValue == distancePos2) {
				ArrowTarget = p2;
			} else if(minValue == distancePos3) {
				ArrowTarget = p3;
			} else if(minValue == distancePos4) {
				ArrowTarget = p4;
			}

			Vector3 modelCenter = target.GetComponent<CCharacter>().characterBounds.transform.position;
			modelCenter = eventCamera.WorldToScreenPoint(modelCenter);
			modelCenter.z = 0;
			// A center of (500,400) and a nearest corner of (600,600) give (550,500).
			ArrowTarget = modelCenter + (ArrowTarget - modelCenter) * 0.5f;

			arrow.UpdateTarget(ArrowTarget, modelCenter);
		}
	}

	void Update()
	{
		CheckIfoutofScreen();
		
		if(Input.GetKey(KeyCode.I))
		{
			ScaleOptionObject(0.02f);
		}
		if(Input.GetKey(KeyCode.O))
		{
			ScaleOptionObject(-0.02f);
		}

		// The timer runs only once StartEditing has set beginEdit. Each edit resets it, so
		// EndEditing fires about five seconds after the latest edit.
		if(beginEdit && timeCountDown > 0)
		{
			timeCountDown -= Time.deltaTime;
			if(timeCountDown < 0)
			{
				EndEditing();
			}
		}
	}
	
	/// <summary>
	/// While this is true, StartEditing returns at once, so no editing session or timer runs.
	/// </summary>
	[HideInInspector]
	public bool isBackCameraOption = true;
	float timeCountDown = 5;
	bool beginEdit;
	void StartEditing()
	{
		if(isBackCameraOption)
			return;

		beginEdit = true;
		timeCountDown = 5;

		if(beginEditDelegate != null)
			beginEditDelegate();
	}
	
	void EndEditing()
	{
		beginEdit = false;
		timeCountDown = 5;
		
		if(endEditDelegate != null)
			endEditDelegate();
	}

	public void OnDragBtnStart() {
	}

	public void OnDragBtnMove(Vector3 delta, float disSpeed) {
		isRotatingXY = true;
		RotateXYOptionObject(delta, disSpeed);
		StartEditing();
	}

	public void OnDragBtnEnd() {
		isRotatingXY = false;
	}

	public void OnClicked(GameObject btn) {
		
	}
}
