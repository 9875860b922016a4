/*
 * Keeps a shadow object under the midpoint of two bones, flattened onto a plane. Each physics step
 * it converts both bone positions into the plane's local space, averages them and zeroes the
 * height.
 */
using UnityEngine;

public class MarkShadow : MonoBehaviour {
    public Transform BoneRight;
    public Transform BoneLeft;
    public Transform relativePlane;

    public void Init(Transform _left,Transform _right,Transform _plane)
    {
        BoneLeft = _left;
        BoneRight = _right;
        relativePlane = _plane;
    }

    void FixedUpdate()
    {
        // Does nothing until Init or the inspector has set all three transforms.
        if (BoneLeft == null || BoneRight == null || relativePlane == null)
        {
            return;
        }
        //只需要影子的3个轴xyz其中的xz方向的值，角度可以不管
        Vector3 midpoint = (
           relativePlane.InverseTransformPoint(BoneLeft.position)
         + relativePlane.InverseTransformPoint(BoneRight.position)
       ) * 0.5f;
        // Example: plane-local bones at (1,2,3) and (3,0,5) give a midpoint of (2,1,4), which is
        // stored as (2,0,4).
        midpoint = new Vector3(midpoint.x, 0, midpoint.z);
        transform.localPosition = midpoint;
    }
}
