// Stand-in for Unity UI (UnityEngine.UI): selectables (Button, Toggle, Slider, Scrollbar, InputField) and ScrollRect; the player clicks them through Click().
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        Graphic m_TargetGraphic;
        public bool interactable { get; set; } = true;
        public Graphic targetGraphic
        {
            get { if (m_TargetGraphic == null) m_TargetGraphic = GetComponent<Graphic>(); return m_TargetGraphic; }
            set => m_TargetGraphic = value;
        }
        public Image image
        {
            // Adds an Image when the object has no Graphic; Unity's Selectable.image only casts
            // targetGraphic and gives null in that case.
            get { if (targetGraphic == null) targetGraphic = gameObject.AddComponent<Image>(); return targetGraphic as Image; }
            set => targetGraphic = value;
        }

        public virtual bool IsInteractable()
        {
            if (!interactable) return false;
            // Every enabled CanvasGroup up to the root is checked; Unity stops climbing at a group
            // with ignoreParentGroups set, which this stub does not model.
            for (var t = transform; t != null; t = t.parent)
            {
                var group = t.GetComponent<CanvasGroup>();
                if (group != null && group.enabled && !group.interactable) return false;
            }
            return true;
        }

        /// <summary>Whether a tap of the device would reach this control now.</summary>
        public bool CanBeClicked => this != null && IsActive() && IsInteractable() && !EventSystem.InputBlocked;

        /// <summary>The device taps this control; returns whether the tap took effect.</summary>
        public virtual bool Click() => false;
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        public override bool Click()
        {
            if (!CanBeClicked) return false;
            try { onClick.Invoke(); } catch (Exception e) { Debug.LogException(e); }
            return true;
        }
    }

    public class ScrollRect : UIBehaviour
    {
        public RectTransform content { get; set; }
        public float elasticity { get; set; } = 0.1f;
    }

    public class InputField : Selectable
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        string m_Text = "";
        int m_Limit;
        public Text textComponent { get; set; }
        public Graphic placeholder { get; set; }
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public string text { get => m_Text; set => Set(value, true); }
        void Set(string input, bool notify)
        {
            string v = input ?? "";
            if (m_Limit > 0 && v.Length > m_Limit) v = v.Substring(0, m_Limit);
            if (v == m_Text) return;
            m_Text = v;
            if (textComponent != null) textComponent.text = v;
            if (placeholder != null) placeholder.enabled = v.Length == 0;
            if (notify) onValueChanged.Invoke(v);
        }
    }
}
