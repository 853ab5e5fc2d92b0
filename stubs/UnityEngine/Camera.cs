// Stand-in for UnityEngine.Camera: an orthographic camera centred on its position, mapping screen points to world points.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        float? aspectSet;
        public static Camera main { get { var go = GameObject.FindWithTag("MainCamera"); return go != null ? go.GetComponent<Camera>() : null; } }
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float farClipPlane { get; set; } = 1000f;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public float aspect { get => aspectSet ?? (float)pixelWidth / pixelHeight; set => aspectSet = value; }

        Vector3 Centre => transform != null ? transform.position : Vector3.zero;
        float HalfH => orthographicSize;
        float HalfW => orthographicSize * aspect;

        /// <summary>
        /// The mappings always use orthographic maths; orthographic set to false and fieldOfView
        /// are stored but never used, whereas Unity projects in perspective then.
        /// </summary>
        public Vector3 ViewportToWorldPoint(Vector3 v) { var c = Centre; return new Vector3(c.x + (v.x - 0.5f) * 2f * HalfW, c.y + (v.y - 0.5f) * 2f * HalfH, c.z + v.z); }
        public Vector3 WorldToViewportPoint(Vector3 w) { var c = Centre; return new Vector3((w.x - c.x) / (2f * HalfW) + 0.5f, (w.y - c.y) / (2f * HalfH) + 0.5f, w.z - c.z); }
        public Vector3 ScreenToViewportPoint(Vector3 s) => new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z);
        public Vector3 ViewportToScreenPoint(Vector3 v) => new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(ScreenToViewportPoint(s));
        public Vector3 WorldToScreenPoint(Vector3 w) => ViewportToScreenPoint(WorldToViewportPoint(w));
    }
}
