// Rotating gates (f4cam): the player runs right through gates; a click on a gate's roller turns it 90°.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Example.FlyHost;

namespace Example
{
    /// <summary>
    /// Builds the fly4 scene and plays one run: opening closed gates, one mistaken click, then
    /// leaving a gate across the path until the player hits it.
    /// </summary>
    public static class Fly4Scene
    {
        [Scene("fly4")]
        static void Scene()
        {
            Camera cam = Build.Camera();
            cam.gameObject.AddComponent<aspectset>();
            GameObject player = Build.Sprite("player");
            player.AddComponent<Rigidbody2D>().gravityScale = 0;
            player.AddComponent<BoxCollider2D>();
            f4cam game = cam.gameObject.AddComponent<f4cam>();
            // The game gets the player and its body directly, without looking them up.
            game.player = player;
            game.p_rb = player.GetComponent<Rigidbody2D>();
            // templates the game copies, out of view: the clickable roller and five gates ob1..ob5, each a
            // trigger whose bars (0.6 squares) stand on the vertical axis: open at 0° and 180°
            GameObject roller = Build.Sprite("roller", 0.8f, 0.8f, null, 0, -100);
            roller.AddComponent<CircleCollider2D>().isTrigger = true;
            // For each gate, the number of bars {above, below} the centre. Bars start 1.2 from the
            // centre, 0.7 apart; ob2 has three above at 1.2, 1.9 and 2.6 and none below.
            int[][] bars = { new[] { 2, 2 }, new[] { 3, 0 }, new[] { 0, 3 }, new[] { 1, 3 }, new[] { 3, 1 } };
            for (int t = 1; t <= 5; t++)
            {
                // The templates are spread along x at 10 · t and set at y −100.
                GameObject ob = Build.Obj("ob" + t, null, 10 * t, -100);
                ob.AddComponent<PolygonCollider2D>().isTrigger = true;
                for (int k = 0; k < bars[t - 1][0]; k++) Build.Sprite("bar", 0.6f, 0.6f, ob, 0, 1.2f + 0.7f * k);
                for (int k = 0; k < bars[t - 1][1]; k++) Build.Sprite("bar", 0.6f, 0.6f, ob, 0, -1.2f - 0.7f * k);
            }
            // The coin template rides on the camera at y 20.
            GameObject coin = Build.Sprite("coinmaster", 0.5f, 0.5f, cam.gameObject, 0, 20);
            coin.AddComponent<CircleCollider2D>().radius = 0.25f;
            coin.AddComponent<coinremove2>();
            GroundKit.Hud();
        }

        /// <summary>The gates in play (their rollers), nearest first.</summary>
        public static List<f4cam.f4rot> Gates()
        {
            // Sorted by x, so the first gate in the list is the nearest one to the left.
            return UnityEngine.Object.FindSceneObjectsOfType(typeof(f4cam.f4rot)).Cast<f4cam.f4rot>().OrderBy(r => r.transform.position.x).ToList();
        }
        /// <summary>A gate at rest at 0° or 180° has its bars off the path.</summary>
        public static bool Open(f4cam.f4rot g) { return Mathf.RoundToInt(g.finalang / 90) % 2 == 0; }
        /// <summary>
        /// Position, the gate type without "(Clone)", and its current angle rounded to whole
        /// degrees.
        /// </summary>
        static string Name(f4cam.f4rot g) { return "gate x=" + F(g.transform.position.x) + " " + g.target.name.Replace("(Clone)", "") + " at " + Mathf.Round(g.target.transform.localEulerAngles.z) + "°"; }

        [Play("fly4")]
        static void Play()
        {
            AccessData.currentsave = "1";
            Host.Frame();
            GameObject player = GameObject.Find("player");
            // Gates seen so far, so the per-frame check prints each new gate once.
            var known = new HashSet<f4cam.f4rot>(Gates());
            Console.WriteLine("start: " + string.Join(", ", Gates().Select(Name)));
            int passed = 0, wait = 0;
            bool hit = false, mistake = false;
            for (int f = 0; f < 3600 && !hit; f++)
            {
                float px = player.transform.position.x;
                // The next gate is the first whose x + 1 is still ahead of the player's left edge
                // at px − 0.5.
                f4cam.f4rot next = Gates().First(g => g.transform.position.x + 1 > px - 0.5f);
                // A gate is acted on only once its x is left of the camera's right edge.
                bool onScreen = next.transform.position.x < Camera.main.transform.position.x + aspectset.horzExtent;
                // --wait runs only on frames when the gate is on screen. After a click, wait is
                // 10, so the next decision comes 11 on-screen frames later.
                if (onScreen && --wait < 0)
                {
                    string was = Name(next);
                    bool open = Open(next);
                    // Only one mistake is made, on an open gate while 2 to 5 gates are passed. The
                    // next decision finds that gate closed and clicks it open again, since passed
                    // is still under 10.
                    if (open && passed >= 2 && passed < 6 && !mistake) { mistake = true; Host.Click(next.gameObject); Console.WriteLine("click by mistake on the open " + was + ": now " + F(next.finalang % 360) + "°, bars across the path"); }
                    else if (open && passed == 10) { Host.Click(next.gameObject); Console.WriteLine("the player turns the open " + was + " into the path"); passed++; }
                    else if (!open && passed < 10) { Host.Click(next.gameObject); Console.WriteLine("click " + was + ": turns to " + F(next.finalang % 360) + "°, open"); }
                    wait = 10;
                }
                Host.Frame();
                foreach (var c in Contacts())
                {
                    GameObject other = c.Item1 == player ? c.Item2 : c.Item1;
                    if (other.name.StartsWith("coinmaster")) Console.WriteLine("coin collected at x=" + F(other.transform.position.x) + ", pocket " + CoinSystem.coinInPocket);
                    // Only objects carrying f4hit end the loop; coins are just printed.
                    if (other.GetComponent<f4cam.f4hit>() != null) { hit = true; Console.WriteLine("the player touches " + other.name.Replace("(Clone)", "") + " at x=" + F(other.transform.position.x) + "; " + HudText()); }
                }
                // Passes are printed only while passed < 10.
                if (!hit && next != null && next.transform.position.x + 1 < player.transform.position.x - 0.5f && passed < 10)
                    Console.WriteLine("passed " + Name(next) + ": t=" + F(Time.time) + "s speed " + F(player.GetComponent<Rigidbody2D>().velocity.x) + ", " + HudText() + (++passed == 10 ? "; now the player leaves the next gate across the path" : ""));
                // known.Add is true only for a gate not seen before, so each new gate is printed
                // once.
                foreach (var g in Gates().Where(g => known.Add(g))) Console.WriteLine("a gate left behind is replaced ahead: " + Name(g) + " (" + Gates().Count + " gates)");
            }
            // the hit sets gravityScale 1: in Unity the player drops out of the gates' line (the stand-in has no
            // gravity), so no further contacts are delivered during the fade
            Console.WriteLine("falling and spinning (" + F(player.GetComponent<Rigidbody2D>().angularVelocity) + "°/s) while the screen fades");
            // Up to 300 frames for the game to leave fly4.
            FramesUntilLeft("fly4", 300);
            Console.WriteLine("after " + F(Time.time) + "s the game loads " + Application.loadedLevelName + "; " + Exp());
        }
    }
}
