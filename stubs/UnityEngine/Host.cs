// Stand-in for the Unity engine: the player loop, scene loading, coroutines, destroys and the host's controls.
// The host (the example, or a test) registers a builder per scene, plays frames and delivers the user's actions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs the engine classes in place of Unity's player loop. The host resets the world,
    /// registers scene builders, steps frames and delivers keys, clicks and contacts. Scene objects
    /// live in one list. Awake waits in a queue until a build finishes or the object becomes
    /// active. Start runs on the first frame a behaviour is live. Messages are found by reflection
    /// and cached by type, name and argument count. Destroys and scene loads are held until the end
    /// of a frame.
    /// </summary>
    public static class Host
    {
        static List<GameObject> objects = new List<GameObject>();
        static List<Component> awaitAwake = new List<Component>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static Dictionary<string, string> hostMap = new Dictionary<string, string>();
        static bool building;
        internal static string pendingLoad;
        internal static List<AsyncOperation> asyncLoads = new List<AsyncOperation>();
        internal static HashSet<string> clickedGui = new HashSet<string>();

        /// <summary>Everything Debug.Log wrote, in order.</summary>
        public static List<string> log = new List<string>();
        /// <summary>Echo each log line to the console (the example turns it on).</summary>
        public static bool echo;
        /// <summary>The labels GUILayout drew in the last frame.</summary>
        public static List<string> gui = new List<string>();

        /// <summary>A new world: no objects (those of the old world compare equal to null), empty PlayerPrefs, time 0, no keys, the default screen and platform.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
            objects.Clear(); awaitAwake.Clear(); coroutines.Clear(); destroys.Clear();
            asyncLoads.Clear(); log.Clear(); gui.Clear(); clickedGui.Clear(); hostMap.Clear();
            pendingLoad = null; building = false;
            PlayerPrefs.DeleteAll(); Resources.Clear(); Input.Clear(); Random.InitState(0);
            Time.Reset();
            Application.loadedLevelName = "";
            Application.platform = RuntimePlatform.LinuxPlayer;
            Screen.width = 1280; Screen.height = 720;
        }

        public static void RegisterScene(string name, Action build) { builders[name] = build; }

        /// <summary>Maps a host name that the game calls to an address of this machine ("127.0.0.1:port").</summary>
        public static void MapHost(string host, string address) { hostMap[host] = address; }
        public static void UnmapHost(string host) { hostMap.Remove(host); }
        internal static string MappedHost(string host) { string a; return hostMap.TryGetValue(host, out a) ? a : null; }

        /// <summary>Loads a scene now, as the end of a frame does: root objects without DontDestroyOnLoad go.</summary>
        public static void LoadScene(string name)
        {
            foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.keepOnLoad).ToArray()) DestroyNow(go);
            Application.loadedLevelName = name;
            Action build;
            if (builders.TryGetValue(name, out build)) Build(build);
            else Debug.Log("[host] scene '" + name + "' has no builder: it is loaded empty");
        }

        /// <summary>Runs a scene builder: Awake of what it adds runs once it is done, as a loaded scene's does.</summary>
        public static void Build(Action build)
        {
            building = true;
            try { build(); }
            finally { building = false; }
            RunAwakes();
        }

        /// <summary>Makes an object that is not in the scene (a prefab or asset): no messages reach it.</summary>
        public static GameObject Prefab(string name, params Type[] components)
        {
            bool was = building;
            building = true;
            GameObject go = new GameObject(name, components);
            go.isAsset = true;
            building = was;
            objects.Remove(go);
            awaitAwake.RemoveAll(c => c.gameObject == go);
            return go;
        }

        public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

        /// <summary>One frame: Start, FixedUpdate and physics, Update, coroutines, OnGUI, destroys, then a pending scene load.</summary>
        public static void Frame()
        {
            Input.BeginFrame();
            RunAwakes();
            foreach (MonoBehaviour b in Live<MonoBehaviour>().Where(b => !b.started && b.isEnabled).ToArray())
                if (!b.destroyed && b.gameObject.activeInHierarchy && !b.started) { b.started = true; CallStart(b); }
            // Runs FixedUpdate and the Rigidbody2D step exactly once per frame with deltaTime.
            // Unity runs them zero or more times per frame on its fixed time step.
            ForEachLive("FixedUpdate");
            foreach (Rigidbody2D rb in Live<Rigidbody2D>().ToArray()) rb.Step(Time.deltaTime);
            ForEachLive("Update");
            RunCoroutines();
            foreach (AsyncOperation op in asyncLoads.ToArray()) op.Advance();
            foreach (Animator a in Live<Animator>()) a.Advance(Time.deltaTime);
            foreach (AudioSource a in Live<AudioSource>()) a.Advance(Time.deltaTime);
            ForEachLive("LateUpdate");
            gui.Clear();
            // Called once per frame, unlike Unity, which calls OnGUI several times per frame, once
            // for each event such as layout and repaint. Clicks set by ClickGui are cleared right
            // after, so each lasts one frame.
            ForEachLive("OnGUI");
            clickedGui.Clear();
            Time.time += Time.deltaTime;
            Time.frameCount++;
            foreach (var d in destroys.ToArray()) if (d.Value <= Time.time) { destroys.Remove(d); DestroyNow(d.Key); }
            if (pendingLoad != null) { string n = pendingLoad; pendingLoad = null; LoadScene(n); }
        }

        static void CallStart(MonoBehaviour b)
        {
            MethodInfo m = FindMethod(b.GetType(), "Start");
            if (m == null) return;
            object r = Invoke(b, m, new object[0]);
            if (r is IEnumerator) StartCoroutine(b, (IEnumerator)r);
        }

        static IEnumerable<T> Live<T>() where T : Component
        {
            foreach (GameObject go in objects.ToArray())
                if (go.activeInHierarchy && !go.isAsset) foreach (Component c in go.components.ToArray()) if (c is T && !c.destroyed) yield return (T)c;
        }
        static void ForEachLive(string message)
        {
            foreach (MonoBehaviour b in Live<MonoBehaviour>().ToArray())
                if (b.started && b.isEnabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, message);
        }

        internal static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => !g.destroyed && !g.isAsset).ToArray(); }

        internal static void Add(GameObject go) { objects.Add(go); }
        internal static void Added(Component c)
        {
            if (c.gameObject.isAsset) return;
            if (building || !c.gameObject.activeInHierarchy) awaitAwake.Add(c);
            else Awaken(c);
        }
        internal static void Activated(GameObject go)
        {
            foreach (Transform t in go.transform.Walk())
                foreach (Component c in t.gameObject.components.ToArray())
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b != null && b.awoken && b.isEnabled && t.gameObject.activeInHierarchy) Call(b, "OnEnable");
                }
            RunAwakes();
        }
        static void RunAwakes()
        {
            if (building) return;
            foreach (Component c in awaitAwake.ToArray())
                if (!c.destroyed && c.gameObject.activeInHierarchy && !c.gameObject.isAsset) { awaitAwake.Remove(c); Awaken(c); }
        }
        static void Awaken(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null && !b.awoken) { b.awoken = true; Call(b, "Awake"); if (b.isEnabled) Call(b, "OnEnable"); }
            AudioSource a = c as AudioSource;
            if (a != null && a.clip != null) a.Play();
        }

        /// <summary>Calls a message by name (private ones too) with the given arguments, if the script has it.</summary>
        public static object Call(Component c, string message, params object[] args)
        {
            if (c.destroyed) return null;
            MethodInfo m = FindMethod(c.GetType(), message, args.Length);
            return m == null ? null : Invoke(c, m, args);
        }
        static object Invoke(Component c, MethodInfo m, object[] args)
        {
            try { return m.Invoke(c, args.Length == m.GetParameters().Length ? args : new object[0]); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); return null; }
        }
        static Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
        internal static MethodInfo FindMethod(Type type, string name, int args = 0)
        {
            string key = type.FullName + "." + name + "/" + args;
            MethodInfo found;
            if (methodCache.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && (m.GetParameters().Length == args || m.GetParameters().Length == 0))
                    .OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
            return methodCache[key] = found;
        }

        // ---- contacts and clicks the host delivers for the user ----
        /// <summary>Both objects get OnTriggerEnter2D with the other's collider.</summary>
        public static void Trigger(GameObject a, GameObject b) { Contact(a, b, "OnTriggerEnter2D"); }
        public static void TriggerStay(GameObject a, GameObject b) { Contact(a, b, "OnTriggerStay2D"); }
        /// <summary>Both objects get OnCollisionEnter2D with a Collision2D naming the other.</summary>
        public static void Collide(GameObject a, GameObject b) { Contact(a, b, "OnCollisionEnter2D"); }
        static void Contact(GameObject a, GameObject b, string message)
        {
            Send(a, b, message);
            Send(b, a, message);
        }
        static void Send(GameObject to, GameObject other, string message)
        {
            if (to == null || other == null || !to.activeInHierarchy) return;
            // An object without a Collider2D still gets contacts here, and its trigger message
            // receives null. Unity sends contact messages only between colliders.
            object arg = message.StartsWith("OnCollision") ? (object)new Collision2D(other) : other.GetComponent<Collider2D>();
            foreach (Component c in to.components.ToArray()) if (c is MonoBehaviour) Call(c, message, arg);
        }
        /// <summary>A click on the object: OnMouseDown, then OnMouseUp.</summary>
        public static void Click(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour) Call(c, "OnMouseDown");
            foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour) Call(c, "OnMouseUp");
        }
        /// <summary>The next frame's GUI.Button with this text answers true.</summary>
        public static void ClickGui(string text) { clickedGui.Add(text); }
        public static void Press(KeyCode key) { Input.Press(key); }
        public static void Release(KeyCode key) { Input.Release(key); }
        public static void MouseAt(Vector3 screen) { Input.mousePosition = screen; }

        // ---- destroys ----
        internal static void QueueDestroy(Object o, float t) { destroys.Add(new KeyValuePair<Object, float>(o, Time.time + t)); }
        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            GameObject go = o as GameObject;
            Component comp = o as Component;
            if (go != null)
            {
                foreach (Transform t in go.transform.Walk().Reverse().ToArray())
                {
                    foreach (Component c in t.gameObject.components.ToArray()) { if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) Call(c, "OnDestroy"); c.destroyed = true; }
                    t.gameObject.destroyed = true;
                    objects.Remove(t.gameObject);
                }
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            }
            else if (comp != null && !(comp is Transform))
            {
                if (comp is MonoBehaviour && ((MonoBehaviour)comp).awoken) Call(comp, "OnDestroy");
                comp.destroyed = true;
                comp.gameObject.components.Remove(comp);
            }
            else o.destroyed = true;
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }
        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { coroutines.Remove(co); continue; }
                if (Ready(co)) Step(co);
                if (co.done) coroutines.Remove(co);
            }
        }
        static bool Ready(Coroutine co)
        {
            object w = co.waitFor;
            if (co.resumeFrame > Time.frameCount) return false;
            if (w is WaitForSeconds) return Time.time >= co.resumeAt;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            if (w is Coroutine) return ((Coroutine)w).done;
            return true;
        }
        static void Step(Coroutine co)
        {
            while (co.stack.Count > 0)
            {
                IEnumerator it = co.stack.Peek();
                if (!it.MoveNext()) { co.stack.Pop(); continue; }
                object y = it.Current;
                if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
                co.waitFor = y;
                co.resumeFrame = Time.frameCount + 1;
                if (y is WaitForSeconds) co.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
                return;
            }
            co.done = true;
        }
    }
}
