// Not a Unity API: the one class through which a host (the start, the tests) drives the headless Unity
// stand-in. It runs frames of the player loop, registers scenes and assets, and feeds input and the screen.
using System;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>Destroys every object, clears scenes, assets, input, time and coroutines, and points
        /// Application.persistentDataPath (and so PlayerPrefs and Parse files) at the given folder.</summary>
        public static void Reset(string persistentDataPath = null) { }
        /// <summary>Seconds one frame lasts (Time.deltaTime before timeScale). 1/60 by default.</summary>
        public static float frameSeconds = 1f / 60f;
        public static void RunFrame() { }
        public static void RunFrames(int count) { }
        /// <summary>Runs frames until the condition holds or maxFrames have run; true when it held.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames) { return false; }
        /// <summary>A scene by name: the builder creates the scene's objects when it is loaded.</summary>
        public static void RegisterScene(string name, Action build) { }
        /// <summary>An asset for Resources.Load(path).</summary>
        public static void RegisterAsset(string path, Object asset) { }
        public static void SetTouches(params Touch[] touches) { }
        public static void SetKey(KeyCode key, bool down) { }
        public static void SetButton(string buttonName, bool down) { }
        public static void SetMouse(Vector3 position, bool leftButtonDown) { }
        /// <summary>Clicks the GUI.Button / GUILayout.Button with this text on the next OnGUI pass.</summary>
        public static void ClickButton(string text) { }
        public static void SetScreen(int width, int height, float dpi) { }
    }
}
