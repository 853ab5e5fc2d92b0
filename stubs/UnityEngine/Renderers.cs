// Stand-in for UnityEngine's renderers and canvases: components that hold their values and draw nothing.
namespace UnityEngine
{
    public partial class Renderer
    {
        Material shared, own;
        Material[] sharedArr;
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public Material sharedMaterial { get => shared; set { shared = value; own = null; sharedArr = null; } }
        public Material material
        {
            get { if (own == null) { own = new Material(shared) { name = (shared != null ? shared.name : "Default") + " (Instance)" }; shared = own; } return own; }
            set { shared = own = value; sharedArr = null; }
        }
    }

    public sealed partial class SpriteRenderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public Vector2 size { get; set; }
    }

    public sealed class MeshRenderer : Renderer { }

    public sealed class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        /// <summary>
        /// Clear has an empty body, since nothing is drawn here; Unity's Clear removes the trail's
        /// points.
        /// </summary>
        public void Clear() { }
    }

    public sealed class Canvas : Behaviour
    {
        public bool overrideSorting { get; set; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
    }
}
