// Stand-in for NGUI's UIDragObject: while enabled, each OnDrag moves the target by the drag delta
// turned into world space through the camera that sends the event.
using UnityEngine;

public class UIDragObject : MonoBehaviour
{
    public Transform target;
    public Vector3 dragMovement = new Vector3(1f, 1f, 0f);

    void OnDrag(Vector2 delta)
    {
        if (!enabled || target == null) return;
        Camera cam = UICamera.currentCamera;
        if (cam == null || UICamera.currentTouch == null) return;
        Vector2 pos = UICamera.currentTouch.pos;
        float z = cam.WorldToScreenPoint(target.position).z;
        Vector3 now = cam.ScreenToWorldPoint(new Vector3(pos.x, pos.y, z));
        Vector3 before = cam.ScreenToWorldPoint(new Vector3(pos.x - delta.x, pos.y - delta.y, z));
        target.position += Vector3.Scale(now - before, dragMovement);
    }
}
