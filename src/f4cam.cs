/*
 * Runs an endless side-scroller: the player moves right at a speed raised once a second, and this
 * camera follows at a fixed offset. Each obstacle is a clone of a scene template with a roller
 * clone at the same spot. Clicking the roller turns its obstacle by 90 degrees, and touching the
 * obstacle ends the run. addone places pairs 8 units apart using the static counter currentob,
 * which Start must reset before the first call. Each pair that scrolls off calls addone again, so
 * the six pairs made in Start are replaced one for one.
 */
using UnityEngine;

public class f4cam : MonoBehaviour {
    public GameObject player;
    public static int currentob;
    public float score;
    public float startSpeed = 2f;
    public float speedPerSec = 1f;
    public float secCounter = 1f;
    public float coinRatePerSec = 100f;
    public float scorePerSec = 1f;
    /// <summary>
    /// Touching the player ends the run. The player falls and spins while the scene fades; gates
    /// touched during that fade add no more experience.
    /// </summary>
    public class f4hit : MonoBehaviour{
        void OnTriggerEnter2D(Collider2D other){
            if(other.gameObject.name == "player" && GameObject.Find("AutoFade") == null){
                AccessData.addExp(AccessData.typeEXP.expFly, MinigameInformationUI.score);
                AutoFade.LoadLevel("minigame_endscene", 2, 0.5f, new Color(255,255,255));
                other.gameObject.GetComponent<Rigidbody2D>().gravityScale = 1f;
                other.gameObject.GetComponent<Rigidbody2D>().angularVelocity = 200f;
                
            }
        }
    }
    /// <summary>
    /// finalang is the goal angle, raised 90 per click, and curang closes half the remaining gap
    /// each frame, so after a click from 0 it reads 45, 67.5, 78.75 and so on.
    /// </summary>
    public class f4rot : MonoBehaviour {
        public GameObject target;
        public float finalang;
        public float curang;
        public void Start(){
            Quaternion r = target.transform.localRotation;
            Vector3 a = r.eulerAngles;
            finalang = a.z;
            curang = finalang;
        }
        public void OnMouseDown(){
            finalang += 90;
            
        }
        public void Update(){
            curang += (finalang-curang)/2;            
            Quaternion r = target.transform.localRotation;
            Vector3 a = r.eulerAngles;
            a.z = curang;
            r.eulerAngles = a;
            target.transform.localRotation = r;
            // Once the roller is 4 units past the left edge of the view, a new random pair is
            // added ahead before this pair is removed.
            if(transform.position.x<Camera.main.transform.position.x-aspectset.horzExtent-4){
                addone(0);
                Destroy(target);
                Destroy(gameObject);
                return;
            }
        }
    }

    /// <summary>
    /// t runs from 1 to 5 because the integer upper bound is exclusive. A nonzero log forces that
    /// type and keeps the template's rotation, while zero also turns the obstacle by 0, 90 or 180
    /// degrees. With currentob 3, both clones go to x 24, y 0, and the counter moves to 4.
    /// </summary>
    public static void addone(int log = 0) {
        int t = Random.Range(1, 6);
        if (log != 0)
            t = log;
        GameObject roller = GameObject.Find("roller");
        GameObject newroller = Instantiate(roller);
        f4rot d = newroller.AddComponent<f4rot>();
        Vector3 po = newroller.transform.position;
        po.x = currentob * 8;
        po.y = 0;
        newroller.transform.position = po;

        GameObject ob = GameObject.Find("ob" + t);
        GameObject newob = Instantiate(ob);
        newob.AddComponent<f4hit>();
        po = newob.transform.position;
        po.x = currentob * 8;
        po.y = 0;
        newob.transform.position = po;
        
        d.target = newob;
        if (log == 0) {
            Quaternion r2 = newob.transform.localRotation;
            Vector3 aaa2 = r2.eulerAngles;
            aaa2.z = Random.Range(0, 3) * 90;
            r2.eulerAngles = aaa2;
            newob.transform.localRotation = r2;
        }
        currentob++;

    }

    public Rigidbody2D p_rb;
    // Use this for initialization
    void Start() {
        score = 0;
        // Pairs start at x 8: the first call places type 1 unrotated, and the next five are random
        // and reach x 48.
        currentob = 1;
        p_rb.velocity = new Vector2(startSpeed,0);
        addone(1);
        addone(0);
        addone(0);
        addone(0);
        addone(0);
        addone(0);
        
    }

    // Update is called once per frame
    void Update() {
        MinigameInformationUI.coin = CoinSystem.coinInPocket;
        MinigameInformationUI.score = score;
        secCounter -= Time.deltaTime;
        if(secCounter<0){
            secCounter = 1;
            score += scorePerSec;
            startSpeed += speedPerSec;
            p_rb.velocity = new Vector2(startSpeed,0);
            
            if(Random.Range(0,100)<coinRatePerSec){
                try{
                GameObject cn = CoinSystem.createCoin(GameObject.Find("player"),GameObject.Find("coinmaster"),1f,false,false);
                cn.transform.position = new Vector3(player.transform.position.x+30,0,0);

                }catch(System.ArgumentException errorReport){
                    Debug.Log(errorReport.ToString());
                }
            }
        }
        // Puts the view's centre horzExtent - 2 right of the player, which leaves the player 2
        // units inside the left edge.
        gameObject.transform.position = player.transform.position + new Vector3(aspectset.horzExtent - 2, 0, -10);

    }
}
