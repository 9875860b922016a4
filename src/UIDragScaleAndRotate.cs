/*
 * Lets a drag handle resize and/or rotate a target NGUI widget around its center. OnDragStart
 * builds a plane from the widget's world corners and records the first hit point, its distance
 * from the center, and the starting size and font size. Each OnDrag scales from those starting
 * values by the ratio of the current distance to the starting distance, and rotates by the angle
 * swept since the previous drag event. Touch input to TouchCtrlUI is disabled from drag start
 * until drag end.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Drag-Resize Widget")]
public class UIDragScaleAndRotate : MonoBehaviour
{
    public bool _allowScale;
    public bool _allowRotate;
    public UIWidget.Pivot pivot = UIWidget.Pivot.BottomRight;
    public int minWidth = 100;
    public int minHeight = 100;
    public int maxWidth = 100000;
    public int maxHeight = 100000;
    public static bool isScalingOrRotation = false;
    public UIWidget target;

    private Plane mPlane;
    private Vector3 mRayPosStart;
    private Vector3 mLocalPos;
    private int mFontSize;
    private int mWidth;
    private int mHeight;
    private Vector3 targetCenter;
    private float distanceStart;
    private Vector3 lastDragDirection;
    /// <summary>
    /// Damps rotation per drag event: 0.4 in the OSX editor, 0.2 on iPhone, and the 0.6 default on
    /// Android and elsewhere.
    /// </summary>
    private float rotateSpeed = 0.6f;

    public bool mDragging;
    public UIWidget inputLabel;

    private void OnEnable()
    {
        if (Application.platform == RuntimePlatform.OSXEditor)
        {
            rotateSpeed = 0.4f;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            rotateSpeed = 0.2f;
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
        }
    }

    private void OnPress(bool state)
    {
        mDragging = state;
    }

    private void OnDragStart()
    {
        TouchCtrlUI.GetInstance.canInputCtrl = false;
        if (target != null)
        {
            Vector3[] corners = target.worldCorners;
            targetCenter = target.worldCenter;
            // Three world corners of the target define the plane that every drag ray is cast onto.
            mPlane = new Plane(corners[0], corners[1], corners[3]);
            Ray ray = UICamera.currentRay;
            float dist;

            if (mPlane.Raycast(ray, out dist))
            {
                mRayPosStart = ray.GetPoint(dist);
                distanceStart = Vector3.Distance(targetCenter, mRayPosStart);
                mLocalPos = target.transform.localPosition;
                mWidth = target.width;
                mHeight = target.height;
                if (inputLabel != null)
                {
                    mFontSize = inputLabel.GetComponent<UILabel>().fontSize;
                }

                lastDragDirection = mRayPosStart - targetCenter;

                // Dragging starts only if the first ray hits the plane; otherwise OnDrag does
                // nothing until the next press sets mDragging.
                mDragging = true;
            }
        }
    }

    private void OnDrag(Vector2 delta)
    {
        if (mDragging && target != null)
        {
            float dist;
            Ray ray = UICamera.currentRay;

            if (mPlane.Raycast(ray, out dist))
            {
                Vector3 currentPoint = ray.GetPoint(dist);
                Vector3 currentDirection = currentPoint - targetCenter;

                float currentAngle = Vector3.Angle(currentDirection, lastDragDirection) * rotateSpeed;

                float distanceNow = Vector3.Distance(targetCenter, currentPoint);
                // Scale is relative to the press point, not cumulative: starting 100 from the
                // center and now 150 gives a rate of 1.5, so a 200-wide widget becomes
                // CeilToInt(300) = 300.
                float rate = distanceNow / distanceStart;

                //---Scale---
                if (_allowScale)
                {
                    if (mPlane.Raycast(ray, out dist))
                    {
                        if (inputLabel == null)
                        { 
                            target.width = Mathf.CeilToInt(mWidth * rate);
                            target.height = Mathf.CeilToInt(mHeight * rate);
                            target.transform.localPosition = mLocalPos;
						}
                        else
                        {
                            // With an input label, the font size is scaled and the target is sized
                            // to the label plus 50 in each dimension, with the label kept at the
                            // target's origin.
                            inputLabel.GetComponent<UILabel>().fontSize = Mathf.CeilToInt(mFontSize * rate);
                            target.width = inputLabel.width + 50;
                            target.height = inputLabel.height + 50;
							target.transform.localPosition = mLocalPos;
                            inputLabel.transform.localPosition = Vector3.zero;
                        }
                    }
                }

                //---Rotate---
                if (_allowRotate)
                {
                    // The sign of the cross product's z tells which way the pointer turned around
                    // the center and so sets the rotation direction.
                    if (Vector3.Cross(currentDirection, lastDragDirection).z < 0)
                    {
                        target.transform.Rotate(target.transform.forward, currentAngle);
                    }
                    else
                    {
                        target.transform.Rotate(target.transform.forward, -currentAngle);
                    }
                    target.transform.localPosition = mLocalPos;

                    // The reference direction advances only when rotation is allowed, so each
                    // event rotates only by the angle swept since the previous one.
                    lastDragDirection = currentDirection;
                }
            }
        }
    }

    private void OnDragEnd()
    {
        TouchCtrlUI.GetInstance.canInputCtrl = true;
        mDragging = false;
    }
}
