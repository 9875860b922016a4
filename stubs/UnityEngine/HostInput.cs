// Host interface (not Unity's API), input part: what the host program and the tests use to touch, click, press keys and scroll.
using System;

namespace UnityEngine
{
    public static partial class Host
    {
        /// <summary>Fingers down at, or moved to, these screen pixels (origin bottom-left) for the next frame; finger i is fingerId i.</summary>
        public static void Touch(params Vector2[] positions) { Input.SetTouch(positions); }

        /// <summary>All fingers Ended for the next frame, then gone.</summary>
        public static void Release() { Input.SetRelease(); }

        /// <summary>Mouse button 0 goes down at this position (one queued event a frame).</summary>
        public static void MouseDown(Vector2 position) { Input.QueueMouse(0, position); }

        /// <summary>The mouse moves to this position with button 0 held.</summary>
        public static void MouseDrag(Vector2 position) { Input.QueueMouse(1, position); }

        /// <summary>Mouse button 0 goes up at this position.</summary>
        public static void MouseUp(Vector2 position) { Input.QueueMouse(2, position); }

        /// <summary>The key is down (GetKey, GetKeyDown) for the next frame and up (GetKeyUp) the frame after.</summary>
        public static void PressKey(KeyCode key) { Input.QueueKey(key); }

        /// <summary>Input.GetAxis("Mouse ScrollWheel") for the next frame.</summary>
        public static void Scroll(float amount) { Input.QueueScroll(amount); }

        static partial void InputFrameStart() { Input.FrameStart(); }
        static partial void InputFrameEnd() { Input.FrameEnd(); }
        static partial void InputReset() { Input.Reset(); EngineState.Reset(); }
    }
}
