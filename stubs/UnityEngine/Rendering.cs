// Stands in for Unity's cameras, physics raycasts (against box colliders), and the rendering, audio and animation
// components. Nothing is drawn or played: these keep the values set on them; cameras and raycasts do real math.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        float _aspect = -1f;
        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject g in Host.objects)
                {
                    if (g.tag != "MainCamera" || !g.activeInHierarchy) continue;
                    Camera c = g.GetComponent<Camera>();
                    if (!(c is null) && c.enabled) return c;
                }
                return null;
            }
        }
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float depth { get; set; }
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        /// <summary>Screen width over height unless set.</summary>
        public float aspect { get { return _aspect > 0f ? _aspect : (float)Screen.width / Screen.height; } set { _aspect = value; } }
        public RenderTexture targetTexture { get; set; }

        /// <summary>A screen point (pixels, with z the distance in front of the camera) in camera space.</summary>
        Vector3 View(Vector3 p)
        {
            float x = p.x / Screen.width * 2f - 1f, y = p.y / Screen.height * 2f - 1f;
            float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * p.z;
            return new Vector3(x * h * aspect, y * h, p.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return transform.position + transform.rotation * View(position); }
        public Ray ScreenPointToRay(Vector3 position)
        {
            position.z = nearClipPlane;
            Vector3 origin = ScreenToWorldPoint(position);
            return new Ray(origin, orthographic ? transform.forward : origin - transform.position);
        }
        /// <summary>
        /// Render does nothing in this stub; in Unity it renders the camera's view once, into
        /// targetTexture when one is set.
        /// </summary>
        public void Render() { }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public float distance { get; set; }
    }
    public class Physics
    {
        /// <summary>The nearest enabled BoxCollider on an active object whose layer is in the mask, the box placed by
        /// its transform (position, rotation, scale) with its center and size. A ray starting inside a box misses it.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            bool hit = false;
            Vector3 dir = direction.normalized;
            foreach (GameObject g in Host.objects)
            {
                if (!g.activeInHierarchy || (layerMask & (1 << g.layer)) == 0) continue;
                foreach (Component c in g.components)
                {
                    // Only BoxColliders are tested here, so a ray passes through MeshColliders and
                    // other collider shapes that Unity's Raycast would hit.
                    BoxCollider box = c as BoxCollider;
                    if (box is null || !box.enabled) continue;
                    Vector3 o = g.transform.InverseTransformPoint(origin), d = g.transform.InverseTransformPoint(origin + dir) - o;
                    Vector3 min = box.center - box.size * 0.5f, max = box.center + box.size * 0.5f;
                    float enter = float.NegativeInfinity, exit = maxDistance;
                    for (int i = 0; i < 3 && enter <= exit; i++)
                    {
                        if (Mathf.Abs(d[i]) < 1E-09f) { if (o[i] < min[i] || o[i] > max[i]) exit = float.NegativeInfinity; continue; }
                        float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                        enter = Mathf.Max(enter, Mathf.Min(t1, t2));
                        exit = Mathf.Min(exit, Mathf.Max(t1, t2));
                    }
                    if (enter < 0f || enter > exit || (hit && enter >= hitInfo.distance)) continue;
                    hit = true;
                    hitInfo = new RaycastHit { point = origin + dir * enter, distance = enter };
                }
            }
            return hit;
        }
    }
    /// <summary>Unity's built-in layers and the names the game uses.</summary>
    public struct LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }, { "triggers", 8 }
        };
        public static int NameToLayer(string layerName) { int layer; return layers.TryGetValue(layerName, out layer) ? layer : -1; }
    }

    public class Collider : Component { public bool enabled { get; set; } = true; }
    public sealed class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }
    public sealed class MeshCollider : Collider { public Mesh mesh { get; set; } }   // obsolete alias of sharedMesh
    /// <summary>No simulation: MovePosition moves the transform.</summary>
    public sealed class Rigidbody : Component
    {
        public Vector3 inertiaTensor { get; set; } = Vector3.one;
        public float maxAngularVelocity { get; set; } = 7f;
        public void MovePosition(Vector3 position) { transform.position = position; }
    }

    public class Renderer : Component
    {
        Material[] _materials = new Material[0];
        public bool enabled { get; set; } = true;
        public Material material
        {
            get { return _materials.Length > 0 ? _materials[0] : null; }
            set { if (_materials.Length == 0) _materials = new Material[1]; _materials[0] = value; }
        }
        public Material[] materials { get { return (Material[])_materials.Clone(); } set { _materials = (Material[])value.Clone(); } }
        public bool useLightProbes { get; set; }
    }
    public class MeshRenderer : Renderer { }
    public sealed class MeshFilter : Component { public Mesh mesh { get; set; } }
    public sealed class Mesh : Object { }
    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
        public float GetFloat(string propertyName) { float v; return floats.TryGetValue(propertyName, out v) ? v : 0f; }
        public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
        public Color GetColor(string propertyName) { Color c; return colors.TryGetValue(propertyName, out c) ? c : Color.white; }
    }
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }
    public enum TextureFormat { RGB24 = 3 }
    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>
        /// The format and mipmap arguments are ignored here, while Unity creates the texture in
        /// that format and with mipmaps when asked.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
        /// <summary>
        /// ReadPixels leaves the texture unchanged in this stub; Unity copies the given rectangle
        /// of the active render target into it.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        /// <summary>Nothing is rendered, so there are no pixels to encode: an empty array.</summary>
        public byte[] EncodeToPNG() { return new byte[0]; }
    }
    public class RenderTexture : Texture
    {
        /// <summary>
        /// The depth argument is ignored here; Unity gives the texture a depth buffer with that
        /// many bits.
        /// </summary>
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        public static RenderTexture active { get; set; }
    }
    public enum PrimitiveType { Cube = 3 }

    /// <summary>Triggers are kept as set parameters (GetBool reads them, as in Unity).</summary>
    public class Animator : Behaviour
    {
        readonly HashSet<int> set = new HashSet<int>();
        public void SetTrigger(int id) { set.Add(id); }
        public bool GetBool(int id) { return set.Contains(id); }
        public static int StringToHash(string name)
        {
            int hash = 0;
            foreach (char c in name) hash = hash * 31 + c;
            return hash;
        }
    }
    public sealed class AudioClip : Object { }
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying never turns back to false in this stub, while in Unity it does once the clip
        /// has finished playing.
        /// </summary>
        public void Play() { isPlaying = true; }
    }
    public sealed class AudioLowPassFilter : Behaviour { public float cutoffFrequency { get; set; } = 5000f; }
    public sealed class AudioListener : Behaviour { public static float volume { get; set; } = 1f; }
}
