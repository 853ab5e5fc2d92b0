// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: component access, enabling, coroutines and Invoke.
using System;
using System.Collections;

namespace UnityEngine
{
    public partial class Component : Object
    {
        internal GameObject m_gameObject;
        public GameObject gameObject => m_gameObject;
        public Transform transform => m_gameObject?.m_transform;
        public string tag { get => m_gameObject.tag; set => m_gameObject.tag = value; }
        internal override string GetName() => m_gameObject is null ? m_name : m_gameObject.m_name;
        internal override void SetName(string value) { if (m_gameObject is null) m_name = value; else m_gameObject.m_name = value; }

        public T GetComponent<T>() => m_gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => m_gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => m_gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => m_gameObject.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => m_gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => m_gameObject.GetComponentInParent<T>();
    }

    public partial class Behaviour : Component
    {
        internal bool m_enabled = true;
        public bool isActiveAndEnabled => m_enabled && !(m_gameObject is null) && m_gameObject.activeInHierarchy;
        public bool enabled
        {
            get => m_enabled;
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (!(this is MonoBehaviour mb) || m_gameObject is null || m_destroyed) return;
                if (value) EngineLoop.Activate(mb); else EngineLoop.Disable(mb);
            }
        }
    }

    public partial class MonoBehaviour : Behaviour
    {
        internal bool m_awoken, m_onEnabled, m_started, m_pending;

        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine) => Begin(routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = EngineLoop.FindMethod(GetType(), methodName, value == null ? 0 : 1) ?? EngineLoop.FindMethod(GetType(), methodName, 1);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            object r;
            try { r = m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }); }
            catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
            return Begin(r as IEnumerator, methodName);
        }

        Coroutine Begin(IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (m_gameObject is null || m_destroyed || !m_gameObject.activeInHierarchy || m_gameObject.m_isAsset)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine, methodName);
            co.Advance();
            if (!co.m_done) EngineLoop.Coroutines.Add(co);
            return co;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var c in EngineLoop.Coroutines.ToArray()) if (ReferenceEquals(c.m_owner, this) && ReferenceEquals(c.m_routine, routine)) c.Stop();
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (!(routine is null) && ReferenceEquals(routine.m_owner, this)) routine.Stop();
        }

        public void StopCoroutine(string methodName)
        {
            foreach (var c in EngineLoop.Coroutines.ToArray()) if (ReferenceEquals(c.m_owner, this) && c.m_methodName == methodName) c.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (var c in EngineLoop.Coroutines.ToArray()) if (ReferenceEquals(c.m_owner, this)) c.Stop();
        }

        public void Invoke(string methodName, float time) => EngineLoop.AddInvoke(this, methodName, time, 0f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => EngineLoop.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => EngineLoop.CancelInvokes(this, null);
        public void CancelInvoke(string methodName) => EngineLoop.CancelInvokes(this, methodName);
    }
}
