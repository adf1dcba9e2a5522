// Parallax backgrounds: a run's camera moving right over four tiled layers, with sprite tiles
// (ExtraAnimationBG) and with mesh tiles copied from prefabs (ExtraAnimationBG_SVG).
using System;
using System.Linq;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Builds two parallax scenes that share the same four layer objects and the same camera run.
    /// </summary>
    static class MiscParallaxScenes
    {
        /// <summary>
        /// Order matters here: index 0 to 3 becomes layerObj1 to layerObj4, and Run finds the
        /// layers again by these names.
        /// </summary>
        static readonly string[] LayerNames = { "ground", "trees", "hills", "sky" };

        static GameObject[] Layers()
        {
            return LayerNames.Select(n => Build.Obj(n)).ToArray();
        }

        [Scene("parallax")]
        static void Parallax()
        {
            Build.Camera();
            ExtraAnimationBG bg = Build.Obj("Background").AddComponent<ExtraAnimationBG>();
            GameObject[] l = Layers();
            bg.layerObj1 = l[0]; bg.layerObj2 = l[1]; bg.layerObj3 = l[2]; bg.layerObj4 = l[3];
            bg.BG1Sprite = new Sprite("grass", 8, 2);
            bg.BG2Sprite = new Sprite("forest", 6, 4);
            bg.BG3Sprite = new Sprite("hill", 10, 6);
            bg.BG4Sprite = new Sprite("clouds", 20, 10);
            bg.ParallaxMul1 = 0; bg.ParallaxMul2 = 0.3f; bg.ParallaxMul3 = 0.6f; bg.ParallaxMul4 = 0.9f;
            bg.setOrderLayer = 10;
            bg.setYLayer4 = true; bg.posYLayer4 = 2;
        }

        // Layer 4's prefab is left empty in this scene.
        [Scene("parallaxSvg")]
        static void ParallaxSvg()
        {
            Build.Camera();
            ExtraAnimationBG_SVG bg = Build.Obj("Background").AddComponent<ExtraAnimationBG_SVG>();
            GameObject[] l = Layers();
            bg.layerObj1 = l[0]; bg.layerObj2 = l[1]; bg.layerObj3 = l[2]; bg.layerObj4 = l[3];
            bg.BG1Sprite = Tile("grass_svg", 8, 2);
            bg.BG2Sprite = Tile("forest_svg", 6, 4);
            bg.BG3Sprite = Tile("hill_svg", 10, 6);
            bg.ParallaxMul1 = 0; bg.ParallaxMul2 = 0.3f; bg.ParallaxMul3 = 0.6f; bg.ParallaxMul4 = 0.9f;
            bg.locky = true;
            bg.shiftx = 1;
        }

        /// <summary>
        /// A mesh prefab sized w by h, used as a layer's tile source.
        /// </summary>
        static GameObject Tile(string name, float w, float h)
        {
            GameObject t = Host.Prefab(name, typeof(MeshRenderer));
            t.GetComponent<MeshRenderer>().meshSize = new Vector3(w, h, 0);
            return t;
        }

        static string Describe(GameObject layer)
        {
            Transform t = layer.transform;
            // Lists each child tile as name@x,y, adding z only when it is not 0.
            string tiles = string.Join(" ", Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i))
                .Select(c => c.name + "@" + c.position.x.ToString("0.#") + "," + c.position.y.ToString("0.#") + (c.position.z != 0 ? "," + c.position.z : "")));
            // Prints "(no tiles)" when the layer has no children.
            return "  " + layer.name + " at " + t.position.x.ToString("0.##") + "," + t.position.y.ToString("0.##") + "," + t.position.z.ToString("0.##") + ": " + (tiles == "" ? "(no tiles)" : tiles);
        }

        // The run: the camera moves right 0.5 a frame and climbs 0.05 (paused in frames 61-70 where pause is given);
        // the log's per-frame lines are counted.
        static void Run(Action<bool> pause)
        {
            // Finds the layers again by name, since Play runs after Scene has built them.
            GameObject[] layers = LayerNames.Select(n => GameObject.Find(n)).ToArray();
            Transform cam = Camera.main.transform;
            // Keeps per-frame log lines out of the console during the run; they are summarised at
            // the end.
            Host.echo = false;
            Host.Frame();
            Report(layers, 0);
            for (int f = 1; f <= 100; f++)
            {
                // pause is true only for frames 61 to 70.
                if (pause != null) pause(f > 60 && f <= 70);
                // After 100 frames the camera has moved 50 right and 5 up.
                cam.position += new Vector3(0.5f, 0.05f, 0);
                Host.Frame();
                // Reports at frames 0, 25, 50, 75 and 100, and at both ends of the pause.
                if (f % 25 == 0 || f == 61 || f == 70) Report(layers, f);
            }
            Host.echo = true;
            // Groups identical lines and counts them. Every line starting with "*******" counts
            // under one key, whatever follows.
            Console.WriteLine("log lines: " + string.Join(", ", Host.log.GroupBy(s => s.StartsWith("*******") ? "*******<y>" : s).Select(g => "'" + g.Key + "' x" + g.Count())));
        }

        static void Report(GameObject[] layers, int f)
        {
            Transform cam = Camera.main.transform;
            Console.WriteLine("frame " + f + ": camera " + cam.position.x.ToString("0.##") + "," + cam.position.y.ToString("0.##"));
            foreach (GameObject l in layers) Console.WriteLine(Describe(l));
        }

        [Play("parallax")]
        static void PlayParallax()
        {
            ExtraAnimationBG bg = GameObject.Find("Background").GetComponent<ExtraAnimationBG>();
            // Run drives ExtraAnimationBG's pause. The SVG run passes null, so it never pauses.
            Run(p => bg.pause = p);
        }

        [Play("parallaxSvg")]
        static void PlaySvg() { Run(null); }
    }
}
