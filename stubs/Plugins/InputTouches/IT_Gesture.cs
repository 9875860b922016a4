// Stand-in for Input.Touches' IT_Gesture: a component that turns UnityEngine.Input into drag and pinch events each frame.
using UnityEngine;

public class IT_Gesture : MonoBehaviour
{
    public delegate void DraggingHandler(DragInfo dragInfo);
    public delegate void PinchHandler(PinchInfo pinchInfo);

    public static event DraggingHandler onDraggingE;
    public static event PinchHandler onPinchE;

    // Screen-size-independent scale of gesture values; the stand-in's screens are all treated alike.
    public static float GetDPIFactor()
    {
        return 1f;
    }

    int lastTouchCount;
    Vector2 lastSingle;
    float lastPinchDistance;
    bool mouseDragging;
    Vector2 lastMouse;

    void Update()
    {
        int count = Input.touchCount;
        if (count == 1)
        {
            Vector2 pos = Input.GetTouch(0).position;
            if (lastTouchCount == 1 && pos != lastSingle) RaiseDrag(pos - lastSingle);
            lastSingle = pos;
        }
        else if (count >= 2)
        {
            Vector2 p0 = Input.GetTouch(0).position, p1 = Input.GetTouch(1).position;
            float dist = Vector2.Distance(p0, p1);
            if (lastTouchCount >= 2 && dist != lastPinchDistance && onPinchE != null)
            {
                PinchInfo info = new PinchInfo();
                info.magnitude = dist - lastPinchDistance;
                onPinchE(info);
            }
            lastPinchDistance = dist;
        }
        lastTouchCount = count;

        if (count == 0 && Input.GetMouseButton(0))
        {
            Vector2 mouse = Input.mousePosition;
            if (mouseDragging && mouse != lastMouse) RaiseDrag(mouse - lastMouse);
            mouseDragging = true;
            lastMouse = mouse;
        }
        else
        {
            mouseDragging = false;
        }
    }

    static void RaiseDrag(Vector2 delta)
    {
        if (onDraggingE == null) return;
        DragInfo info = new DragInfo();
        info.delta = delta;
        onDraggingE(info);
    }
}
