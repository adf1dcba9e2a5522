// Swimming (swim4code): the duck swims right through a tunnel of segments; Space turns it up, it always
// sinks back; segments leaving the view go back to the pool and the speed rises.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Example.GroundKit;

namespace Example
{
    public static class GroundSwim
    {
        [Scene("swim4")]
        static void Scene()
        {
            Hud();
            Camera cam = Build.Camera(5, 3.67f, 2);
            cam.gameObject.AddComponent<aspectset>();
            cam.gameObject.AddComponent<Rigidbody2D>();
            swim4.swim4code s = cam.gameObject.AddComponent<swim4.swim4code>();
            s.patprf = new[] { Segment("start", 2, 2, 1, 1), Segment("flat", 2, 2, 1, 1), Segment("stepup", 2, 4, 1, 1), Segment("narrow", 2, 2, 3, 1) };
            s.patmax = 3;
            GameObject player = Build.Obj("player", null, -3, 2);
            player.AddComponent<Rigidbody2D>();
            player.AddComponent<CircleCollider2D>();
            Build.Sprite("buble", 1.5f, 1.5f, player);
            Duck("DuckMaster");
            Build.Text("touch screen to", Build.Ui("Canvas"), "TOUCH SCREEN TO SWIM UP");
        }

        /// <summary>A segment prefab 9.6 wide: Ferr2D floor ("bot") and ceiling ("top", turned over) at half scale,
        /// floor heights left/right and ceiling thicknesses at the entry/exit in path units, and a coin.</summary>
        static GameObject Segment(string name, float left, float right, float inTop, float outTop)
        {
            GameObject seg = Host.Prefab(name, typeof(swim4data));
            GameObject bot = Part("bot", seg), top = Part("top", seg, 0, 0, 0, 5.4f);
            top.transform.localEulerAngles = new Vector3(0, 0, 180);
            foreach (GameObject g in new[] { bot, top })
            {
                g.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                g.AddComponent<PolygonCollider2D>();
                g.AddComponent<Ferr2D_Path>();
            }
            bot.GetComponent<Ferr2D_Path>().pathVerts.AddRange(new[] { new Vector2(-9.6f, left), new Vector2(9.6f, right), new Vector2(9.6f, -4), new Vector2(-9.6f, -4) });
            top.GetComponent<Ferr2D_Path>().pathVerts.AddRange(new[] { new Vector2(9.6f, inTop), new Vector2(-9.6f, outTop), new Vector2(-9.6f, -4), new Vector2(9.6f, -4) });
            GameObject coin = Part("coin", seg, 0.5f, 0.5f, 0, 2.5f);
            coin.AddComponent<CircleCollider2D>().isTrigger = true;
            coin.AddComponent<CoinReuse>();
            return seg;
        }

        /// <summary>The laid segment at x (one swim4code placed, not parked in the pool).</summary>
        public static swim4data At(float x)
        {
            return Object.FindSceneObjectsOfType(typeof(swim4data)).Cast<swim4data>().FirstOrDefault(d =>
                Mathf.Abs(d.transform.position.x - x) <= 4.8f && d.GetComponents<MonoBehaviour>().Any(m => m.GetType().Name == "checkremove"));
        }

        /// <summary>The tunnel's floor and ceiling heights at x.</summary>
        public static Vector2 Gap(float x)
        {
            swim4data d = At(x);
            float u = (x - d.transform.position.x + 4.8f) / 9.6f, floor = d.transform.position.y + Mathf.Lerp(d.left_height, d.right_height, u) / 2;
            return new Vector2(floor, floor + Mathf.Lerp(d.ingatesize, d.outgatesize, u) / 2);
        }

        /// <summary>Swims for up to n frames keeping to the middle of the tunnel (or, sinking, not steering);
        /// delivers the wall's contact when the duck touches it and says whether it did.</summary>
        public static bool Swim(GameObject player, int n, bool steer = true)
        {
            swim4.swim4code s = Camera.main.GetComponent<swim4.swim4code>();
            bool held = false;
            float speed = s.speedhard;
            for (int i = 0; i < n; i++)
            {
                Vector2 gap = Gap(player.transform.position.x);
                bool up = steer && player.transform.position.y < (gap.x + gap.y) / 2;
                if (up != held) { if (up) Host.Press(KeyCode.Space); else Host.Release(KeyCode.Space); held = up; }
                Host.Frame();
                foreach (CoinReuse c in Object.FindSceneObjectsOfType(typeof(CoinReuse)).Cast<CoinReuse>())
                    if ((c.transform.position - player.transform.position).magnitude < 0.6f) Host.Trigger(c.gameObject, player);
                if (s.speedhard != speed)
                {
                    speed = s.speedhard;
                    Say("a segment went back to the pool: speed " + speed.ToString("0.0") + ", pool " + s.patpool.Count + ", duck at x " +
                        player.transform.position.x.ToString("0") + " y " + player.transform.position.y.ToString("0.0") + ", coins " + CoinSystem.coinInPocket);
                }
                gap = Gap(player.transform.position.x);
                if (player.transform.position.y - 0.4f < gap.x || player.transform.position.y + 0.4f > gap.y)
                {
                    Host.Collide(player, At(player.transform.position.x).transform.Find(player.transform.position.y < gap.x + 1 ? "bot" : "top").gameObject);
                    Host.Frame();
                    return true;
                }
            }
            if (held) Host.Release(KeyCode.Space);
            return false;
        }

        [Play("swim4")]
        static void Play()
        {
            Host.Frame();
            GameObject player = GameObject.Find("player");
            Say("hint: " + GameObject.Find("touch screen to").GetComponent<Text>().text);
            Swim(player, 60);
            Host.Collide(player, At(player.transform.position.x).transform.Find("bot").gameObject);
            Host.Frame();
            Say("bumped the floor inside the bubble (a mistake): scene " + Application.loadedLevelName + ", hint gone " + (GameObject.Find("touch screen to") == null));
            Swim(player, 2400);
            Say("stops swimming up at x " + player.transform.position.x.ToString("0") + ", score " + MinigameInformationUI.score.ToString("0.0"));
            Say("touched the wall: " + Swim(player, 600, false));
            SayEnd();
        }
    }
}
