// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUIStyle, GUISkin, GUIContent, GUIUtility): draws nothing; the host's mouse click (button 0 up this frame) goes to the first button drawn whose rect holds it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIStyleState
    {
        public Color textColor = Color.black;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();

        public GUIStyle() { }
    }

    public class GUISkin : Object
    {
        public Font font;
    }

    public static class GUI
    {
        public static Color color = Color.white;
        public static Matrix4x4 matrix = Matrix4x4.identity;
        public static bool enabled = true;
        static GUISkin s_Skin;
        static readonly Stack<Vector2> s_Groups = new Stack<Vector2>();
        static Vector2 s_Offset;
        internal static bool s_ClickTaken;

        public static GUISkin skin
        {
            get { if (s_Skin == null) s_Skin = new GUISkin { name = "GameSkin" }; return s_Skin; }
            set { s_Skin = value; }
        }

        // The mouse in GUI space (y from the top), taken back through GUI.matrix and the open groups.
        internal static Vector2 MouseInGUI()
        {
            Vector3 m = Input.mousePosition;
            Vector3 p = matrix.inverse.MultiplyPoint3x4(new Vector3(m.x, Screen.height - m.y, 0));
            return new Vector2(p.x - s_Offset.x, p.y - s_Offset.y);
        }

        // Input's frame start frees the click again.
        internal static bool Clicked(Rect position)
        {
            // Only where the button is released counts, so a press begun elsewhere still clicks;
            // in Unity a button fires only when the press also began on it.
            if (s_ClickTaken || !enabled || !Input.GetMouseButtonUp(0) || !position.Contains(MouseInGUI())) return false;
            return s_ClickTaken = true;
        }

        public static bool Button(Rect position, string text) { return Clicked(position); }

        public static void Label(Rect position, string text) { }

        public static void Box(Rect position, string text) { }
        public static void Box(Rect position, string text, GUIStyle style) { }

        public static void DrawTexture(Rect position, Texture image) { }

        public static void BeginGroup(Rect position)
        {
            s_Groups.Push(s_Offset);
            s_Offset = new Vector2(s_Offset.x + position.x, s_Offset.y + position.y);
        }

        public static void EndGroup() { if (s_Groups.Count > 0) s_Offset = s_Groups.Pop(); }

        /// <summary>Called at the start of each frame (and may be called before each OnGUI): matrix, groups and layout back to their start.</summary>
        internal static void ResetState()
        {
            matrix = Matrix4x4.identity;
            s_Groups.Clear();
            s_Offset = Vector2.zero;
            GUILayout.ResetLayout();
        }

        internal static void Reset()
        {
            ResetState();
            color = Color.white;
            enabled = true;
            s_Skin = null;
        }
    }

    public sealed class GUILayoutOption
    {
        internal enum Kind { Width, Height, MinWidth, MaxWidth, MinHeight, MaxHeight, ExpandWidth, ExpandHeight }
        internal Kind kind;
        internal float value;
        internal GUILayoutOption(Kind k, float v) { kind = k; value = v; }
    }

    // Rows stack from the top-left; a row is its Height option or 20 px high, its Width option or the screen wide (100 px in a horizontal group).
    public static class GUILayout
    {
        class Group { public bool horizontal; public float x0, y0, x, y, maxX, maxY, fixedHeight = -1; }

        static readonly Stack<Group> s_Stack = new Stack<Group>();
        static Group s_Current = new Group();

        internal static void ResetLayout()
        {
            s_Stack.Clear();
            s_Current = new Group();
        }

        static float Option(GUILayoutOption[] options, GUILayoutOption.Kind kind, float fallback)
        {
            if (options != null)
                foreach (var o in options) if (o != null && o.kind == kind) return o.value;
            return fallback;
        }

        static Rect Next(GUILayoutOption[] options)
        {
            Group g = s_Current;
            float h = Option(options, GUILayoutOption.Kind.Height, 20f);
            float w = Option(options, GUILayoutOption.Kind.Width, g.horizontal ? 100f : Mathf.Max(0, Screen.width - g.x));
            var r = new Rect(g.x, g.y, w, h);
            Advance(g, w, h);
            return r;
        }

        static void Advance(Group g, float w, float h)
        {
            if (g.horizontal) { g.maxX = Mathf.Max(g.maxX, g.x + w); g.maxY = Mathf.Max(g.maxY, g.y + h); g.x += w; }
            else { g.maxX = Mathf.Max(g.maxX, g.x + w); g.maxY = Mathf.Max(g.maxY, g.y + h); g.y += h; }
        }

        static void Begin(bool horizontal, float offsetX, float offsetY, GUILayoutOption[] options)
        {
            Group p = s_Current;
            s_Stack.Push(p);
            s_Current = new Group { horizontal = horizontal, x0 = p.x, y0 = p.y, x = p.x + offsetX, y = p.y + offsetY, maxX = p.x, maxY = p.y,
                fixedHeight = Option(options, GUILayoutOption.Kind.Height, -1f) };
        }

        static void End()
        {
            if (s_Stack.Count == 0) return;
            Group g = s_Current;
            s_Current = s_Stack.Pop();
            float h = g.fixedHeight >= 0 ? g.fixedHeight : Mathf.Max(0, g.maxY - g.y0);
            Advance(s_Current, Mathf.Max(0, g.maxX - g.x0), h);
        }

        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Clicked(Next(options)); }

        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
        {
            // Content is only shifted by the scroll position, with no view rect, clipping or
            // scrollbars, so buttons scrolled out of view can still be clicked, unlike in Unity.
            Begin(false, -scrollPosition.x, -scrollPosition.y, options);
            return scrollPosition;
        }

        public static void EndScrollView() { End(); }

        public static GUILayoutOption Height(float height) { return new GUILayoutOption(GUILayoutOption.Kind.Height, height); }
    }

    public static class GUIUtility
    {
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
        {
            Vector3 p = new Vector3(pivotPoint.x, pivotPoint.y, 0);
            GUI.matrix = Matrix4x4.TRS(p, Quaternion.Euler(0, 0, angle), Vector3.one) * Matrix4x4.TRS(-p, Quaternion.identity, Vector3.one) * GUI.matrix;
        }
    }
}
