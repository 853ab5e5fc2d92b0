// Stand-in for the Unity engine (UnityEngine): the core type hierarchy. Members live in the other files of this folder.
namespace UnityEngine
{
    public partial class Object { }
    public partial class Component : Object { }
    public partial class Behaviour : Component { }
    public partial class MonoBehaviour : Behaviour { }
    public partial class ScriptableObject : Object { }
    public sealed partial class GameObject : Object { }
    public partial class Transform : Component { }
    public sealed partial class RectTransform : Transform { }
    public partial class Renderer : Component { }
    public sealed partial class SpriteRenderer : Renderer { }
    public partial class Texture : Object { }
    public sealed partial class Texture2D : Texture { }
    public sealed partial class Sprite : Object { }
    public partial class Material : Object { }
    public sealed partial class Shader : Object { }
    public sealed partial class Font : Object { }
    public sealed partial class AudioClip : Object { }
    public partial class TextAsset : Object { }
    public partial class YieldInstruction { }
    public sealed partial class Coroutine : YieldInstruction { }
    public partial struct Vector2 { public float x, y; public Vector2(float x, float y) { this.x = x; this.y = y; } }
    public partial struct Vector3 { public float x, y, z; public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; } }
    public partial struct Vector4 { public float x, y, z, w; }
    public partial struct Quaternion { public float x, y, z, w; }
    public partial struct Color { public float r, g, b, a; public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; } }
    public partial struct Color32 { public byte r, g, b, a; }
    public partial struct Rect { }
    [System.AttributeUsage(System.AttributeTargets.Field)] public sealed class SerializeField : System.Attribute { }
}
