/*
 * Runs a shooter where holding space climbs and releasing it drops, while bullets fire on a timer
 * and obstacles and coins enter from the right. The static dead flag is shared with f5hit, which
 * sets it on contact. From then on the craft is no longer steered, and the scene ends when it
 * reaches the bottom edge. Obstacle clones get an f5hit carrying their f5obst HP, and their speed
 * is written to f5obst.v before that component's Start applies it.
 */
using UnityEngine;

public class f5cam : MonoBehaviour {
    public static bool dead = false;
    float shootCountDown;
    float obstCountDown;
    public float shootFrq = 0.3f;
    public float obstFrq = 1f;
    public float obstFrqDecPerSec = 0.01f;
    public float obstFrqMin = 0.1f;
    public float obstSPD;
    public float obstSPDPerSec = 0.01f;
    public float obstSPDMax = 1f;
    public float movementspeed =5f;
    public float sec;
    public float scorePerSec = 1f;
    public float coinRatePerSec = 50f;
    public Rigidbody2D r2d;
    public float score;
    public float obstAtPlayerRate = 30f;
    public float dir = 1f;
    public void pDown(){
        if(!dead){
        dir = 1;
        }
    }
    public void pUp(){
            if(!dead){
           dir = -1;
        }
    }
    public GameObject effect;
    // Use this for initialization
    void Start() {
        // Reset here because the static flag keeps its value from an earlier run.
        dead = false;
        sec = 1;
        obstCountDown = obstFrq;
        shootCountDown = shootFrq;
        r2d.velocity = new Vector2(0,-movementspeed);
        Vector3 pos = r2d.gameObject.transform.position;
        pos.x = -aspectset.horzExtent+2;
        r2d.gameObject.transform.position = pos;

    }

    // Update is called once per frame
    void Update() {
        if(Input.GetKeyDown(KeyCode.Space))pDown();
        if(Input.GetKeyUp(KeyCode.Space))pUp();
        MinigameInformationUI.coin = CoinSystem.coinInPocket;
        MinigameInformationUI.score = score;
        Vector3 pos = r2d.gameObject.transform.position;
        if(pos.y>aspectset.vertExtent-0.5f)pos.y = aspectset.vertExtent-0.5f;
        // The bottom clamp also ends a lost run: once dead, reaching the floor records experience
        // and loads the end scene.
        if(pos.y<-aspectset.vertExtent+0.5f){
            pos.y = -aspectset.vertExtent+0.5f;
            if(dead){   
                AccessData.addExp(AccessData.typeEXP.expFly, MinigameInformationUI.score);         
                Application.LoadLevel("minigame_endscene");
                return;
                
            }
        }
        Vector2 rgg = r2d.velocity;
        // Vertical speed moves a quarter of the way to movementspeed*dir each frame, so from -5
        // toward 5 it goes -2.5, then -0.625.
        rgg.y += (movementspeed * dir - rgg.y)/4;
        if(!dead)r2d.velocity = rgg;
        r2d.gameObject.transform.position = pos; 
        shootCountDown -= Time.deltaTime;
        sec -= Time.deltaTime;
        if(sec<0){
            sec = 1;
            score += scorePerSec;
            obstFrq -= obstFrqDecPerSec;
            obstSPD += obstSPDPerSec;
        
            
            if(Random.Range(0,100)<coinRatePerSec){
                GameObject cn = CoinSystem.createCoin(GameObject.Find("craft"),GameObject.Find("coinmaster"),1f,false,false);
                cn.GetComponent<Rigidbody2D>().velocity = new Vector2(-4f,0f);
                cn.transform.localPosition = new Vector3(10,Random.Range(-5f,5f),0);
            }
        }
        if(obstSPD>obstSPDMax)obstSPD = obstSPDMax;
        if(obstFrq<obstFrqMin)obstFrq = obstFrqMin;
        obstCountDown -= Time.deltaTime;
        // Any exception skips only this spawn, because the countdown is reset first and the next
        // try still waits obstFrq.
        if (obstCountDown < 0){
            try{
            obstCountDown = obstFrq;

            // t is 0 to 6, and the clone is renamed obstc plus t so f5hit can pick out type 6.
            int t = Random.Range(0,7);
            if(t>5)t=6;
            GameObject ob = GameObject.Find("obst"+t);
            GameObject newob = Instantiate(ob);
            newob.name = "obstc"+t;
            f5obst obb5 = newob.GetComponent<f5obst>();
            obb5.v = new Vector2(-Random.Range(obb5.minSpeed,obb5.maxSpeed)-obstSPD,0);
            f5hit h = newob.AddComponent<f5hit>();
            h.HP = obb5.HP;
            h.eff = effect;
            newob.transform.localPosition = new Vector3(10,Random.Range(-5f,5f),0);
            // With a chance of obstAtPlayerRate out of 100, the obstacle enters at the player's
            // height.
            if(Random.Range(0,100)<obstAtPlayerRate){
                newob.transform.localPosition = new Vector3(10,r2d.gameObject.transform.position.y,0);
            }
            }catch{}
        }
        // Bullets are named "bullet" so f5hit recognises them. They fly right at 20 and start 2
        // units ahead of and a quarter unit below the player.
        if(shootCountDown<0){
            shootCountDown = shootFrq;
            GameObject ob = GameObject.Find("bullet0");
            GameObject newob = Instantiate(ob);
            newob.name = "bullet";
            Rigidbody2D rg = newob.GetComponent<Rigidbody2D>();
            rg.velocity = new Vector2(20f,0f);
            newob.transform.position = GameObject.Find("player").transform.position + 2*Vector3.right + Vector3.down/4;
        }

        

    }
}
