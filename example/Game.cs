// The host's driver: finds the scene builders ([Scene]) and the user's actions ([Play]) in this project,
// starts a scene, plays it and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>Marks a static method that builds the named scene.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class SceneAttribute : Attribute
    {
        public readonly string name;
        public SceneAttribute(string name) { this.name = name; }
    }

    /// <summary>Marks a static method that plays the user's part in the named scene (frames, keys, clicks).</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class PlayAttribute : Attribute
    {
        public readonly string name;
        public PlayAttribute(string name) { this.name = name; }
    }

    public static class Game
    {
        static IEnumerable<KeyValuePair<string, MethodInfo>> Marked<T>(Func<T, string> name) where T : Attribute
        {
            foreach (Type t in typeof(Game).Assembly.GetTypes())
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    foreach (T a in m.GetCustomAttributes<T>()) yield return new KeyValuePair<string, MethodInfo>(name(a), m);
        }

        public static IEnumerable<string> Scenes() { return Marked<SceneAttribute>(a => a.name).Select(p => p.Key).OrderBy(n => n); }

        /// <summary>The host names the game calls, all served by the one web server stand-in on this machine.</summary>
        public static readonly string[] WebHosts = { "api.duckgame.example", "nist.time.gov", "google.com" };

        /// <summary>A new world with every scene builder registered and the web hosts mapped to the
        /// server stand-in, then the named scene loaded.</summary>
        public static void Start(string scene)
        {
            Host.Reset();
            int port = GameWebServer.Start();
            foreach (string h in WebHosts) Host.MapHost(h, "127.0.0.1:" + port);
            foreach (var p in Marked<SceneAttribute>(a => a.name))
            {
                MethodInfo m = p.Value;
                Host.RegisterScene(p.Key, () => m.Invoke(null, null));
            }
            Host.LoadScene(scene);
        }

        /// <summary>Plays the user's actions of the scene, or two seconds of frames where it has none.</summary>
        public static void Play(string scene)
        {
            var play = Marked<PlayAttribute>(a => a.name).FirstOrDefault(p => p.Key == scene);
            if (play.Value != null) play.Value.Invoke(null, null);
            else Host.Frames(120);
        }

        /// <summary>Prints the scene the game is in, the GUI labels and the active texts with where they stand
        /// (panels the game parks off screen show far out).</summary>
        public static void Show()
        {
            Console.WriteLine("== scene: " + Application.loadedLevelName);
            foreach (string g in Host.gui) Console.WriteLine("== gui: " + g);
            foreach (Text t in UnityEngine.Object.FindSceneObjectsOfType(typeof(Text)))
                if (t.text != "") Console.WriteLine("== text " + Path(t.transform) + " at " + (Vector2)t.transform.position + ": " + t.text.Replace("\n", " | "));
        }

        public static string Path(Transform t) { return t.parent == null ? t.name : Path(t.parent) + "/" + t.name; }
    }
}
