// Shooting (f5cam): Space climbs, release sinks, bullets fire on their own at obstacles coming from the right.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Example.FlyHost;

namespace Example
{
    /// <summary>
    /// Builds and plays the "fly5" scene; Play calls Hold, Obstacles and AnimationEvents every
    /// frame to steer the craft and sample the game.
    /// </summary>
    public static class Fly5Scene
    {
        /// <summary>
        /// Puts aspectset and f5cam on the camera and a player body under "craft". It also loads
        /// the explosion prefab and places templates far out of view for the game to copy.
        /// </summary>
        [Scene("fly5")]
        static void Scene()
        {
            Camera cam = Build.Camera();
            cam.gameObject.AddComponent<aspectset>();
            GameObject craft = Build.Obj("craft");
            GameObject player = Build.Sprite("player", 1, 0.6f, craft);
            // With gravityScale 0, the player's body moves only by the velocities other code gives
            // it.
            player.AddComponent<Rigidbody2D>().gravityScale = 0;
            player.AddComponent<BoxCollider2D>();
            f5cam game = cam.gameObject.AddComponent<f5cam>();
            // f5cam gets the player's body through r2d instead of looking it up itself.
            game.r2d = player.GetComponent<Rigidbody2D>();
            // the hit effect prefab: its animation's last frame calls fly5animate.removeMe
            game.effect = Host.Prefab("explosion", typeof(SpriteRenderer), typeof(Animator), typeof(fly5animate));
            // templates the game copies, out of view: obstacles obst0..obst6, the bullet, the coin
            for (int t = 0; t <= 6; t++)
            {
                // The templates sit at y 30 and x = 3t, so from x 0 to x 18.
                GameObject ob = Build.Sprite("obst" + t, 1, 1, null, 3 * t, 30);
                ob.AddComponent<Rigidbody2D>().gravityScale = 0;
                // Trigger colliders make hits arrive as trigger contacts, which Play reads through
                // Contacts.
                ob.AddComponent<CircleCollider2D>().isTrigger = true;
                // HP uses integer division, giving 1, 1, 2, 2, 3, 3, 4 for t = 0 to 6.
                ob.AddComponent<f5obst>().HP = 1 + t / 2;
            }
            // The bullet and coin templates sit below view, at y -30 and y -40.
            GameObject bullet = Build.Sprite("bullet0", 0.5f, 0.2f, null, 0, -30);
            bullet.AddComponent<Rigidbody2D>().gravityScale = 0;
            bullet.AddComponent<BoxCollider2D>().isTrigger = true;
            bullet.AddComponent<f5bullet>();
            GameObject coin = Build.Sprite("coinmaster", 0.5f, 0.5f, null, 0, -40);
            coin.AddComponent<Rigidbody2D>().gravityScale = 0;
            coin.AddComponent<CircleCollider2D>().radius = 0.25f;
            coin.AddComponent<coinremove>();
            GroundKit.Hud();
        }

        /// <summary>
        /// held mirrors Space, so Hold sends a Press or Release only on a change. A second
        /// Hold(true) in a row sends nothing.
        /// </summary>
        static bool held;
        /// <summary>Holds Space down (true) or lets it go.</summary>
        public static void Hold(bool down)
        {
            if (down && !held) Host.Press(KeyCode.Space);
            if (!down && held) Host.Release(KeyCode.Space);
            held = down;
        }
        public static List<f5hit> Obstacles()
        {
            // Play counts obstacles scaled to zero width as shot down, so they are left out here.
            return UnityEngine.Object.FindSceneObjectsOfType(typeof(f5hit)).Cast<f5hit>().Where(h => h.transform.localScale.x > 0).ToList();
        }
        /// <summary>The effects whose one-second animation has played out get its last-frame event.</summary>
        public static int AnimationEvents()
        {
            int n = 0;
            // normalizedTime reaches 1 once the state has played through. removeMe is then called
            // by hand for each such effect, and the number of calls is returned.
            foreach (fly5animate a in UnityEngine.Object.FindSceneObjectsOfType(typeof(fly5animate)))
                if (a.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime >= 1) { a.removeMe(); n++; }
            return n;
        }

        [Play("fly5")]
        static void Play()
        {
            AccessData.currentsave = "1";
            // held is static; resetting it stops a value left from an earlier run from swallowing
            // the first Press.
            held = false;
            Host.Frame();
            f5cam game = Camera.main.GetComponent<f5cam>();
            GameObject player = GameObject.Find("player");
            // A delegate, so each log line reads the craft's current height.
            Func<string> y = () => F(player.transform.position.y);
            Console.WriteLine("start: craft at x=" + F(player.transform.position.x) + " y=" + y());
            Hold(true); Host.Frames(120);
            Console.WriteLine("holding Space 2s: y=" + y() + " (held inside the top edge)");
            Hold(false); Host.Frames(30);
            Console.WriteLine("released 0.5s: y=" + y() + ", sinking at " + F(player.GetComponent<Rigidbody2D>().velocity.y));
            int hits = 0, down = 0, bounced = 0, coins = 0, removed = 0;
            // Runs at most 3600 frames and stops early once the scene changes or f5cam.dead is
            // set.
            for (int f = 0; f < 3600 && Application.loadedLevelName == "fly5" && !f5cam.dead; f++)
            {
                float px = player.transform.position.x, py = player.transform.position.y;
                // Obstacles not more than 1 behind the craft, nearest first.
                var ahead = Obstacles().Where(o => o.transform.position.x > px - 1).OrderBy(o => o.transform.position.x).ToList();
                // For the first 20 s the craft dodges and collects coins. After that it steers
                // toward the nearest obstacle's height.
                if (Time.time < 20)
                {
                    var threat = ahead.FirstOrDefault(o => o.transform.position.x < px + 4 && Math.Abs(o.transform.position.y - py) < 1.3f);
                    // A threat is within 4 ahead and 1.3 in height. Above it, the craft climbs
                    // while under 4 (py 2, threat 1: holds). Below it, the craft sinks unless
                    // under -4 (py -1, threat 0: releases).
                    if (threat != null) Hold(py > threat.transform.position.y ? py < 4 : py < -4);
                    else
                    {
                        var coin = UnityEngine.Object.FindSceneObjectsOfType(typeof(coinremove)).Select(c => ((coinremove)c).transform)
                            .Where(c => c.position.x > px && c.position.x < 10).OrderBy(c => c.position.x).FirstOrDefault();
                        // With no threat, it climbs toward the nearest coin between the craft and
                        // x 10. Otherwise it drifts back toward y 0 once more than 1 away.
                        if (coin != null) Hold(coin.position.y > py);
                        else if (Math.Abs(py) > 1) Hold(py < 0);
                    }
                }
                else if (ahead.Count > 0) Hold(ahead[0].transform.position.y > py);
                Host.Frame();
                // Prints at f = 299, 599 and so on, once every 300 frames.
                if (f % 300 == 299)
                    Console.WriteLine("t=" + F(Time.time) + "s: an obstacle every " + F(game.obstFrq) + "s, " + F(game.obstSPD) + " faster; " + HudText());
                foreach (var c in Contacts())
                {
                    // a is the bullet or player side of the contact pair, and o is the other side.
                    GameObject a = c.Item1.name == "bullet" || c.Item1.name == "player" ? c.Item1 : c.Item2, o = a == c.Item1 ? c.Item2 : c.Item1;
                    f5hit h = o.GetComponent<f5hit>();
                    if (a.name == "player" && o.name.StartsWith("coinmaster")) coins++;
                    // Coins and anything else without f5hit stop here, after the coin count.
                    if (h == null) continue;
                    // The counters rise on every matching contact, but only the first few of each
                    // kind are printed.
                    if (a.name == "player") Console.WriteLine(o.name + " hits the craft at y=" + y() + ": thrown down at " + F(player.GetComponent<Rigidbody2D>().velocity.y));
                    else if (o.name == "obstc6") { if (bounced++ < 2) Console.WriteLine("a bullet bounces off obstc6, flying back at " + a.GetComponent<Rigidbody2D>().velocity); }
                    else if (h.transform.localScale.x == 0) { if (down++ < 3) Console.WriteLine("bullet hit: " + o.name + " destroyed, its effect at " + o.transform.position); }
                    else if (hits++ < 3) Console.WriteLine("bullet hit: " + o.name + " HP " + h.HP);
                }
                // Adds the effects removed in this frame.
                removed += AnimationEvents();
            }
            // Keeps only objects named "bullet", which leaves out the "bullet0" template.
            var bullets = UnityEngine.Object.FindSceneObjectsOfType(typeof(f5bullet)).Cast<f5bullet>().Where(b => b.name == "bullet").Select(b => F(b.transform.position.x));
            var dropped = UnityEngine.Object.FindSceneObjectsOfType(typeof(f5hit)).Cast<f5hit>().Where(h => h.transform.localScale.x == 0).Select(h => F(h.transform.position.y));
            Console.WriteLine("bullets in play at x: " + string.Join(" ", bullets) + "; shot-down obstacles still falling at y: " + string.Join(" ", dropped));
            Console.WriteLine("bullet hits without a kill " + hits + ", obstacles destroyed " + down + ", bullets bounced " + bounced + ", effects removed " + removed + ", coins " + coins);
            // Waits up to 120 frames for the game to leave "fly5".
            FramesUntilLeft("fly5", 120);
            Console.WriteLine("craft at the bottom: after " + F(Time.time) + "s the game loads " + Application.loadedLevelName + "; " + Exp());
        }
    }
}
