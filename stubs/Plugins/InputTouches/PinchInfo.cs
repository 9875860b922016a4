// Stand-in for Input.Touches' PinchInfo: the change of distance between two fingers this frame.
using UnityEngine;

public class PinchInfo
{
    public float magnitude;
    public Vector2 pos1;
    public Vector2 pos2;
}
