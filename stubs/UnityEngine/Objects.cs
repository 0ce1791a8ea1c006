// Stands in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform and the
// coroutine yield types. Messages (Awake, OnEnable, Start, Update ...) are sent by Host, the headless player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        string _name;
        internal bool destroyed;

        public string name
        {
            get { Component c = this as Component; return c != null && !(c.go is null) ? c.go.name : _name; }
            set { Component c = this as Component; if (c != null && !(c.go is null)) c.go.name = value; else _name = value; }
        }

        /// <summary>Queued; takes effect at the end of the frame (the next frame's end when called between frames).</summary>
        public static void Destroy(Object obj) { if (!(obj is null) && !obj.destroyed) Host.pendingDestroy.Add(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.go;
            if (!(go is null)) go.transform.root.go.keep = true;
        }
        public static Object Instantiate(Object original) { return Clone(original, false, Vector3.zero, Quaternion.identity); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, true, position, rotation); }
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject g in Host.objects)
            {
                if (!g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) found.Add(g);
                found.AddRange(g.components.Where(type.IsInstanceOfType));
            }
            Array typed = Array.CreateInstance(type, found.Count);
            Array.Copy(found.ToArray(), typed, found.Count);
            return (Object[])typed;
        }

        static bool Alive(Object o) { return !(o is null) && !o.destroyed; }
        /// <summary>As in Unity, a destroyed object equals null.</summary>
        public static bool operator ==(Object x, Object y) { bool a = Alive(x), b = Alive(y); return a && b ? ReferenceEquals(x, y) : a == b; }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public override bool Equals(object other) { return this == other as Object; }
        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        /// <summary>Copies the hierarchy of a GameObject (or of a Component's GameObject, returning the copied
        /// Component) with its components' fields; references into the copied hierarchy (also inside arrays and
        /// lists) point at the copies. Awake/OnEnable run on the copy.</summary>
        static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).go;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = CopyTree(source, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (!(pair.Key is Component)) continue;
                // Every declared instance field is copied, private ones without [SerializeField]
                // included, whereas Unity's Instantiate copies only serialized fields and leaves
                // the rest as a newly created component has them.
                for (Type t = pair.Key.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
            }
            root.name = source.name + "(Clone)";
            if (place) { root.transform.position = position; root.transform.rotation = rotation; }
            List<GameObject> tree = root.Tree();
            foreach (GameObject g in tree) { g.inScene = true; Host.objects.Add(g); Host.behaviours.AddRange(g.components.OfType<MonoBehaviour>()); }
            foreach (GameObject g in tree) foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray()) Host.Refresh(b);
            return map[original];
        }
        static GameObject CopyTree(GameObject s, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject d = new GameObject(s.name, false);
            d.tag = s.tag;
            d.layer = s.layer;
            d.activeSelfValue = s.activeSelfValue;
            map[s] = d;
            Transform st = s.transform, dt = d.transform;
            map[st] = dt;
            dt.localPosition = st.localPosition;
            dt.localRotation = st.localRotation;
            dt.localScale = st.localScale;
            if (!(parent is null)) { dt._parent = parent; parent.children.Add(dt); }
            foreach (Component c in s.components)
            {
                if (c is Transform) continue;
                Component k = d.AddComponentRaw(c.GetType());
                if (c is Behaviour) ((Behaviour)k)._enabled = ((Behaviour)c)._enabled;
                map[c] = k;
            }
            foreach (Transform child in st.children) CopyTree(child.go, dt, map);
            return d;
        }
        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            Object copy;
            if (!(o is null)) return map.TryGetValue(o, out copy) ? copy : value;
            Array a = value as Array;
            if (a != null && a.Rank == 1)
            {
                Array n = (Array)a.Clone();
                if (!a.GetType().GetElementType().IsValueType)
                    for (int i = 0; i < n.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
                return n;
            }
            if (value != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList n = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value) n.Add(Remap(item, map));
                return n;
            }
            // Any other reference value, such as a plain class instance or a dictionary, is
            // returned as is, so original and copy share it; Unity instead gives the copy its own
            // instance of serialized [Serializable] class fields.
            return value;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go is null ? null : go.transform; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public bool active { get { return go.active; } set { go.active = value; } }   // obsolete Unity 4 API
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }      // obsolete Unity 4 API
        public Camera camera { get { return GetComponent<Camera>(); } }               // obsolete Unity 4 API
        public Renderer renderer { get { return GetComponent<Renderer>(); } }         // obsolete Unity 4 API
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(false); }
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;
        /// <summary>On an active object, switching it sends OnEnable / OnDisable.</summary>
        public bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; if (this is MonoBehaviour) Host.Refresh((MonoBehaviour)this); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;   // live: OnEnable sent and OnDisable not yet

        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Host.Find(GetType(), methodName);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            return StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }));
        }
        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0f); }
        /// <summary>Runs on scaled time; a repeatRate of 0 or less runs it once.</summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            if (Host.Find(GetType(), methodName) == null) Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
            else Host.invokes.Add(new Host.Invocation { owner = this, method = methodName, time = Time.time + time, rate = repeatRate });
        }
        public void CancelInvoke() { Host.invokes.RemoveAll(i => i.owner == this); }
        public static void print(object message) { Debug.Log(message); }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal object wait;
        internal int frame;
        internal float until;
        internal bool done;
    }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class AsyncOperation : YieldInstruction
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true, inScene, keep;
        readonly Transform _transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            this.inScene = inScene;
            _transform = new Transform { go = this };
            components.Add(_transform);
            if (inScene) Host.objects.Add(this);
        }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is accepted as a tag here and layer takes any int, whereas Unity throws for a
        /// tag not defined in the project and rejects a layer outside 0 to 31.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf { get { return activeSelfValue; } }
        public bool activeInHierarchy
        {
            get { return activeSelfValue && (_transform._parent is null || _transform._parent.go.activeInHierarchy); }
        }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }   // obsolete Unity 4 API
        public Renderer renderer { get { return GetComponent<Renderer>(); } }                 // obsolete Unity 4 API
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }              // obsolete Unity 4 API

        /// <summary>Sends OnEnable / OnDisable through the hierarchy (Awake first where it has not run);
        /// deactivation stops the coroutines and invokes of its scripts.</summary>
        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            activeSelfValue = value;
            Host.RefreshTree(this);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T) return (T)(object)c;
            return default(T);
        }
        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>(false).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Tree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        /// <summary>On an active object Awake and OnEnable run at once; Start runs before its first Update.</summary>
        public Component AddComponent(Type componentType)
        {
            Component c = AddComponentRaw(componentType);
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null && inScene) { Host.behaviours.Add(b); Host.Refresh(b); }
            return c;
        }
        /// <summary>By class name: game classes (global namespace) or UnityEngine's.</summary>
        public Component AddComponent(string className)   // removed in Unity 5
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = a.GetType(className) ?? a.GetType("UnityEngine." + className);
                if (t != null && typeof(Component).IsAssignableFrom(t)) return AddComponent(t);
            }
            Debug.LogError("AddComponent asking for invalid class name '" + className + "'");
            return null;
        }
        internal Component AddComponentRaw(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            return c;
        }

        /// <summary>Calls the method on every script of an active object, with or without the argument; logs an error
        /// when no script has it.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
            {
                MethodInfo m = Host.Find(b.GetType(), methodName);
                if (m == null) continue;
                received = true;
                Host.Call(b, m, value);
            }
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>This object and its descendants, depth first as Unity lists them.</summary>
        internal List<GameObject> Tree()
        {
            List<GameObject> list = new List<GameObject>();
            AddTree(list);
            return list;
        }
        void AddTree(List<GameObject> list)
        {
            list.Add(this);
            foreach (Transform t in _transform.children) t.go.AddTree(list);
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject g = new GameObject(type.ToString());
            g.AddComponent<MeshFilter>();
            g.AddComponent<MeshRenderer>();
            // Every primitive gets a BoxCollider here, whereas Unity gives a sphere a
            // SphereCollider, a capsule a CapsuleCollider and a plane or quad a MeshCollider.
            g.AddComponent<BoxCollider>();
            return g;
        }
        /// <summary>
        /// An undefined tag gives null here, and an empty array from FindGameObjectsWithTag,
        /// whereas Unity throws for a tag not defined in the project.
        /// </summary>
        public static GameObject FindWithTag(string tag) { return Host.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Host.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray(); }
    }

    public class Transform : Component, IEnumerable   // foreach (Transform child in transform)
    {
        internal Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 _localPosition, _localScale = Vector3.one;
        Quaternion _localRotation = Quaternion.identity;
        internal Transform() { }

        public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
        public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; } }
        public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }
        public Vector3 localEulerAngles { get { return _localRotation.eulerAngles; } set { _localRotation = Quaternion.Euler(value); } }
        public Vector3 position
        {
            get { return _parent is null ? _localPosition : _parent.TransformPoint(_localPosition); }
            set { _localPosition = _parent is null ? value : _parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return _parent is null ? _localRotation : _parent.rotation * _localRotation; }
            set { _localRotation = _parent is null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { return _parent is null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }

        /// <summary>Keeps the world position, rotation and scale, as Unity's setter does.</summary>
        public Transform parent { get { return _parent; } set { SetParent(value, true); } }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            if (!(_parent is null)) _parent.children.Remove(this);
            _parent = p;
            if (!(p is null)) p.children.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                _localScale = p is null ? ws : Vector3.Scale(ws, Inverse(p.lossyScale));
            }
            Host.RefreshTree(go);
        }
        public Transform root { get { Transform t = this; while (!(t._parent is null)) t = t._parent; return t; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        /// <summary>A child by name, or a descendant by a path of names ("a/b").</summary>
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
                if ((t = t.children.FirstOrDefault(c => c.name == part)) is null) return null;
            return t;
        }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public Vector3 TransformPoint(Vector3 p)
        {
            p = _localRotation * Vector3.Scale(_localScale, p) + _localPosition;
            return _parent is null ? p : _parent.TransformPoint(p);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (!(_parent is null)) p = _parent.InverseTransformPoint(p);
            return Vector3.Scale(Inverse(_localScale), Quaternion.Inverse(_localRotation) * (p - _localPosition));
        }
        static Vector3 Inverse(Vector3 s) { return new Vector3(1f / s.x, 1f / s.y, 1f / s.z); }

        public void Rotate(float xAngle, float yAngle, float zAngle) { _localRotation = _localRotation * Quaternion.Euler(xAngle, yAngle, zAngle); }
        /// <summary>Obsolete Unity 4 overload: turns about a world axis through the pivot, angle in radians.</summary>
        public void RotateAround(Vector3 axis, float angle) { rotation = Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis) * rotation; }
        public void LookAt(Transform target) { LookAt(target.position); }
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d != Vector3.zero) rotation = Quaternion.LookRotation(d);
        }
    }
}
