// Stand-in for Unity's engine, not the engine: the level of live objects and the frame loop that
// Unity runs (Engine is the host's side, driven by example/ and the tests), with the GUI, input,
// time, level loading, log and saved preferences that this project's scripts call. See README.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static float step = 0.02f;
        public static readonly List<GameObject> level = new List<GameObject>();
        public static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static readonly List<string> drawn = new List<string>();
        public static Action<string> build;
        public static Vector2? click;
        public static KeyCode? key;
        internal static string next;
        internal static readonly List<Pending> pending = new List<Pending>();

        internal class Pending
        {
            public MonoBehaviour script;
            public string method;
            public IEnumerator routine;
            public float wait;
        }

        public static List<GameObject> Live() => level.Where(g => g.active).ToList();
        static List<MonoBehaviour> Scripts() => Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        public static void Frame()
        {
            foreach (MonoBehaviour s in Scripts().Where(s => !s.awoken))
                Wake(s);
            foreach (MonoBehaviour s in Scripts().Where(s => !s.started))
            {
                s.started = true;
                Call(s, "Start");
            }
            foreach (MonoBehaviour s in Scripts())
                Call(s, "Update");
            foreach (Pending p in pending.ToList())
                if (!level.Contains(p.script.gameObject))
                    pending.Remove(p);
                else if ((p.wait -= Time.deltaTime) <= 0)
                {
                    pending.Remove(p);
                    if (p.method != null)
                        Call(p.script, p.method);
                    else
                        Resume(p);
                }
            foreach (MonoBehaviour s in Scripts())
                Call(s, "LateUpdate");
            drawn.Clear();
            foreach (MonoBehaviour s in Scripts())
            {
                GUI.matrix = Matrix4x4.identity;
                // OnGUI runs once a frame here; Unity calls it once for each GUI event, often
                // several times a frame.
                Call(s, "OnGUI");
            }
            click = null;
            key = null;
            if (next != null)
                Load(next);
        }

        // Clears the level and has the host build the level of that name.
        public static void Load(string name)
        {
            level.Clear();
            pending.Clear();
            next = null;
            Application.loadedLevelName = name;
            build?.Invoke(name);
        }

        // Keeps an object and its children out of the running level, as a prefab.
        public static GameObject Prefab(GameObject g)
        {
            level.Remove(g);
            foreach (Transform child in g.transform.children)
                Prefab(child.gameObject);
            return g;
        }

        public static void Reset()
        {
            Load("");
            prefs.Clear();
            Time.timeScale = 1;
            Screen.width = 1280;
            Screen.height = 800;
            click = null;
            key = null;
            Social.Active = null;
        }

        internal static void Add(GameObject g)
        {
            level.Add(g);
            foreach (Transform child in g.transform.children)
                Add(child.gameObject);
        }

        internal static void Wake(MonoBehaviour s)
        {
            s.awoken = true;
            Call(s, "Awake");
        }

        internal static void Resume(Pending p)
        {
            if (!p.routine.MoveNext())
                return;
            p.wait = (p.routine.Current as WaitForSeconds)?.seconds ?? 0;
            pending.Add(p);
        }

        // Calls the named method, private ones too; what it throws is logged, as the engine does.
        static bool Call(MonoBehaviour s, string method, params object[] args)
        {
            MethodInfo m = s.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null)
                return false;
            try
            {
                m.Invoke(s, m.GetParameters().Length == 0 ? null : args);
            }
            catch (Exception e)
            {
                Debug.Log(e.InnerException ?? e);
            }
            return true;
        }

        internal static void Send(GameObject g, string method, params object[] args)
        {
            bool received = false;
            foreach (MonoBehaviour s in g.components.OfType<MonoBehaviour>().ToList())
                received |= Call(s, method, args);
            if (!received)
                Debug.Log("SendMessage " + method + " has no receiver!");
        }
    }

    public class Texture : Object
    {
        public int width, height;
        public Texture(int width, int height) { this.width = width; this.height = height; }
    }

    public class GUIStyle
    {
        public string name;
    }

    // Records what is drawn this frame, in screen pixels, for the host to print.
    public static class GUI
    {
        public static Matrix4x4 matrix = Matrix4x4.identity;

        static Rect OnScreen(Rect r) => new Rect(r.x * matrix.s.x + matrix.t.x, r.y * matrix.s.y + matrix.t.y, r.width * matrix.s.x, r.height * matrix.s.y);

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Rect r = OnScreen(position);
            Engine.drawn.Add("button " + style?.name + " " + r);
            // True when this frame's click point lies in the on-screen rectangle; Unity's
            // GUI.Button reports a click when the mouse is released over the button.
            return Engine.click is Vector2 c && r.Contains(c);
        }

        public static void Label(Rect position, string text, GUIStyle style) => Engine.drawn.Add("label \"" + text + "\" " + OnScreen(position));
        public static void DrawTexture(Rect position, Texture image) => Engine.drawn.Add("texture " + image.name + " " + OnScreen(position));
    }

    public static class Screen
    {
        /// <summary>
        /// Writable so the host can set the size; Unity's Screen.width and height are read-only.
        /// </summary>
        public static int width = 1280, height = 800;
    }

    /// <summary>
    /// Only Escape is defined; Unity's KeyCode has a member for each key and mouse button.
    /// </summary>
    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.key == key;
    }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// A fixed step scaled by timeScale; Unity's deltaTime is the measured time of the last
        /// frame.
        /// </summary>
        public static float deltaTime => Engine.step * timeScale;
    }

    public static class Application
    {
        public static string loadedLevelName = "";

        // The level is changed at the end of the frame.
        public static void LoadLevel(string name) => Engine.next = name;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class PlayerPrefs
    {
        public static void SetInt(string key, int value) => Engine.prefs[key] = value;
        public static void SetFloat(string key, float value) => Engine.prefs[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => Engine.prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Engine.prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static bool HasKey(string key) => Engine.prefs.ContainsKey(key);
    }
}
