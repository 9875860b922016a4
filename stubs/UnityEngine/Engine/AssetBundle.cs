// Stand-in for Unity's AssetBundle: a loaded bundle file yields the placeholder assets the host registers (Host.bundleAssets).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        static readonly HashSet<string> s_Loaded = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        string m_Source;
        Object[] m_Assets = new Object[0];
        bool m_Unloaded;

        // Null (with Unity's error) while a bundle from the same file is still loaded.
        internal static AssetBundle Open(string source)
        {
            if (!s_Loaded.Add(source))
            {
                Debug.LogError("The AssetBundle '" + source + "' can't be loaded because another AssetBundle with the same files is already loaded.");
                return null;
            }
            var b = new AssetBundle { m_Source = source };
            GameObject[] built = Host.BuildAsset(Host.bundleAssets) ?? new GameObject[0];
            b.m_Assets = Array.ConvertAll(built, g => (Object)g);
            b.name = Path.GetFileName(source);
            return b;
        }

        internal static void Clear() { s_Loaded.Clear(); }

        static string Stem(string n)
        {
            if (n == null) return "";
            n = n.Replace('\\', '/');
            int s = n.LastIndexOf('/');
            if (s >= 0) n = n.Substring(s + 1);
            int d = n.LastIndexOf('.');
            return d > 0 ? n.Substring(0, d) : n;
        }

        static Object As(Object o, Type type)
        {
            if (o == null) return null;
            if (type == null || type.IsInstanceOfType(o)) return o;
            var go = o as GameObject;
            if (go != null && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return null;
        }

        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }

        public Object LoadAsset(string name, Type type)
        {
            if (m_Unloaded) return null;
            foreach (var o in m_Assets)
            {
                // Only the name's last segment without its extension is compared, case aside, so
                // any folder path matches; Unity matches a full path against the asset's own path.
                if (o == null || !string.Equals(o.name, Stem(name), StringComparison.OrdinalIgnoreCase)) continue;
                var r = As(o, type);
                if (r != null) return r;
            }
            return null;
        }

        public T[] LoadAllAssets<T>() where T : Object
        {
            var list = new List<T>();
            foreach (var o in LoadAllAssets(typeof(T))) list.Add((T)o);
            return list.ToArray();
        }

        public Object[] LoadAllAssets(Type type)
        {
            var list = new List<Object>();
            if (!m_Unloaded)
                foreach (var o in m_Assets)
                {
                    var r = As(o, type);
                    if (r != null) list.Add(r);
                }
            var arr = Array.CreateInstance(type, list.Count);
            for (int i = 0; i < list.Count; i++) arr.SetValue(list[i], i);
            return (Object[])arr;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (m_Unloaded) return;
            m_Unloaded = true;
            s_Loaded.Remove(m_Source);
            if (unloadAllLoadedObjects)
                foreach (var o in m_Assets) if (o != null) DestroyImmediate(o, true);
            m_Assets = new Object[0];
        }
    }
}
