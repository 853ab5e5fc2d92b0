// Stand-in for Unity UI (UnityEngine.UI): selectables (Button, Toggle, Slider, Scrollbar, InputField) and ScrollRect; the player clicks them through Click().
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor, selectedColor, disabledColor;
        public float colorMultiplier, fadeDuration;
        public static ColorBlock defaultColorBlock => new ColorBlock
        {
            normalColor = new Color(1f, 1f, 1f, 1f), highlightedColor = new Color(0.96f, 0.96f, 0.96f, 1f),
            pressedColor = new Color(0.78f, 0.78f, 0.78f, 1f), selectedColor = new Color(0.96f, 0.96f, 0.96f, 1f),
            disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f), colorMultiplier = 1f, fadeDuration = 0.1f
        };
    }

    public class Selectable : UIBehaviour
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }
        Graphic m_TargetGraphic;
        public bool interactable { get; set; } = true;
        public Transition transition { get; set; } = Transition.ColorTint;
        public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;
        public Graphic targetGraphic
        {
            get { if (m_TargetGraphic == null) m_TargetGraphic = GetComponent<Graphic>(); return m_TargetGraphic; }
            set => m_TargetGraphic = value;
        }
        public Image image
        {
            get { if (targetGraphic == null) targetGraphic = gameObject.AddComponent<Image>(); return targetGraphic as Image; }
            set => targetGraphic = value;
        }

        public virtual bool IsInteractable()
        {
            if (!interactable) return false;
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

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        public Graphic graphic { get; set; }
        ToggleGroup m_Group;
        bool m_IsOn;
        public ToggleGroup group
        {
            get => m_Group;
            set { if (m_Group != null) m_Group.UnregisterToggle(this); m_Group = value; if (value != null) { value.RegisterToggle(this); if (m_IsOn) value.NotifyToggleOn(this); } }
        }
        public bool isOn { get => m_IsOn; set => Set(value, true); }
        public void SetIsOnWithoutNotify(bool value) => Set(value, false);
        void Set(bool value, bool notify)
        {
            if (m_IsOn == value) return;
            if (!value && m_Group != null && !m_Group.allowSwitchOff && m_Group.IsActive() && m_Group.OnlyOn(this)) return;
            m_IsOn = value;
            if (graphic != null) graphic.enabled = value;
            if (value && m_Group != null) m_Group.NotifyToggleOn(this, notify);
            if (notify) onValueChanged.Invoke(value);
        }
        public override bool Click()
        {
            if (!CanBeClicked) return false;
            try { isOn = !isOn; } catch (Exception e) { Debug.LogException(e); }
            return true;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        readonly List<Toggle> m_Toggles = new List<Toggle>();
        public bool allowSwitchOff { get; set; }
        public void RegisterToggle(Toggle toggle) { if (!m_Toggles.Contains(toggle)) m_Toggles.Add(toggle); }
        public void UnregisterToggle(Toggle toggle) => m_Toggles.Remove(toggle);
        internal bool OnlyOn(Toggle toggle) { foreach (var t in m_Toggles) if (t != toggle && t != null && t.isOn) return false; return true; }
        public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
        {
            foreach (var t in m_Toggles.ToArray())
                if (t != toggle && t != null) { if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false); }
        }
        public bool AnyTogglesOn() { foreach (var t in m_Toggles) if (t != null && t.isOn) return true; return false; }
        public IEnumerable<Toggle> ActiveToggles() { foreach (var t in m_Toggles) if (t != null && t.isOn) yield return t; }
        public void SetAllTogglesOff(bool sendCallback = true)
        {
            bool old = allowSwitchOff; allowSwitchOff = true;
            foreach (var t in m_Toggles.ToArray()) if (t != null) { if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false); }
            allowSwitchOff = old;
        }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }
        float m_Min, m_Max = 1f, m_Value;
        bool m_Whole;
        public RectTransform fillRect { get; set; }
        public RectTransform handleRect { get; set; }
        public Direction direction { get; set; }
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float minValue { get => m_Min; set { m_Min = value; Set(m_Value, true); } }
        public float maxValue { get => m_Max; set { m_Max = value; Set(m_Value, true); } }
        public bool wholeNumbers { get => m_Whole; set { m_Whole = value; Set(m_Value, true); } }
        public virtual float value { get => m_Value; set => Set(value, true); }
        public float normalizedValue
        {
            get => m_Max == m_Min ? 0f : (m_Value - m_Min) / (m_Max - m_Min);
            set => this.value = m_Min + (m_Max - m_Min) * Math.Clamp(value, 0f, 1f);
        }
        public void SetValueWithoutNotify(float input) => Set(input, false);
        void Set(float input, bool notify)
        {
            float v = Math.Clamp(input, Math.Min(m_Min, m_Max), Math.Max(m_Min, m_Max));
            if (m_Whole) v = MathF.Round(v);
            if (v == m_Value) return;
            m_Value = v;
            if (notify) onValueChanged.Invoke(v);
        }
    }

    public class Scrollbar : Selectable
    {
        [Serializable] public class ScrollEvent : UnityEvent<float> { }
        public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }
        float m_Value, m_Size = 0.2f;
        public RectTransform handleRect { get; set; }
        public Direction direction { get; set; }
        public int numberOfSteps { get; set; }
        public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();
        public float size { get => m_Size; set => m_Size = Math.Clamp(value, 0f, 1f); }
        public float value { get => m_Value; set => Set(value, true); }
        public void SetValueWithoutNotify(float input) => Set(input, false);
        void Set(float input, bool notify)
        {
            float v = Math.Clamp(input, 0f, 1f);
            if (numberOfSteps > 1) v = MathF.Round(v * (numberOfSteps - 1)) / (numberOfSteps - 1);
            if (v == m_Value) return;
            m_Value = v;
            if (notify) onValueChanged.Invoke(v);
        }
    }

    public class ScrollRect : UIBehaviour
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
        public enum MovementType { Unrestricted, Elastic, Clamped }
        float m_H, m_V = 1f;
        public RectTransform content { get; set; }
        public RectTransform viewport { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public MovementType movementType { get; set; } = MovementType.Elastic;
        public float elasticity { get; set; } = 0.1f;
        public bool inertia { get; set; } = true;
        public float decelerationRate { get; set; } = 0.135f;
        public float scrollSensitivity { get; set; } = 1f;
        public Vector2 velocity { get; set; }
        public Scrollbar horizontalScrollbar { get; set; }
        public Scrollbar verticalScrollbar { get; set; }
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();
        public float horizontalNormalizedPosition { get => m_H; set => SetPosition(value, m_V); }
        public float verticalNormalizedPosition { get => m_V; set => SetPosition(m_H, value); }
        public Vector2 normalizedPosition { get => new Vector2(m_H, m_V); set => SetPosition(value.x, value.y); }
        public void StopMovement() => velocity = new Vector2(0f, 0f);
        void SetPosition(float h, float v)
        {
            if (movementType != MovementType.Unrestricted) { h = Math.Clamp(h, 0f, 1f); v = Math.Clamp(v, 0f, 1f); }
            if (h == m_H && v == m_V) return;
            m_H = h; m_V = v;
            if (horizontalScrollbar != null) horizontalScrollbar.SetValueWithoutNotify(h);
            if (verticalScrollbar != null) verticalScrollbar.SetValueWithoutNotify(v);
            onValueChanged.Invoke(new Vector2(h, v));
        }
    }

    public class InputField : Selectable
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        string m_Text = "";
        int m_Limit;
        public Text textComponent { get; set; }
        public Graphic placeholder { get; set; }
        public ContentType contentType { get; set; }
        public bool isFocused { get; private set; }
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public int characterLimit { get => m_Limit; set { m_Limit = Math.Max(0, value); Set(m_Text, true); } }
        public string text { get => m_Text; set => Set(value, true); }
        public void SetTextWithoutNotify(string input) => Set(input, false);
        public void ActivateInputField() => isFocused = true;
        public void DeactivateInputField() => isFocused = false;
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
        /// <summary>The device types a whole entry into the field and ends the edit; returns whether it reached the field.</summary>
        public bool EnterText(string input)
        {
            if (!CanBeClicked) return false;
            try { isFocused = true; text = input; isFocused = false; onEndEdit.Invoke(m_Text); } catch (Exception e) { Debug.LogException(e); }
            return true;
        }
    }
}
