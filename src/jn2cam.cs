/*
 * Runs an endless jump minigame from the main camera: it builds platform groups ahead of the
 * player at a growing, randomized spacing, spawns drifting wind sprites that follow a shared
 * static wind vector, and ends the run when the player falls. Nested components split the work.
 * jn2player latches the player onto a trigger it enters, and on landing it spawns a rope, recycles
 * the previous platform group and counts down to a new gust. jnremoveobj destroys groups left
 * behind the camera and asks for a replacement. jn2att links each pillar clone to the next. These
 * components reach jn2cam through Camera.main, so jn2cam must sit on the main camera.
 */
using UnityEngine;
using System;

public class jn2cam : MonoBehaviour
{
    public GameObject player;
    /// <summary>
    /// Added to the player in Start; Update reads its hangwith every frame to choose between
    /// hanging and free movement.
    /// </summary>
    public jn2cam.jn2player pcl;

    public GameObject lastpat;
    /// <summary>
    /// X position where the next platform group is centred; each createpat call builds there and
    /// then moves it right.
    /// </summary>
    public float patpos;
    public Sprite L;
    public Sprite R;
    public GameObject mrope;
    public GameObject deletepat;
    public float spacemin;
    public float spacemininc;
    public float spacemax;
    public float spacemaxinc;
    public float spacelock;
    public float landwidth;
    public float landwidthDecPerBlock;
    public GameObject wind;
    public GameObject[] windsprite;
    /// <summary>
    /// A middle coin is hidden when Random.Range(0, 100) exceeds this; the int roll is 0 to 99, so
    /// 100 keeps every middle coin.
    /// </summary>
    public float coinrate = 100;
    public float scoreamp = 10;
    public float windfrq = 0.1f;
    public float winddelay = 0.1f;
    /// <summary>
    /// Static, so windmove sprites and jn2player read it without a reference, and it keeps its
    /// value across scene loads until Start resets it.
    /// </summary>
    public static Vector2 windspeed = new Vector2(0,0);
    /// <summary>
    /// Landings left before the next gust; Start sets it to 4, and later countdowns restart it at
    /// 3.
    /// </summary>
    public int wind0 = 3;
    /// <summary>
    /// Marks each pillar clone and holds the pillar of the group built after it, which a landing
    /// hands to the camera as its look target.
    /// </summary>
    public class jn2att : MonoBehaviour 
    {
        public GameObject next = null;
    }
    /// <summary>
    /// Pillar of the most recently built group, kept so the next createpat can link it forward.
    /// </summary>
    private GameObject backuppat = null;
    private GameObject backuppat2 = null;
    void Start()
    {
        // The static wind would otherwise carry over from the previous run, so each run starts
        // calm.
        windspeed = new Vector2(0, 0);
        wind0 = 4;
        // The first wind sprite spawns windfrq seconds after start.
        winddelay = windfrq;

        pcl = player.AddComponent<jn2cam.jn2player>();
        pcl.mrope = mrope;
        // Four groups are built up front; each call moves patpos right, so they line up one after
        // another.
        createpat();
        createpat();
        createpat();
        createpat();

        GameObject[] bgs = new GameObject[4];
        bgs[0] = GameObject.Find("bgloop0");
        bgs[1] = GameObject.Find("bgloop1");
        bgs[2] = GameObject.Find("bgloop2");
        bgs[3] = GameObject.Find("bgloop3");
        float width = 15;
        float offset = bgs[0].transform.position.x;
        // Seeded one width left of the first background so the first += inside the loop lands on
        // it; offset 0 and width 15 give x = 0, 15, 30, 45.
        fly3camera.cbgmove.lastx = offset - width;
        for (int i = 0; i < 4; i++) {
            fly3camera.cbgmove c = bgs[i].AddComponent<fly3camera.cbgmove>();
            c.extra = width;
            c.width = width;

            Vector3 v = bgs[i].transform.position;
            fly3camera.cbgmove.lastx += width;
            v.x = fly3camera.cbgmove.lastx;
            bgs[i].transform.position = v;
        }
        GameObject jump2wind = GameObject.Find("Jump2_wind");
        // An x scale of 0 hides the wind indicator until a spawn sets a direction.
        jump2wind.transform.localScale = new Vector3(0,1,1);
    }

    
    /// <summary>
    /// Builds one platform group: an empty parent at patpos carrying jnremoveobj, a cloned pillar
    /// linked from the previous one, and mirrored rows of tiles. Afterwards it widens the gap range
    /// and narrows future land.
    /// </summary>
    public void createpat()
    {
        GameObject pats = new GameObject();
        pats.transform.position = new Vector3(patpos, 0, 0);
        pats.AddComponent<jnremoveobj>();

        GameObject p = GameObject.Find("masterpat");
        
        GameObject master = GameObject.Find("master pillar");
        GameObject master2 = GameObject.Instantiate(master);
        master2.AddComponent<jn2att>();
        // Chains pillars so that group N's jn2att.next is group N+1's pillar.
        if (backuppat != null) {
            backuppat.GetComponent<jn2att>().next = master2;
        }
        backuppat = master2;

        Vector3 mp = master2.transform.position;
        mp.x = patpos;
        master2.transform.position = mp;
        master2.transform.parent = pats.transform;

        // Tiles per side are clamped to 2..5; a landwidth of 3.7 gives 3 tiles to the right (i =
        // 0..2) and 3 to the left (0..-2), with the centre tile made in both loops.
        int xr = Mathf.FloorToInt(landwidth);
        if (xr > 5) xr = 5;
        if (xr < 2) xr = 2;
        for (int i = 0; i < xr; i++)
        {
            GameObject patsx = GameObject.Instantiate(p);
            Vector3 v = patsx.transform.position;
            SpriteRenderer sr = patsx.GetComponent<SpriteRenderer>();
            // The step is the sprite width minus 0.2, so neighbours overlap by 0.2; a width of 1.2
            // puts tiles at patpos, +1.0 and +2.0.
            v.x = patpos + (sr.bounds.size.x - 0.2f) * i;
            patsx.transform.position = v;
            if (i == xr - 1) {
                sr.sprite = R;
            }
            patsx.transform.parent = pats.transform;

            GameObject ycoin = patsx.transform.Find("coin").gameObject;
            // The centre tile's coin is always hidden; other coins are hidden when the random roll
            // exceeds coinrate.
            if (i != 0) { //mid

                if (UnityEngine.Random.Range(0, 100) > coinrate) {
                    ycoin.GetComponent<CoinReuse>().hide();
                }

            } else {

                ycoin.GetComponent<CoinReuse>().hide();
            }
        }
        // Mirror of the loop above toward negative x; the outermost tile gets the L sprite.
        for (int i = 0; i > -xr; i--)
        {
            GameObject patsx = GameObject.Instantiate(p);
            Vector3 v = patsx.transform.position;
            SpriteRenderer sr = patsx.GetComponent<SpriteRenderer>();
            v.x = patpos + (sr.bounds.size.x - 0.2f) * i;
            patsx.transform.position = v;
            if (i == -(xr - 1)) {
                sr.sprite = L;
            }
            patsx.transform.parent = pats.transform;

            GameObject ycoin = patsx.transform.Find("coin").gameObject;
            if (i != 0) { //mid

                if (UnityEngine.Random.Range(0, 100) > coinrate) {
                    ycoin.GetComponent<CoinReuse>().hide();
                }

            } else {

                ycoin.GetComponent<CoinReuse>().hide();
            }
        }

        // Gaps grow with each group; if the minimum overtakes the maximum, the maximum is placed 5
        // above it.
        spacemin += spacemininc;
        spacemax += spacemaxinc;
        if (spacemin > spacemax) {
            spacemax = spacemin + 5;
        }

        // Once the maximum passes spacelock, the range falls back to 15..20, and the increments
        // start growing it again on the next call.
        if (spacemax > spacelock) {
            spacemin = 15;
            spacemax = 20;
        }
        // The next centre advances 6 plus a random gap; with a range of 15..20 it moves 21 to 26
        // units.
        patpos += (6) + UnityEngine.Random.Range(spacemin, spacemax);
        // Land shrinks per group, but the clamp above keeps at least 2 tiles per side.
        landwidth -= landwidthDecPerBlock;
    }
    /// <summary>
    /// Moves one wind sprite: it eases the sprite's velocity toward five times the shared wind plus
    /// its own random x offset, fades it, spins it with the wind, and destroys it.
    /// </summary>
    public class windmove : MonoBehaviour 
    {
        public float speedself = 0;
        void Start()
        {
            speedself = UnityEngine.Random.Range(-0.5f, 0.5f);
        }
        void Update()
        {
            SpriteRenderer sprite = GetComponent<SpriteRenderer>();
            Rigidbody2D body = GetComponent<Rigidbody2D>();
            // Closes 1/32 of the gap to the target each frame; a wind of (1.5, 0) with speedself
            // 0.2 targets (8.5, 0).
            body.velocity += (((jn2cam.windspeed + Vector2.right * speedself)*5) - body.velocity) / 32 ;
            body.gravityScale = 0;
            Color c = sprite.color;
            // Alpha drops 0.25 per second, so from 1 it passes below 0.05 after about 3.8 seconds.
            c.a -= Time.deltaTime / 4;
            sprite.color = c;

            Quaternion q = transform.rotation;
            Vector3 v = q.eulerAngles;
            v.z += jn2cam.windspeed.x * Time.deltaTime * 1000;
            q.eulerAngles = v;
            transform.rotation = q;

            // With zero wind x a sprite is destroyed on its first update.
            if (jn2cam.windspeed.x == 0) {
                Destroy(this.gameObject);
            }else if (c.a < (0.05f)) {
                Destroy(this.gameObject);
            }


        }
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            down();
        }

        Vector3 v_windindic = GameObject.Find("Jump2_windbox").transform.localPosition;
        // Keeps the wind box 2 units right of -aspectset.horzExtent in local space every frame.
        v_windindic.x = -aspectset.horzExtent+2;
        GameObject.Find("Jump2_windbox").transform.localPosition = v_windindic;

        winddelay-=Time.deltaTime;
        if (winddelay <= 0) {
            winddelay = windfrq;
            GameObject windobj = Instantiate(wind);

            Vector3 wv = windobj.transform.position;
            // Spawns just beyond the upwind edge: one unit past the left edge when wind x is
            // positive, otherwise past the right edge.
            if (windspeed.x > 0)
            {
                wv.x = transform.position.x - aspectset.horzExtent-1;
            }
            else
            {
                wv.x = transform.position.x + aspectset.horzExtent+1;
            }
            wv.y =Camera.main.transform.position.y + UnityEngine.Random.Range(-aspectset.vertExtent, aspectset.vertExtent);
            windobj.transform.position = wv;

            Quaternion q = windobj.transform.rotation;
            Vector3 v = q.eulerAngles;
            // Points the sprite along the wind in degrees; (1.5, 0) gives 0.
            v.z = Mathf.Atan2(windspeed.y, windspeed.x)*180/Mathf.PI;
            q.eulerAngles = v;
            windobj.transform.rotation = q;

            windobj.AddComponent<Rigidbody2D>();
            windobj.AddComponent<windmove>();

            // A random sorting order layers overlapping wind sprites in no fixed order.
            windobj.GetComponent<SpriteRenderer>().sortingOrder = UnityEngine.Random.Range(0, 10000);
            float r = UnityEngine.Random.Range(0.5f, 1f);
            Vector3 ls = windobj.transform.localScale;
            ls.x = r;
            ls.y = r;
            windobj.transform.localScale = ls;

            GameObject windindic = GameObject.Find("Jump2_wind");
            // The indicator's x scale is -1 for positive wind x, 1 for negative, and 0 when calm,
            // which hides it.
            windindic.GetComponent<SpriteRenderer>().sprite = windsprite[1].GetComponent<SpriteRenderer>().sprite;
            windindic.transform.localScale = new Vector3(0,1,1);
            if (windspeed.x > 0) {
                windindic.transform.localScale = new Vector3(-1,1,1);
            }
            if (windspeed.x < 0) {
                windindic.transform.localScale = new Vector3(1,1,1);
            }
        }

        // Falling below y = -5 while not hanging ends the run: experience is added from the score
        // and the end scene loads.
        if (player.transform.position.y < -5 && player.GetComponent<jn2cam.jn2player>().hangwith == null)
        {
            AccessData.addExp(AccessData.typeEXP.expJump,MinigameInformationUI.score);
            Application.LoadLevel("minigame_endscene");
            
        }
        // The score only rises, to the camera's furthest x times scoreamp.
        if (Camera.main.transform.position.x * scoreamp > MinigameInformationUI.score) {
            MinigameInformationUI.score = Camera.main.transform.position.x * scoreamp;
        }
        MinigameInformationUI.coin = CoinSystem.coinInPocket;

        Vector3 dpi = GameObject.Find("br").transform.position;
        // "br" is kept 50 units ahead of the player.
        dpi.x = player.transform.position.x + 50;
        GameObject.Find("br").transform.position = dpi;

        // While hanging, the player snaps to the hang point and the hang object's grandparent
        // rises 1 unit per second, capped at stopmoveup. The last landed group sinks 0.1 per frame
        // and its children lose their colliders.
        if (pcl.hangwith != null)
        {
            if (lastpat != null) {
                Vector3 vz = lastpat.transform.position;
                vz.y -= 0.1f;
                lastpat.transform.position = vz;
            }


            player.transform.position = pcl.hangwith.transform.position;

            Vector3 v = pcl.hangwith.transform.parent.parent.gameObject.transform.position;
            v.y += Time.deltaTime * 1;
            if (v.y > pcl.stopmoveup)
            {
                v.y = pcl.stopmoveup;
            }
            
            if (lastpat != null)
            for (int i = lastpat.transform.childCount - 1; i >= 0; i--)
            {
                Destroy(lastpat.transform.GetChild(i).GetComponent<BoxCollider2D>());
            }
            pcl.hangwith.transform.parent.parent.gameObject.transform.position = v;
            
            GameObject duckmaster = GameObject.Find("DuckMaster");
            Quaternion qmove = duckmaster.transform.rotation;
            Vector3 vmove = qmove.eulerAngles;
            // Rotates DuckMaster to the hang point's local angle plus 90; a local position of (0,
            // -1) gives -90 + 90 = 0.
            vmove.z = Mathf.Atan2(pcl.hangwith.transform.localPosition.y, pcl.hangwith.transform.localPosition.x)*180/Mathf.PI + 90;
            qmove.eulerAngles = vmove;
            duckmaster.transform.rotation = qmove;
        } else
        {
            // Not hanging, so the rotation returns to 0.
            GameObject duckmaster = GameObject.Find("DuckMaster");
            Quaternion qmove = duckmaster.transform.rotation;
            Vector3 vmove = qmove.eulerAngles;
            vmove.z = 0;
            qmove.eulerAngles = vmove;
            duckmaster.transform.rotation = qmove;
        }
    }
    /// <summary>
    /// Holds the player's hang and landing state, driven by physics callbacks.
    /// </summary>
    public class jn2player : MonoBehaviour
    {
        public GameObject hangwith = null;
        public bool createrope = true;
        public float stopmoveup;
        public GameObject mrope;
        public bool windeffect = false;

        /// <summary>
        /// Latches onto the first non-coin trigger it enters. The player's collider becomes a
        /// trigger, stopmoveup is set 2 above the hang object's grandparent, and the rope and wind
        /// are armed for the next landing.
        /// </summary>
        void OnTriggerEnter2D(Collider2D other)
        {
            if (other.gameObject.name == "coin") {
                return;
            }
            if (hangwith == null)
            {
                hangwith = other.gameObject;
                GetComponent<CircleCollider2D>().isTrigger = true;
                stopmoveup = hangwith.transform.parent.parent.gameObject.transform.position.y + 2;
                createrope = true;
                windeffect = true;
            }
        }
        void Update() {

            // Wind pushes the player only from a latch until the next landing, adding 4 times the
            // wind per second.
            if (windeffect) {
                Rigidbody2D body = GetComponent<Rigidbody2D>();
                body.velocity += jn2cam.windspeed * 4 * Time.deltaTime;
            }
        }
        void OnCollisionEnter2D(Collision2D coll)
        {
            // Landing on anything but the start block sets the camera's look target to the next
            // pillar, found through the collider's parent group.
            if (coll.gameObject.name != "Jump2_start") {
                Debug.Log(coll.gameObject.name);
                Camera.main.GetComponent<CameraClass>().m_look = coll.gameObject.transform.parent.Find("master pillar(Clone)").gameObject.GetComponent<jn2att>().next;
            }



            // Runs once per latch: it stops the player and spawns a rope 6 units above, offset to
            // the right.
            if (createrope)
            {

                windeffect = false;
                gameObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                GameObject ropez = Instantiate(mrope);
                Vector3 v = ropez.transform.position;
                v.y = transform.position.y + 6;
                v.x = transform.position.x + 3.89254903793335f;
                ropez.transform.position = v;
                createrope = false;
                // deletepat is null on the first landing, so nothing is destroyed; after that, the
                // group landed on before is destroyed and a new one is built at patpos.
                if (Camera.main.GetComponent<jn2cam>().deletepat != null)
                {
                    Destroy(Camera.main.GetComponent<jn2cam>().deletepat);
                    Camera.main.GetComponent<jn2cam>().createpat();
                }
                Camera.main.GetComponent<jn2cam>().lastpat = coll.transform.parent.gameObject;
                Camera.main.GetComponent<jn2cam>().deletepat = coll.transform.parent.gameObject;
                // Counts landings; at 0 a gust with x between 1 and 2 is set, so gusts always blow
                // toward positive x, and the count restarts at 3.
                Camera.main.GetComponent<jn2cam>().wind0--;
                if (Camera.main.GetComponent<jn2cam>().wind0 <= 0) {
                    Camera.main.GetComponent<jn2cam>().wind0 = 3;
                    jn2cam.windspeed = new Vector2(UnityEngine.Random.Range(1.0f,2.0f),0);
                }
                
            }
        }
    }
    /// <summary>
    /// Destroys a group once its centre is 15 units behind the camera and builds a replacement.
    /// </summary>
    public class jnremoveobj : MonoBehaviour 
    {
        void Update()
        {
            if (gameObject.transform.position.x < Camera.main.transform.position.x - 15)
            {
                Destroy(gameObject);
                Camera.main.GetComponent<jn2cam>().createpat();
            }
        }
    }
    /// <summary>
    /// Releases the hang: the player takes the hang object's x velocity plus 2 upward, becomes
    /// solid again at the hang point, and the hang object's grandparent is destroyed. The hang
    /// object needs a Rigidbody2D.
    /// </summary>
    public void down() {
        if (pcl.hangwith != null) {
            player.GetComponent<Rigidbody2D>().velocity = new Vector2(pcl.hangwith.GetComponent<Rigidbody2D>().velocity.x,2);
            player.GetComponent<CircleCollider2D>().isTrigger = false;
            player.transform.position = pcl.hangwith.transform.position;
            Destroy(pcl.hangwith.transform.parent.parent.gameObject);
            pcl.hangwith = null;
        }
    }
}
