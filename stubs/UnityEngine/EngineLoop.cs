// Stand-in for the Unity engine's player loop: simulated frames, lifecycle messages, coroutines, invokes and deferred destroys.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>
        /// Every simulated frame advances the clocks by exactly this many seconds, not by measured
        /// wall time as in a Unity player.
        /// </summary>
        public static float FrameSeconds = 1f / 30f;
        public static event Action BeforeUpdate;
        public static event Action OnUpdate;
        public static event Action FrameEnd;
        public static event Action OnReset;
        public static bool QuitRequested { get; internal set; }

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<Action> EndOfFrameWork = new List<Action>();
        internal static int AssetDepth;
        internal static bool InFrame, InEndOfFrame;
        static readonly List<(Object obj, float at)> s_destroys = new List<(Object, float)>();
        static readonly List<Invocation> s_invokes = new List<Invocation>();
        static readonly List<MonoBehaviour> s_pending = new List<MonoBehaviour>();
        static readonly ConcurrentQueue<Action> s_posted = new ConcurrentQueue<Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();
        static int s_batchDepth;

        sealed class Invocation { public MonoBehaviour owner; public string method; public float at, rate; }

        public static GameObject[] RootObjects => Objects.FindAll(g => g.transform.parent is null).ToArray();

        public static void Step()
        {
            InFrame = true;
            try
            {
                Time.Advance(FrameSeconds);
                while (s_posted.TryDequeue(out var a)) Guard(a);
                Raise(BeforeUpdate);
                foreach (var mb in Behaviours.ToArray())
                    if (!mb.m_started && mb.m_awoken && !mb.m_destroyed && mb.m_enabled && mb.gameObject.activeInHierarchy) { mb.m_started = true; Send(mb, "Start"); }
                // Only Start, Update and LateUpdate are sent in a frame; FixedUpdate and OnGUI,
                // which Unity's player loop also sends, are never called here.
                foreach (var mb in Behaviours.ToArray()) if (Runs(mb)) Send(mb, "Update");
                Raise(OnUpdate);
                RunInvokes();
                RunCoroutines(false);
                foreach (var mb in Behaviours.ToArray()) if (Runs(mb)) Send(mb, "LateUpdate");
                InEndOfFrame = true;
                RunCoroutines(true);
                for (int i = 0; i < s_destroys.Count; i++)
                    if (s_destroys[i].at <= Time.time) { var o = s_destroys[i].obj; s_destroys.RemoveAt(i--); DestroyNow(o); }
                var work = EndOfFrameWork.ToArray(); EndOfFrameWork.Clear();
                foreach (var w in work) Guard(w);
                Raise(FrameEnd);
            }
            finally { InFrame = false; InEndOfFrame = false; }
        }

        public static void Run(float seconds)
        {
            int n = (int)Math.Ceiling(seconds / FrameSeconds - 1e-4);
            for (int i = 0; i < n && !QuitRequested; i++) Step();
        }

        public static bool RunUntil(Func<bool> done, float maxSeconds)
        {
            float end = Time.unscaledTime + maxSeconds;
            while (true)
            {
                if (done()) return true;
                if (QuitRequested || Time.unscaledTime >= end - 1e-5f) return false;
                Step();
            }
        }

        public static void Reset()
        {
            foreach (var g in RootObjects) DestroyNow(g);
            Objects.Clear(); Behaviours.Clear(); Coroutines.Clear(); s_destroys.Clear(); s_invokes.Clear();
            s_pending.Clear(); EndOfFrameWork.Clear(); s_batchDepth = 0; AssetDepth = 0;
            while (s_posted.TryDequeue(out _)) { }
            Time.ResetClock(); QuitRequested = false;
            Resources.ClearCache(); PlayerPrefs.Forget(); SceneManager.ResetState();
            Raise(OnReset);
        }

        /// Runs build with Awake/OnEnable of the objects it creates deferred until it returns, then sent in creation order.
        public static void Build(Action build)
        {
            BeginBatch();
            try { build(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { EndBatch(); }
        }
        public static void ApplicationQuit() { QuitRequested = true; Broadcast("OnApplicationQuit"); }

        static void Broadcast(string message, params object[] args)
        {
            foreach (var mb in Behaviours.ToArray())
                if (!mb.m_destroyed && mb.m_awoken && mb.gameObject.activeInHierarchy) Send(mb, message, args);
        }

        static bool Runs(MonoBehaviour mb) => mb.m_started && !mb.m_destroyed && mb.m_enabled && mb.gameObject.activeInHierarchy;

        static void Raise(Action a)
        {
            if (a == null) return;
            foreach (Action h in a.GetInvocationList()) Guard(h);
        }

        internal static void Guard(Action a)
        {
            try { a(); } catch (Exception e) { Debug.LogException(e); }
        }

        internal static MethodInfo FindMethod(Type t, string name, int argc)
        {
            if (s_methods.TryGetValue((t, name, argc), out var m)) return m;
            for (var k = t; m == null && k != null && k != typeof(MonoBehaviour) && k != typeof(object); k = k.BaseType)
                foreach (var c in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (c.Name == name && c.GetParameters().Length == argc && !c.IsGenericMethodDefinition) { m = c; break; }
            return s_methods[(t, name, argc)] = m;
        }

        internal static bool Send(object target, string name, params object[] args)
        {
            var m = FindMethod(target.GetType(), name, args.Length);
            if (m == null) return false;
            object r = null;
            try { r = m.Invoke(target, args.Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            if (r is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
            return true;
        }

        internal static void BeginBatch() => s_batchDepth++;

        internal static void EndBatch()
        {
            if (--s_batchDepth > 0) return;
            s_batchDepth = 0;
            var list = s_pending.ToArray(); s_pending.Clear();
            foreach (var mb in list) { mb.m_pending = false; Activate(mb); }
        }

        internal static void Register(GameObject g) => Objects.Add(g);

        internal static void Activate(MonoBehaviour mb)
        {
            if (mb.m_destroyed || mb.gameObject.m_isAsset) return;
            if (s_batchDepth > 0) { if (!mb.m_pending) { mb.m_pending = true; s_pending.Add(mb); } return; }
            if (!mb.gameObject.activeInHierarchy) return;
            if (!mb.m_awoken) { mb.m_awoken = true; Send(mb, "Awake"); }
            if (mb.m_enabled && !mb.m_onEnabled && !mb.m_destroyed && mb.gameObject.activeInHierarchy) { mb.m_onEnabled = true; Send(mb, "OnEnable"); }
        }

        internal static void Disable(MonoBehaviour mb)
        {
            if (!mb.m_onEnabled) return;
            mb.m_onEnabled = false; Send(mb, "OnDisable");
        }

        internal static void ActivationChanged(GameObject g, bool active)
        {
            if (g.m_isAsset) return;
            var list = new List<GameObject>();
            Collect(g.transform, list, true);
            foreach (var go in list)
                foreach (var c in go.m_components.ToArray())
                    if (c is MonoBehaviour mb)
                    {
                        if (active) Activate(mb);
                        else { Disable(mb); mb.StopAllCoroutines(); }
                    }
        }

        static void Collect(Transform t, List<GameObject> list, bool root)
        {
            if (!root && !t.gameObject.m_activeSelf) return;
            list.Add(t.gameObject);
            foreach (var c in t.m_children.ToArray()) Collect(c, list, false);
        }

        internal static void QueueDestroy(Object o, float delay)
        {
            if (o is null || o.m_destroyed) return;
            s_destroys.Add((o, Time.time + Math.Max(0f, delay)));
        }

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.m_destroyed) return;
            switch (o)
            {
                case GameObject g:
                    var all = new List<GameObject>();
                    foreach (var t in g.transform.GetComponentsInChildren<Transform>(true)) all.Add(t.gameObject);
                    foreach (var go in all) foreach (var c in go.m_components.ToArray()) if (c is MonoBehaviour mb) Disable(mb);
                    foreach (var go in all)
                    {
                        foreach (var c in go.m_components.ToArray()) KillComponent(c);
                        go.m_destroyed = true;
                        if (!go.m_isAsset) Objects.Remove(go);
                    }
                    g.transform.m_parent?.m_children.Remove(g.transform);
                    break;
                case Transform _:
                    Debug.LogError("Destroying the Transform component is not permitted. Destroy its GameObject instead.");
                    break;
                case Component c:
                    if (c is MonoBehaviour m) Disable(m);
                    KillComponent(c);
                    c.gameObject.m_components.Remove(c);
                    break;
                default:
                    o.m_destroyed = true;
                    break;
            }
        }

        static void KillComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                mb.StopAllCoroutines(); mb.CancelInvoke();
                if (mb.m_awoken && !mb.m_destroyed) Send(mb, "OnDestroy");
                Behaviours.Remove(mb);
            }
            c.m_destroyed = true;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float rate) =>
            s_invokes.Add(new Invocation { owner = owner, method = method, at = Time.time + delay, rate = rate });

        internal static void CancelInvokes(MonoBehaviour owner, string method) =>
            s_invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && (method == null || i.method == method));

        static void RunInvokes()
        {
            foreach (var inv in s_invokes.ToArray())
            {
                if (inv.owner.m_destroyed) { s_invokes.Remove(inv); continue; }
                if (inv.at > Time.time || !s_invokes.Contains(inv)) continue;
                if (inv.rate > 0f) inv.at += inv.rate; else s_invokes.Remove(inv);
                if (!Send(inv.owner, inv.method)) Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in Coroutines.ToArray())
            {
                if (co.m_done || co.IsEndOfFrame != endOfFrame) continue;
                if (!co.OwnerAlive) { co.Stop(); continue; }
                if (co.Ready()) co.Advance();
            }
            Coroutines.RemoveAll(c => c.m_done);
        }
    }
}
