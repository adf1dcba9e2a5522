// Rope jump (jn2cam): landing on a platform group brings a rope, the duck hangs on it as it swings and
// rises, and Space lets go so the duck flies on to the next group.
using System.Linq;
using UnityEngine;
using static Example.GroundKit;

namespace Example
{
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
            Build.Sprite("Jump2_wind", 1, 1, Build.Obj("Jump2_windbox", cam.gameObject, 0, 5));
            GameObject player = Build.Obj("player", null, -4, 1);
            player.AddComponent<Rigidbody2D>();
            player.AddComponent<CircleCollider2D>();
            Duck("DuckMaster", player);
            Tile("Jump2_start", Build.Obj("start", null, -4), -4);
            GameObject pat = Tile("masterpat", null, -60);
            GameObject coin = Build.Sprite("coin", 0.4f, 0.4f, pat, 0, 1);
            coin.AddComponent<CircleCollider2D>().isTrigger = true;
            coin.AddComponent<CoinReuse>();
            Build.Sprite("master pillar", 0.3f, 3, null, -60, 2);
            for (int i = 0; i < 4; i++) Build.Sprite("bgloop" + i, 15, 14, null, 0, 2);
            Build.Obj("br");
            j.player = player;
            j.mrope = Rope();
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
            GameObject t = Build.Sprite(name, 1.2f, 1, parent);
            t.transform.position = new Vector3(x, 0, 0);
            t.AddComponent<BoxCollider2D>();
            return t;
        }

        /// <summary>The rope prefab: root / chain / four segments the duck can grab.</summary>
        static GameObject Rope()
        {
            GameObject rope = Host.Prefab("rope", typeof(RopeSwing));
            GameObject chain = Part("chain", rope);
            for (int i = 0; i < 4; i++)
            {
                GameObject s = Part("seg" + i, chain, 0.2f, 1.5f);
                s.AddComponent<Rigidbody2D>();
                s.AddComponent<BoxCollider2D>().isTrigger = true;
            }
            rope.GetComponent<RopeSwing>().Swing(0);
            return rope;
        }

        /// <summary>Stands for the rope's hinged chain swinging under gravity (the physics stand-in has neither):
        /// it starts 40° back, where its end touches the duck that brought it.</summary>
        public class RopeSwing : MonoBehaviour
        {
            float t;
            void Update() { t += Time.deltaTime; Swing(t); }
            public void Swing(float time)
            {
                const float w = 1.28f, amp = 0.7f;
                float a = -amp * Mathf.Cos(w * time), da = amp * w * Mathf.Sin(w * time);
                Transform chain = transform.GetChild(0);
                for (int i = 0; i < chain.childCount; i++)
                {
                    float l = 1.5f * (i + 1);
                    Transform s = chain.GetChild(i);
                    s.localPosition = new Vector3(l * Mathf.Sin(a), -l * Mathf.Cos(a), 0);
                    s.GetComponent<Rigidbody2D>().velocity = new Vector2(l * da * Mathf.Cos(a), l * da * Mathf.Sin(a));
                }
            }
        }

        static GameObject[] Tiles()
        {
            return Object.FindSceneObjectsOfType(typeof(BoxCollider2D)).Cast<BoxCollider2D>().Select(b => b.gameObject)
                .Where(g => g.GetComponent<SpriteRenderer>() != null && g.name != "masterpat" && !g.name.StartsWith("seg")).ToArray();
        }

        /// <summary>Falls under gravity (and the wind jn2player adds) until it lands on a tile that still has its
        /// collider or the scene ends; says whether it landed.</summary>
        public static bool Fly(GameObject player)
        {
            for (int i = 0; i < 600 && Application.loadedLevelName == "jump2"; i++)
            {
                float y0 = player.transform.position.y;
                Fall(player);
                Host.Frame();
                if (Application.loadedLevelName != "jump2") break;
                if (Body(player).velocity.y > 0 || player.GetComponent<CircleCollider2D>().isTrigger) continue;
                foreach (GameObject t in Tiles())
                    if (Mathf.Abs(t.transform.position.x - player.transform.position.x) < 0.6f && y0 - 0.5f >= t.transform.position.y + 0.5f - 0.01f
                        && player.transform.position.y - 0.5f <= t.transform.position.y + 0.5f)
                    {
                        Land(player, t, t.transform.position.y + 0.5f);
                        Transform coin = t.transform.Find("coin");
                        if (coin != null) Host.Trigger(coin.gameObject, player);
                        return true;
                    }
            }
            return false;
        }

        /// <summary>Where the duck would come down (on a platform's height) if it let go now.</summary>
        static float Landing(GameObject seg)
        {
            Vector2 v = new Vector2(Body(seg).velocity.x, 2);
            float ax = jn2cam.windspeed.x * 4, x = seg.transform.position.x, y = seg.transform.position.y;
            for (int i = 0; i < 600 && (y > 1 || v.y > 0); i++) { v.y -= 9.81f / 60; v.x += ax / 60; x += v.x / 60; y += v.y / 60; }
            return x;
        }

        /// <summary>Grabs the rope that the landing brought, and lets go when the duck would come down 3 onto the next
        /// group, or where the swing reaches furthest past its edge (early: a third of a second after the grab).</summary>
        public static bool Swing(GameObject player, bool early = false)
        {
            Host.Frame();
            GameObject seg = GameObject.Find("rope(Clone)/chain/seg3");
            Host.Trigger(player, seg);
            GameObject rope = seg.transform.parent.parent.gameObject;
            float y = rope.transform.position.y, next = Tiles().Where(t => t.transform.parent != Camera.main.GetComponent<jn2cam>().lastpat.transform)
                .Select(t => t.transform.position.x).Where(x => x > player.transform.position.x).Min();
            if (early) Host.Frames(20);
            for (float i = 0, was = -99, now = Landing(seg); i < 600 && !early && now < next + 3 && (now > was || was < next + 0.5f); i++)
            {
                Host.Frame();
                was = now;
                now = Landing(seg);
            }
            Say("hangs: rope rose " + (rope.transform.position.y - y).ToString("0.00") + ", swings at " + Body(seg).velocity.x.ToString("0.00") +
                ", lets go for x " + Landing(seg).ToString("0.0") + " (next group from " + next.ToString("0.0") + ")");
            Host.Press(KeyCode.Space);
            Host.Frame();
            Host.Release(KeyCode.Space);
            return Fly(player);
        }

        [Play("jump2")]
        static void Play()
        {
            Host.Frame();
            GameObject player = GameObject.Find("player");
            Land(player, GameObject.Find("Jump2_start"), 0.5f);
            Host.Press(KeyCode.Space); Host.Frame(); Host.Release(KeyCode.Space);
            Say("Space on the start block (a mistake): duck at " + player.transform.position + ", rope " + (GameObject.Find("rope(Clone)") != null));
            for (int k = 1; k <= 7; k++)
            {
                if (!Swing(player, k == 7)) break;
                Host.Frame();
                Say("landed at x " + player.transform.position.x.ToString("0.0") + ": camera x " + Camera.main.transform.position.x.ToString("0.0") +
                    ", score " + MinigameInformationUI.score.ToString("0") + ", coins " + CoinSystem.coinInPocket + ", wind " + jn2cam.windspeed.x.ToString("0.00") +
                    ", indicator " + GameObject.Find("Jump2_wind").transform.localScale.x + ", groups " + string.Join(",", Object.FindSceneObjectsOfType(typeof(jn2cam.jnremoveobj)).Select(g => ((Component)g).transform.position.x.ToString("0"))));
            }
            SayEnd();
        }
    }
}
