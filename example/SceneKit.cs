// The start: small helpers the level and prefab builders share (objects created inactive and
// activated together at the end, as a loaded scene wakes up; NGUI widgets; plain meshes).
using System.Collections.Generic;
using UnityEngine;

namespace Example
{
    public static class SceneKit
    {
        public const int UILayer = 5;

        static readonly List<GameObject> created = new List<GameObject>();
        static readonly HashSet<GameObject> keepInactive = new HashSet<GameObject>();

        /// <summary>A new object, inactive until Activate(): fields are set before any Awake runs.</summary>
        public static GameObject New(string name, Transform parent = null)
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
                go.layer = parent.gameObject.layer;
            }
            created.Add(go);
            return go;
        }

        public static GameObject New(string name, Transform parent, Vector3 localPosition)
        {
            GameObject go = New(name, parent);
            go.transform.localPosition = localPosition;
            return go;
        }

        /// <summary>Leave this object inactive when the scene wakes up.</summary>
        public static void Inactive(GameObject go)
        {
            keepInactive.Add(go);
        }

        public static T Add<T>(GameObject go) where T : Component
        {
            T c = go.GetComponent<T>();
            return c != null ? c : go.AddComponent<T>();
        }

        /// <summary>Wakes the objects made since the last call: children are switched on first
        /// (nothing wakes while their root is off), then the roots in the order they were made, so
        /// each root's whole tree is active when its scripts wake, as in a loaded scene.</summary>
        public static void Activate()
        {
            GameObject[] list = created.ToArray();
            created.Clear();
            foreach (GameObject go in list)
            {
                if (go != null && go.transform.parent != null && !keepInactive.Contains(go))
                {
                    go.SetActive(true);
                }
            }
            foreach (GameObject go in list)
            {
                if (go != null && go.transform.parent == null && !keepInactive.Contains(go))
                {
                    go.SetActive(true);
                }
            }
            keepInactive.Clear();
        }

        public static T Widget<T>(GameObject go, int width, int height, int depth = 0) where T : UIWidget
        {
            T w = Add<T>(go);
            w.width = width;
            w.height = height;
            w.depth = depth;
            return w;
        }

        public static BoxCollider Collider(GameObject go, float width, float height)
        {
            BoxCollider box = Add<BoxCollider>(go);
            box.size = new Vector3(width, height, 1f);
            return box;
        }

        public static Texture2D BlankTexture(int width, int height, Color color)
        {
            Texture2D tex = new Texture2D(width, height);
            Color[] pixels = new Color[width * height];
            for (int i = 0; i < pixels.Length; i++)
            {
                pixels[i] = color;
            }
            tex.SetPixels(pixels);
            tex.Apply();
            return tex;
        }

        public static Material PlainMaterial(Color color)
        {
            Material m = new Material(Shader.Find("Standard"));
            m.color = color;
            return m;
        }

        /// <summary>A box of the given size standing on y = yBase, built as 11 rings of its 4 side
        /// corners (44 vertices): CharacterBounds samples every 10th vertex of a baked mesh, and this
        /// order makes those samples reach both opposite corners, the bottom and the top.</summary>
        public static Mesh BoxMesh(Vector3 size, float yBase)
        {
            const int rings = 11;
            float x = size.x * 0.5f, z = size.z * 0.5f;
            Vector3[] vertices = new Vector3[rings * 4];
            for (int r = 0; r < rings; r++)
            {
                float y = yBase + size.y * r / (rings - 1);
                vertices[r * 4 + 0] = new Vector3(-x, y, -z);
                vertices[r * 4 + 1] = new Vector3(x, y, -z);
                vertices[r * 4 + 2] = new Vector3(x, y, z);
                vertices[r * 4 + 3] = new Vector3(-x, y, z);
            }
            List<int> triangles = new List<int>();
            for (int r = 0; r < rings - 1; r++)
            {
                for (int side = 0; side < 4; side++)
                {
                    int a = r * 4 + side, b = r * 4 + (side + 1) % 4, c = a + 4, d = b + 4;
                    triangles.AddRange(new int[] { a, c, b, b, c, d });
                }
            }
            int top = (rings - 1) * 4;
            triangles.AddRange(new int[] { 0, 1, 2, 0, 2, 3, top, top + 2, top + 1, top, top + 3, top + 2 });
            Mesh mesh = new Mesh();
            mesh.vertices = vertices;
            mesh.triangles = triangles.ToArray();
            return mesh;
        }

        /// <summary>A flat shadow plane of six vertices (x runs from -0.5 to 0.5 over three rows of z).</summary>
        public static Mesh ShadowPlaneMesh()
        {
            Mesh mesh = new Mesh();
            mesh.vertices = new Vector3[]
            {
                new Vector3(0.5f, 0, -0.5f), new Vector3(0, 0, -0.5f), new Vector3(0.5f, 0, 0.5f),
                new Vector3(0, 0, 0.5f), new Vector3(-0.5f, 0, -0.5f), new Vector3(-0.5f, 0, 0.5f),
            };
            mesh.triangles = new int[] { 0, 1, 2, 1, 3, 2, 1, 4, 3, 4, 5, 3 };
            mesh.uv = new Vector2[]
            {
                new Vector2(1, 0), new Vector2(0.5f, 0), new Vector2(1, 1),
                new Vector2(0.5f, 1), new Vector2(0, 0), new Vector2(0, 1),
            };
            return mesh;
        }

        /// <summary>A quad of 1×1 facing -z, for the web-camera picture.</summary>
        public static Mesh QuadMesh()
        {
            Mesh mesh = new Mesh();
            mesh.vertices = new Vector3[]
            {
                new Vector3(-0.5f, -0.5f, 0), new Vector3(0.5f, -0.5f, 0), new Vector3(0.5f, 0.5f, 0), new Vector3(-0.5f, 0.5f, 0),
            };
            mesh.triangles = new int[] { 0, 2, 1, 0, 3, 2 };
            mesh.uv = new Vector2[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1) };
            return mesh;
        }
    }
}
