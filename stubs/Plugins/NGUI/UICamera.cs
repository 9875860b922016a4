// Stand-in for NGUI's UICamera: on the UI camera, each Update turns Input touches (or the mouse when
// there are none) into NGUI notifications, sent by SendMessage to the object whose collider a ray
// from the camera hits: OnPress(true), OnDragStart, OnDrag(Vector2 delta), OnDragEnd, OnPress(false),
// OnClick, OnDoubleClick, and OnSelect(bool) when the selected object changes.
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public Vector2 pos;
        public Vector2 delta;
        public Vector2 totalDelta;
        public GameObject pressed;
        public GameObject current;
        public GameObject dragged;
        public Camera pressedCam;
        public bool dragStarted;
        public float clickTime;
        internal GameObject clicked;
        internal bool down;
    }

    public const float doubleClickTime = 0.25f;

    static List<UICamera> mList = new List<UICamera>();
    static Dictionary<int, MouseOrTouch> mTouches = new Dictionary<int, MouseOrTouch>();
    static MouseOrTouch mMouse = new MouseOrTouch();
    static GameObject mSelected;

    /// <summary>The enabled UI cameras, in the order they were enabled; the first one reads the input.</summary>
    public static List<UICamera> list
    {
        get { mList.RemoveAll(c => c == null); return mList; }
    }

    public static Camera currentCamera;
    public static MouseOrTouch currentTouch;

    /// <summary>The ray through the current touch from the camera that handles it.</summary>
    public static Ray currentRay
    {
        get
        {
            return (currentCamera != null && currentTouch != null)
                ? currentCamera.ScreenPointToRay(new Vector3(currentTouch.pos.x, currentTouch.pos.y, 0f))
                : new Ray();
        }
    }

    public static Camera mainCamera
    {
        get
        {
            foreach (UICamera c in list)
                if (c.enabled && c.gameObject.activeInHierarchy) return c.cachedCamera;
            return null;
        }
    }

    public static GameObject selectedObject
    {
        get { return mSelected != null ? mSelected : null; }
        set
        {
            GameObject old = selectedObject;
            if (old == value) return;
            mSelected = value;
            if (old != null) Notify(old, "OnSelect", false);
            if (value != null) Notify(value, "OnSelect", true);
        }
    }

    /// <summary>Layers that receive events; intersected with the camera's culling mask.</summary>
    public LayerMask eventReceiverMask = -1;
    public float mouseDragThreshold = 4f;
    public float touchDragThreshold = 10f;

    public Camera cachedCamera { get { return GetComponent<Camera>(); } }

    protected virtual void OnEnable()
    {
        if (!mList.Contains(this)) mList.Add(this);
    }

    protected virtual void OnDisable() { mList.Remove(this); }

    protected virtual void Update()
    {
        List<UICamera> l = list;
        UICamera handler = null;
        foreach (UICamera c in l)
            if (c.enabled && c.gameObject.activeInHierarchy) { handler = c; break; }
        if (handler != this) return;

        if (Input.touchCount > 0)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);
                MouseOrTouch t;
                if (!mTouches.TryGetValue(touch.fingerId, out t))
                {
                    t = new MouseOrTouch();
                    mTouches[touch.fingerId] = t;
                }
                bool began = touch.phase == TouchPhase.Began;
                bool ended = touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled;
                if (began || t.down)
                    ProcessTouch(t, touch.position, began, ended, touchDragThreshold);
            }
        }
        else
        {
            Vector3 mp = Input.mousePosition;
            bool down = Input.GetMouseButtonDown(0);
            bool up = Input.GetMouseButtonUp(0);
            if (down || (mMouse.down && (up || Input.GetMouseButton(0))))
                ProcessTouch(mMouse, new Vector2(mp.x, mp.y), down, up, mouseDragThreshold);
        }
    }

    static void ProcessTouch(MouseOrTouch t, Vector2 pos, bool pressed, bool released, float threshold)
    {
        currentTouch = t;
        Camera cam;
        GameObject hit = Raycast(pos, out cam);

        if (pressed)
        {
            t.down = true;
            t.pos = pos;
            t.delta = Vector2.zero;
            t.totalDelta = Vector2.zero;
            t.dragStarted = false;
            t.dragged = null;
            t.pressed = hit;
            t.current = hit;
            t.pressedCam = cam;
            currentCamera = cam;
            if (hit != null) Notify(hit, "OnPress", true);
            selectedObject = hit;
        }
        else
        {
            t.delta = pos - t.pos;
            t.pos = pos;
            t.totalDelta += t.delta;
            t.current = hit;
            currentCamera = t.pressedCam != null ? t.pressedCam : cam;
            if (t.pressed != null && t.delta != Vector2.zero)
            {
                if (!t.dragStarted && t.totalDelta.magnitude > threshold)
                {
                    t.dragStarted = true;
                    t.dragged = t.pressed;
                    Notify(t.dragged, "OnDragStart", null);
                    // The first OnDrag carries all the movement since the press.
                    t.delta = t.totalDelta;
                }
                if (t.dragStarted) Notify(t.dragged, "OnDrag", t.delta);
            }
        }

        if (released)
        {
            GameObject go = t.pressed;
            if (go != null)
            {
                if (t.dragStarted) Notify(t.dragged, "OnDragEnd", null);
                Notify(go, "OnPress", false);
                if (!t.dragStarted && go == t.current)
                {
                    // Double clicks here are timed with scaled Time.time, so a zero timeScale
                    // stops them. NGUI's UICamera times clicks in unscaled real time.
                    float now = Time.time;
                    Notify(go, "OnClick", null);
                    if (t.clicked == go && now - t.clickTime < doubleClickTime)
                    {
                        Notify(go, "OnDoubleClick", null);
                        t.clicked = null;
                    }
                    else t.clicked = go;
                    t.clickTime = now;
                }
            }
            t.down = false;
            t.pressed = null;
            t.dragged = null;
            t.dragStarted = false;
        }
    }

    /// <summary>
    /// The object under a screen point: cameras by depth (highest first), colliders on the camera's
    /// culling mask and event mask, hidden widgets skipped; the highest widget depth wins, then
    /// the nearest hit.
    /// </summary>
    public static GameObject Raycast(Vector2 pos, out Camera cam)
    {
        List<UICamera> cams = new List<UICamera>(list);
        cams.RemoveAll(c => !c.enabled || !c.gameObject.activeInHierarchy || c.cachedCamera == null || !c.cachedCamera.enabled);
        cams.Sort((a, b) => b.cachedCamera.depth.CompareTo(a.cachedCamera.depth));
        cam = cams.Count > 0 ? cams[0].cachedCamera : null;

        foreach (UICamera uc in cams)
        {
            Camera c = uc.cachedCamera;
            Vector3 vp = c.ScreenToViewportPoint(new Vector3(pos.x, pos.y, 0f));
            if (vp.x < 0f || vp.x > 1f || vp.y < 0f || vp.y > 1f) continue;
            Ray ray = c.ScreenPointToRay(new Vector3(pos.x, pos.y, 0f));
            int mask = c.cullingMask & uc.eventReceiverMask.value;
            float dist = c.farClipPlane - c.nearClipPlane;
            if (dist <= 0f) dist = Mathf.Infinity;
            RaycastHit[] hits = Physics.RaycastAll(ray, dist, mask);

            GameObject best = null;
            int bestDepth = 0;
            float bestDist = 0f;
            foreach (RaycastHit h in hits)
            {
                if (h.collider == null) continue;
                GameObject go = h.collider.gameObject;
                UIWidget w = go.GetComponent<UIWidget>();
                if (w != null && !w.isVisible) continue;
                int d = RaycastDepth(go, w);
                if (best == null || d > bestDepth || (d == bestDepth && h.distance < bestDist))
                {
                    best = go;
                    bestDepth = d;
                    bestDist = h.distance;
                }
            }
            if (best != null)
            {
                cam = c;
                return best;
            }
        }
        return null;
    }

    static int RaycastDepth(GameObject go, UIWidget w)
    {
        if (w == null) w = go.GetComponentInChildren<UIWidget>();
        // Only the widget's own depth is used here. NGUI ranks hits by raycastDepth, which also
        // counts the depth of the widget's panel, so widgets on different panels can be ordered
        // differently.
        int depth = w != null ? w.depth : 0;
        return depth;
    }

    /// <summary>Sends an NGUI notification to an active object (SendMessage, no receiver required).</summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go == null || !go.activeInHierarchy) return;
        if (obj == null) go.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
        else go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }
}
