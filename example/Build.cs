// Small helpers the scene builders share: blank objects with the names and components the scripts look up.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static class Build
    {
        /// <summary>An object in the scene, under parent when one is given.</summary>
        public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0)
        {
            GameObject go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent.transform, false);
            go.transform.localPosition = new Vector3(x, y, 0);
            return go;
        }

        /// <summary>A UI object (RectTransform) under parent.</summary>
        public static GameObject Ui(string name, GameObject parent = null, float x = 0, float y = 0)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            if (parent != null) go.transform.SetParent(parent.transform, false);
            go.transform.localPosition = new Vector3(x, y, 0);
            return go;
        }

        /// <summary>A UI text under parent.</summary>
        public static Text Text(string name, GameObject parent = null, string text = "")
        {
            Text t = Ui(name, parent).AddComponent<Text>();
            t.text = text;
            return t;
        }

        /// <summary>An object with a blank sprite of the given size in world units.</summary>
        public static GameObject Sprite(string name, float w = 1, float h = 1, GameObject parent = null, float x = 0, float y = 0)
        {
            GameObject go = Obj(name, parent, x, y);
            go.AddComponent<SpriteRenderer>().sprite = new UnityEngine.Sprite(name, w, h);
            return go;
        }

        /// <summary>The main camera: orthographic, tagged MainCamera.</summary>
        public static Camera Camera(float size = 5, float x = 0, float y = 0)
        {
            GameObject go = Obj("Main Camera", null, x, y);
            go.tag = "MainCamera";
            go.transform.position = new Vector3(x, y, -10);
            Camera c = go.AddComponent<Camera>();
            c.orthographicSize = size;
            return c;
        }
    }
}
