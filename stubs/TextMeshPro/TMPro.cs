// Stand-in for TextMeshPro (TMPro): text components that hold their text, colour, font and material.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
        public virtual Material fontSharedMaterial { get; set; }
        public float fontSize { get; set; } = 36f;
        public float alpha { get => color.a; set { var c = color; c.a = value; color = c; } }

        public void SetText(string sourceText) => text = sourceText;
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
