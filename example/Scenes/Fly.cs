// What the three flying minigames share, and the contacts Unity's physics would report (run5's coins too).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static class FlyHost
    {
        public static string HudText()
        {
            MinigameInformationUI ui = UnityEngine.Object.FindObjectOfType<MinigameInformationUI>();
            return ui == null ? "" : "HUD score " + ui.scoreText.text + " coins " + ui.coinText.text;
        }

        public static string Exp()
        {
            return "fly exp of duck " + AccessData.currentsave + ": " + AccessData.oldExp.ToString("0.##") + " -> "
                + AccessData.getExp(AccessData.typeEXP.expFly).ToString("0.##") + " (level " + AccessData.ExptoLevel(AccessData.getExp(AccessData.typeEXP.expFly)) + ")";
        }

        /// <summary>Frames until the game has loaded another scene (at most n); true when it did.</summary>
        public static bool FramesUntilLeft(string scene, int n)
        {
            for (int i = 0; i < n && Application.loadedLevelName == scene; i++) Host.Frame();
            return Application.loadedLevelName != scene;
        }

        public static string F(float v) { return v.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture); }

        static HashSet<(GameObject, GameObject)> touching = new HashSet<(GameObject, GameObject)>();

        /// <summary>The contacts the physics would report after a frame (the stand-in detects none): objects with an
        /// enabled Collider2D touch where their shapes overlap (their renderers and those of children without a
        /// collider of their own) and one of them has a Rigidbody2D. A new touch is delivered once: as a trigger
        /// when either collider is one, else as a collision. Returns the new touches.</summary>
        public static List<(GameObject, GameObject)> Contacts()
        {
            var shapes = new List<(GameObject go, Collider2D c, Bounds[] b)>();
            foreach (Collider2D c in UnityEngine.Object.FindSceneObjectsOfType(typeof(Collider2D)))
                if (c.enabled && !shapes.Any(s => s.go == c.gameObject)) shapes.Add((c.gameObject, c, Shape(c.transform, true).ToArray()));
            var now = new HashSet<(GameObject, GameObject)>();
            var fresh = new List<(GameObject, GameObject)>();
            for (int i = 0; i < shapes.Count; i++)
                for (int j = i + 1; j < shapes.Count; j++)
                {
                    var a = shapes[i]; var b = shapes[j];
                    if (a.go.GetComponent<Rigidbody2D>() == null && b.go.GetComponent<Rigidbody2D>() == null) continue;
                    if (!a.b.Any(x => b.b.Any(y => Overlap(x, y)))) continue;
                    now.Add((a.go, b.go));
                    if (!touching.Contains((a.go, b.go))) fresh.Add((a.go, b.go));
                }
            touching = now;
            foreach (var p in fresh)
            {
                if (p.Item1.GetComponent<Collider2D>().isTrigger || p.Item2.GetComponent<Collider2D>().isTrigger) Host.Trigger(p.Item1, p.Item2);
                else Host.Collide(p.Item1, p.Item2);
            }
            return fresh;
        }

        static IEnumerable<Bounds> Shape(Transform t, bool root)
        {
            if (!root && (t.GetComponent<Collider2D>() != null || !t.gameObject.activeSelf)) yield break;
            Renderer r = t.GetComponent<Renderer>();
            if (r != null) yield return r.bounds;
            foreach (Transform c in t) foreach (Bounds b in Shape(c, false)) yield return b;
        }

        static bool Overlap(Bounds a, Bounds b)
        {
            return Math.Abs(a.center.x - b.center.x) < (a.size.x + b.size.x) / 2 && Math.Abs(a.center.y - b.center.y) < (a.size.y + b.size.y) / 2;
        }
    }
}
