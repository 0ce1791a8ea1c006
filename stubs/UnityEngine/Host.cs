// Not a Unity API: the one class through which a host (the start, the tests) drives the headless Unity
// stand-in. It runs frames of the player loop, registers scenes and assets, and feeds input and the screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>Every Debug.Log* line since the last Reset.</summary>
        public static readonly List<string> log = new List<string>();
        /// <summary>Set by Application.Quit (the process goes on).</summary>
        public static bool quitRequested;
        /// <summary>What Application.platform reports; Reset sets it back to Android.</summary>
        public static RuntimePlatform platform = RuntimePlatform.Android;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        internal static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        internal static string pendingLevel, asyncLevel, dataPath, click;
        internal static AsyncOperation asyncLoad;
        internal static bool inGUI;
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float time, rate;
        }

        /// <summary>Destroys every object, clears scenes, assets, input, time (and frameSeconds) and coroutines, and points
        /// Application.persistentDataPath (and so PlayerPrefs and Parse files) at the given folder.</summary>
        public static void Reset(string persistentDataPath = null)
        {
            foreach (GameObject g in objects.ToArray()) if (g.transform._parent is null) DestroyNow(g);
            objects.Clear();
            behaviours.Clear();
            pendingDestroy.Clear();
            coroutines.Clear();
            invokes.Clear();
            assets.Clear();
            scenes.Clear();
            pendingLevel = asyncLevel = click = null;
            asyncLoad = null;
            quitRequested = false;
            platform = RuntimePlatform.Android;
            Input.Clear();
            Time.Reset();
            frameSeconds = 1f / 60f;
            Screen.Reset();
            Application.Reset();
            Random.Reset();
            RenderTexture.active = null;
            AudioListener.volume = 1f;
            AndroidJavaObject.calls.Clear();
            AndroidJavaObject.answers.Clear();
            AndroidJavaObject.proxies.Clear();
            lock (log) log.Clear();
            dataPath = persistentDataPath;
            if (dataPath != null) Directory.CreateDirectory(dataPath);
            PlayerPrefs.Unload();
        }

        /// <summary>Seconds one frame lasts (Time.deltaTime before timeScale). 1/60 by default.</summary>
        public static float frameSeconds = 1f / 60f;

        /// <summary>One frame: Start (first frame of a script), FixedUpdate, Update, invokes, coroutines, LateUpdate,
        /// OnGUI; then the destroys and level loads queued in it.</summary>
        public static void RunFrame()
        {
            Time.Advance(frameSeconds);
            MonoBehaviour[] all = behaviours.ToArray();
            foreach (MonoBehaviour b in all)
            {
                if (!b.live || b.started) continue;
                b.started = true;
                IEnumerator routine = Message(b, "Start") as IEnumerator;
                if (routine != null) b.StartCoroutine(routine);
            }
            Each(all, "FixedUpdate");
            Each(all, "Update");
            foreach (Invocation i in invokes.ToArray())
            {
                if (!invokes.Contains(i) || Time.time < i.time) continue;
                if (i.rate > 0f) i.time += i.rate;
                else invokes.Remove(i);
                Message(i.owner, i.method);
            }
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && coroutines.Contains(c) && Ready(c)) Step(c);
            Each(all, "LateUpdate");
            inGUI = true;
            Each(all, "OnGUI");
            inGUI = false;
            click = null;
            while (pendingDestroy.Count > 0)
            {
                Object[] doomed = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in doomed) DestroyNow(o);
            }
            if (asyncLoad != null)
            {
                if (asyncLoad.progress < 0.9f) asyncLoad.progress = Math.Min(0.9f, asyncLoad.progress + 0.3f);
                else
                {
                    AsyncOperation op = asyncLoad;
                    asyncLoad = null;
                    Load(asyncLevel);
                    op.progress = 1f;
                    op.isDone = true;
                }
            }
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                Load(level);
            }
            Input.EndFrame();
        }
        public static void RunFrames(int count) { for (int i = 0; i < count; i++) RunFrame(); }
        /// <summary>Runs frames until the condition holds or maxFrames have run; true when it held. Each frame also
        /// lets a millisecond of real time pass, so work on other threads (Parse's tasks) can come back.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; !condition(); i++)
            {
                if (i >= maxFrames) return false;
                RunFrame();
                System.Threading.Thread.Sleep(1);
            }
            return true;
        }

        /// <summary>A scene by name: the builder creates the scene's objects when it is loaded. The level index is
        /// the registration order.</summary>
        public static void RegisterScene(string name, Action build)
        {
            scenes.RemoveAll(s => s.Key == name);
            scenes.Add(new KeyValuePair<string, Action>(name, build));
        }
        /// <summary>An asset for Resources.Load(path). A GameObject becomes a prefab (see MakePrefab).</summary>
        public static void RegisterAsset(string path, Object asset)
        {
            assets[path] = asset;
            if (asset is GameObject) MakePrefab((GameObject)asset);
        }
        /// <summary>Takes a hierarchy out of the scene: no more messages, not found by Find*, kept by level loads;
        /// Instantiate copies it into the scene. Build it inactive (and SetActive(true) after this call) to keep
        /// its scripts from waking.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            foreach (GameObject g in go.Tree())
            {
                g.inScene = false;
                objects.Remove(g);
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>()) { behaviours.Remove(b); Stop(b); }
            }
            return go;
        }

        /// <summary>The touches of the next frame. A Began or Moved touch turns Stationary after that frame and an
        /// Ended or Canceled one goes away, as fingers do.</summary>
        public static void SetTouches(params Touch[] touches) { Input.touchList = touches.ToList(); }
        public static void SetKey(KeyCode key, bool down) { Input.Set("k" + key, down); }
        public static void SetButton(string buttonName, bool down) { Input.Set("b" + buttonName, down); }
        public static void SetMouse(Vector3 position, bool leftButtonDown) { Input.mousePosition = position; Input.Set("m0", leftButtonDown); }
        /// <summary>Clicks the GUI.Button / GUILayout.Button with this text on the next OnGUI pass.</summary>
        public static void ClickButton(string text) { click = text; }
        public static void SetScreen(int width, int height, float dpi) { Screen.SetResolution(width, height, Screen.fullScreen); Screen.dpi = dpi; }

        internal static string DataPath()
        {
            if (dataPath == null)
            {
                dataPath = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(dataPath)) dataPath = Path.Combine(Directory.GetCurrentDirectory(), "PersistentData");
                Directory.CreateDirectory(dataPath);
            }
            return dataPath;
        }

        internal static bool Clicked(string text)
        {
            if (!inGUI || click == null || click != text) return false;
            click = null;
            return true;
        }

        /// <summary>A message method by name on any access level, most derived first, with at most one parameter
        /// (the parameterless one first).</summary>
        internal static MethodInfo Find(Type type, string name)
        {
            Dictionary<string, MethodInfo> known;
            if (!methods.TryGetValue(type, out known)) methods[type] = known = new Dictionary<string, MethodInfo>();
            MethodInfo m;
            if (known.TryGetValue(name, out m)) return m;
            for (Type t = type; m == null && t != null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return known[name] = m;
        }
        /// <summary>Calls a script's method; what it throws is logged, as Unity does, and the loop goes on.</summary>
        internal static object Call(MonoBehaviour b, MethodInfo m, object arg)
        {
            try { return m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return null;
        }
        internal static object Message(MonoBehaviour b, string name, object arg = null)
        {
            MethodInfo m = Find(b.GetType(), name);
            return m == null ? null : Call(b, m, arg);
        }
        static void Each(MonoBehaviour[] all, string name) { foreach (MonoBehaviour b in all) if (b.live && b.started) Message(b, name); }
        internal static void Broadcast(string name, object arg) { foreach (MonoBehaviour b in behaviours.ToArray()) if (b.live) Message(b, name, arg); }

        /// <summary>Brings a script's messages in line with its state: Awake once its object is active, OnEnable /
        /// OnDisable as it goes live or not; an inactive object's coroutines and invokes stop.</summary>
        internal static void Refresh(MonoBehaviour b)
        {
            GameObject g = b.go;
            if (g is null || !g.inScene || b.destroyed) return;
            if (!b.awoken && g.activeInHierarchy) { b.awoken = true; Message(b, "Awake"); }
            bool on = b.awoken && !b.destroyed && b._enabled && g.activeInHierarchy;
            if (on != b.live) { b.live = on; Message(b, on ? "OnEnable" : "OnDisable"); }
            if (!g.activeInHierarchy) Stop(b);
        }
        internal static void RefreshTree(GameObject go)
        {
            if (!go.inScene) return;
            foreach (GameObject g in go.Tree()) foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray()) Refresh(b);
        }
        static void Stop(MonoBehaviour b)
        {
            coroutines.RemoveAll(c => c.owner == b);
            invokes.RemoveAll(i => i.owner == b);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine)
        {
            if (b.go is null || !b.go.inScene || !b.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + b.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { routine = routine, owner = b };
            coroutines.Add(c);
            Step(c);
            return c;
        }
        static void Step(Coroutine c)
        {
            try { c.done = !c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); c.done = true; }
            if (c.done) { coroutines.Remove(c); return; }
            c.wait = c.routine.Current;
            c.frame = Time.frameCount;
            WaitForSeconds w = c.wait as WaitForSeconds;
            if (w != null) c.until = Time.time + w.seconds;
        }
        /// <summary>Every yield waits at least until the next frame; null or anything else just that.</summary>
        static bool Ready(Coroutine c)
        {
            if (Time.frameCount <= c.frame) return false;
            if (c.wait is WaitForSeconds) return Time.time >= c.until;
            if (c.wait is Coroutine) return ((Coroutine)c.wait).done;
            if (c.wait is WWW) return ((WWW)c.wait).isDone;
            if (c.wait is AsyncOperation) return ((AsyncOperation)c.wait).isDone;
            return true;
        }

        /// <summary>Destroys at once: OnDisable then OnDestroy through the hierarchy, which goes with it.</summary>
        internal static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed || o is Transform) return;
            GameObject go = o as GameObject;
            List<Component> doomed = go is null ? (o is Component ? new List<Component> { (Component)o } : null)
                : go.Tree().SelectMany(g => g.components).ToList();
            if (doomed == null) { o.destroyed = true; return; }
            foreach (MonoBehaviour b in doomed.OfType<MonoBehaviour>())
                if (b.live) { b.live = false; Message(b, "OnDisable"); }
            foreach (MonoBehaviour b in doomed.OfType<MonoBehaviour>())
                if (b.awoken && !(b.go is null) && b.go.inScene) Message(b, "OnDestroy");
            foreach (Component c in doomed)
            {
                c.destroyed = true;
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null) { behaviours.Remove(b); Stop(b); }
            }
            if (go is null)
            {
                Component c = (Component)o;
                if (!(c.go is null)) c.go.components.Remove(c);
                return;
            }
            foreach (GameObject g in go.Tree()) { g.destroyed = true; objects.Remove(g); }
            if (!(go.transform._parent is null)) go.transform._parent.children.Remove(go.transform);
        }

        /// <summary>Destroys the roots not kept by DontDestroyOnLoad, builds the scene, sends OnLevelWasLoaded.</summary>
        static void Load(string name)
        {
            int index = scenes.FindIndex(s => s.Key == name);
            if (index < 0)
            {
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject g in objects.ToArray()) if (g.transform._parent is null && !g.keep) DestroyNow(g);
            Application.loadedLevelName = name;
            Application.loadedLevel = index;
            try { scenes[index].Value(); }
            catch (Exception e) { Debug.LogException(e); }
            Broadcast("OnLevelWasLoaded", index);
        }
    }
}
