// Stand-in for the Unity player: the frame loop a host drives (Awake on AddComponent, OnEnable,
// Start before the first Update, Update, coroutines, Invoke, LateUpdate, OnGUI, Destroy at the end
// of the frame, OnDestroy), the application callbacks, and Time, Input, Debug and Application.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        static List<Object> toDestroy = new List<Object>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<KeyValuePair<float, Action>> invokes = new List<KeyValuePair<float, Action>>();
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        // Runs one frame of dt seconds (scaled by Time.timeScale).
        public static void Frame(float dt = 1f / 60f)
        {
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour b in Live())
                if (!b.started) { b.started = true; Send(b, "Start"); }
            foreach (MonoBehaviour b in Live()) if (b.started) Send(b, "Update");
            // Coroutines are stepped here whatever the state of their owner; Unity stops the
            // coroutines of a behaviour whose GameObject is deactivated, which ActiveChanged does
            // not do here.
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.stopped && !c.done && (c.waiting == null || !c.waiting())) Step(c);
            coroutines.RemoveAll(c => c.done || c.stopped);
            foreach (var i in invokes.Where(i => i.Key <= Time.time).ToArray())
            {
                invokes.Remove(i);
                i.Value();
            }
            foreach (MonoBehaviour b in Live()) if (b.started) Send(b, "LateUpdate");
            // OnGUI is sent once per frame here; Unity calls it at least twice a frame, for layout
            // and for repaint, and again for each input event.
            foreach (MonoBehaviour b in Live()) if (b.started) Send(b, "OnGUI");
            AfterOnGUI();
            Input.EndFrame();
            DestroyPending();
        }

        public static void Frames(int count, float dt = 1f / 60f) { for (int i = 0; i < count; i++) Frame(dt); }

        // Runs after OnGUI: the GUILayout stand-in clears its pressed button here.
        internal static Action AfterOnGUI = delegate { };

        public static void ApplicationFocus(bool focus) { SendAll("OnApplicationFocus", focus); }
        public static void ApplicationPause(bool pause) { SendAll("OnApplicationPause", pause); }
        public static void ApplicationQuit() { SendAll("OnApplicationQuit"); }

        // Destroys every object but those kept with DontDestroyOnLoad (a level load), or all of them.
        public static void ClearScene(bool all = false)
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && (all || !go.dontDestroyOnLoad)) ScheduleDestroy(go);
            DestroyPending();
            if (all)
            {
                coroutines.Clear();
                invokes.Clear();
            }
        }

        // Every live behaviour of an active object, in creation order.
        internal static IEnumerable<MonoBehaviour> Live()
        {
            return objects.ToArray().Where(go => !go.destroyed && go.activeInHierarchy)
                .SelectMany(go => go.components.ToArray()).OfType<MonoBehaviour>()
                .Where(b => !b.destroyed && b.enabled && b.awoken).ToArray();
        }

        internal static void SendAll(string message, params object[] args)
        {
            foreach (MonoBehaviour b in Live()) Send(b, message, args);
        }

        internal static void Send(Component c, string message, params object[] args)
        {
            MethodInfo m = FindMethod(c.GetType(), message, args.Length);
            if (m == null || c.destroyed) return;
            try { m.Invoke(c, args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            string key = type.FullName + ":" + name + ":" + argCount;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argCount);
            return methods[key] = m;
        }

        internal static void Activate(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null) return;
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (b.enabled && !b.destroyed) Send(b, "OnEnable");
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            foreach (Component c in go.components.ToArray())
                if (active) Activate(c);
                else if (c is MonoBehaviour b && b.enabled && b.awoken) Send(b, "OnDisable");
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) ActiveChanged(child.gameObject, active);
        }

        internal static void ScheduleDestroy(Object obj)
        {
            if (!toDestroy.Contains(obj)) toDestroy.Add(obj);
        }

        static void DestroyPending()
        {
            while (toDestroy.Count > 0)
            {
                Object o = toDestroy[0];
                toDestroy.RemoveAt(0);
                if (o is GameObject go) DestroyGameObject(go);
                else if (o is Component c && !c.destroyed) DestroyComponent(c);
                else o.destroyed = true;
            }
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Transform child in go.transform.children.ToArray()) DestroyGameObject(child.gameObject);
            foreach (Component c in go.components.ToArray()) DestroyComponent(c);
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            go.destroyed = true;
            objects.Remove(go);
        }

        static void DestroyComponent(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null && b.awoken)
            {
                if (b.enabled && b.gameObject.activeInHierarchy) Send(b, "OnDisable");
                Send(b, "OnDestroy");
            }
            if (b != null) StopCoroutines(b);
            c.destroyed = true;
            if (!(c is Transform)) c.gameObject.components.Remove(c);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines) if (c.owner == (object)owner) c.stopped = true;
        }

        // Runs the routine to its next yield and records what it waits for.
        static void Step(Coroutine c)
        {
            c.waiting = null;
            while (c.stack.Count > 0 && !c.stopped)
            {
                IEnumerator top = c.stack.Peek();
                if (!top.MoveNext())
                {
                    c.stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                if (y is WaitForSeconds w)
                {
                    float until = Time.time + w.seconds;
                    c.waiting = () => Time.time < until;
                }
                else if (y is Coroutine other)
                    c.waiting = () => !other.done && !other.stopped;
                else if (y is AsyncOperation op)
                    c.waiting = () => !op.isDone;
                return;
            }
            c.done = true;
        }

        internal static void Invoke(MonoBehaviour b, string methodName, float time)
        {
            MethodInfo m = FindMethod(b.GetType(), methodName, 0);
            // A method name that matches nothing is skipped silently here, while Unity logs an
            // error for it.
            invokes.Add(new KeyValuePair<float, Action>(Time.time + time, () => { if (b && m != null) m.Invoke(b, null); }));
        }

        // Instantiate: clones a GameObject with its components and children; references inside the
        // clone are pointed at the cloned objects.
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            GameObject source = original is Component oc ? oc.gameObject : original as GameObject;
            if (source == null) return original.ShallowClone();
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject copy = CloneTree(source, map);
            foreach (object o in map.Values) Remap(o, map);
            foreach (GameObject go in map.Values.OfType<GameObject>()) go.prefab = false;
            copy.name = source.name + "(Clone)";
            copy.transform.SetParent(parent, worldPositionStays);
            if (copy.activeInHierarchy) ActiveChanged(copy, true);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = (GameObject)source.ShallowClone();
            map[source] = copy;
            objects.Add(copy);
            copy.components = new List<Component>();
            foreach (Component c in source.components)
            {
                Component cc = (Component)c.ShallowClone();
                cc.gameObject = copy;
                if (cc is MonoBehaviour b) { b.awoken = false; b.started = false; }
                if (cc is Transform t) t.children = new List<Transform>();
                map[c] = cc;
                copy.components.Add(cc);
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject cg = CloneTree(child.gameObject, map);
                cg.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        static void Remap(object o, Dictionary<object, object> map)
        {
            if (o is GameObject || o is Transform) return;
            // Every instance field below Component is remapped and its lists copied, private and
            // unserialized ones included; Unity's Instantiate copies only serialized fields.
            for (Type t = o.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(o);
                    object mapped;
                    if (v != null && map.TryGetValue(v, out mapped)) f.SetValue(o, mapped);
                    else if (v is Array || v is IList && f.FieldType.IsGenericType)
                    {
                        IList copy = v is Array a ? (IList)a.Clone() : (IList)Activator.CreateInstance(v.GetType(), v);
                        for (int i = 0; i < copy.Count; i++)
                            if (copy[i] != null && map.TryGetValue(copy[i], out mapped)) copy[i] = mapped;
                        f.SetValue(o, copy);
                    }
                }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public enum KeyCode
    {
        /// <summary>
        /// Unity's KeyCode has many more members, and most of these have other numbers there, so
        /// casts to or from int do not match Unity.
        /// </summary>
        None, BackQuote, M, R, UpArrow, DownArrow, RightArrow, LeftArrow
    }

    // Input as the host drives it: keys and mouse buttons pressed and released between frames.
    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static HashSet<int> mouseHeld = new HashSet<int>(), mouseDown = new HashSet<int>(), mouseUp = new HashSet<int>();

        public static Vector3 mousePosition { get; set; }
        /// <summary>
        /// Settable here; in Unity touchCount is read-only.
        /// </summary>
        public static int touchCount { get; set; }

        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && held.Add(key)) down.Add(key);
            if (!pressed) held.Remove(key);
        }

        public static void SetMouseButton(int button, bool pressed)
        {
            if (pressed && mouseHeld.Add(button)) mouseDown.Add(button);
            if (!pressed && mouseHeld.Remove(button)) mouseUp.Add(button);
        }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return mouseDown.Contains(button); }
        public static bool GetMouseButtonUp(int button) { return mouseUp.Contains(button); }

        internal static void EndFrame()
        {
            down.Clear(); mouseDown.Clear(); mouseUp.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("[warning] " + message); }
        public static void LogError(object message) { Console.WriteLine("[error] " + message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
    }

    public enum RuntimePlatform
    {
        /// <summary>
        /// These numbers differ from Unity's RuntimePlatform values.
        /// </summary>
        OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android
    }

    public static class Application
    {
        static string persistent, cache;

        /// <summary>
        /// Unity sets identifier, version and platform from the build and makes them read-only;
        /// these have setters and fixed defaults.
        /// </summary>
        public static string identifier { get; set; } = "com.example.jigsaw";
        public static string version { get; set; } = "1.0.0";
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; }
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;

        // The folder the game's data ships in: the program's output folder.
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }

        /// <summary>
        /// Unity gives a fixed, read-only folder for each platform; here the path can be set or
        /// taken from the UNITY_PERSISTENT_DATA environment variable. Otherwise it is a
        /// PersistentData folder beside the program, created on each read.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                if (persistent == null) persistent = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA");
                return Folder(ref persistent, "PersistentData");
            }
            set { persistent = value; }
        }

        public static string temporaryCachePath
        {
            get { return Folder(ref cache, "TemporaryCache"); }
        }

        static string Folder(ref string path, string name)
        {
            if (path == null) path = Path.Combine(dataPath, name);
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// Only logs; Unity hands the address to the system to open.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("[app] OpenURL " + url); }
    }
}
