// Stand-in for Unity's UnityEngine.Events: UnityEvent/UnityAction, listeners held in a list and really called.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

    [Serializable]
    public abstract class UnityEventBase
    {
        // A listener whose target is an engine object keeps that object in a field, so that Instantiate points the copy's listener at the copied object.
        [Serializable]
        sealed class Call
        {
            public Object target;
            public Delegate action;
            public string method;
            public object argument;
            public Delegate Bound()
            {
                if (method != null) return new UnityAction(() => Send(target as GameObject, method, argument));
                if (target is null || ReferenceEquals(action.Target, target)) return action;
                return action = Delegate.CreateDelegate(action.GetType(), target, action.Method);
            }
        }

        readonly List<Call> m_Calls = new List<Call>();
        public void AddPersistentListener(GameObject target, string method, object argument) => m_Calls.Add(new Call { target = target, method = method, argument = argument });
        static void Send(GameObject target, string method, object argument)
        {
            if (!target) return;
            foreach (var c in target.GetComponents<Component>())
                foreach (var m in c.GetType().GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
                {
                    if (m.Name != method) continue;
                    var ps = m.GetParameters();
                    if (ps.Length == 0) { m.Invoke(c, null); return; }
                    if (ps.Length == 1) { m.Invoke(c, new[] { Convert.ChangeType(argument, ps[0].ParameterType.IsEnum ? Enum.GetUnderlyingType(ps[0].ParameterType) : ps[0].ParameterType) }); return; }
                }
            Debug.LogError("UnityEvent: no method '" + method + "' on " + target.name);
        }
        protected void Add(Delegate d)
        {
            if (d == null) return;
            foreach (var one in d.GetInvocationList()) m_Calls.Add(new Call { action = one, target = one.Target as Object });
        }
        protected void Fire<TD>(Action<TD> call) where TD : Delegate { foreach (var c in m_Calls.ToArray()) call((TD)c.Bound()); }
    }

    [Serializable] public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void Invoke() => Fire<UnityAction>(d => d());
    }

    [Serializable] public class UnityEvent<T0> : UnityEventBase
    {
        public void Invoke(T0 a) => Fire<UnityAction<T0>>(d => d(a));
    }

    [Serializable] public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void Invoke(T0 a, T1 b) => Fire<UnityAction<T0, T1>>(d => d(a, b));
    }

    [Serializable] public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void Invoke(T0 a, T1 b, T2 c) => Fire<UnityAction<T0, T1, T2>>(d => d(a, b, c));
    }

    [Serializable] public class UnityEvent<T0, T1, T2, T3> : UnityEventBase
    {
        public void Invoke(T0 a, T1 b, T2 c, T3 e) => Fire<UnityAction<T0, T1, T2, T3>>(d => d(a, b, c, e));
    }
}
