// Stand-in for the Unity engine's UI (UnityEngine.UI) and scene management (UnityEngine.SceneManagement);
// UnityEngine.Networking is only named by a using. Plain components that hold what the scripts set.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }
    public class Text : Graphic { public string text = ""; }
    public class Image : Graphic { public Sprite sprite; public float fillAmount = 1f; }
    public class RawImage : Graphic { public Texture texture; }
    public class Selectable : Behaviour { }
    public class Button : Selectable
    {
        public class ButtonClickedEvent
        {
            List<Action> calls = new List<Action>();
            public void AddListener(Action a) { calls.Add(a); }
            public void Invoke() { foreach (Action a in calls.ToArray()) a(); }
        }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
    public class InputField : Selectable { public string text = ""; }
}

namespace UnityEngine.SceneManagement
{
    static class NamespaceMarker { }
}

namespace UnityEngine.Networking
{
    static class NamespaceMarker { }
}
