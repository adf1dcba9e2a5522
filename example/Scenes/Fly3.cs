// Lane dodge (fly3camera): five lanes, wall columns with one open lane, warning markers, a looping background.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Example.FlyHost;

namespace Example
{
    /// <summary>
    /// Builds the fly3 scene and plays one run: moving into lanes, picking up coins, passing
    /// columns, then hitting a column on purpose.
    /// </summary>
    public static class Fly3Scene
    {
        [Scene("fly3")]
        static void Scene()
        {
            // the camera is 7 units tall: the five lanes of 1.4 that MDown's tap bands measure
            Camera cam = Build.Camera(3.5f);
            cam.gameObject.AddComponent<aspectset>();
            // With a gravityScale of 0, the camera's body is not pulled down by gravity.
            cam.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0;
            fly3camera game = cam.gameObject.AddComponent<fly3camera>();
            // prefabs: a wall block (box collider, picture child "image") and a warning marker
            game.block = Host.Prefab("block", typeof(SpriteRenderer), typeof(BoxCollider2D));
            game.block.GetComponent<SpriteRenderer>().sprite = new Sprite("block", 1, 1);
            Host.Prefab("image", typeof(SpriteRenderer)).transform.SetParent(game.block.transform, false);
            game.warn = Host.Prefab("warn", typeof(SpriteRenderer));
            game.warn.GetComponent<SpriteRenderer>().sprite = new Sprite("warning", 1, 1);
            // Four rock pictures rock0 to rock3 for the walls.
            game.blockimage = Enumerable.Range(0, 4).Select(i => new Sprite("rock" + i, 1, 1)).ToArray();

            GameObject player = Build.Obj("player");
            player.AddComponent<Rigidbody2D>().gravityScale = 0;
            // A 0.8 by 0.8 box, so the duck's left edge is 0.4 behind its centre; Play's
            // next-column and passed tests subtract this.
            player.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
            Build.Sprite("DuckMaster", 0.8f, 0.8f, player);
            // Four 5 by 7 background tiles, each with a body that has no gravity. Play watches
            // their x for the jump ahead.
            for (int i = 0; i < 4; i++) Build.Sprite("bgloop" + i, 5, 7, null, -6).AddComponent<Rigidbody2D>().gravityScale = 0;
            // the coin the game copies, kept above the view on the camera
            GameObject coin = Build.Sprite("coindummy", 0.5f, 0.5f, cam.gameObject, 0, 10);
            // A 0.25 radius matches the 0.5 sprite.
            coin.AddComponent<CircleCollider2D>().radius = 0.25f;
            coin.AddComponent<coinremove2>();
            GroundKit.Hud();
        }

        /// <summary>
        /// With vertExtent 3.5, each lane is 7 / 5 = 1.4 high.
        /// </summary>
        public static float LaneH { get { return aspectset.vertExtent * 2 / 5; } }
        /// <summary>
        /// Lane centres run down from the camera's top edge. Lane 0 is camera y + 3.5 − 0.7 = +2.8,
        /// and lane 4 is 2.8 − 5.6 = −2.8.
        /// </summary>
        public static float LaneY(int lane) { return Camera.main.transform.position.y + aspectset.vertExtent - LaneH / 2 - LaneH * lane; }
        /// <summary>The lane the duck is seen in.</summary>
        public static int Lane() { return Mathf.RoundToInt((LaneY(0) - GameObject.Find("player").transform.position.y) / LaneH); }
        /// <summary>The wall columns by index: x and the open lane.</summary>
        public static SortedDictionary<int, (float x, int gap)> Columns()
        {
            // Only walls whose collider is disabled are read. Each one's j is the column index and
            // i its open lane, and the dictionary keeps the columns in index order.
            var cols = new SortedDictionary<int, (float, int)>();
            foreach (fly3camera.fly3wall w in UnityEngine.Object.FindSceneObjectsOfType(typeof(fly3camera.fly3wall)))
                if (!w.GetComponent<BoxCollider2D>().enabled) cols[w.j] = (w.transform.position.x, w.i);
            return cols;
        }
        /// <summary>A key tap: pressed and released within the next frame.</summary>
        public static void Key(KeyCode k) { Host.Press(k); Host.Release(k); }
        /// <summary>A tap on the screen at the height of a lane, as the touch panel's pointer-down calls MDown.</summary>
        public static void Tap(float worldY)
        {
            // The mouse is placed at the screen point of that height at the camera's x. MDown is
            // then called directly, as the pointer-down handler would call it.
            Host.MouseAt(Camera.main.WorldToScreenPoint(new Vector3(Camera.main.transform.position.x, worldY, 0)));
            Camera.main.GetComponent<fly3camera>().MDown();
        }
        /// <summary>
        /// The alpha of warn0 to warn4, one per lane from the top.
        /// </summary>
        static string Markers() { return string.Join(" ", Enumerable.Range(0, 5).Select(i => F(GameObject.Find("warn" + i).GetComponent<SpriteRenderer>().color.a))); }

        [Play("fly3")]
        static void Play()
        {
            // The save is chosen before the first frame runs.
            AccessData.currentsave = "1";
            Host.Frame();
            fly3camera game = Camera.main.GetComponent<fly3camera>();
            GameObject player = GameObject.Find("player");
            Console.WriteLine("start: duck in lane " + Lane() + ", columns " + string.Join(", ", Columns().Select(c => "#" + c.Key + " x=" + F(c.Value.x) + " open lane " + c.Value.gap)));
            for (int k = 0; k < 3; k++)
            {
                // Each key press is followed by 8 frames. The third Up is expected to find the
                // duck already in lane 0.
                Key(KeyCode.UpArrow); Host.Frames(8);
                Console.WriteLine("Up: duck in lane " + Lane() + (k == 2 ? " (already the top lane: it stays)" : ""));
            }
            // A column's first marker print adds j, and its second adds ~j. For column 3 these are
            // 3 and then −4; they never collide, because ~j is negative.
            var shown = new HashSet<int>();
            var bgx = Enumerable.Range(0, 4).Select(i => GameObject.Find("bgloop" + i).transform.position.x).ToArray();
            // passed counts columns cleared, wait is the move cooldown, loops caps the background
            // prints at two, and hitCol stays −1 until a wall is hit.
            int passed = 0, wait = 0, loops = 0, hitCol = -1;
            for (int f = 0; f < 3600 && Application.loadedLevelName == "fly3" && hitCol < 0; f++)
            {
                var cols = Columns();
                float px = player.transform.position.x;
                // The next column is the first by index whose right edge (x + half a lane) is
                // still ahead of the duck's left edge.
                var next = cols.First(c => c.Value.x + LaneH / 2 > px - 0.4f);
                int target = next.Value.gap;
                // From the sixth column on, the target is a lane next to the gap: gap 0 gives 1,
                // and gap 3 gives 2. This makes the hit that ends the loop.
                if (passed >= 5) target = target > 0 ? target - 1 : 1;
                else
                {
                    // Before that, the duck steers for the nearest coin between it and 4 units
                    // short of the column. The coin's lane is clamped to 0–4; a coin 2.8 below
                    // lane 0 gives lane 2.
                    var coin = UnityEngine.Object.FindSceneObjectsOfType(typeof(Collider2D)).Select(c => ((Collider2D)c).gameObject).Where(g => g.name == "coindummy(Clone)" && g.transform.position.x > px && g.transform.position.x < next.Value.x - 4)
                        .OrderBy(g => g.transform.position.x).FirstOrDefault();
                    if (coin != null) target = Mathf.Clamp(Mathf.RoundToInt((LaneY(0) - coin.transform.position.y) / LaneH), 0, 4);
                }
                // wait drops every frame and a move fires only below 0, then resets to 4, so at
                // most one move is made every 5 frames.
                if (--wait < 0 && Lane() != target)
                {
                    // The first two columns are flown with arrow keys, one lane per press. After
                    // that, a tap on the target lane's centre is used.
                    if (passed < 2) Key(target < Lane() ? KeyCode.UpArrow : KeyCode.DownArrow);
                    else Tap(LaneY(target));
                    wait = 4;
                }
                // Markers are printed only for the column warn0 belongs to. The first print comes
                // within 12 units, the second within 4; the set limits each column to these two.
                if (next.Key == GameObject.Find("warn0").GetComponent<fly3camera.fly3warn>().j && next.Value.x - GameObject.Find("warn0").transform.position.x < (shown.Contains(next.Key) ? 4 : 12) && shown.Add(shown.Contains(next.Key) ? ~next.Key : next.Key))
                    Console.WriteLine("markers for column #" + next.Key + " (open lane " + next.Value.gap + ", " + F(next.Value.x - GameObject.Find("warn0").transform.position.x) + " units off): " + Markers());
                Host.Frame();
                foreach (var c in Contacts())
                {
                    GameObject other = c.Item1 == player ? c.Item2 : c.Item1;
                    if (other.name.StartsWith("coindummy")) Console.WriteLine("coin collected in lane " + Lane() + ", pocket " + CoinSystem.coinInPocket);
                    if (other.name.StartsWith("block")) { hitCol = other.GetComponent<fly3camera.fly3wall>().j; Console.WriteLine("the duck flies into column #" + hitCol + " in lane " + Lane() + " (open lane " + next.Value.gap + ")"); }
                }
                // A column counts as passed when its right edge is behind the duck's left edge.
                // next moves on in the following frame, so each column prints once.
                if (hitCol < 0 && Columns().TryGetValue(next.Key, out var col) && col.x + LaneH / 2 < player.transform.position.x - 0.4f)
                    Console.WriteLine("passed column #" + next.Key + " in lane " + Lane() + ": t=" + F(Time.time) + "s speed " + F(game.gameSpeed) + ", " + HudText() + (++passed == 5 ? "; now the player misses the gap" : ""));
                for (int i = 0; i < 4; i++)
                {
                    float x = GameObject.Find("bgloop" + i).transform.position.x;
                    // loops++ runs only when a tile's x has grown by more than 1 since the last
                    // frame, so it counts jumps ahead and only the first two are printed.
                    if (x > bgx[i] + 1 && loops++ < 2) Console.WriteLine("background bgloop" + i + " jumps ahead to x=" + F(x) + " (camera x=" + F(Camera.main.transform.position.x) + ")");
                    bgx[i] = x;
                }
            }
            Console.WriteLine("fading to white; " + HudText());
            // Up to 300 frames for the game to leave fly3.
            FramesUntilLeft("fly3", 300);
            Console.WriteLine("after " + F(Time.time) + "s the game loads " + Application.loadedLevelName + "; " + Exp());
        }
    }
}
