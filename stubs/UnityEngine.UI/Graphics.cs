// Stand-in for Unity UI (UnityEngine.UI): graphics (Image, RawImage, Text) and masks, holding their values.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        Color m_Color = new Color(1f, 1f, 1f, 1f);
        public virtual Color color { get => m_Color; set => m_Color = value; }
        public virtual Material material { get; set; }
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform => transform as RectTransform;
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { var c = color; c.a = alpha; color = c; }
        public virtual void SetNativeSize() { }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
        float m_Fill = 1f;
        Sprite m_Override;
        public Sprite sprite { get; set; }
        public Sprite overrideSprite { get => m_Override != null ? m_Override : sprite; set => m_Override = value; }
        public Type type { get; set; }
        public float fillAmount { get => m_Fill; set => m_Fill = Math.Clamp(value, 0f, 1f); }
        public FillMethod fillMethod { get; set; } = FillMethod.Radial360;
        public int fillOrigin { get; set; }
        public bool fillClockwise { get; set; } = true;
        public bool fillCenter { get; set; } = true;
        public bool preserveAspect { get; set; }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
        public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);
    }

    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public bool resizeTextForBestFit { get; set; }
        public int resizeTextMinSize { get; set; } = 10;
        public int resizeTextMaxSize { get; set; } = 40;
        public bool supportRichText { get; set; } = true;
        public float lineSpacing { get; set; } = 1f;
        public float preferredWidth => TextEstimate.Width(text, fontSize);
        public float preferredHeight => TextEstimate.Height(text, fontSize, lineSpacing);
    }

    static class TextEstimate
    {
        static string Plain(string s) => s == null ? "" : System.Text.RegularExpressions.Regex.Replace(s, "<[^>]*>", "");
        public static float Width(string s, float size)
        {
            int longest = 0;
            foreach (var line in Plain(s).Split('\n')) longest = Math.Max(longest, line.Length);
            return longest * size * 0.5f;
        }
        public static float Height(string s, float size, float spacing) => string.IsNullOrEmpty(s) ? 0f : Plain(s).Split('\n').Length * size * spacing * 1.2f;
    }

    public class Mask : UIBehaviour
    {
        public bool showMaskGraphic { get; set; } = true;
        public Graphic graphic => GetComponent<Graphic>();
    }

    public class RectMask2D : UIBehaviour { }
}
