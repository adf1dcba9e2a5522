// Stand-in for the Unity engine: Instantiate. Copies a whole hierarchy with its components; references to
// objects inside the copied hierarchy point at their copies; the copy is named "<name>(Clone)" and put at the root.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    static class Cloner
    {
        internal static Object Clone(Object original)
        {
            if ((object)original == null || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject go = original as GameObject;
            Component comp = original as Component;
            if (go == null && comp == null)
            {
                Object copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject source = go ?? comp.gameObject;
            var map = new Dictionary<object, object>();
            GameObject root = CopyTree(source, null, map);
            root.name = source.name + "(Clone)";
            root.transform.localPosition = source.transform.position;
            root.transform.localRotation = source.transform.rotation;
            root.transform.localScale = source.transform.lossyScale;
            foreach (var pair in map.ToArray())
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            foreach (var pair in map)
            {
                Component c = pair.Value as Component;
                if (c != null && !(c is Transform)) Host.Added(c);
            }
            return go != null ? (Object)root : (Object)map[comp];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            GameObject dst = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            map[src] = dst;
            map[src.transform] = dst.transform;
            dst.tag = src.tag; dst.layer = src.layer; dst.active = src.active;
            Transform t = dst.transform;
            if (parent != null) { t.parentT = parent; parent.children.Add(t); }
            t.localPosition = src.transform.localPosition; t.localRotation = src.transform.localRotation; t.localScale = src.transform.localScale;
            if (src.transform is RectTransform) ((RectTransform)t).sizeDelta = ((RectTransform)src.transform).sizeDelta;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = dst;
                dst.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in src.transform.children.ToArray()) if (!child.destroyed) CopyTree(child.gameObject, t, map);
            return dst;
        }

        /// <summary>Engine components copy all their state; the game's scripts copy their serialized fields (public or [SerializeField]).</summary>
        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            bool engine = src.GetType().Assembly == typeof(Object).Assembly;
            for (Type t = src.GetType(); t != null && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (f.IsInitOnly || f.IsNotSerialized) continue;
                    f.SetValue(dst, Copy(f.GetValue(src), map));
                }
            Behaviour b = src as Behaviour;
            if (b != null) ((Behaviour)dst).isEnabled = b.isEnabled;
        }

        static object Copy(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            object mapped;
            if (v is Object) return map.TryGetValue(v, out mapped) ? mapped : v;
            Array a = v as Array;
            if (a != null)
            {
                Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), map), i);
                return n;
            }
            Type type = v.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList n = (IList)Activator.CreateInstance(type);
                foreach (object o in (IList)v) n.Add(Copy(o, map));
                return n;
            }
            return v;
        }
    }
}
