// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour and the attributes.
// Plain: it keeps the scene's objects and hands the scripts' messages to them; it rebuilds no engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objName = "";
        public virtual string name { get { return objName; } set { objName = value; } }

        static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && destroyed); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if ((object)obj != null) Host.QueueDestroy(obj, t); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // Unlike this stub, which marks the root of the object's hierarchy, Unity applies
            // DontDestroyOnLoad only to root objects (or components on them) and only warns when
            // given a child.
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }
        public static Object Instantiate(Object original) { return Cloner.Clone(original); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object o = Cloner.Clone(original);
            GameObject go = o as GameObject ?? (o as Component)?.gameObject;
            if (go != null) { go.transform.position = position; go.transform.rotation = rotation; }
            return o;
        }
        public static Object[] FindSceneObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in Host.SceneObjects())
                if (go.activeInHierarchy) { if (type.IsInstanceOfType(go)) found.Add(go); else found.AddRange(go.components.Where(c => type.IsInstanceOfType(c) && !c.destroyed)); }
            return found.ToArray();
        }
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Host.SceneObjects()) if (go.activeInHierarchy) { T c = go.GetComponent<T>(); if (c != null) return c; }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true, keepOnLoad, isAsset;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; internal set; }
        public GameObject gameObject { get { return this; } }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = components.Any(t => t == typeof(RectTransform));
            transform = rect ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            Host.Add(this);
            foreach (Type t in components) if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            // Only a switch to active reaches the host; turning an object off calls nothing here,
            // whereas Unity calls OnDisable on its enabled behaviours.
            if (!was && activeInHierarchy) Host.Activated(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (typeof(UI.Graphic).IsAssignableFrom(type) || typeof(UI.Selectable).IsAssignableFrom(type)) transform.ToRect();
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            Host.Added(c);
            return c;
        }
        public T GetComponent<T>() { foreach (Component c in components) if (c is T && !c.destroyed) return (T)(object)c; return default(T); }
        public Component GetComponent(Type type) { foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c; return null; }
        public T[] GetComponents<T>() { return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray(); }
        /// <summary>
        /// Walk visits every descendant, so components on inactive children are returned too,
        /// unlike Unity's GetComponentsInChildren, which leaves them out unless includeInactive is
        /// passed.
        /// </summary>
        public T[] GetComponentsInChildren<T>() { return transform.Walk().SelectMany(t => t.gameObject.GetComponents<T>()).ToArray(); }

        /// <summary>Finds an active object by name, or by a path "A/B/C" of names up the parent chain.</summary>
        public static GameObject Find(string name)
        {
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in Host.SceneObjects())
            {
                if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                Transform t = go.transform;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--) { t = t.parent; ok = t != null && t.name == parts[i]; }
                if (ok && (!rooted || t.parent == null)) return go;
            }
            return null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Host.SceneObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray(); }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public virtual Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;
        public bool enabled
        {
            get { return isEnabled; }
            set { if (isEnabled == value) return; isEnabled = value; if (gameObject.activeInHierarchy) Host.Call(this, value ? "OnEnable" : "OnDisable"); }
        }
    }

    public class Coroutine
    {
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal object waitFor;
        internal float resumeAt;
        internal int resumeFrame;
        internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
        public static void print(object message) { Debug.Log(message); }
    }

    public class MissingReferenceException : Exception { public MissingReferenceException(string m) : base(m) { } }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
}
