// Rope jump (jn2cam): a landing brings a rope, the duck hangs on it as it swings and rises, and Space
// lets go so the duck flies on to the next platform group.
using System.Linq;
using UnityEngine;
using static Example.GroundKit;

namespace Example
{
    /// <summary>
    /// Builds and plays "jump2". Swing grabs and releases the rope, and Fly follows the flight down
    /// to a tile.
    /// </summary>
    public static class GroundJump
    {
        [Scene("jump2")]
        static void Scene()
        {
            Hud();
            Camera cam = Build.Camera(7, 0, 2);
            cam.gameObject.AddComponent<aspectset>();
            cam.gameObject.AddComponent<CameraClass>();
            jn2cam j = cam.gameObject.AddComponent<jn2cam>();
            // The wind indicator rides on the camera, 5 above it.
            Build.Sprite("Jump2_wind", 1, 1, Build.Obj("Jump2_windbox", cam.gameObject, 0, 5));
            j.player = Build.Obj("player", null, -4, 1);
            j.player.AddComponent<Rigidbody2D>();
            j.player.AddComponent<CircleCollider2D>();
            Duck("DuckMaster", j.player);
            Tile("Jump2_start", Build.Obj("start"), -4);
            // masterpat at x -60 is a template with its coin one unit above. Its copies are found
            // by the name "masterpat(Clone)".
            Coin(Build.Sprite("coin", 0.4f, 0.4f, Tile("masterpat", null, -60), 0, 1));
            Build.Sprite("master pillar", 0.3f, 3, null, -60, 2);
            for (int i = 0; i < 4; i++) Build.Sprite("bgloop" + i, 15, 14, null, 0, 2);
            Build.Obj("br");
            // The rope prefab holds a chain of four segments. Each has a trigger collider and a
            // body, so RopeSwing can set its velocity.
            j.mrope = Host.Prefab("rope", typeof(RopeSwing));
            GameObject chain = Part("chain", j.mrope);
            for (int i = 0; i < 4; i++) Part("seg" + i, chain, 0.2f, 1.5f).AddComponent<BoxCollider2D>().isTrigger = true;
            foreach (Transform s in chain.transform) s.gameObject.AddComponent<Rigidbody2D>();
            // Poses the prefab at the start of the swing.
            j.mrope.GetComponent<RopeSwing>().Swing(0);
            j.L = new Sprite("L", 1.2f, 1);
            j.R = new Sprite("R", 1.2f, 1);
            j.wind = Host.Prefab("wind", typeof(SpriteRenderer));
            j.windsprite = new[] { Host.Prefab("windL", typeof(SpriteRenderer)), Host.Prefab("windR", typeof(SpriteRenderer)) };
            foreach (GameObject w in j.windsprite.Append(j.wind)) w.GetComponent<SpriteRenderer>().sprite = new Sprite(w.name, 1, 0.2f);
            j.patpos = 6;
            j.spacemin = 1; j.spacemininc = 0.3f;
            j.spacemax = 3; j.spacemaxinc = 0.3f;
            j.spacelock = 8;
            j.landwidth = 5; j.landwidthDecPerBlock = 0.2f;
            j.coinrate = 70;
        }

        static GameObject Tile(string name, GameObject parent, float x)
        {
            // The tile is 1.2 wide and 1 tall at y 0, so Fly takes its top at y + 0.5.
            GameObject t = Build.Sprite(name, 1.2f, 1, parent);
            t.transform.position = new Vector3(x, 0, 0);
            t.AddComponent<BoxCollider2D>();
            return t;
        }

        /// <summary>Stands for the rope's hinged chain swinging under gravity (the physics stand-in has neither):
        /// it starts 40° back, where its end touches the duck that brought it.</summary>
        public class RopeSwing : MonoBehaviour
        {
            /// <summary>
            /// Seconds since this rope started updating.
            /// </summary>
            float t;
            void Update() { Swing(t += Time.deltaTime); }
            public void Swing(float time)
            {
                // a swings between -0.7 and 0.7 radians and starts at -0.7 when time is 0. da is
                // its rate of change, 0.7 × 1.28 ≈ 0.9. One full swing takes 2π/1.28 ≈ 4.9 s.
                float a = -0.7f * Mathf.Cos(1.28f * time), da = 0.9f * Mathf.Sin(1.28f * time);
                for (int i = 0; i < 4; i++)
                {
                    // Segment i hangs 1.5, 3, 4.5 or 6 from the pivot.
                    float l = 1.5f * (i + 1);
                    Transform s = transform.GetChild(0).GetChild(i);
                    // Places the segment below the pivot at angle a.
                    s.localPosition = new Vector3(l * Mathf.Sin(a), -l * Mathf.Cos(a), 0);
                    // Sets the velocity along the swing's tangent, with speed l × da. Landing
                    // reads it from seg3 to predict where a release would land.
                    Body(s.gameObject).velocity = new Vector2(l * da * Mathf.Cos(a), l * da * Mathf.Sin(a));
                }
            }
        }

        static GameObject[] Tiles()
        {
            // Matches by name, because copies of masterpat carry "(Clone)" in theirs.
            return Object.FindSceneObjectsOfType(typeof(BoxCollider2D)).Select(b => ((Component)b).gameObject)
                .Where(g => g.name == "masterpat(Clone)" || g.name == "Jump2_start").ToArray();
        }

        /// <summary>Falls until it lands on a tile, taking its coin (says true), or the scene ends.</summary>
        public static bool Fly(GameObject player)
        {
            for (int i = 0; i < 600 && Application.loadedLevelName == "jump2"; i++)
            {
                float y0 = player.transform.position.y;
                Fall(player);
                Host.Frame();
                // Only checks a frame for a landing when the duck is not rising, its collider is
                // not a trigger and the scene is still "jump2".
                if (Application.loadedLevelName != "jump2" || Body(player).velocity.y > 0 || player.GetComponent<CircleCollider2D>().isTrigger) continue;
                foreach (GameObject t in Tiles())
                {
                    float top = t.transform.position.y + 0.5f;
                    // A landing needs a tile within 0.6 in x, and the duck must have passed down
                    // through its standing height this frame. With top 0.5, that means y0 ≥ 0.99
                    // before the frame and y ≤ 1.0 after it.
                    if (Mathf.Abs(t.transform.position.x - player.transform.position.x) > 0.6f || y0 < top + 0.49f || player.transform.position.y > top + 0.5f) continue;
                    Land(player, t, top);
                    // The ?. gives null when the tile has no child named coin.
                    Host.Trigger(t.transform.Find("coin")?.gameObject, player);
                    return true;
                }
            }
            return false;
        }

        static float Landing(GameObject seg)
        {
            // Starts from seg3's position with its x speed and an upward speed of 2. It then steps
            // at 1/60 s with gravity 9.81 and four times the wind's x, until the point is at or
            // below y 1 and not rising. It runs at most 600 steps and returns the predicted x.
            Vector2 v = new Vector2(Body(seg).velocity.x, 2), p = seg.transform.position;
            for (int i = 0; i < 600 && (p.y > 1 || v.y > 0); i++)
            {
                v += new Vector2(jn2cam.windspeed.x * 4, -9.81f) / 60;
                p += v / 60;
            }
            return p.x;
        }

        /// <summary>Grabs the rope the landing brought; lets go when the duck would land 3 onto the next group or
        /// as far past its edge as the swing takes it (early: a third of a second after the grab).</summary>
        public static bool Swing(GameObject player, bool early = false)
        {
            Host.Frame();
            // seg3 is the last segment, and the rope is its grandparent.
            GameObject seg = GameObject.Find("rope(Clone)/chain/seg3"), rope = seg.transform.parent.parent.gameObject;
            Host.Trigger(player, seg);
            // next is the nearest tile x ahead of the duck, leaving out the tiles under lastpat.
            float y = rope.transform.position.y, next = Tiles().Where(t => t.transform.parent != Camera.main.GetComponent<jn2cam>().lastpat.transform)
                .Select(t => t.transform.position.x).Where(x => x > player.transform.position.x).Min();
            if (early) Host.Frames(20);
            // The duck hangs while the predicted landing is short of next + 3 and is either still
            // moving forward or not yet past next + 0.5. So it lets go at next + 3, or once the
            // prediction turns back after passing next + 0.5. With early set, the loop is skipped
            // after 20 frames.
            for (float i = 0, was = -99, now = Landing(seg); i < 600 && !early && now < next + 3 && (now > was || was < next + 0.5f); i++)
            {
                Host.Frame();
                was = now;
                now = Landing(seg);
            }
            Say("hangs: rope rose " + F(rope.transform.position.y - y) + ", lets go at " + F(Body(seg).velocity.x) + " for x " + F(Landing(seg)) + " (next from " + F(next) + ")");
            // Pressing Space lets go, and Fly follows the fall.
            Key(KeyCode.Space);
            return Fly(player);
        }

        [Play("jump2")]
        static void Play()
        {
            Host.Frame();
            GameObject player = GameObject.Find("player");
            Land(player, GameObject.Find("Jump2_start"), 0.5f);
            Key(KeyCode.Space);
            Say("Space on the start block (a mistake): duck at " + player.transform.position + ", hanging " + (player.GetComponent<jn2cam.jn2player>().hangwith != null));
            // Makes up to seven swings, the seventh released early. The loop stops at the first
            // swing that misses.
            for (int k = 1; k <= 7 && Swing(player, k == 7); k++)
            {
                Host.Frames(2);
                Say("landed at x " + F(player.transform.position.x) + ": camera x " + F(Camera.main.transform.position.x) + ", score " + F(MinigameInformationUI.score) +
                    ", wind " + F(jn2cam.windspeed.x) + " (indicator " + GameObject.Find("Jump2_wind").transform.localScale.x + "), groups " +
                    Object.FindSceneObjectsOfType(typeof(jn2cam.jnremoveobj)).Length);
            }
            SayEnd();
        }
    }
}
