/*
 * Implements a circular picker whose value is a Vector2: the angle in degrees and the distance
 * from the center as a fraction of the radius. onInit reads the sprite size, centers its pivot and
 * adds colliders. UpdateLogic turns pointer input into dragging, clamps the target to the rim,
 * eases the handle toward it and raises PickerValueChanged on every frame a drag is active.
 * SetValue places the handle directly from a value, without easing and without raising the event.
 */
using UnityEngine;

public class UIColorPickerCircle : UIColorPicker {

    /// <remarks>
    /// vector3 中心位置
    /// </remarks>
    private Vector3 centerPos;
    /// <remarks>
    /// float 半径
    /// </remarks>
    private float radius;
    /// <remarks>
    /// float 角度
    /// </remarks>
    public float angle;

    /// <summary>
    /// Method to be associated when delegate initializes.
    /// </summary>        
    private event VoidDelegate PickerValueChanged;

    /// <summary>
    /// Assigns rather than adds, so there is at most one subscriber; null clears it.
    /// </summary>
    public override void SetDelegate (VoidDelegate _del)
    {
        if (_del != null) {
            this.PickerValueChanged = _del;
        } else {
            this.PickerValueChanged = null;
        }
    }

    protected override void onInit ()
    {
        if (picker == null) {
            Debug.LogError ("picker is null");
            return;
        }

        UISprite colorPickerSprite = this.gameObject.GetComponent<UISprite> ();
        if (colorPickerSprite) {
            // With a centered pivot, the sprite's local origin is the circle's center, which is
            // why centerPos stays zero and the radius is half the width.
            colorPickerSprite.pivot = UIWidget.Pivot.Center; // set the anchor to center, because we will use center in critical calculation                               
            selfWidth = colorPickerSprite.width;
            selfHeight = colorPickerSprite.height;
            radius = selfWidth / 2f;
        }
                
        if (gameObject.GetComponent<Collider> () == null) {
            BoxCollider collider = this.gameObject.AddComponent<BoxCollider> ();
            UISprite tmpSprite = this.gameObject.GetComponent<UISprite> ();
            collider.size = new Vector3 (tmpSprite.width, tmpSprite.height, 1);
            centerPos = Vector3.zero; // this collider's center is at (0, 0, 0) of local position
        }

        if (picker.GetComponent<Collider> () == null) {
            BoxCollider collider = picker.gameObject.AddComponent<BoxCollider> ();
            UISprite tmpSprite = picker.GetComponent<UISprite> ();
            // The handle's collider is 1.5 times the size of its sprite, so presses slightly
            // outside the handle still count.
            collider.size = new Vector3 (tmpSprite.width * 1.5f, tmpSprite.height * 1.5f, 1);
            collider.center = Vector3.zero;
        }
        
        if (uiCam == null) {
            Debug.LogError ("uiCam is null");
        }
    }

    /// <summary>
    /// Picks up the touch or mouse each frame, starts dragging only from inside the circle,
    /// then moves the handle toward the pointer.
    /// </summary>
    protected override void UpdateLogic ()
    {
        Vector3 mousePositionInWorld = Vector3.zero;
        Vector3 mousePositionInLocal = Vector3.zero;
        // On mobile only the first touch is read, and a drag can start only in the Began phase.
        // The desktop branch starts one on any frame the left button is held, so pressing outside
        // and then moving in also starts a drag.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
            if (Input.touchCount == 0) {
                return;
            }

            mousePositionInWorld = uiCam.ScreenToWorldPoint (Input.touches [0].position);
            mousePositionInLocal = transform.InverseTransformPoint (mousePositionInWorld);
            if (Input.touches [0].phase == TouchPhase.Began) {
                if (this.gameObject.GetComponent<Collider> ().bounds.Contains (mousePositionInWorld) || picker.GetComponent<Collider> ().bounds.Contains (mousePositionInWorld)) {
                    // Passing the collider test is not enough: the pointer must also lie within
                    // the radius, which excludes the corners of the square box.
                    if (Vector3.SqrMagnitude (centerPos - mousePositionInLocal) <= radius * radius) {
                        DragPickerSwitch (true, mousePositionInWorld);
                    }
                }
            } 

            if (Input.touches [0].phase == TouchPhase.Ended || Input.touches [0].phase == TouchPhase.Canceled) {
                DragPickerSwitch (false, mousePositionInWorld);
            }
        } else {
            mousePositionInWorld = uiCam.ScreenToWorldPoint (Input.mousePosition);
            mousePositionInLocal = transform.InverseTransformPoint (mousePositionInWorld);
            if (Input.GetMouseButton (0)) {
                if (this.gameObject.GetComponent<Collider> ().bounds.Contains (mousePositionInWorld) || picker.GetComponent<Collider> ().bounds.Contains (mousePositionInWorld)) {
                    if (Vector3.SqrMagnitude (centerPos - mousePositionInLocal) <= radius * radius) {
                        DragPickerSwitch (true, mousePositionInWorld);
                    }
                }
            } 

            if (Input.GetMouseButtonUp (0)) {
                DragPickerSwitch (false, mousePositionInWorld);
            }
        }

        if (uiCam == null) {
            return;
        }

        if (isEnableDragToChangeValue == true) {
            // Vector3.Angle only returns 0 to 180, so points below the center map to 360 minus it,
            // giving a full counter-clockwise turn from the right; e.g. a pointer straight below
            // gives 360 − 90 = 270.
            if (mousePositionInLocal.y > centerPos.y) {
                angle = Vector3.Angle (Vector3.right, mousePositionInLocal - centerPos);
            } else {
                angle = 360 - Vector3.Angle (Vector3.right, mousePositionInLocal - centerPos);
            }

            // Outside the circle, the target moves onto the rim at the same angle, so the handle
            // never leaves the disc.
            if (Vector3.SqrMagnitude (centerPos - mousePositionInLocal) > radius * radius) {
                float angleRad = angle * Mathf.Deg2Rad;
                mousePositionInLocal =
                    new Vector3 (radius * Mathf.Cos (angleRad), radius * Mathf.Sin (angleRad), 0);
            }
            if (Vector3.SqrMagnitude (picker.localPosition - mousePositionInLocal) > 0.01f) {
                // Eases the handle toward the target at Time.deltaTime * 30 per frame; it skips
                // once within 0.1 units (squared 0.01).
                picker.localPosition = Vector3.Lerp (picker.localPosition, mousePositionInLocal, Time.deltaTime * 30);
            }


            // The distance comes from the handle's eased position while the angle comes from the
            // pointer; e.g. with radius 100 and the handle 50 from the center, y is 0.5.
            pickedValue = GetValueAccordingToPickerPisition (Vector3.Magnitude (picker.localPosition - centerPos));
            // call the EVENT , notify the subscriber
            if (PickerValueChanged != null) {
                PickerValueChanged (pickedValue);
            }
        }
    }

    protected override void DragPickerSwitch (bool isEnable, Vector3 dragWorldPosition)
    {
        if (isEnable == true) {
            isEnableDragToChangeValue = true;
        } else {
            isEnableDragToChangeValue = false;
        }
    }

    public override void SetValue (Vector2 _value)
    {
        // Out-of-range angles reset to 0 instead of wrapping, so 370 and −10 both become 0; the
        // distance is clamped to 0–1.
        if (_value.x >= 360) {
            _value.x = 0;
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
        angle = _value.x;
        float angleRad = _value.x * Mathf.Deg2Rad;
        picker.localPosition = new Vector3 (_value.y * radius * Mathf.Cos (angleRad), _value.y * radius * Mathf.Sin (angleRad), 0);
    }

    protected override Vector3 GetPickerPositionAccordingToValue (Vector2 _value)
    {
        // Scales x by the sprite's full width and y by its height, a rectangular mapping unlike
        // the polar one in SetValue.
        return new Vector3 (_value.x * selfWidth, _value.y * selfHeight, 0);
    }

    /// <summary>
    /// 根据picker的位置和颜色拾取器上与中心的距离，来计算出选取的值
    /// </summary>
    /// <returns>The accorcding to picker pisition.</returns>
    /// <param name="distanceToCenter">distance to color picker's center.</param>
    protected Vector2 GetValueAccordingToPickerPisition (float distanceToCenter)
    {
        // Reads the angle field, so the result is current only after UpdateLogic or SetValue has
        // set that field.
        return new Vector2 (angle, distanceToCenter / radius);
    }
}
