// Stand-in for Unity's Object: identity, name, null-equality of destroyed objects, Destroy/Instantiate/Find statics.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId;
        internal static int NextId() { return ++s_nextId; }

        internal int m_id = NextId();
        internal bool m_destroyed;
        internal bool m_isAsset = Lifecycle.assetScope > 0;
        internal string m_name = "";

        public string name { get { return GetName(); } set { SetName(value); } }
        /// <summary>
        /// The base getter keeps returning the stored name after the object has been destroyed,
        /// whereas reading name on a destroyed object in Unity throws a MissingReferenceException.
        /// </summary>
        internal virtual string GetName() { return m_name; }
        internal virtual void SetName(string value) { m_name = value; }

        public int GetInstanceID() { return m_id; }

        internal virtual bool IsAlive { get { return !m_destroyed; } }

        internal static bool IsNull(Object o) { return o is null || !o.IsAlive; }

        public override string ToString() { return IsAlive ? name + " (" + GetType().FullName + ")" : "null"; }

        public override bool Equals(object other)
        {
            var o = other as Object;
            if (other != null && o is null) return false;
            return this == o;
        }

        public override int GetHashCode() { return m_id; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object exists) { return !IsNull(exists); }

        internal object ShallowCopy() { return MemberwiseClone(); }

        public static void Destroy(Object obj) { Lifecycle.Destroy(obj, 0f); }
        public static void DestroyObject(Object obj) { Lifecycle.Destroy(obj, 0f); }
        public static void DestroyImmediate(Object obj) { Lifecycle.DestroyImmediate(obj, false); }
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { Lifecycle.DestroyImmediate(obj, allowDestroyingAssets); }

        public static Object Instantiate(Object original) { return Lifecycle.Instantiate(original, false, Vector3.zero, Quaternion.identity); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Lifecycle.Instantiate(original, true, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Lifecycle.Instantiate(original, false, Vector3.zero, Quaternion.identity); }

        public static Object FindObjectOfType(Type type)
        {
            var all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = Lifecycle.FindObjects(type);
            var arr = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
            return (Object[])arr;
        }

        public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }
    }
}
