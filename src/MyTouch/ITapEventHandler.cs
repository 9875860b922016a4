/*
 * Receives the position of each single tap and double tap.
 */
using UnityEngine;

namespace MyTouch
{
    public interface ITapEventHandler
    {
        void OnTap(Vector3 position);

        void OnDoubleTap(Vector3 position);
    }
}
