// Stand-in for Input.Touches' PinchInfo: the change of distance between two fingers this frame.
using UnityEngine;

public class PinchInfo
{
    public float magnitude;
}
