// Stand-in for Unity's GameObject: components, active state, tag and layer, messages and the Find statics.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_activeSelf = true;
        internal string m_tag = "Untagged";
        internal int m_layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            m_name = name;
            m_transform = new Transform();
            m_transform.m_gameObject = this;
            m_transform.m_isAsset = m_isAsset;
            m_components.Add(m_transform);
            Lifecycle.Register(this);
        }

        public Transform transform { get { return m_transform; } }

        public bool activeSelf { get { return m_activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                for (var t = m_transform; t is not null; t = t.m_parent)
                    if (!t.m_gameObject.m_activeSelf) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            // On a destroyed object this returns without any error here, while Unity throws
            // MissingReferenceException.
            if (m_activeSelf == value || m_destroyed) return;
            bool before = activeInHierarchy;
            m_activeSelf = value;
            bool after = activeInHierarchy;
            if (before != after) Lifecycle.HierarchyActiveChanged(this, after);
        }

        public string tag
        {
            get { return m_tag; }
            set
            {
                if (!TagManager.IsTag(value)) throw new UnityException("Tag: " + value + " is not defined.");
                m_tag = value;
            }
        }

        public int layer
        {
            get { return m_layer; }
            set
            {
                if (value < 0 || value > 31) { Debug.LogError("A game object can only be in one layer. The layer needs to be in the range [0...31]"); return; }
                m_layer = value;
            }
        }

        public T AddComponent<T>() where T : Component { return (T)Lifecycle.AddComponent(this, typeof(T)); }

        static void CheckType(Type type)
        {
            if (!typeof(Component).IsAssignableFrom(type) && !type.IsInterface)
                throw new ArgumentException("GetComponent requires that the requested component '" + type.Name + "' derives from MonoBehaviour or Component or is an interface.");
        }

        public Component GetComponent(Type type)
        {
            CheckType(type);
            foreach (var c in m_components)
                if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        /// <summary>
        /// Unlike GetComponent(Type), this form skips CheckType, so a T that is neither a Component
        /// nor an interface gives default(T) here, whereas Unity throws the same ArgumentException
        /// for the generic form.
        /// </summary>
        public T GetComponent<T>()
        {
            foreach (var c in m_components)
                if (!c.m_destroyed && c is T t) return t;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in m_components)
                if (!c.m_destroyed && c is T t) list.Add(t);
            return list.ToArray();
        }

        internal void CollectInChildren<T>(List<T> list, bool includeInactive, bool firstOnly)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (var c in m_components)
                if (!c.m_destroyed && c is T t) { list.Add(t); if (firstOnly) return; }
            foreach (var child in m_transform.m_children.ToArray())
            {
                if (firstOnly && list.Count > 0) return;
                child.m_gameObject.CollectInChildren(list, includeInactive, firstOnly);
            }
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            CollectInChildren(list, includeInactive, true);
            return list.Count > 0 ? list[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            CollectInChildren(list, includeInactive, false);
            return list.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (var t = m_transform; t is not null; t = t.m_parent)
            {
                if (!t.m_gameObject.activeInHierarchy) continue;
                var c = t.m_gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public void SendMessage(string methodName, object value) { Lifecycle.SendMessage(this, methodName, value, true, SendMessageOptions.RequireReceiver, 0); }
        public void SendMessage(string methodName, SendMessageOptions options) { Lifecycle.SendMessage(this, methodName, null, false, options, 0); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { Lifecycle.SendMessage(this, methodName, value, true, options, 0); }

        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { Lifecycle.SendMessage(this, methodName, value, true, options, 1); }

        public static GameObject Find(string name)
        {
            if (name == null) return null;
            if (name.IndexOf('/') < 0)
            {
                foreach (var go in Lifecycle.sceneObjects)
                    if (!go.m_destroyed && go.m_name == name && go.activeInHierarchy) return go;
                return null;
            }
            bool rooted = name.StartsWith("/");
            string path = rooted ? name.Substring(1) : name;
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            string rest = slash < 0 ? "" : path.Substring(slash + 1);
            foreach (var go in Lifecycle.sceneObjects.ToArray())
            {
                if (go.m_destroyed || go.m_name != first || !go.activeInHierarchy) continue;
                if (rooted && go.m_transform.m_parent is not null) continue;
                if (rest.Length == 0) return go;
                var t = go.m_transform.Find(rest);
                if (t is not null && t.m_gameObject.activeInHierarchy) return t.m_gameObject;
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            if (!TagManager.IsTag(tag)) throw new UnityException("Tag: " + tag + " is not defined.");
            var list = new List<GameObject>();
            foreach (var go in Lifecycle.sceneObjects)
                if (!go.m_destroyed && go.m_tag == tag && go.activeInHierarchy) list.Add(go);
            return list.ToArray();
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            var filter = go.AddComponent<MeshFilter>();
            // The mesh is a new Mesh with only its name set, not Unity's built-in primitive
            // geometry.
            filter.sharedMesh = new Mesh { name = type.ToString() };
            go.AddComponent<MeshRenderer>();
            switch (type)
            {
                case PrimitiveType.Sphere: go.AddComponent<SphereCollider>(); break;
                case PrimitiveType.Capsule:
                case PrimitiveType.Cylinder: go.AddComponent<CapsuleCollider>(); break;
                // Cube, Plane and Quad all get a BoxCollider here, while Unity gives Plane and
                // Quad a MeshCollider.
                default: go.AddComponent<BoxCollider>(); break;
            }
            return go;
        }
    }

    public enum PrimitiveType { Sphere = 0, Capsule = 1, Cylinder = 2, Cube = 3, Plane = 4, Quad = 5 }
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
    public enum Space { World = 0, Self = 1 }
}
