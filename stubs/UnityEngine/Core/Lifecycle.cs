// Stand-in for Unity's object runtime: registries, script messages, activation, Destroy, Instantiate and SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        internal static int assetScope;
        internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
        internal static readonly List<GameObject> assetObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<KeyValuePair<Object, double>> delayedDestroy = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static void Register(GameObject go) { (go.m_isAsset ? assetObjects : sceneObjects).Add(go); }

        internal static void Clear()
        {
            foreach (var go in sceneObjects) MarkDestroyed(go);
            foreach (var go in assetObjects) MarkDestroyed(go);
            sceneObjects.Clear(); assetObjects.Clear(); behaviours.Clear(); pendingStart.Clear();
            pendingDestroy.Clear(); delayedDestroy.Clear();
            assetScope = 0;
        }

        static void MarkDestroyed(GameObject go)
        {
            go.m_destroyed = true;
            foreach (var c in go.m_components) c.m_destroyed = true;
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name, int preferParams)
        {
            var key = (type, name, preferParams);
            if (s_methods.TryGetValue(key, out var found)) return found;
            for (var t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n > 1) continue;
                    if (n == preferParams) { found = m; break; }
                    if (found == null) found = m;
                }
            }
            s_methods[key] = found;
            return found;
        }

        internal static string Describe(Exception e)
        {
            string where = e.TargetSite != null && e.TargetSite.DeclaringType != null ? " (at " + e.TargetSite.DeclaringType.Name + "." + e.TargetSite.Name + ")" : "";
            return e.GetType().Name + ": " + e.Message + where;
        }

        internal static object Call(MonoBehaviour mb, MethodInfo m, object arg)
        {
            try
            {
                var r = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (r is IEnumerator e && mb.IsAlive) return mb.StartCoroutine(e);
                return r;
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
            catch (Exception ex) { Debug.LogException(ex); }
            return null;
        }

        internal static bool Send(MonoBehaviour mb, string message, object arg = null)
        {
            int n = arg == null ? 0 : 1;
            var m = FindMethod(mb.GetType(), message, n);
            if (m == null || m.GetParameters().Length != n) return false;
            Call(mb, m, arg);
            return true;
        }

        // ---- activation ----

        internal static void Activate(MonoBehaviour mb)
        {
            if (!mb.IsAlive || mb.m_gameObject.m_isAsset) return;
            if (!mb.m_awoken)
            {
                mb.m_awoken = true;
                Send(mb, "Awake");
            }
            if (mb.IsAlive && mb.m_enabled && !mb.m_enabledActive && mb.m_gameObject.activeInHierarchy)
            {
                mb.m_enabledActive = true;
                Send(mb, "OnEnable");
                if (!mb.m_started && !mb.m_startQueued) { mb.m_startQueued = true; pendingStart.Add(mb); }
            }
        }

        internal static void Deactivate(MonoBehaviour mb)
        {
            if (!mb.m_enabledActive) return;
            mb.m_enabledActive = false;
            Send(mb, "OnDisable");
        }

        static void CollectActive(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (var c in go.m_transform.m_children)
                if (c.m_gameObject.m_activeSelf) CollectActive(c.m_gameObject, list);
        }

        static void CollectAll(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (var c in go.m_transform.m_children) CollectAll(c.m_gameObject, list);
        }

        internal static void HierarchyActiveChanged(GameObject go, bool nowActive)
        {
            if (go.m_isAsset) return;
            var list = new List<GameObject>();
            CollectActive(go, list);
            foreach (var g in list)
            {
                foreach (var c in g.m_components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.m_destroyed) continue;
                    if (nowActive) { if (g.activeInHierarchy) Activate(mb); }
                    else
                    {
                        Deactivate(mb);
                        Coroutines.Stop(mb, co => true);
                    }
                }
            }
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type" + (type == null ? "" : " '" + type.Name + "'"));
                return null;
            }
            if (type == typeof(Transform)) return go.m_transform;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var rt in new[] { rc.m_Type0 })
                    if (rt != null && go.GetComponent(rt) is null) AddComponent(go, rt);
            var comp = CreateComponent(go, type);
            if (comp is MonoBehaviour mb && !go.m_isAsset && go.activeInHierarchy) Activate(mb);
            return comp;
        }

        internal static Component CreateComponent(GameObject go, Type type)
        {
            Component comp;
            try { comp = (Component)Activator.CreateInstance(type, true); }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); return null; }
            comp.m_gameObject = go;
            comp.m_isAsset = go.m_isAsset;
            go.m_components.Add(comp);
            if (comp is MonoBehaviour mb) behaviours.Add(mb);
            return comp;
        }

        // ---- destroy ----

        internal static void Destroy(Object obj, float t)
        {
            if (Object.IsNull(obj)) return;
            if (IsAssetObject(obj))
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss. If you really want to remove an asset use DestroyImmediate (obj, true);");
                return;
            }
            if (t > 0f) delayedDestroy.Add(new KeyValuePair<Object, double>(obj, Time.s_time + t));
            else pendingDestroy.Add(obj);
        }

        static bool IsAssetObject(Object obj)
        {
            if (obj is Component c && c.m_gameObject is not null) return c.m_gameObject.m_isAsset;
            return obj.m_isAsset;
        }

        internal static void DestroyImmediate(Object obj, bool allowAssets)
        {
            if (Object.IsNull(obj)) return;
            if (!allowAssets && IsAssetObject(obj))
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss. If you really want to remove an asset use DestroyImmediate (obj, true);");
                return;
            }
            DestroyNow(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.m_destroyed) return;
            if (obj is GameObject go) DestroyGameObject(go);
            else if (obj is Transform tr)
                Debug.LogError("Can't destroy Transform component of '" + tr.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead. Destroying the transform component is not allowed.");
            else if (obj is Component comp) DestroyComponent(comp);
            else obj.m_destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            var all = new List<GameObject>();
            CollectAll(go, all);
            if (!go.m_isAsset)
            {
                foreach (var g in all)
                    foreach (var c in g.m_components.ToArray())
                        if (c is MonoBehaviour mb && !mb.m_destroyed) Deactivate(mb);
                foreach (var g in all)
                    foreach (var c in g.m_components.ToArray())
                        if (c is MonoBehaviour mb && !mb.m_destroyed && mb.m_awoken) Send(mb, "OnDestroy");
            }
            var p = go.m_transform.m_parent;
            if (p is not null) { p.m_children.Remove(go.m_transform); go.m_transform.m_parent = null; }
            foreach (var g in all)
            {
                g.m_destroyed = true;
                foreach (var c in g.m_components)
                {
                    c.m_destroyed = true;
                    if (c is MonoBehaviour mb) { Coroutines.Stop(mb, co => true); Invokes.Cancel(mb, null); }
                }
                (g.m_isAsset ? assetObjects : sceneObjects).Remove(g);
            }
        }

        static void DestroyComponent(Component comp)
        {
            if (comp is MonoBehaviour mb)
            {
                if (!comp.m_gameObject.m_isAsset)
                {
                    Deactivate(mb);
                    if (mb.m_awoken) Send(mb, "OnDestroy");
                }
                Coroutines.Stop(mb, co => true);
                Invokes.Cancel(mb, null);
            }
            comp.m_gameObject.m_components.Remove(comp);
            comp.m_destroyed = true;
        }

        internal static void ProcessDestroys()
        {
            for (int i = 0; i < delayedDestroy.Count; i++)
            {
                if (delayedDestroy[i].Value <= Time.s_time)
                {
                    pendingDestroy.Add(delayedDestroy[i].Key);
                    delayedDestroy.RemoveAt(i--);
                }
            }
            for (int guard = 0; pendingDestroy.Count > 0 && guard < 100; guard++)
            {
                var list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (var o in list) DestroyNow(o);
            }
            behaviours.RemoveAll(b => b.m_destroyed);
        }

        internal static void UnloadScene()
        {
            foreach (var go in sceneObjects.ToArray())
                if (!go.m_destroyed && go.m_transform.m_parent is null) DestroyGameObject(go);
            pendingDestroy.RemoveAll(o => o.m_destroyed);
            behaviours.RemoveAll(b => b.m_destroyed);
        }

        // ---- find ----

        internal static List<Object> FindObjects(Type type)
        {
            var list = new List<Object>();
            bool wantGo = type.IsAssignableFrom(typeof(GameObject));
            foreach (var go in sceneObjects)
            {
                if (go.m_destroyed || !go.activeInHierarchy) continue;
                if (wantGo && type == typeof(GameObject)) { list.Add(go); continue; }
                foreach (var c in go.m_components)
                    if (!c.m_destroyed && type.IsInstanceOfType(c)) list.Add(c);
            }
            return list;
        }

        // ---- SendMessage ----

        internal static void SendMessage(GameObject go, string method, object value, bool hasValue, SendMessageOptions options, int mode)
        {
            bool received = false;
            if (mode == 0) received = SendTo(go, method, value, hasValue);
            else if (mode == 1)
                for (var t = go.m_transform; t is not null; t = t.m_parent) received |= SendTo(t.m_gameObject, method, value, hasValue);
            else
            {
                var list = new List<GameObject>();
                CollectAll(go, list);
                foreach (var g in list) received |= SendTo(g, method, value, hasValue);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + method + " has no receiver!");
        }

        static bool SendTo(GameObject go, string method, object value, bool hasValue)
        {
            if (go.m_destroyed || !go.activeInHierarchy) return false;
            bool received = false;
            foreach (var c in go.m_components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.m_destroyed) continue;
                var m = FindMethod(mb.GetType(), method, hasValue ? 1 : 0);
                if (m == null) continue;
                received = true;
                if (m.GetParameters().Length == 1 && !hasValue)
                {
                    Debug.LogError("Failed to call function " + method + " of class " + mb.GetType().Name + ". Calling function " + method + " with no parameters but the function requires 1.");
                    continue;
                }
                Call(mb, m, value);
            }
            return received;
        }

        // ---- Instantiate ----

        internal static Object Instantiate(Object original, bool setPose, Vector3 position, Quaternion rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject;
            if (srcGo is null && original is Component oc) srcGo = oc.m_gameObject;
            if (srcGo is null) return CloneObject(original);

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            var root = CloneTree(srcGo, null, map, pairs);
            root.m_name = srcGo.m_name + "(Clone)";
            if (setPose) { root.m_transform.m_localPosition = position; root.m_transform.m_localRotation = rotation; }
            foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
            if (!root.m_isAsset && root.activeInHierarchy) HierarchyActiveChanged(root, true);
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, GameObject parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var g = new GameObject(src.m_name);
            g.m_tag = src.m_tag; g.m_layer = src.m_layer; g.m_activeSelf = src.m_activeSelf;
            map[src] = g; map[src.m_transform] = g.m_transform;
            var st = src.m_transform; var gt = g.m_transform;
            gt.m_localPosition = st.m_localPosition; gt.m_localRotation = st.m_localRotation; gt.m_localScale = st.m_localScale;
            if (parent is not null) { gt.m_parent = parent.m_transform; parent.m_transform.m_children.Add(gt); }
            foreach (var c in src.m_components.ToArray())
            {
                if (c is Transform || c.m_destroyed) continue;
                var nc = CreateComponent(g, c.GetType());
                if (nc is null) continue;
                map[c] = nc;
                pairs.Add(new KeyValuePair<Component, Component>(c, nc));
            }
            foreach (var child in st.m_children.ToArray()) CloneTree(child.m_gameObject, g, map, pairs);
            return g;
        }

        static bool IsCoreType(Type t)
        {
            return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
                || t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(GameObject);
        }

        internal static bool IsStandIn(Type t)
        {
            return t.Assembly == typeof(Object).Assembly || t.Assembly.GetName().Name == "Plugins";
        }

        const BindingFlags FieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            if (src is Behaviour sb) ((Behaviour)dst).m_enabled = sb.m_enabled;
            for (var t = src.GetType(); !IsCoreType(t); t = t.BaseType)
            {
                bool standIn = IsStandIn(t);
                foreach (var f in t.GetFields(FieldFlags))
                {
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!standIn && !IsSerializedField(f)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
                }
            }
        }

        static bool IsSerializedField(FieldInfo f)
        {
            if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral) return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) return false;
            return IsSerializableType(f.FieldType, 0);
        }

        static bool IsSerializableType(Type t, int depth)
        {
            if (depth > 2) return false;
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // Unity serializes neither jagged arrays nor lists of lists or arrays, but here they
            // pass up to the depth cap: for int[][] the element int[] is checked at depth 1 and
            // int at depth 2, so the field is copied on Instantiate.
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), depth + 1);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0], depth + 1);
            if (t.IsGenericType || t.IsInterface || t.IsAbstract || typeof(Delegate).IsAssignableFrom(t)) return false;
            return IsStandIn(t) || t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            // A field set to null that holds a plain [Serializable] class stays null in the clone
            // here, whereas Unity's serializer writes such a field as a default instance, so
            // Unity's clone gets a new object.
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var n) ? n : o;
            var vt = v.GetType();
            if (vt.IsPrimitive || vt.IsEnum || v is string || v is Delegate || v is Type) return v;
            if (depth > 7) return v;
            if (v is Array arr)
            {
                if (arr.Rank != 1) return arr.Clone();
                var copy = Array.CreateInstance(vt.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (vt.IsGenericType)
            {
                var def = vt.GetGenericTypeDefinition();
                if (def == typeof(List<>))
                {
                    var list = (IList)Activator.CreateInstance(vt);
                    foreach (var item in (IList)v) list.Add(CopyValue(item, map, depth + 1));
                    return list;
                }
                if (def == typeof(Dictionary<,>))
                {
                    var dict = (IDictionary)Activator.CreateInstance(vt);
                    foreach (DictionaryEntry e in (IDictionary)v) dict[CopyValue(e.Key, map, depth + 1)] = CopyValue(e.Value, map, depth + 1);
                    return dict;
                }
            }
            if (!IsStandIn(vt) && !vt.IsDefined(typeof(SerializableAttribute), false)) return v;
            if (vt.IsValueType && IsStandIn(vt)) return v;
            object clone = vt.IsValueType ? v : CloneMethod.Invoke(v, null);
            // Every field of a nested [Serializable] object is copied here, private and
            // [NonSerialized] ones included, while Unity carries over only its serialized fields
            // and the rest keep their initial values in the clone.
            for (var t = vt; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(FieldFlags))
                {
                    if (f.IsLiteral) continue;
                    f.SetValue(clone, CopyValue(f.GetValue(v), map, depth + 1));
                }
            return clone;
        }

        static readonly MethodInfo CloneMethod = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        static Object CloneObject(Object original)
        {
            var type = original.GetType();
            Object copy;
            var ctor = type.GetConstructor(new[] { type });
            if (ctor != null) copy = (Object)ctor.Invoke(new object[] { original });
            else
            {
                copy = (Object)original.ShallowCopy();
                copy.m_id = Object.NextId();
                copy.m_destroyed = false;
                var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
                // With no copy constructor, every field except constants and delegates is
                // deep-copied here, not only serialized ones, whereas Unity's Instantiate copies
                // only serialized data for such objects.
                for (var t = type; !IsCoreType(t); t = t.BaseType)
                    foreach (var f in t.GetFields(FieldFlags))
                    {
                        if (f.IsLiteral || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                        f.SetValue(copy, CopyValue(f.GetValue(original), map, 0));
                    }
            }
            copy.m_isAsset = assetScope > 0;
            copy.m_name = original.m_name + "(Clone)";
            return copy;
        }
    }
}
