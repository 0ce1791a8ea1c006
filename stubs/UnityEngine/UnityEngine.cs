// Scratch stubs: UnityEngine engine API -- only what src uses.
// NOTE: the code is written against the Unity 4.x API surface (Application.LoadLevel/loadedLevelName,
// Component.rigidbody/renderer/camera, Component.active/GameObject.active, AddComponent(string),
// Transform.RotateAround(axis, angle), MeshCollider.mesh, iPhoneSettings, WWW ...) but also has
// `using UnityEngine.UI` / `using UnityEngine.SceneManagement` (Unity 4.6 / 5.3+ namespaces; nothing
// from them is referenced). Bodies are dummies.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        public static void Destroy(Object obj) { }
        public static void DontDestroyOnLoad(Object target) { }
        public static Object Instantiate(Object original) { return null; }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return null; }
        public static Object[] FindObjectsOfType(Type type) { return null; }
        public static bool operator ==(Object x, Object y) { return ReferenceEquals(x, y); }
        public static bool operator !=(Object x, Object y) { return !ReferenceEquals(x, y); }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }   // required with ==
        public override int GetHashCode() { return 0; }
    }

    public class Component : Object
    {
        public Transform transform { get { return null; } }
        public GameObject gameObject { get { return null; } }
        public string tag { get; set; }
        public bool active { get; set; }                      // obsolete Unity 4 API
        public Rigidbody rigidbody { get { return null; } }   // obsolete Unity 4 API
        public Camera camera { get { return null; } }         // obsolete Unity 4 API
        public Renderer renderer { get { return null; } }     // obsolete Unity 4 API
        public T GetComponent<T>() { return default(T); }
        public Component GetComponent(Type type) { return null; }
        public T GetComponentInChildren<T>() { return default(T); }
        public T[] GetComponentsInChildren<T>() { return null; }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return null; }
        public Coroutine StartCoroutine(string methodName) { return null; }
        public Coroutine StartCoroutine(string methodName, object value) { return null; }
        public void Invoke(string methodName, float time) { }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { }
        public void CancelInvoke() { }
        public static void print(object message) { }
    }

    public sealed class Coroutine { }
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { public WaitForSeconds(float seconds) { } }
    public class AsyncOperation : YieldInstruction { public float progress { get { return 0f; } } }

    public sealed class GameObject : Object
    {
        public GameObject() { }
        public GameObject(string name) { }
        public Transform transform { get { return null; } }
        public GameObject gameObject { get { return this; } }
        public bool active { get; set; }                      // obsolete Unity 4 API
        public bool activeSelf { get { return false; } }
        public int layer { get; set; }
        public Renderer renderer { get { return null; } }     // obsolete Unity 4 API
        public void SetActive(bool value) { }
        public T GetComponent<T>() { return default(T); }
        public Component GetComponent(Type type) { return null; }
        public T GetComponentInChildren<T>() { return default(T); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return null; }
        public T[] GetComponents<T>() { return null; }
        public T AddComponent<T>() where T : Component { return null; }
        public Component AddComponent(Type componentType) { return null; }
        public Component AddComponent(string className) { return null; }   // removed in Unity 5
        public void SendMessage(string methodName) { }
        public static GameObject CreatePrimitive(PrimitiveType type) { return null; }
        public static GameObject FindWithTag(string tag) { return null; }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return null; }
    }

    public class Transform : Component, IEnumerable   // foreach (Transform child in transform)
    {
        public Vector3 position { get; set; }
        public Vector3 localPosition { get; set; }
        public Quaternion rotation { get; set; }
        public Quaternion localRotation { get; set; }
        public Vector3 localEulerAngles { get; set; }
        public Vector3 localScale { get; set; }
        public Vector3 forward { get; set; }
        public Vector3 up { get; set; }
        public Transform parent { get; set; }
        public Transform root { get { return null; } }
        public void RotateAround(Vector3 axis, float angle) { }   // obsolete Unity 4 overload
        public void Rotate(float xAngle, float yAngle, float zAngle) { }
        public void LookAt(Transform target) { }
        public IEnumerator GetEnumerator() { return null; }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return new Vector2(); } }
        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static bool operator ==(Vector2 lhs, Vector2 rhs) { return lhs.x == rhs.x && lhs.y == rhs.y; }
        public static bool operator !=(Vector2 lhs, Vector2 rhs) { return !(lhs == rhs); }   // required with ==
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
        public override bool Equals(object other) { return other is Vector2 && this == (Vector2)other; }
        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode(); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
        public static Vector3 Slerp(Vector3 a, Vector3 b, float t) { return a; }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    }

    public struct Vector4
    {
        public float x, y, z, w;
        public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    }

    public struct Quaternion
    {
        public static Quaternion identity { get { return new Quaternion(); } }
        public static Quaternion Euler(float x, float y, float z) { return identity; }
        public static Quaternion Inverse(Quaternion rotation) { return rotation; }
        public static Quaternion LookRotation(Vector3 forward) { return identity; }
        public static Quaternion operator *(Quaternion lhs, Quaternion rhs) { return lhs; }
        public static Vector3 operator *(Quaternion rotation, Vector3 point) { return point; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
    }

    public struct Rect { public Rect(float x, float y, float width, float height) { } }
    public struct Ray { public Vector3 origin { get; set; } public Vector3 direction { get; set; } }
    public struct RaycastHit { public Vector3 point { get { return default(Vector3); } } }
    public struct Bounds { }
    public struct LayerMask { public static int NameToLayer(string layerName) { return 0; } }

    public struct Touch
    {
        public int fingerId { get { return 0; } }
        public Vector2 position { get { return default(Vector2); } }
        public Vector2 deltaPosition { get { return default(Vector2); } }
        public TouchPhase phase { get { return default(TouchPhase); } }
    }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public class Material : Object
    {
        public Color color { get; set; }
        public void SetFloat(string propertyName, float value) { }
        public void SetColor(string propertyName, Color color) { }
    }
    public sealed class Mesh : Object { }
    public class Texture : Object { }
    public enum TextureFormat { RGB24 = 3 }
    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) { }
        public void ReadPixels(Rect source, int destX, int destY) { }
        public byte[] EncodeToPNG() { return null; }
    }
    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { }
        public static RenderTexture active { get; set; }
    }
    public class TextAsset : Object { }
    public class AssetBundle : Object { }
    public sealed class AnimationCurve
    {
        public WrapMode postWrapMode { get; set; }
        public float Evaluate(float time) { return 0f; }
        public int AddKey(float time, float value) { return 0; }
    }
    public enum WrapMode { Clamp = 1 }

    public sealed class Camera : Behaviour
    {
        public static Camera main { get { return null; } }
        public float fieldOfView { get; set; }
        public float nearClipPlane { get; set; }
        public float depth { get; set; }
        public float aspect { get; set; }
        public RenderTexture targetTexture { get; set; }
        public Ray ScreenPointToRay(Vector3 position) { return default(Ray); }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
        public void Render() { }
    }
    public sealed class Rigidbody : Component
    {
        public Vector3 inertiaTensor { get; set; }
        public float maxAngularVelocity { get; set; }
        public void MovePosition(Vector3 position) { }
    }
    public class Collider : Component { public bool enabled { get; set; } }
    public sealed class BoxCollider : Collider { public Vector3 center { get; set; } public Vector3 size { get; set; } }
    public sealed class MeshCollider : Collider { public Mesh mesh { get; set; } }   // obsolete alias of sharedMesh
    public class Renderer : Component
    {
        public bool enabled { get; set; }
        public Material material { get; set; }
        public Material[] materials { get; set; }
        public bool useLightProbes { get; set; }
    }
    public class MeshRenderer : Renderer { }
    public sealed class MeshFilter : Component { public Mesh mesh { get; set; } }
    public class Animator : Behaviour
    {
        public void SetTrigger(int id) { }
        public static int StringToHash(string name) { return 0; }
    }
    public sealed class AudioLowPassFilter : Behaviour { public float cutoffFrequency { get; set; } }
    public sealed class AudioListener : Behaviour { public static float volume { get; set; } }

    public sealed class WWW
    {
        public WWW(string url) { }
        public AssetBundle assetBundle { get { return null; } }
        public byte[] bytes { get { return null; } }
    }

    public enum PrimitiveType { Cube = 3 }
    public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7 }
    public enum KeyCode { Backspace = 8, Return = 13, Escape = 27, Space = 32, G = 103 }

    public static class Debug
    {
        public static void Log(object message) { }
        public static void LogError(object message) { }
        public static void LogWarning(object message) { }
        public static void Break() { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
    }

    public sealed class Application
    {
        public static RuntimePlatform platform { get { return default(RuntimePlatform); } }
        public static string persistentDataPath { get { return null; } }
        public static string loadedLevelName { get { return null; } }   // obsolete (Unity 5.3+: SceneManager)
        public static int loadedLevel { get { return 0; } }             // obsolete
        public static int targetFrameRate { get; set; }
        public static void LoadLevel(string name) { }                   // obsolete
        public static AsyncOperation LoadLevelAsync(string levelName) { return null; }   // obsolete
        public static void Quit() { }
    }

    public sealed class PlayerPrefs
    {
        public static void SetInt(string key, int value) { }
        public static int GetInt(string key) { return 0; }
        public static void SetFloat(string key, float value) { }
        public static float GetFloat(string key) { return 0f; }
        public static void SetString(string key, string value) { }
        public static string GetString(string key) { return null; }
        public static bool HasKey(string key) { return false; }
        public static void DeleteKey(string key) { }
        public static void DeleteAll() { }
    }

    public struct Mathf
    {
        public const float NegativeInfinity = float.NegativeInfinity;
        public const float Deg2Rad = (float)(Math.PI / 180.0);
        public static float Abs(float f) { return Math.Abs(f); }
        public static float Clamp(float value, float min, float max) { return value; }
        public static int Clamp(int value, int min, int max) { return value; }
        public static int Max(int a, int b) { return Math.Max(a, b); }
        public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
        public static float Repeat(float t, float length) { return t; }
        public static int RoundToInt(float f) { return (int)Math.Round(f); }
        public static float Sign(float f) { return f >= 0f ? 1f : -1f; }
        public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
    }

    public class Time
    {
        public static float time { get { return 0f; } }
        public static float deltaTime { get { return 0f; } }
        public static float fixedDeltaTime { get; set; }
        public static float realtimeSinceStartup { get { return 0f; } }
        public static float timeScale { get; set; }
    }

    public class Input
    {
        public static int touchCount { get { return 0; } }
        public static Touch[] touches { get { return null; } }
        public static bool GetButton(string buttonName) { return false; }
        public static bool GetButtonDown(string buttonName) { return false; }
        public static bool GetKeyDown(KeyCode key) { return false; }
    }

    public sealed class Screen
    {
        public static int width { get { return 0; } }
        public static int height { get { return 0; } }
        public static bool fullScreen { get; set; }
        public static void SetResolution(int width, int height, bool fullscreen) { }
    }

    public sealed class Resources
    {
        public static Object Load(string path) { return null; }
        public static AsyncOperation UnloadUnusedAssets() { return null; }
    }

    public sealed class Random
    {
        public static float Range(float min, float max) { return min; }
        public static int Range(int min, int max) { return min; }
    }

    public sealed class SystemInfo
    {
        public static string deviceModel { get { return null; } }
        public static string deviceUniqueIdentifier { get { return null; } }
        public static string operatingSystem { get { return null; } }
    }

    public class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { hitInfo = default(RaycastHit); return false; }
    }

    public class GUI
    {
        public static bool Button(Rect position, string text) { return false; }
        public static void Label(Rect position, string text) { }
        public static string TextArea(Rect position, string text) { return text; }
    }
    public sealed class GUILayoutOption { }
    public class GUILayout
    {
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static bool Button(string text, params GUILayoutOption[] options) { return false; }
        public static GUILayoutOption Height(float height) { return null; }
    }

    // iOS-only legacy API (Unity 3/4; removed in Unity 5)
    public enum iPhoneGeneration { }
    public sealed class iPhoneSettings { public static iPhoneGeneration generation { get { return default(iPhoneGeneration); } } }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}

// Namespaces imported by src but from which nothing is referenced.
// An empty namespace is not kept in an assembly, so each holds one internal marker type.
namespace UnityEngine.UI { internal static class NamespaceMarker { } }
namespace UnityEngine.SceneManagement { internal static class NamespaceMarker { } }
