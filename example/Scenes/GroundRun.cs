// Crushing ceiling (newrun5): the duck hops block to block with Right/Left while the ceiling rises, opens
// and closes its gaps, hovers shaking and crushes down; under a closed piece the duck is crushed.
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
            // The touch buttons (removed where there is a keyboard) call click/clickup and bclick/bclickup.
            Build.Ui("go", Build.Ui("Canvas"));
            r.player = Duck("player", null, 1, -2.5f);
            r.player.AddComponent<Rigidbody2D>();
            r.player.AddComponent<CircleCollider2D>();
            cam.gameObject.AddComponent<CameraClass>().m_look = r.player;
            r.ice = r.icetop = Host.Prefab("ice", typeof(MeshRenderer));
            r.ice.GetComponent<MeshRenderer>().meshSize = new Vector3(2, 10, 1);
            Build.Sprite("coin", 0.5f, 0.5f, null, -20, 0).AddComponent<CircleCollider2D>();
            Build.Obj("tl");
            r.top = Build.Obj("top", null, 0, 6);
            r.height = new float[] { 0, 1, 2 };
            // [current*3+after]: forward (the move stops after one block) and up one unit per step of height;
            // [9]: the jump. A force f changes the speed by f/60 here.
            r.jumpPower = Enumerable.Range(0, 9).Select(i => new Vector2(132, 60 * (i % 3 - i / 3))).Append(new Vector2(0, 300)).ToArray();
        }

        public static newrun5.blockrec Under(GameObject player)
        {
            return Object.FindSceneObjectsOfType(typeof(newrun5.blockrec)).Cast<newrun5.blockrec>()
                .OrderBy(b => Mathf.Abs(b.transform.position.x - player.transform.position.x)).First();
        }
        static bool Open(newrun5.blockrec b) { return b != null && b.top.GetComponent<newrun5.blockpair>().free; }

        static int Toward(newrun5.blockrec b)
        {
            for (newrun5.blockrec f = b.next, p = b.prev; f != null || p != null; f = f?.next, p = p?.prev)
                if (Open(f)) return 1; else if (Open(p)) return -1;
            return 0;
        }

        public static void Physics(GameObject player, ref bool air)
        {
            air |= Body(player).velocity.y > 0.01f;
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

        [Play("run5")]
        static void Play()
        {
            Host.Frame();
            newrun5 r = Camera.main.GetComponent<newrun5>();
            Land(r.player, Under(r.player).gameObject, -3);
            Key(KeyCode.LeftArrow);
            Host.Frame();
            Say("Left on the first block (a mistake): duck at x " + r.player.transform.position.x + ", touch buttons " + (GameObject.Find("Canvas") != null));
            if (Run(r, 12, 3600)) Say("crushed; fading " + (GameObject.Find("AutoFade") != null));
            for (int i = 0; i < 300 && Application.loadedLevelName == "run5"; i++) Host.Frame();
            SayEnd();
            Host.Frames(2);
            Say("end screen " + Application.loadedLevelName + ": coin " + Object.FindObjectOfType<minigame_endscene>().coin.text + ", coins saved " + PlayerPrefs.GetFloat("coin"));
        }

        /// <summary>The user: forward while the ceiling is high, to the nearest gap while it hovers; after `careful`
        /// jumps the duck goes on only while under a gap, so it stops under a closed piece. Plays n frames or until
        /// the closed piece over the duck comes down on it (says true).</summary>
        public static bool Run(newrun5 r, int careful, int n)
        {
            GameObject player = r.player;
            bool air = false;
            for (int f = 0, jumps = 0, state = -1; f < n; f++)
            {
                newrun5.blockrec cur = r.currectrec, under = Under(player);
                if (r.state != state)
                    Say("ceiling " + (state = r.state) + " y " + F(r.top.transform.position.y) + ", speed " + F(r.upspeed) + ", hover " + F(r.staytime) +
                        "; duck x " + F(player.transform.position.x) + (Open(under) ? " under a gap" : " under a closed piece") + ", blocks " + r.blockcount + ", coins " + CoinSystem.coinInPocket);
                if ((r.state == 3 || r.state == 4) && !Open(under) && under.top.GetComponent<MeshRenderer>().bounds.min.y < player.transform.position.y + 0.5f)
                {
                    Host.Collide(player, under.top);
                    return true;
                }
                int dir = cur == null || air ? 0 : jumps >= careful ? (Open(cur) ? 1 : 0) : r.state < 2 ? 1 : Open(cur) ? 0 : Toward(cur);
                if (dir != 0) { Key(dir > 0 ? KeyCode.RightArrow : KeyCode.LeftArrow); jumps++; }
                Physics(player, ref air);
                FlyHost.Contacts();   // the coins the duck runs over
                Host.Frame();
            }
            return false;
        }
    }
}
