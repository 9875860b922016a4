/*
 * A 2D picker over an NGUI sprite: Awake adds colliders and reads the sprite size, Update turns a
 * press on the area or handle into a drag, and while dragging the handle follows the pointer
 * inside the area and its normalized position goes to the registered callback. Values run 0..1 on
 * both axes, with y growing downward because the pivot is top-left; SetValue and the two mapping
 * methods convert between values and local positions. Setup, update, drag switching and the
 * mappings are virtual for subclasses.
 */
using UnityEngine;
using System;

public class UIColorPicker : MonoBehaviour {

	protected float selfWidth = 0f;
	protected float selfHeight = 0f;
	public Transform picker;


	public delegate void VoidDelegate (Vector2 value);
	event VoidDelegate PickerValueChanged;


	public bool isEnable=true;


	public Camera uiCam;
	public Vector2 pickedValue=Vector2.zero;


	protected bool isEnableDragToChangeValue = false;


	public virtual void SetDelegate(VoidDelegate _del){
		if (_del != null) {
			// Assignment replaces any earlier listener, so only one is kept.
			PickerValueChanged = _del;
		} else {
			PickerValueChanged = null;
		}
	}

	void Awake(){
		onInit ();
	}


	protected virtual void onInit(){
		if (picker == null) {
			Debug.LogError ("picker is null");
			return;
		}

		if (gameObject.GetComponent<Collider> () == null) {
			BoxCollider _box = gameObject.AddComponent<BoxCollider> ();
			UISprite sprite = gameObject.GetComponent<UISprite> ();
			// The collider is centred down and right of the origin because the top-left pivot
			// places the area at x 0..width and y 0..-height.
			_box.size = new Vector3 (sprite.width, sprite.height, 1f);
			_box.center = new Vector3 (sprite.width/2f, -1 * sprite.height/2f, 0f);
		}

		if (picker.GetComponent<Collider> () == null) {
			BoxCollider _box = picker.gameObject.AddComponent<BoxCollider> ();
			UISprite sprite = picker.GetComponent<UISprite>();
			// The handle's collider is 1.5 times its sprite on each side and centred on it.
			_box.size = new Vector3 (sprite.width*1.5f, sprite.height*1.5f, 1f);
			_box.center = Vector3.zero;
		}

		if (uiCam == null) {
			Debug.LogError ("uiCam is null");
		}

		UISprite uiSprite = gameObject.GetComponent<UISprite>();
		if (uiSprite) {
			uiSprite.pivot = UIWidget.Pivot.TopLeft;
			selfWidth = uiSprite.width;
			selfHeight = uiSprite.height;
		}
	}

	void Update(){
		if (!isEnable) {
			return;
		}
		UpdateLogic();
	}

	protected virtual void UpdateLogic(){
		
		Vector3 worldP = Vector3.zero;

		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {

			if (Input.touchCount == 0) {
				return;
			}

			// Only the first touch is tracked.
			worldP = uiCam.ScreenToWorldPoint (Input.touches[0].position);

			// Touch Began
			if (Input.touches[0].phase == TouchPhase.Began) {
				if ((gameObject.GetComponent<Collider> ().bounds.Contains (worldP))
				    || (picker.GetComponent<Collider> ().bounds.Contains (worldP))) {
					DragPickerSwitch (true,worldP);
				}
			}

			// Touch Cancel/ Ended
			if ((Input.touches[0].phase == TouchPhase.Ended) || (Input.touches[0].phase == TouchPhase.Canceled)) {
				DragPickerSwitch (false,worldP);
			}

		} else {
			worldP = uiCam.ScreenToWorldPoint (Input.mousePosition);
			if (Input.GetMouseButtonDown (0)) {
				if ((gameObject.GetComponent<Collider> ().bounds.Contains (worldP))
				   || (picker.GetComponent<Collider> ().bounds.Contains (worldP))) {
					DragPickerSwitch (true,worldP);
				}
			}

			if (Input.GetMouseButtonUp (0)) {
				DragPickerSwitch (false,worldP);
			}
		}

		if (uiCam == null) {
			return;
		}

		if (isEnableDragToChangeValue) {
			worldP = transform.InverseTransformPoint (worldP);

			// Clamps the local point to the area: x to 0..selfWidth, y to -selfHeight..0.
			if (worldP.x < 0) {
				worldP.x = 0;
			}
			if (worldP.x > selfWidth) {
				worldP.x = selfWidth;
			}

			if (worldP.y > 0) {
				worldP.y = 0;
			}
			if (worldP.y < -selfHeight) {
				worldP.y = -selfHeight;
			}

			// Moves 30 times deltaTime of the remaining gap each frame, about half at 60 fps, and
			// stops once within 0.1 units (squared distance 0.01).
			if (Vector3.SqrMagnitude (picker.localPosition - worldP) > 0.01f) {
				picker.localPosition = Vector3.Lerp (picker.localPosition, worldP, Time.deltaTime * 30);
			}


			// The value comes from the handle's actual position, which lags the pointer while
			// easing.
			pickedValue = GetValueAccordingToPickerPisition (picker.localPosition);

			if (PickerValueChanged != null) {
				PickerValueChanged (pickedValue);
			}
		}
	}



	protected virtual void DragPickerSwitch(bool isEnable,Vector3 dragWorldPosition){
		if (isEnable) {
			isEnableDragToChangeValue = true;
		} else {
			isEnableDragToChangeValue = false;
		}
	}

	public virtual void SetValue(Vector2 _value){
		
		if (_value.x > 1) {
			_value.x = 1;
		}
		if (_value.x < 0) {
			_value.x = 0;
		}

		if (_value.y > 1) {
			_value.y = 1;
		}
		if (_value.y < 0) {
			_value.y = 0;
		}

		pickedValue = _value;
		picker.localPosition = GetPickerPositionAccordingToValue (_value);
	}


	protected virtual Vector3 GetPickerPositionAccordingToValue(Vector2 _value){
		// With width 200 and height 100, value (0.25, 0.5) gives (50, -50).
		return new Vector3 (_value.x * selfWidth, -_value.y * selfHeight, 0);
	}

	protected virtual Vector2 GetValueAccordingToPickerPisition(Vector3 _pickerLocalPosition){
		// Inverse of the mapping above: (50, -50) gives back (0.25, 0.5).
		return new Vector2 (_pickerLocalPosition.x / selfWidth, -_pickerLocalPosition.y / selfHeight );
	}
}
