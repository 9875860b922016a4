// Stand-in for Unity's Input, Touch, TouchPhase and Gyroscope: state set by the host (HostInput.cs) and advanced once a frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public TouchPhase phase { get; set; }
    }

    public class Gyroscope
    {
        public bool enabled { get; set; }
        public Quaternion attitude { get { return Host.gyroAttitude; } }
    }

    public static class Input
    {
        enum MouseEvent { Down, Drag, Up }

        static List<Touch> touchList = new List<Touch>();
        static Vector2[] pendingTouch;
        static bool pendingRelease;

        static readonly Queue<KeyValuePair<MouseEvent, Vector2>> mouseQueue = new Queue<KeyValuePair<MouseEvent, Vector2>>();
        static Vector3 mousePos;
        static Vector2 mouseDelta;
        static readonly bool[] buttonHeld = new bool[3];
        static readonly bool[] buttonDown = new bool[3];
        static readonly bool[] buttonUp = new bool[3];

        static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        static float pendingScroll, scroll;
        static Gyroscope gyroscope = new Gyroscope();

        public static Gyroscope gyro { get { return gyroscope; } }

        public static int touchCount { get { return touchList.Count; } }
        public static Touch[] touches { get { return touchList.ToArray(); } }
        public static Touch GetTouch(int index) { return touchList[index]; }

        public static Vector3 mousePosition { get { return mousePos; } }

        public static bool GetMouseButton(int button) { return button >= 0 && button < 3 && buttonHeld[button]; }
        public static bool GetMouseButtonDown(int button) { return button >= 0 && button < 3 && buttonDown[button]; }
        public static bool GetMouseButtonUp(int button) { return button >= 0 && button < 3 && buttonUp[button]; }

        public static bool GetKey(KeyCode key)
        {
            int b = MouseButtonOf(key);
            // A queued key reads as held for just the frame it arrives in, so GetKey and
            // GetKeyDown agree; in Unity GetKey stays true until the key is released.
            return b >= 0 ? GetMouseButton(b) : keysDown.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            int b = MouseButtonOf(key);
            return b >= 0 ? GetMouseButtonDown(b) : keysDown.Contains(key);
        }

        public static float GetAxis(string axisName)
        {
            switch (axisName)
            {
                case "Mouse ScrollWheel": return scroll;
                case "Mouse X": return mouseDelta.x * 0.1f;
                case "Mouse Y": return mouseDelta.y * 0.1f;
                // Any other axis reads 0 here, whereas Unity throws an ArgumentException for an
                // axis that is not set up.
                default: return 0f;
            }
        }

        static int MouseButtonOf(KeyCode key)
        {
            if (key == KeyCode.Mouse0) return 0;
            if (key == KeyCode.Mouse1) return 1;
            if (key == KeyCode.Mouse2) return 2;
            return -1;
        }

        // Host side (HostInput.cs).
        internal static void SetTouch(Vector2[] positions) { pendingTouch = positions ?? new Vector2[0]; pendingRelease = false; }
        internal static void SetRelease() { pendingRelease = true; pendingTouch = null; }
        internal static void QueueMouse(int kind, Vector2 position) { mouseQueue.Enqueue(new KeyValuePair<MouseEvent, Vector2>((MouseEvent)kind, position)); }
        internal static void QueueKey(KeyCode key) { pendingKeys.Add(key); }
        internal static void QueueScroll(float amount) { pendingScroll += amount; }

        internal static void FrameStart()
        {
            float dt = Time.deltaTime;
            var next = new List<Touch>();
            // A release is a touch with no fingers: every live finger ends.
            if (pendingRelease) pendingTouch = new Vector2[0];
            if (pendingTouch != null)
            {
                for (int i = 0; i < pendingTouch.Length; i++)
                {
                    Vector2 p = pendingTouch[i];
                    // A finger's id is its index in the host's array, so dropping an earlier
                    // finger renumbers the later ones; Unity keeps a finger's id while it touches.
                    int found = touchList.FindIndex(t => t.fingerId == i && t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled);
                    var n = new Touch { fingerId = i, position = p, deltaTime = dt };
                    if (found < 0)
                    {
                        n.phase = TouchPhase.Began;
                        n.deltaPosition = Vector2.zero;
                    }
                    else
                    {
                        Vector2 d = p - touchList[found].position;
                        n.deltaPosition = d;
                        n.phase = (d.x != 0 || d.y != 0) ? TouchPhase.Moved : TouchPhase.Stationary;
                    }
                    next.Add(n);
                }
                foreach (var t in touchList)
                {
                    if (t.fingerId < pendingTouch.Length || t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) continue;
                    var e = t;
                    e.phase = TouchPhase.Ended;
                    e.deltaPosition = Vector2.zero;
                    e.deltaTime = dt;
                    next.Add(e);
                }
            }
            else
            {
                foreach (var t in touchList)
                {
                    if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) continue;
                    var s = t;
                    s.phase = TouchPhase.Stationary;
                    s.deltaPosition = Vector2.zero;
                    s.deltaTime = dt;
                    next.Add(s);
                }
            }
            touchList = next;
            pendingTouch = null;
            pendingRelease = false;

            mouseDelta = Vector2.zero;
            if (mouseQueue.Count > 0)
            {
                // Just one queued mouse event is applied a frame, so a press and release queued
                // together land on separate frames, unlike Unity, where both can show in one
                // frame.
                var ev = mouseQueue.Dequeue();
                Vector3 p = new Vector3(ev.Value.x, ev.Value.y, 0);
                mouseDelta = new Vector2(p.x - mousePos.x, p.y - mousePos.y);
                if (ev.Key == MouseEvent.Down) mouseDelta = Vector2.zero;
                mousePos = p;
                if (ev.Key == MouseEvent.Down) { buttonDown[0] = !buttonHeld[0]; buttonHeld[0] = true; }
                else if (ev.Key == MouseEvent.Drag) { if (!buttonHeld[0]) buttonDown[0] = true; buttonHeld[0] = true; }
                else { buttonUp[0] = true; buttonHeld[0] = false; }
            }

            // As on a device, the first touch also drives mouse button 0.
            if (touchList.Count > 0)
            {
                Touch t = touchList[0];
                mouseDelta = t.deltaPosition;
                mousePos = new Vector3(t.position.x, t.position.y, 0);
                bool up = t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled;
                buttonDown[0] = t.phase == TouchPhase.Began;
                buttonUp[0] = up;
                buttonHeld[0] = !up;
            }

            foreach (var k in pendingKeys) keysDown.Add(k);
            pendingKeys.Clear();
            scroll = pendingScroll;
            pendingScroll = 0;
            GUI.ResetState();
            GUI.s_ClickTaken = false;
        }

        internal static void FrameEnd()
        {
            for (int i = 0; i < 3; i++) { buttonDown[i] = false; buttonUp[i] = false; }
            keysUp.Clear();
            foreach (var k in keysDown) keysUp.Add(k);
            keysDown.Clear();
            scroll = 0;
            mouseDelta = Vector2.zero;
        }

        internal static void Reset()
        {
            touchList = new List<Touch>();
            pendingTouch = null;
            pendingRelease = false;
            mouseQueue.Clear();
            mousePos = Vector3.zero;
            mouseDelta = Vector2.zero;
            for (int i = 0; i < 3; i++) { buttonHeld[i] = buttonDown[i] = buttonUp[i] = false; }
            pendingKeys.Clear(); keysDown.Clear(); keysUp.Clear();
            pendingScroll = scroll = 0;
            gyroscope = new Gyroscope();
        }
    }
}
