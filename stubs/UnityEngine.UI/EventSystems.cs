// Stand-in for Unity's UnityEngine.EventSystems: UIBehaviour and the EventSystem that gates device clicks.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
        public virtual bool IsActive() => enabled && gameObject.activeInHierarchy;
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> s_All = new List<EventSystem>(), s_Enabled = new List<EventSystem>();
        static EventSystem() { EngineLoop.OnReset += () => { s_All.Clear(); s_Enabled.Clear(); }; }

        public static EventSystem current
        {
            get => s_Enabled.Count > 0 ? s_Enabled[0] : null;
            set { if (value != null && s_Enabled.Remove(value)) s_Enabled.Insert(0, value); }
        }

        /// <summary>True when the scene has an EventSystem but none is enabled: input does not reach the UI.</summary>
        public static bool InputBlocked { get { s_All.RemoveAll(e => e == null); s_Enabled.RemoveAll(e => e == null); return s_All.Count > 0 && s_Enabled.Count == 0; } }

        protected override void Awake() { if (!s_All.Contains(this)) s_All.Add(this); }
        protected override void OnEnable() { if (!s_All.Contains(this)) s_All.Add(this); if (!s_Enabled.Contains(this)) s_Enabled.Add(this); }
        protected override void OnDisable() => s_Enabled.Remove(this);
        protected override void OnDestroy() { s_Enabled.Remove(this); s_All.Remove(this); }
    }
}
