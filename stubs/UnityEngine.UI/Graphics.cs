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
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        float m_Fill = 1f;
        public Sprite sprite { get; set; }
        public Type type { get; set; }
        public float fillAmount { get => m_Fill; set => m_Fill = Math.Clamp(value, 0f, 1f); }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }

    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
    }

    public class Mask : UIBehaviour
    {
        public bool showMaskGraphic { get; set; } = true;
    }
}
