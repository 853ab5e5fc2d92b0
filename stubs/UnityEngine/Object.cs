// Stand-in for UnityEngine.Object: names, destroyed-is-null comparison, Instantiate (deep copy) and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public partial class Object
    {
        static int s_nextId;
        internal int m_instanceId = ++s_nextId;
        internal bool m_destroyed;
        internal string m_name = "";

        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => m_name;
        internal virtual void SetName(string value) => m_name = value;
        public int GetInstanceID() => m_instanceId;
        internal Object RawClone() { var o = (Object)MemberwiseClone(); o.m_instanceId = ++s_nextId; o.m_destroyed = false; return o; }

        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override int GetHashCode() => m_instanceId;
        public override bool Equals(object other) => other is Object o ? this == o : other is null && m_destroyed;

        static bool Same(Object a, Object b)
        {
            bool an = a is null || a.m_destroyed, bn = b is null || b.m_destroyed;
            if (an && bn) return a is null || b is null || ReferenceEquals(a, b);
            return ReferenceEquals(a, b);
        }
        public static bool operator ==(Object a, Object b) => Same(a, b);
        public static bool operator !=(Object a, Object b) => !Same(a, b);
        public static implicit operator bool(Object o) => !(o is null) && !o.m_destroyed;

        public static void Destroy(Object obj) => EngineLoop.QueueDestroy(obj, 0f);
        public static void Destroy(Object obj, float t) => EngineLoop.QueueDestroy(obj, t);
        public static void DestroyImmediate(Object obj) => EngineLoop.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            // A child object, or a component on one, marks its whole root here, whereas Unity
            // accepts only root objects and warns otherwise.
            if (!(go is null)) go.transform.root.gameObject.m_dontDestroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) { var all = FindObjectsOfType(type); return all.Length > 0 ? all[0] : null; }
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (var go in EngineLoop.Objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (var c in go.m_components) if (type.IsInstanceOfType(c)) found.Add(c);
            }
            return found.ToArray();
        }
        public static T Instantiate<T>(T original) where T : Object => (T)Copy(original, null, false, false, default, default);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Copy(original, parent, false, false, default, default);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Copy(original, parent, worldPositionStays, false, default, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Copy(original, null, true, true, position, rotation);

        static Object Copy(Object original, Transform parent, bool worldStays, bool setPose, Vector3 pos, Quaternion rot)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var srcRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (srcRoot is null)
            {
                var o = original.RawClone();
                o.m_name = original.name + "(Clone)";
                map[original] = o;
                new Copier(map).FixFields(o);
                return o;
            }
            EngineLoop.BeginBatch();
            try
            {
                var created = new List<Component>();
                var root = CopyTree(srcRoot, map, created);
                root.m_name = srcRoot.m_name + "(Clone)";
                var copier = new Copier(map);
                foreach (var c in created) copier.FixFields(c);
                Transform st = srcRoot.transform, rt = root.transform;
                rt.m_localPosition = st.position; rt.m_localRotation = st.rotation;
                if (!(parent is null))
                {
                    rt.SetParent(parent, worldStays);
                    if (!worldStays) { rt.m_localPosition = st.m_localPosition; rt.m_localRotation = st.m_localRotation; }
                }
                if (setPose) { rt.position = pos; rt.rotation = rot; }
            }
            finally { EngineLoop.EndBatch(); }
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<Component> created)
        {
            var go = new GameObject(src.m_name, false);
            go.m_activeSelf = src.m_activeSelf; go.m_tag = src.m_tag; go.m_layer = src.m_layer;
            map[src] = go;
            var st = src.transform; var t = go.transform;
            t.CopyLocal(st);
            map[st] = t;
            foreach (var c in src.m_components.ToArray())
            {
                if (c is Transform || c.m_destroyed) continue;
                // RawClone copies every field of the component, serialized or not, and FixFields
                // then copies them in depth, whereas Unity's Instantiate copies only serialized
                // fields.
                var k = (Component)c.RawClone();
                k.m_gameObject = go;
                if (k is MonoBehaviour mb) mb.m_awoken = mb.m_onEnabled = mb.m_started = mb.m_pending = false;
                map[c] = k; created.Add(k);
                go.Attach(k);
            }
            foreach (var ch in st.m_children.ToArray())
            {
                if (ch.gameObject.m_destroyed) continue;
                var cg = CopyTree(ch.gameObject, map, created);
                cg.transform.m_parent = t; t.m_children.Add(cg.transform);
            }
            return go;
        }

        sealed class Copier
        {
            static readonly MethodInfo s_clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
            static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();
            static readonly HashSet<Type> s_engine = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject), typeof(Transform), typeof(RectTransform), typeof(GameObject) };
            readonly Dictionary<object, object> m_map;
            public Copier(Dictionary<object, object> map) { m_map = map; }

            static FieldInfo[] Fields(Type t)
            {
                if (s_fields.TryGetValue(t, out var f)) return f;
                var list = new List<FieldInfo>();
                for (var k = t; k != null && k != typeof(object) && !s_engine.Contains(k); k = k.BaseType)
                    foreach (var fi in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!IsPlain(fi.FieldType)) list.Add(fi);
                return s_fields[t] = list.ToArray();
            }

            static readonly Dictionary<Type, bool> s_plain = new Dictionary<Type, bool>();
            static bool IsPlain(Type t) { if (!s_plain.TryGetValue(t, out var p)) s_plain[t] = p = ComputePlain(t); return p; }
            static bool ComputePlain(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || typeof(Delegate).IsAssignableFrom(t)
                || (t.IsValueType && Array.TrueForAll(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic), f => f.FieldType != t && IsPlain(f.FieldType)));

            public void FixFields(object obj)
            {
                foreach (var f in Fields(obj.GetType()))
                {
                    var v = f.GetValue(obj);
                    var n = CopyValue(v);
                    if (!ReferenceEquals(v, n) || (v != null && v.GetType().IsValueType)) f.SetValue(obj, n);
                }
            }

            object CopyValue(object v)
            {
                if (v is null) return null;
                if (v is Object o) return m_map.TryGetValue(o, out var m) ? m : o;
                var t = v.GetType();
                if (IsPlain(t)) return v;
                if (m_map.TryGetValue(v, out var done)) return done;
                if (t.IsValueType) { FixFields(v); return v; }
                if (v is Array a)
                {
                    var na = (Array)a.Clone(); m_map[v] = na;
                    if (!IsPlain(t.GetElementType())) for (int i = 0; i < na.Length; i++) na.SetValue(CopyValue(a.GetValue(i)), i);
                    return na;
                }
                if (t.IsGenericType && (v is IList || v is IDictionary) && t.Assembly == typeof(object).Assembly)
                {
                    var n = Activator.CreateInstance(t); m_map[v] = n;
                    if (v is IList l) foreach (var e in l) ((IList)n).Add(CopyValue(e));
                    else foreach (DictionaryEntry e in (IDictionary)v) ((IDictionary)n)[CopyValue(e.Key)] = CopyValue(e.Value);
                    return n;
                }
                // Any [Serializable] class, or any class from the engine assembly, is copied with
                // all its fields, including those Unity would not serialize; dictionaries are
                // copied above, though Unity does not serialize them.
                if (t.Assembly != typeof(object).Assembly && (t.IsDefined(typeof(SerializableAttribute), false) || t.Assembly == typeof(Object).Assembly))
                {
                    var n = s_clone.Invoke(v, null); m_map[v] = n;
                    FixFields(n);
                    return n;
                }
                return v;
            }
        }
    }
}
