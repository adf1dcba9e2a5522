/*
 * Runs a five-lane flight in which the camera's rigidbody carries the view right at gameSpeed,
 * raised once a second up to gameSpeedMax. The player stays 1 unit from the left edge and moves
 * between lanes. Obstacles come as columns of five blocks with one gap, and each column that
 * scrolls off builds the next. Five warning markers, one per lane, ride the right edge and fade in
 * for the nearest column ahead, and warn0 holds that column's index. Any collision of the player
 * ends the run.
 */
using System.Collections.Generic;
using UnityEngine;

public class fly3camera : MonoBehaviour {
    public float score ;
    int i;
    int j;

    public float scoreAmp = 0.5f;
    public float coinRate = 100f;
    public float sec = 1f;
    float touchmove;
    public GameObject warn;
    public Sprite[] blockimage;
    public GameObject block;
    public float WallFar = 30f;
    GameObject player;
    public Dictionary<KeyCode, bool> key;
    public float gameSpeed = 5f;
    public float gameSpeedIncPerSec =1f;
    public float gameSpeedMax = 100f;
    float gamespeeddelay = 1f;
    int currentpos = 2;
    public float crot;
    public float rot;
    public static float DistPerWall = 30f;
    public class fly3player : MonoBehaviour {
        void Start() {

        }
        void Update() {
        }
        /// <summary>
        /// Removing the component after the first collision keeps later contacts from adding
        /// experience again or starting another fade.
        /// </summary>
        void OnCollisionEnter2D(Collision2D coll) {
            AccessData.addExp(AccessData.typeEXP.expFly, MinigameInformationUI.score);

            AutoFade.LoadLevel("minigame_endscene", 2, 2, Color.white);
            Object.Destroy(this);
        }

    }
    public class fly3wall : MonoBehaviour {
        public int i;
        public int j;
        GameObject warn0, warn1, warn2, warn3, warn4;
        void Start() {
        }

        void Update() {
            warn1 = GameObject.Find("warn1");
            warn2 = GameObject.Find("warn2");
            warn3 = GameObject.Find("warn3");
            warn4 = GameObject.Find("warn4");
            warn0 = GameObject.Find("warn0");
            fly3warn marker0 = null;
            try{
            marker0 = GameObject.Find("warn0").GetComponent<fly3warn>();
            }catch(System.Exception){
                marker0 = null;
            }
            // Until warn0 carries a fly3warn, nothing below runs, including the off-screen
            // removal.
            if(marker0==null)return;
            // Only the column warn0 points at drives the markers. Once that column is inside the
            // view, all five markers fade out. Before that, a solid block sets its lane's alpha to
            // 1 - distance past warn1 / DistPerWall, so with 30 a block 15 beyond gives 0.5, and
            // the gap's lane stays at 0.
            if (j == marker0.j) {
                if (transform.position.x < Camera.main.transform.position.x + aspectset.horzExtent) {
                    EasyAccessBase.G0_setAlpha(warn0, 0f);
                    EasyAccessBase.G0_setAlpha(warn1, 0f);
                    EasyAccessBase.G0_setAlpha(warn2, 0f);
                    EasyAccessBase.G0_setAlpha(warn3, 0f);
                    EasyAccessBase.G0_setAlpha(warn4, 0f);
                } else {
                    if (gameObject.GetComponent<SpriteRenderer>().enabled) {
                        EasyAccessBase.G0_setAlpha(GameObject.Find("warn" + i), 1 - (transform.position.x - warn1.transform.position.x) / DistPerWall);
                    } else if (!gameObject.GetComponent<SpriteRenderer>().enabled) {
                        EasyAccessBase.G0_setAlpha(GameObject.Find("warn" + i), 0f);
                    }

                }
                // When the column passes the camera centre, the first of its blocks to run moves
                // warn0 on, and the other four then no longer match.
                if (transform.position.x < Camera.main.transform.position.x) {
                    marker0.j++;
                }

            }
            // Only the lane-1 block builds the next column, so each column leaving 2 units past
            // the left edge is replaced exactly once.
            if (transform.position.x < Camera.main.transform.position.x - aspectset.horzExtent - 2) {
                if (i == 1) Camera.main.GetComponent<fly3camera>().createWall();
                Destroy(gameObject);
            }
        }
    }
    public class fly3warn : MonoBehaviour {
        public int j;
        void Start() {

        }

        void Update() {
            transform.position = new Vector2((Camera.main.transform.position.x + aspectset.horzExtent - 0.8f), transform.position.y);


        }

    }
    /// <summary>
    /// Four background tiles leapfrog: a tile wholly behind the left edge, plus extra, jumps ahead
    /// four widths to follow the last tile.
    /// </summary>
    public class cbgmove : MonoBehaviour {
        public static float lastx;
        public float width;
        public float extra;
        void Start() {

        }
        void Update() {
            if (transform.position.x < Camera.main.transform.position.x - aspectset.horzExtent - width / 2 - extra) {
                Vector3 f = transform.position;
                f.x += width * 4;
                transform.position = f;
            }
        }
    }
    /// <summary>
    /// Builds column j with the field i as its loop counter, which fly3wall copies as its lane. acc
    /// picks the gap lane from 0 to 4, and each block gets one of the first four images.
    /// </summary>
    public void createWall() {
        int acc = Random.Range(0, 5);
        for (i = 0; i < 5; i++) {
            GameObject wall = Instantiate(Camera.main.GetComponent<fly3camera>().block); //벽 생성

            Vector2 scale = wall.transform.localScale;
            Vector2 size = wall.GetComponent<SpriteRenderer>().bounds.size;
            GameObject image = wall.transform.Find("image").gameObject;
            image.GetComponent<SpriteRenderer>().sprite = blockimage[Random.Range(0, 4)];

            // With vertExtent 5 and a rendered height of 1 at scale 1, the scale becomes 2, so
            // five blocks 2 tall fill the 10-unit view.
            scale.y = aspectset.vertExtent * 2 / size.y / 5;
            scale.x = aspectset.vertExtent * 2 / size.y / 5;
            wall.transform.localScale = scale;
            size = wall.GetComponent<SpriteRenderer>().bounds.size;
            Vector2 pos = wall.transform.position;
            // With a spacing of 30, column 0 sits at x 10, column 1 at 40 and column 2 at 70. Lane
            // 0 is half a block below the top edge, and each later lane is one block lower.
            pos.x = DistPerWall * j + 10;
            pos.y = Camera.main.transform.position.y + aspectset.vertExtent - size.y / 2 - size.y * i;
            wall.transform.position = pos;
            fly3wall f3wall = wall.AddComponent<fly3wall>();
            f3wall.i = i;
            f3wall.j = j;
            // The gap block's renderer, collider and image are all turned off, so the player
            // passes through it.
            if (i == acc) {
                wall.GetComponent<SpriteRenderer>().enabled = false;
                wall.GetComponent<BoxCollider2D>().enabled = false;
                image.GetComponent<SpriteRenderer>().enabled = false;
            }

        }
        j += 1;


    }
    void createStartWall() {
        j = 0;
        createWall();
        createWall();
    }
    // Use this for initialization
    void Start() {

        crot = 0f;

        score = 0f;
        key = new Dictionary<KeyCode, bool>();
        key[KeyCode.UpArrow] = false;
        key[KeyCode.DownArrow] = false;
        touchdelay = 0.1f;
        touchmove = 0f;
        // DistPerWall is static and read by fly3wall, so it is set from WallFar before any column
        // is built.
        DistPerWall = WallFar;
        player = GameObject.Find("player");
        player.AddComponent<fly3player>();


        createStartWall();
        for (int i = 0; i < 5; i++) {
            GameObject warn2 = Instantiate(Camera.main.GetComponent<fly3camera>().warn);

            Vector2 scale = warn2.transform.localScale;
            Vector2 size = warn2.GetComponent<SpriteRenderer>().bounds.size;


            Debug.Log(scale);
            // Markers use the same sizing and lane layout as blocks, so warn i sits at lane i's
            // height and can be found by name.
            scale.y = aspectset.vertExtent * 2 / size.y / 5;
            scale.x = aspectset.vertExtent * 2 / size.y / 5;
            warn2.transform.localScale = scale;
            size = warn2.GetComponent<SpriteRenderer>().bounds.size;
            Vector2 pos = warn2.transform.position;
            pos.y = Camera.main.transform.position.y + aspectset.vertExtent - size.y / 2 - size.y * i;
            warn2.transform.position = pos;
            warn2.name = "warn" + i;
            fly3warn ff = warn2.AddComponent<fly3warn>();
            ff.j = 0;
        }
        Vector2 pos2 = player.transform.position;
        pos2.y = GameObject.Find("warn2").transform.position.y;
        pos2.x = Camera.main.transform.position.x - aspectset.horzExtent + 1;
        player.transform.position = pos2;

        bg[0] = GameObject.Find("bgloop0");
        bg[1] = GameObject.Find("bgloop1");
        bg[2] = GameObject.Find("bgloop2");
        bg[3] = GameObject.Find("bgloop3");

        // Each step is 0.02 short of a tile's width, so neighbours overlap slightly. lastx starts
        // one step back so the first tile stays where it is.
        float bgStep = bg[0].GetComponent<SpriteRenderer>().bounds.size.x - 0.02f;
        float firstx = bg[0].transform.position.x;
        cbgmove.lastx = firstx - bgStep;
        for (int i = 0; i < 4; i++) {
            bg[i].GetComponent<Rigidbody2D>().velocity = new Vector2(gameSpeed, 0f);
            cbgmove bgm = bg[i].AddComponent<cbgmove>();
            bgm.width = bgStep;
            Vector3 s = bg[i].transform.position;
            cbgmove.lastx += bgStep;
            s.x = cbgmove.lastx;
            bg[i].transform.position = s;

        }

    }
    void FixedUpdate() {
        Vector2 pos2 = player.transform.position;
        pos2.x = Camera.main.transform.position.x - aspectset.horzExtent + 1;
        player.transform.position = pos2;
    }

    private float touchdelay = 0.1f;
    GameObject[] bg = new GameObject[4];


    /// <summary>
    /// Adds 3.5 to the click's world y and compares it with steps of 1.4, where the highest step
    /// passed wins. World y 0 gives 3.5, which is above 2.8, so lane 2. A value of 0 or below
    /// leaves the lane unchanged.
    /// </summary>
    public void MDown() {
        Vector3 v = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        touchmove = v.y + 3.5f;
        v.y = touchmove;
        if (v.y > 0)
            currentpos = 4;
        if (v.y > 7 / 5.0)
            currentpos = 3;
        if (v.y > 7 / 5f * 2)
            currentpos = 2;

        if (v.y > 7 / 5f * 3)
            currentpos = 1;

        if (v.y > 7 / 5f * 4)
            currentpos = 0;

        Debug.Log(v.y);
        Debug.Log(currentpos);

    }

    // Update is called once per frame
    void Update() {



        MinigameInformationUI.score = score;
        MinigameInformationUI.coin = CoinSystem.coinInPocket;
        Camera cam = Camera.main;
        for (int i = 0; i < 4; i++)
            bg[i].GetComponent<Rigidbody2D>().velocity = new Vector2(gameSpeed*0.75f, 0f);

        sec -= Time.deltaTime;
        // Once a second a coin may appear, with a chance of coinRate out of 100. It is placed 50
        // units ahead of the player, within 80% of the view's half-height.
        if(sec<0){
            sec = 1;
            if(Random.Range(0,100)<coinRate){
                GameObject cn = CoinSystem.createCoin(player,GameObject.Find("coindummy"),1f,false,false);
                Vector3 pos = cn.transform.position;
                pos.x = player.transform.position.x+50f;
                pos.y = Camera.main.transform.position.y + Random.Range(-aspectset.vertExtent*0.8f,aspectset.vertExtent*0.8f);
                cn.transform.position = pos;
                                                                                            }
        }
        Rigidbody2D rg = cam.GetComponent<Rigidbody2D>();
        rg.velocity = new Vector2(gameSpeed, 0); //새 x축 벡터 = 전진방향*스피드
        gamespeeddelay -= Time.deltaTime;
        score += Time.deltaTime * scoreAmp;
        if (gamespeeddelay < 0) {
            gameSpeed += gameSpeedIncPerSec;
            gamespeeddelay = 1f;
        }
        if (gameSpeed > gameSpeedMax) gameSpeed = gameSpeedMax;
        GameObject duckm = GameObject.Find("DuckMaster");
        Quaternion dd = duckm.transform.rotation;
        Vector3 d = dd.eulerAngles;
        // A lane change is clamped to 0 to 4 and tilts DuckMaster to 60 degrees. The tilt then
        // loses a sixteenth of its value each frame.
        if (Input.GetKeyDown(KeyCode.UpArrow)) {
            currentpos--;
            rot = 60f;
            if (currentpos < 0) {
                currentpos = 0;
            }
            key[KeyCode.UpArrow] = true;
        } else if (Input.GetKeyDown(KeyCode.DownArrow)) {
            currentpos++;
            rot = -60f;
            if (currentpos > 4) {
                currentpos = 4;
            }
            key[KeyCode.DownArrow] = true;

        }
        rot += (0f - rot) / 16f;
        d.z = rot;
        dd.eulerAngles = d;
        duckm.transform.rotation = dd;

        if (Input.GetKeyUp(KeyCode.UpArrow)) {
            key[KeyCode.UpArrow] = false;
        }
        if (Input.GetKeyUp(KeyCode.DownArrow)) {
            key[KeyCode.DownArrow] = false;
        }
        Vector2 pos2 = player.transform.position;
        // The player closes a quarter of the gap to its lane marker's height each frame.
        pos2.y += (GameObject.Find("warn" + currentpos).transform.position.y - pos2.y) / 4;
        pos2.x = Camera.main.transform.position.x - aspectset.horzExtent + 1;
        player.transform.position = pos2;
        touchdelay -= Time.deltaTime;

    }
}
