// Stand-in for Input.Touches' DragInfo: a drag event's position and movement this frame.
using UnityEngine;

public class DragInfo
{
    public Vector2 delta;
}
