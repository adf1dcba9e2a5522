// Swimming (swim4code): the duck swims right through a tunnel of segments; Space turns it up, it always
// sinks back; segments that leave the view go back to the pool and the speed rises.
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
        /// with the floor heights left/right and the ceiling's thickness at the entry/exit in path units.</summary>
        static GameObject Segment(string name, float left, float right, float inTop, float outTop)
        {
            GameObject seg = Host.Prefab(name, typeof(swim4data)), bot = Part("bot", seg), top = Part("top", seg, 0, 0, 0, 5.4f);
            top.transform.localEulerAngles = new Vector3(0, 0, 180);
            foreach (GameObject g in new[] { bot, top })
            {
                g.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                g.AddComponent<PolygonCollider2D>();
                float a = g == bot ? left : outTop, b = g == bot ? right : inTop;
                g.AddComponent<Ferr2D_Path>().pathVerts.AddRange(new[] { new Vector2(-9.6f, a), new Vector2(9.6f, b), new Vector2(9.6f, -4), new Vector2(-9.6f, -4) });
            }
            Coin(Part("coin", seg, 0.5f, 0.5f, 0, 2.5f));
            return seg;
        }

        /// <summary>The segments swim4code has laid (not parked in the pool), left to right.</summary>
        public static swim4data[] Laid()
        {
            return Object.FindSceneObjectsOfType(typeof(swim4data)).Cast<swim4data>()
                .Where(d => d.GetComponents<MonoBehaviour>().Any(m => m.GetType().Name == "checkremove")).OrderBy(d => d.transform.position.x).ToArray();
        }
        public static swim4data At(float x) { return Laid().First(d => Mathf.Abs(d.transform.position.x - x) <= 4.8f); }

        /// <summary>Swims up to n frames keeping to the middle of the tunnel (or not steering, so sinking), taking
        /// coins; delivers the wall's contact when the duck touches it and says whether it did.</summary>
        public static bool Swim(GameObject player, int n, bool steer = true)
        {
            swim4.swim4code s = Camera.main.GetComponent<swim4.swim4code>();
            float speed = s.speedhard;
            for (int i = 0; i <= n; i++)
            {
                Vector3 p = player.transform.position;
                swim4data d = At(p.x);
                float u = (p.x - d.transform.position.x + 4.8f) / 9.6f, floor = d.transform.position.y + Mathf.Lerp(d.left_height, d.right_height, u) / 2;
                float ceiling = floor + Mathf.Lerp(d.ingatesize, d.outgatesize, u) / 2;
                if (d.delta_height != -10000 && (p.y - 0.4f < floor || p.y + 0.4f > ceiling))
                {
                    Host.Collide(player, d.transform.Find(p.y < floor + 1 ? "bot" : "top").gameObject);
                    Host.Frame();
                    return true;
                }
                if (i == n) break;
                if (steer && p.y < (floor + ceiling) / 2) Host.Press(KeyCode.Space); else Host.Release(KeyCode.Space);
                Host.Frame();
                foreach (CoinReuse c in Object.FindSceneObjectsOfType(typeof(CoinReuse)))
                    if ((c.transform.position - player.transform.position).magnitude < 0.6f) Host.Trigger(c.gameObject, player);
                if (s.speedhard != speed)
                    Say("a segment went back to the pool: speed " + F(speed = s.speedhard) + ", duck x " + F(p.x) + ", camera x " +
                        F(Camera.main.transform.position.x) + ", coins " + CoinSystem.coinInPocket);
            }
            Host.Release(KeyCode.Space);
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
            Say("bumped the floor inside the bubble (a mistake): scene " + Application.loadedLevelName);
            Swim(player, 2400);
            Say("stops swimming up at x " + F(player.transform.position.x) + ", score " + F(MinigameInformationUI.score));
            Say("touches the wall: " + Swim(player, 600, false));
            SayEnd();
        }
    }
}
