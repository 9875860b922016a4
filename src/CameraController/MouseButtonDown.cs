/*
 * Which mouse button is down, left, right or middle, valued 0 to 2.
 */
using AR;
using UnityEngine;

namespace CameraController
{
    internal enum MouseButtonDown
    {
        MBD_LEFT,
        MBD_RIGHT,
        MBD_MIDDLE,
    }
}
