// Crushing ceiling (newrun5): the duck hops block to block with Right/Left while the ceiling rises,
// opens and closes its gaps, hovers shaking and crushes down; under a closed piece the duck is crushed.
using System.Linq;
using UnityEngine;
using static Example.GroundKit;

namespace Example
{
    public static class GroundRun
    {
        [Scene("run5")]
        static void Scene()
        {
            Hud();
            Camera cam = Build.Camera(7, 1, 0);
            cam.gameObject.AddComponent<aspectset>();
            newrun5 r = cam.gameObject.AddComponent<newrun5>();
            // The touch buttons (removed where there is a keyboard); their wiring is click/clickup, bclick/bclickup.
            GameObject canvas = Build.Ui("Canvas");
            Build.Ui("go", canvas);
            Build.Ui("back", canvas);
            GameObject player = Duck("player", null, 1, -2.5f);
            player.AddComponent<Rigidbody2D>();
            player.AddComponent<CircleCollider2D>();
            cam.gameObject.AddComponent<CameraClass>().m_look = player;
            GameObject ice = Host.Prefab("ice", typeof(MeshRenderer));
            ice.GetComponent<MeshRenderer>().meshSize = new Vector3(2, 10, 1);
            Build.Sprite("coin", 0.5f, 0.5f, null, -20, 0).AddComponent<CircleCollider2D>();
            Build.Obj("tl");
            r.ice = r.icetop = ice;
            r.top = Build.Obj("top", null, 0, 6);
            r.player = player;
            r.height = new float[] { 0, 1, 2 };
            // Index current*3+after: two units forward (the move stops at one block) and one unit up per step
            // of height; [9] the jump itself. A force f changes the speed by f/60 here.
            r.jumpPower = new Vector2[10];
            for (int i = 0; i < 9; i++) r.jumpPower[i] = new Vector2(132, 60 * (i % 3 - i / 3));
            r.jumpPower[9] = new Vector2(0, 300);
        }

        static newrun5.blockrec Under(GameObject player)
        {
            return Object.FindSceneObjectsOfType(typeof(newrun5.blockrec)).Cast<newrun5.blockrec>()
                .OrderBy(b => Mathf.Abs(b.transform.position.x - player.transform.position.x)).First();
        }
        static bool Open(newrun5.blockrec b) { return b != null && b.top.GetComponent<newrun5.blockpair>().free; }

        /// <summary>The duck falls under gravity until it stands on the block under it.</summary>
        public static void Physics(GameObject player, ref bool air)
        {
            if (Body(player).velocity.y > 0.01f) air = true;
            if (!air) return;
            Fall(player);
            newrun5.blockrec b = Under(player);
            float top = b.transform.position.y + 5;
            if (Body(player).velocity.y < 0 && player.transform.position.y - 0.5f <= top)
            {
                air = false;
                Land(player, b.gameObject, top);
            }
        }

        /// <summary>Delivers the crush: the closed ceiling piece over the duck coming down onto its head.</summary>
        public static bool Crushed(GameObject player, newrun5 r)
        {
            newrun5.blockrec b = Under(player);
            if ((r.state != 3 && r.state != 4) || Open(b) || b.top.GetComponent<MeshRenderer>().bounds.min.y > player.transform.position.y + 0.5f) return false;
            Host.Collide(player, b.top);
            return true;
        }

        /// <summary>+1 or -1: the way to the nearest open piece (forward on a tie), 0 when none is near.</summary>
        static int Toward(newrun5.blockrec b)
        {
            newrun5.blockrec f = b.next, p = b.prev;
            for (int i = 0; i < 4; i++, f = f?.next, p = p?.prev)
            {
                if (Open(f)) return 1;
                if (Open(p)) return -1;
            }
            return 0;
        }

        static void Key(KeyCode k) { Host.Press(k); Host.Frame(); Host.Release(k); }

        [Play("run5")]
        static void Play()
        {
            Host.Frame();
            newrun5 r = Camera.main.GetComponent<newrun5>();
            GameObject player = GameObject.Find("player");
            bool air = false;
            Land(player, Under(player).gameObject, -3);
            Key(KeyCode.LeftArrow);
            Host.Frame();
            Say("Left on the first block (a mistake): duck at x " + player.transform.position.x + ", canvas " + (GameObject.Find("Canvas") != null));
            int jumps = 0, state = -1;
            for (int f = 0; f < 3600 && Application.loadedLevelName == "run5"; f++)
            {
                if (r.state != state)
                {
                    state = r.state;
                    Say("ceiling state " + state + " at y " + r.top.transform.position.y.ToString("0.00") + ", up " + r.upspeed.ToString("0.0") + " down " +
                        r.downspeed.ToString("0.0") + " hover " + r.staytime.ToString("0.0") + "; duck at x " + player.transform.position.x.ToString("0") +
                        " under " + (Open(Under(player)) ? "a gap" : "a closed piece") + ", blocks " + r.blockcount + ", score " + MinigameInformationUI.score.ToString("0.0"));
                }
                newrun5.blockrec cur = r.currectrec;
                int dir = cur == null || air ? 0 : jumps >= 12 ? (Open(cur) ? 1 : 0) : r.state < 2 ? 1 : Open(cur) ? 0 : Toward(cur);
                if (dir != 0) { Key(dir > 0 ? KeyCode.RightArrow : KeyCode.LeftArrow); jumps++; }
                Physics(player, ref air);
                if (Crushed(player, r))
                {
                    Say("crushed at x " + player.transform.position.x.ToString("0") + " after " + jumps + " jumps; fading: " + (GameObject.Find("AutoFade") != null));
                    FramesUntilLoad(300);
                }
                Host.Frame();
            }
            SayEnd();
        }
    }
}
