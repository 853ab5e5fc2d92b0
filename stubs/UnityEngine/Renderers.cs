// Stand-in for UnityEngine's renderers and canvases: components that hold their values and draw nothing.
namespace UnityEngine
{
    public partial class Renderer
    {
        Material shared, own;
        Material[] sharedArr;
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }
        public bool isVisible => enabled && gameObject != null && gameObject.activeInHierarchy;
        public Material sharedMaterial { get => shared; set { shared = value; own = null; sharedArr = null; } }
        public Material material
        {
            get { if (own == null) { own = new Material(shared) { name = (shared != null ? shared.name : "Default") + " (Instance)" }; shared = own; } return own; }
            set { shared = own = value; sharedArr = null; }
        }
        public Material[] sharedMaterials { get => sharedArr ?? (shared != null ? new[] { shared } : new Material[0]); set { sharedArr = value; shared = value != null && value.Length > 0 ? value[0] : null; own = null; } }
        public Material[] materials { get { if (sharedArr == null) return new[] { material }; for (int i = 0; i < sharedArr.Length; i++) sharedArr[i] = new Material(sharedArr[i]); own = shared = sharedArr.Length > 0 ? sharedArr[0] : null; return sharedArr; } set => sharedMaterials = value; }
    }

    public enum SpriteDrawMode { Simple, Sliced, Tiled }
    public enum SpriteMaskInteraction { None, VisibleInsideMask, VisibleOutsideMask }

    public sealed partial class SpriteRenderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public SpriteDrawMode drawMode { get; set; }
        public SpriteMaskInteraction maskInteraction { get; set; }
        public Vector2 size { get; set; }
    }

    public sealed class MeshRenderer : Renderer { }

    public sealed class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public bool emitting { get; set; } = true;
        public void Clear() { }
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public sealed class Canvas : Behaviour
    {
        public static event System.Action willRenderCanvases;
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public bool overrideSorting { get; set; }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public float scaleFactor { get; set; } = 1f;
        public static void ForceUpdateCanvases() => willRenderCanvases?.Invoke();
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }
}
