// Stand-in for UnityEngine.GameObject: components, activation, tags and scene search.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_activeSelf = true, m_isAsset, m_dontDestroy;
        internal string m_tag = "Untagged";
        internal int m_layer, m_scene;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, EngineLoop.AssetDepth > 0) { }
        public GameObject(string name, params Type[] components) : this(name) { foreach (var t in components) AddComponent(t); }

        internal GameObject(string name, bool asset)
        {
            m_name = name ?? "";
            m_isAsset = asset;
            m_scene = SceneManagement.SceneManager.ActiveHandle;
            // Every object gets a RectTransform here, whereas Unity gives a new GameObject a plain
            // Transform and gives a RectTransform only to UI objects.
            m_transform = new RectTransform();
            Attach(m_transform);
            if (!asset) EngineLoop.Register(this);
        }

        internal void Attach(Component c)
        {
            c.m_gameObject = this;
            m_components.Add(c);
            if (c is MonoBehaviour mb && !m_isAsset)
            {
                EngineLoop.Behaviours.Add(mb);
                EngineLoop.Activate(mb);
            }
        }

        public GameObject gameObject => this;
        public Transform transform => m_transform;
        public bool activeSelf => m_activeSelf;
        public bool activeInHierarchy => m_activeSelf && (m_transform.m_parent is null || m_transform.m_parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Any string is stored as the tag. Tag searches below compare by plain equality, so an
        /// undefined tag finds nothing and gives an empty array or null. Unity instead throws for a
        /// tag not defined in the project.
        /// </summary>
        public string tag { get => m_tag; set => m_tag = value; }
        /// <summary>
        /// Any int is stored as the layer here, while Unity logs an error for a value outside 0 to
        /// 31.
        /// </summary>
        public int layer { get => m_layer; set => m_layer = value; }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            bool before = activeInHierarchy;
            m_activeSelf = value;
            if (!m_destroyed && before != activeInHierarchy) EngineLoop.ActivationChanged(this, !before);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type is null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface)
            {
                Debug.LogError("AddComponent: " + type + " is not a component type that can be added.");
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type)) return m_transform;
            Component c;
            try { c = (Component)Activator.CreateInstance(type, true); }
            catch (Exception e) { Debug.LogException(e.InnerException ?? e); return null; }
            Attach(c);
            return c;
        }

        public T GetComponent<T>() { foreach (var c in m_components) if (c is T t) return t; return default; }
        public Component GetComponent(Type type) { foreach (var c in m_components) if (type.IsInstanceOfType(c)) return c; return null; }
        public T[] GetComponents<T>() { var l = new List<T>(); foreach (var c in m_components) if (c is T t) l.Add(t); return l.ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive) { var a = GetComponentsInChildren<T>(includeInactive); return a.Length > 0 ? a[0] : default; }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) { var l = new List<T>(); Walk(m_transform, includeInactive, c => { if (c is T t) l.Add(t); }); return l.ToArray(); }

        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);
        public T GetComponentInParent<T>(bool includeInactive) { var a = GetComponentsInParent<T>(includeInactive); return a.Length > 0 ? a[0] : default; }
        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            var l = new List<T>();
            for (var t = m_transform; !(t is null); t = t.m_parent)
                if (includeInactive || t.gameObject.activeInHierarchy)
                    foreach (var c in t.gameObject.m_components) if (c is T x) l.Add(x);
            return l.ToArray();
        }

        static void Walk(Transform t, bool includeInactive, Action<Component> visit)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy) return;
            foreach (var c in t.gameObject.m_components.ToArray()) visit(c);
            foreach (var ch in t.m_children.ToArray()) Walk(ch, includeInactive, visit);
        }

        public static GameObject Find(string name)
        {
            if (name == null) return null;
            if (name.Contains("/"))
            {
                var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (var g in EngineLoop.Objects.ToArray())
                    if (g.m_transform.m_parent is null && g.m_name == parts[0] && g.activeInHierarchy)
                    {
                        var t = parts.Length > 1 ? g.m_transform.Find(parts[1]) : g.m_transform;
                        if (!(t is null) && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                return null;
            }
            foreach (var g in EngineLoop.Objects.ToArray()) if (g.m_name == name && g.activeInHierarchy) return g;
            return null;
        }

        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject FindGameObjectWithTag(string tag) { var a = FindGameObjectsWithTag(tag); return a.Length > 0 ? a[0] : null; }
        public static GameObject[] FindGameObjectsWithTag(string tag) => EngineLoop.Objects.FindAll(g => g.m_tag == tag && g.activeInHierarchy).ToArray();
    }
}
