// Stand-in for Unity's coroutine machinery: yield instructions, Coroutine and AsyncOperation, resumed by the engine loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class YieldInstruction { }

    public sealed partial class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal string m_methodName;
        internal IEnumerator m_routine;
        internal bool m_done;
        readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        readonly List<Coroutine> m_waiters = new List<Coroutine>();
        object m_wait;
        int m_yieldFrame, m_eofFrame;
        float m_resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            m_owner = owner; m_routine = routine; m_methodName = methodName;
            m_stack.Push(routine);
        }

        internal bool OwnerAlive => m_owner is null || (!m_owner.m_destroyed && m_owner.gameObject.activeInHierarchy);
        internal bool IsEndOfFrame => m_wait is WaitForEndOfFrame;

        internal bool Ready()
        {
            try
            {
                switch (m_wait)
                {
                    case WaitForEndOfFrame _: return Time.frameCount >= m_eofFrame;
                    case WaitForSeconds _: return Time.frameCount > m_yieldFrame && Time.time >= m_resumeAt;
                    case Coroutine c: return c.m_done;
                    case AsyncOperation a: return a.isDone;
                    case CustomYieldInstruction y: return !y.keepWaiting;
                    default: return Time.frameCount > m_yieldFrame;
                }
            }
            catch (Exception e) { Debug.LogException(e); Stop(); return false; }
        }

        internal void Advance()
        {
            while (!m_done)
            {
                var top = m_stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Stop(); return; }
                if (m_done) return;
                if (!moved)
                {
                    m_stack.Pop();
                    if (m_stack.Count == 0) { Stop(); return; }
                    continue;
                }
                var y = top.Current;
                if (y is CustomYieldInstruction cy)
                {
                    bool wait;
                    try { wait = cy.keepWaiting; } catch (Exception e) { Debug.LogException(e); Stop(); return; }
                    if (!wait) continue;
                }
                else if (y is IEnumerator nested) { m_stack.Push(nested); continue; }
                else if (y is Coroutine c && c.m_done) continue;
                else if (y is AsyncOperation op && op.isDone) continue;
                m_wait = y;
                m_yieldFrame = Time.frameCount;
                if (y is WaitForSeconds w) m_resumeAt = Time.time + w.m_Seconds;
                if (y is WaitForEndOfFrame) m_eofFrame = EngineLoop.InFrame && !EngineLoop.InEndOfFrame ? Time.frameCount : Time.frameCount + 1;
                if (y is Coroutine child) child.m_waiters.Add(this);
                return;
            }
        }

        internal void Stop()
        {
            if (m_done) return;
            m_done = true;
            foreach (var w in m_waiters.ToArray())
                if (!w.m_done && ReferenceEquals(w.m_wait, this) && w.OwnerAlive) w.Advance();
            m_waiters.Clear();
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_predicate;
        public WaitUntil(Func<bool> predicate) { m_predicate = predicate; }
        public override bool keepWaiting => !m_predicate();
    }

    public class AsyncOperation : YieldInstruction
    {
        Action<AsyncOperation> m_completed;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
        public event Action<AsyncOperation> completed
        {
            add { if (isDone) EngineLoop.Guard(() => value(this)); else m_completed += value; }
            remove { m_completed -= value; }
        }

        internal void Finish()
        {
            if (isDone) return;
            isDone = true; progress = 1f;
            var c = m_completed; m_completed = null;
            if (c != null) EngineLoop.Guard(() => c(this));
        }
    }
}
