// Climbing (climb2cam): the duck walks to the pillar, climbs it holding Space, lets go so the pillar tips
// over the gap, and walks on from where it lands.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Example.GroundKit;

namespace Example
{
    /// <summary>
    /// Builds and plays "climb2"; Cross drives the duck over one pillar.
    /// </summary>
    public static class GroundClimb
    {
        [Scene("climb2")]
        static void Scene()
        {
            Hud();
            Camera cam = Build.Camera(7, 26, 11);
            cam.gameObject.AddComponent<aspectset>();
            climb2cam c = cam.gameObject.AddComponent<climb2cam>();
            c.player = Build.Obj("player", null, 15, 9.14f);
            c.player.AddComponent<Rigidbody2D>();
            c.player.AddComponent<CircleCollider2D>();
            c.playerim = Duck("playerim", c.player);
            // "blockset" at x 14 is the first block. "blocksetm" at x -100 is the out-of-view copy
            // source named in Block's summary.
            Block("blockset", "pillar", 14);
            Block("blocksetm", "upillar", -100);
            GameObject canvas = Build.Ui("Canvas");
            Build.Text("TimeShow", canvas);
            Build.Text("TimeAddShow", canvas);
        }

        /// <summary>A block: a Ferr2D ground 4 wide, its pillar standing on a hinge at the right edge, the
        /// pillar's picture and a coin. addOne copies "blocksetm".</summary>
        static void Block(string name, string pillar, float x)
        {
            GameObject b = Build.Obj(name, null, x, 4.6438993f), g = Build.Obj("ground", b);
            g.AddComponent<PolygonCollider2D>();
            // The path is a square from x 0 to 4 and y -10 to 4 in local space; Top and Width rely
            // on that shape.
            g.AddComponent<Ferr2D_Path>().pathVerts.AddRange(new[] { new Vector2(4, 4), new Vector2(4, -10), new Vector2(0, -10), new Vector2(0, 4) });
            g.AddComponent<Ferr2DT_PathTerrain>();
            // The pillar sprite is 1 by 0.3 and sits at the top-right corner (4,4). Rotating it
            // 90° and stretching x to 6.26 stands it upright, 6.26 tall.
            GameObject p = Build.Sprite(pillar, 1, 0.3f, b, 4, 4);
            p.transform.localEulerAngles = new Vector3(0, 0, 90);
            p.transform.localScale = new Vector3(6.26f, 1, 1);
            // Kinematic, so it stays upright until something changes its body.
            p.AddComponent<Rigidbody2D>().isKinematic = true;
            p.AddComponent<BoxCollider2D>();
            // The hinge is anchored at the ground's top-right corner (4,4).
            p.AddComponent<WheelJoint2D>().connectedAnchor = new Vector2(4, 4);
            Build.Obj("adder", Build.Obj("pillarimage", b, 4, 4), 3.26f, 0);
            Coin(Build.Sprite("coindummy", 0.5f, 0.5f, b, 1, 4.5f));
        }

        /// <summary>
        /// Assumes the path's top is at local y 4, as Block builds it.
        /// </summary>
        public static float Top(GameObject ground) { return ground.transform.position.y + 4; }
        /// <summary>
        /// Returns the largest path x: 4 for Block's path, whose left edge is at 0.
        /// </summary>
        static float Width(GameObject ground) { return ground.GetComponent<Ferr2D_Path>().pathVerts.Max(v => v.x); }
        static string Text(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

        [Play("climb2")]
        static void Play()
        {
            Host.Frame();
            GameObject player = GameObject.Find("player"), start = GameObject.Find("blockset/ground");
            Land(player, start, Top(start));
            Key(KeyCode.Space);
            Host.Frame();
            Say("Space while walking (a mistake): stage " + climb2cam.gamestage);
            // Makes three full crossings, then a fourth aimed at 0.4 of the reach. The loop stops
            // at the first crossing that fails.
            for (int k = 1; k <= 4 && Cross(player, k < 4 ? 1 : 0.4f); k++) { }
            SayEnd();
        }

        /// <summary>One pillar: walks to it taking coins, climbs aim × the way to the next ground's middle, lets go;
        /// says whether the duck landed (else it falls).</summary>
        public static bool Cross(GameObject player, float aim)
        {
            climb2cam cam = Camera.main.GetComponent<climb2cam>();
            GameObject pillar = GameObject.Find("pillar");
            // Walks until within 0.3 of the pillar, for at most 600 frames. Coins within 0.3 in x
            // are triggered by hand as the duck passes.
            for (int i = 0; i < 600 && player.transform.position.x < pillar.transform.position.x - 0.3f; i++)
            {
                Host.Frame();
                foreach (CoinReuse coin in Object.FindSceneObjectsOfType(typeof(CoinReuse)))
                    if (Mathf.Abs(coin.transform.position.x - player.transform.position.x) < 0.3f) Host.Trigger(coin.gameObject, player);
            }
            // Marks the duck as touching the pillar before the climb starts.
            Host.TriggerStay(pillar, player);
            Host.Frame();
            GameObject next = pillar.GetComponent<climb2cam.c2p>().target;
            // The distance from the pillar to the middle of the next ground. With the pillar at 18
            // and a width-4 ground at 22, reach is 4 + 2 = 6.
            float reach = next.transform.position.x - pillar.transform.position.x + Width(next) / 2;
            Say("at the pillar: stage " + climb2cam.gamestage + ", timer " + Text("TimeShow") + ", bonus '" + Text("TimeAddShow") +
                "', next ground's middle " + F(reach) + " away, coins " + CoinSystem.coinInPocket);
            Host.Press(KeyCode.Space);
            Host.Frame();
            // Holds Space until cam.climb reaches reach × aim, or for 600 frames. For reach 6 and
            // aim 0.4 that is 2.4.
            for (int i = 0; i < 600 && cam.climb < reach * aim; i++) Host.Frame();
            Host.Release(KeyCode.Space);
            Host.Frame();
            Say("let go at height " + F(cam.climb) + ": stage " + climb2cam.gamestage);
            // The hinge and gravity tip the pillar over until it lies on the next ground.
            Body(pillar).velocity = Vector2.zero;
            // Spins the pillar clockwise at 120°/s. The loop ends once the angle falls to 1° or
            // wraps past 180° (an overshoot below 0 reads as about 359), capped at 120 frames. The
            // pillar is then laid flat at exactly 0.
            Body(pillar).angularVelocity = -120;
            for (int i = 0; i < 120 && pillar.transform.eulerAngles.z > 1 && pillar.transform.eulerAngles.z < 180; i++) Host.Frame();
            Body(pillar).angularVelocity = 0;
            pillar.transform.eulerAngles = Vector3.zero;
            // Tells the game the pillar now touches the next ground.
            Host.TriggerStay(pillar, next);
            Host.Frame();
            // x is measured from the next ground's left edge, so 0 to Width counts as a landing.
            // At x 4.5 on a width-4 ground the duck falls.
            float x = player.transform.position.x - next.transform.position.x;
            if (x >= 0 && x <= Width(next))
            {
                Land(player, next, Top(next));
                Say("landed: stage " + climb2cam.gamestage + ", score " + F(MinigameInformationUI.score));
                return true;
            }
            Say("falls in the gap " + F(x) + " from the next ground");
            // Lets the duck drop for up to 300 frames, ending early when the scene changes.
            for (int i = 0; i < 300 && Application.loadedLevelName == "climb2"; i++) { Fall(player); Host.Frame(); }
            return false;
        }
    }
}
