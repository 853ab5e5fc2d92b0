// Stand-in for TextMeshPro (TMPro): text components that hold their text, colour, font and material.
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions
    {
        TopLeft = 257, Top = 258, TopRight = 260, TopJustified = 264,
        Left = 513, Center = 514, Right = 516, Justified = 520,
        BottomLeft = 1025, Bottom = 1026, BottomRight = 1028, BottomJustified = 1032,
        BaselineLeft = 2049, Baseline = 2050, BaselineRight = 2052,
        MidlineLeft = 4097, Midline = 4098, MidlineRight = 4100,
        CaplineLeft = 8193, Capline = 8194, CaplineRight = 8196
    }

    [Serializable]
    public struct VertexGradient
    {
        public Color topLeft, topRight, bottomLeft, bottomRight;
        public VertexGradient(Color color) { topLeft = topRight = bottomLeft = bottomRight = color; }
        public VertexGradient(Color color0, Color color1, Color color2, Color color3) { topLeft = color0; topRight = color1; bottomLeft = color2; bottomRight = color3; }
    }

    public class TMP_FontAsset : ScriptableObject
    {
        public Material material { get; set; }
    }

    public abstract class TMP_Text : MaskableGraphic
    {
        static readonly Regex s_Placeholder = new Regex(@"\{(\d+)(?::([^}]*))?\}");
        Material m_FontMaterial;
        public virtual string text { get; set; } = "";
        public TMP_FontAsset font { get; set; }
        public virtual Material fontSharedMaterial { get; set; }
        public virtual Material fontMaterial { get => m_FontMaterial != null ? m_FontMaterial : fontSharedMaterial; set => m_FontMaterial = value; }
        public float fontSize { get; set; } = 36f;
        public float alpha { get => color.a; set { var c = color; c.a = value; color = c; } }
        public bool enableVertexGradient { get; set; }
        public VertexGradient colorGradient { get; set; } = new VertexGradient(new Color(1f, 1f, 1f, 1f));
        public TextAlignmentOptions alignment { get; set; } = TextAlignmentOptions.TopLeft;
        public bool richText { get; set; } = true;
        public int maxVisibleCharacters { get; set; } = 99999;
        public bool isTextObjectScaleStatic { get; set; }
        public float preferredWidth => UnityEngine.UI.TextEstimate.Width(text, fontSize);
        public float preferredHeight => UnityEngine.UI.TextEstimate.Height(text, fontSize, 1f);

        public void SetText(string sourceText) => text = sourceText;
        public void SetText(string sourceText, float arg0) => text = Format(sourceText, arg0, 0f, 0f);
        public void SetText(string sourceText, float arg0, float arg1) => text = Format(sourceText, arg0, arg1, 0f);
        public void SetText(string sourceText, float arg0, float arg1, float arg2) => text = Format(sourceText, arg0, arg1, arg2);
        public virtual void ForceMeshUpdate(bool ignoreActiveState = false, bool forceTextReparsing = false) { }

        static string Format(string source, float a0, float a1, float a2)
        {
            if (source == null) return null;
            float[] args = { a0, a1, a2 };
            return s_Placeholder.Replace(source, m =>
            {
                int i = int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture);
                if (i > 2) return m.Value;
                string spec = m.Groups[2].Success ? m.Groups[2].Value : "";
                if (spec.Length == 0) return args[i].ToString(CultureInfo.InvariantCulture);
                if (spec[0] != '0' && int.TryParse(spec, NumberStyles.None, CultureInfo.InvariantCulture, out int decimals)) return args[i].ToString("F" + decimals, CultureInfo.InvariantCulture);
                return args[i].ToString(spec, CultureInfo.InvariantCulture);
            });
        }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text
    {
        public int sortingOrder { get; set; }
    }

    public class TMP_SubMesh : MonoBehaviour
    {
        public Renderer renderer { get { var r = GetComponent<Renderer>(); return r != null ? r : gameObject.AddComponent<Renderer>(); } }
    }
}
