/*
 * Contract for a touch-controlled object: move, rotate by delta or by an angle about an axis,
 * scale by ratio, and untyped begin, end and set calls.
 */
using UnityEngine;

namespace MyTouch
{
    public interface IControlTarget  {
        void MoveOptionObject(Vector3 touchPos, Vector3 offset);

        void RotateXYOptionObject(Vector3 delta);

        void RotateOptionObject(float rotateAngle, Vector3 axis);

        void ScaleOptionObject(float ratio);

        void OnBeginCtrl(object param);
        void OnEndCtrl(object param);
        void SetOptionObjectTo(object param);
    }
}
