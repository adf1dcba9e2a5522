/*
 * Runs a timed side-scrolling minigame from the main camera, driven by the static gamestage
 * string: "walk", "ready", "climb", "down", then "walk" again. Start wires helper components onto
 * the first block and calls addOne seven times; each call clones "blocksetm", sizes its landing
 * ground, and places it one random gap further right. The nested components hook into physics. c2p
 * on the pillar named "pillar" moves the game to "ready" when the player stands on it. It also
 * releases that pillar and chains on to the next one when the pillar hits the next ground. Input
 * releases moves "climb" to "down", and a player collision sets "walk". Objects are found by name
 * every frame, so exactly one pillar should be named "pillar"; the rest are "upillar".
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class climb2cam : MonoBehaviour {
	public GameObject player;
	public GameObject playerim;
	/// <summary>
	/// Recomputed every frame from the player's x.
	/// </summary>
	public float score;
	/// <summary>
	/// Counts addOne calls; it is already 7 once Start has run.
	/// </summary>
	public float addcount;
	/// <summary>
	/// The x that the next block's placement is measured from.
	/// </summary>
	float startx;
	int blockcount=0;
	/// <summary>
	/// The pillar that gets the next c2p and is scaled to reach the next block.
	/// </summary>
	GameObject before;
	float nextcreate;
	public float climb;
	public float timeBonus=0.4f;   //time added per bonus
	public string unit="sec";    // unit of the bonus time
	public float gapLongPerLadder=0.1f;   //how much long between pilar when speed baseline is increased [bule
	public float gapLongStart=1.0f;         //distance between pilar when start [green
	public float landLongPerLadder=0.1f;   //how small of pilar when speed baseline is increased [bule
	float landLong=2;         //width of landing ground when start
	public float scoreAmp=0.5f;
	public float coinrate=100.0f;
	public float countdown=120;
	/// <summary>
	/// Seconds left that the "+bonus" text stays visible.
	/// </summary>
	float timeaddapp=1;
	/// <summary>
	/// Static, so every nested component reads and writes the same stage.
	/// </summary>
	public static string gamestage="walk";


	//Destroy pilars behide camera 
	public class removeout:MonoBehaviour{
			void Update () {
				// Added to each cloned block, which is removed once it is more than 2 units left
				// of the camera's visible left edge.
				if(transform.position.x<Camera.main.transform.position.x-aspectset.horzExtent-2){
					Destroy(this.gameObject);
				}
					

			}

	}
	public class plic:MonoBehaviour{
		public GameObject pillar;
			/// <summary>
			/// Makes the pillar image copy the pillar's pose each frame; it stops once the pillar
			/// is destroyed.
			/// </summary>
			void Update () {
			if(pillar==null)
					return;
			
			gameObject.transform.position=pillar.transform.position;
			gameObject.transform.rotation=pillar.transform.rotation;
		}
	}
	public class c2pla:MonoBehaviour{
	public bool walk;

		void OnTriggerEnter2D(Collider2D other) {
				Debug.Log(other.gameObject.name);
				
			}	
		/// <summary>
		/// Any collision on the player sets walking, so landing after a fall returns the game to
		/// "walk".
		/// </summary>
		void OnCollisionEnter2D(Collision2D other)	{
			walk=true;
			gamestage="walk";
			}

	}
	public class c2p:MonoBehaviour{
		public GameObject target;
		public GameObject next;
		public GameObject attach;
		public float height=5.0f;

		void Start () {
			attach=null;
		}

		void Update () {
		}

		void OnTriggerStay2D(Collider2D other) {
			// Only the active "pillar" reacts to the player, and only until attach is set.
			if(other.gameObject==GameObject.Find("player") && attach==null && transform.name=="pillar"){
				if(gamestage=="walk"){
					gamestage="ready";
					climb2cam cam=Camera.main.GetComponent<climb2cam>();
					// Startup leaves addcount at 7, so the starting pillar gives no bonus; a
					// pillar reached after a crossing adds timeBonus and shows it for 1 second.
					if(cam.addcount>7){
						attach=GameObject.Find("player");
						GameObject timeAdd=GameObject.Find("TimeAddShow");
						GameObject playerImage=GameObject.Find("playerim");
						Vector3 screenPos=Camera.main.WorldToScreenPoint(playerImage.transform.position);
						timeAdd.transform.position=screenPos;
						cam.timeaddapp=1;
						cam.countdown+=cam.timeBonus;
						timeAdd.GetComponent<Text>().text="+"+cam.timeBonus+cam.unit;
					}
				}
				return;
			}
			// The falling pillar reached the next ground: its joint and collider go, the next
			// pillar becomes "pillar", and addOne builds one more block.
			if(other.gameObject==target){
				Debug.Log(target.name);
				WheelJoint2D joint=GetComponent<WheelJoint2D>();
				Destroy(joint);
				BoxCollider2D box=GetComponent<BoxCollider2D>();
				box.isTrigger=true;
				transform.name="upillar";
				next.transform.name="pillar";
				Destroy(box);
				Camera.main.GetComponent<climb2cam>().addOne();
				return;
			}
		}
	}
	/// <summary>
	/// Climbing can start only from "ready", that is, while standing at a pillar.
	/// </summary>
	public void mouseDown(){
			if(gamestage=="ready"){
			gamestage="climb";
			}
	}
	public void mouseUP(){
		if(gamestage=="climb"){
			GameObject b=GameObject.Find("pillar");
			Rigidbody2D r=b.GetComponent<Rigidbody2D>();
			BoxCollider2D box=b.GetComponent<BoxCollider2D>();
			c2p c=b.GetComponent<c2p>();
			r.isKinematic=false;
			// Making the body dynamic and pushing it right at 1 unit above the player tips the
			// pillar over toward the next block.
			r.AddForceAtPosition(new Vector2(5,0),new Vector2(player.transform.position.x,player.transform.position.y+1));
			gamestage="down";
				DuckSpriteAnimationControl.setPlay(this.playerim,DuckSpriteAnimationControl.ActingList.climbRope_still);
				playerim.GetComponent<DuckSpriteAnimationControl>().showWing=true;
			
		}
	}

	/// <summary>
	/// Rebuilds the ground as a local rectangle from x 0 to width and y -10 to 4, then moves the
	/// pillar and its joint anchor to the right edge.
	/// </summary>
	float setwidth(GameObject ground,GameObject pillar,float width){
		Ferr2DT_PathTerrain a=ground.GetComponent<Ferr2DT_PathTerrain>();
		a.ClearPoints();
		a.AddAutoPoint(new Vector2(width,4));
		a.AddAutoPoint(new Vector2(width,-10));
		a.AddAutoPoint(new Vector2(0,-10));
		a.AddAutoPoint(new Vector2(0,4));
		a.RecreatePath(true);
		WheelJoint2D j=pillar.GetComponent<WheelJoint2D>();
		j.connectedAnchor=new Vector2(width,j.connectedAnchor.y);
		Vector2 v=pillar.transform.position;
		v.x=ground.transform.position.x+width;
		pillar.transform.position=v;
		return width;
	}
	//when enter gap
	void addOne(){
		addcount+=1.0f;
		float width=4.0f;
		//make green pilar
		if(before==null){
			before=GameObject.Find("pillar");
		}
		c2p c=before.AddComponent<c2p>();
		//add one instant
		//set pilar
		GameObject one=GameObject.Instantiate(GameObject.Find("blocksetm"));

		one.AddComponent<removeout>();
		c.target=one.transform.Find("ground").gameObject;
		Transform pillar=one.transform.Find("upillar");
		GameObject pillarimage=one.transform.Find("pillarimage").gameObject;
		pillarimage.AddComponent<plic>().pillar=pillar.gameObject;

		GameObject coindummy=one.transform.Find("coindummy").gameObject;
		CoinReuse cr=coindummy.GetComponent<CoinReuse>();
		// coinrate is a percentage chance of keeping the coin; at 100 it is never hidden.
		if(UnityEngine.Random.Range(0.0f, 100.0f)>coinrate)cr.hide();
		pillar.name="upillar";
		c.next=one.transform.Find("upillar").gameObject;
		//set gap-width
		gapLongStart+=gapLongPerLadder;
		landLong-=landLongPerLadder;
		if(landLong<1.0f){
			landLong=1.0f;
		}
		// gapLongStart grows by gapLongPerLadder per call, so the first call picks a gap in [3.5,
		// 4.6], never above 8.5; landLong shrinks to a floor of 1.
		float gap=UnityEngine.Random.Range(3.5f, 3.5f+gapLongStart);
		if(gap>8.5f)gap=8.5f;
		float landingWidth=setwidth(one.transform.Find("ground").gameObject,
		                            one.transform.Find("upillar").gameObject,landLong);
		float height=UnityEngine.Random.Range(gap+landingWidth,gap+landingWidth+2.0f);

		if(height<6.26f)height=6.26f;

		GameObject spearLeg=before.transform.parent.transform.Find("pillarimage").gameObject;
		float mod=height-6.26f;
		// The height is snapped down to 6.26 plus whole steps of 0.26: 7.0 gives 2 steps, height
		// 6.78 and adder x 3.78.
		float steps=Mathf.FloorToInt(mod/0.26f);
	    Vector3 v=spearLeg.transform.Find("adder").localPosition;
		v.x=3.0f+(steps+1.0f)*0.26f;
		height=6.26f+steps*0.26f;
		spearLeg.transform.Find("adder").localPosition=v;


		before.transform.localScale=new Vector3(height,1,1);
		c.height=height;
		blockcount+=1;
		Vector2 v2=one.transform.position;
		// The new block starts 4 + gap right of startx, and startx then advances by gap plus the
		// landing width.
		v2.x=startx+width+gap;
		v2.y=4.6438993f;
		startx=startx+gap+landingWidth;

		width=landingWidth;
		one.transform.position=v2;
		before=pillar.gameObject;
		gamestage="walk";
	}
	// Use this for initialization
	void Start () {
		// The hand-placed "blockset" starts the chain; its pillar is the first "pillar" that
		// addOne finds.
		GameObject b=GameObject.Find("blockset");
			GameObject pillarimage=b.transform.Find("pillarimage").gameObject;
			player.AddComponent<c2pla>();
				plic pl=pillarimage.AddComponent<plic>();
			pl.pillar=b.transform.Find("pillar").gameObject;

		startx=b.transform.position.x;
		addOne();
		addOne();
		addOne();
		addOne();
		addOne();
		addOne();
		addOne();
		CoinReuse coindummy=b.transform.Find("coindummy").gameObject.GetComponent<CoinReuse>();
		coindummy.hide();
	}	

	// Update is called once per frame
	void Update () {
		//---------------key   operat
		if(Input.GetKeyDown(KeyCode.Space)){
			mouseDown();
		}
		if(Input.GetKeyUp(KeyCode.Space)){
			mouseUP();
		}
		//-----------text operate
		countdown-=Time.deltaTime;
		GameObject objectTextCountdown=GameObject.Find("TimeShow");
		// Shows minutes and seconds: 125.4 seconds reads "02:05".
		objectTextCountdown.GetComponent<Text>().text=String.Format("{0:00}:{1:00}",Mathf.FloorToInt(countdown/60),Mathf.FloorToInt(countdown%60.0f));

		// Score starts at x 18: with x 38 and scoreAmp 0.5, the score is 10.
		score=(player.transform.position.x-18.0f)*scoreAmp;
		if(score<0)score=0;
		MinigameInformationUI.coin=CoinSystem.coinInPocket;
		MinigameInformationUI.score=score;
		//--------------fade time show
		timeaddapp-=Time.deltaTime;
		GameObject obj=GameObject.Find("TimeAddShow");
		Color hideView=obj.GetComponent<Text>().color;
		hideView.a=1;
		// The bonus text is fully visible or hidden, with no gradual fade.
		if(timeaddapp<=0)hideView.a=0;
		obj.GetComponent<Text>().color=hideView;

		Vector3 pc=obj.transform.position;
		Vector3 fop=Camera.main.WorldToScreenPoint(GameObject.Find("playerim").transform.position);
		// The text moves up 2 units each frame and follows the player image's screen x.
		pc.y+=2;
		pc.x=fop.x;
		obj.transform.position=pc;


		Rigidbody2D rigit=player.GetComponent<Rigidbody2D>();
		if(gamestage=="walk"){
			playerim.GetComponent<DuckSpriteAnimationControl>().showWing=false;
			rigit.gravityScale=1;
			rigit.velocity=new Vector2(3,rigit.velocity.y);

			// The player moves right only after a collision has set walk; until then horizontal
			// speed is held at 0.
			if(player.GetComponent<c2pla>().walk)
				DuckSpriteAnimationControl.setPlay(this.playerim,DuckSpriteAnimationControl.ActingList.run);
			else{
				rigit.velocity=new Vector2(0,rigit.velocity.y);
			}
		}
		
		
		if(gamestage=="ready"){
			DuckSpriteAnimationControl.setPlay(this.playerim,DuckSpriteAnimationControl.ActingList.stand);
			rigit.velocity=new Vector2(0,rigit.velocity.y);
			Vector2 v=player.transform.position;
			v.x=GameObject.Find("pillar").transform.position.x;
			player.transform.position=v;
		}
		if(gamestage=="climb"){
			player.GetComponent<c2pla>().walk=false;
			DuckSpriteAnimationControl.setPlay(this.playerim,DuckSpriteAnimationControl.ActingList.climb);
			rigit.gravityScale=0f;
			rigit.velocity=new Vector2(0,2.5f);
			// The climb rises at 2.5 per second and is capped 0.5 below the top of the pillar
			// sprite.
			climb=player.transform.position.y-GameObject.Find("pillar").transform.position.y;
			float p=GameObject.Find("pillar").GetComponent<SpriteRenderer>().bounds.size.y-0.5f;
			if(climb>p){
				Vector2 c=player.transform.position;
				c.y=GameObject.Find("pillar").transform.position.y+p;
				player.transform.position=c;
				climb=player.transform.position.y-GameObject.Find("pillar").transform.position.y;
			}

		}
		if(gamestage=="down"){
			rigit.velocity=new Vector2(0,0);

				Vector2 v=player.transform.position;
			// The player rides the tipping pillar at distance climb from its pivot: climb 3 at 90°
			// gives offset (0, 3).
			v.x=climb*Mathf.Cos(GameObject.Find("pillar").transform.rotation.eulerAngles.z*Mathf.PI/180.0f)+GameObject.Find("pillar").transform.position.x;
			v.y=climb*Mathf.Sin(GameObject.Find("pillar").transform.rotation.eulerAngles.z*Mathf.PI/180.0f)+GameObject.Find("pillar").transform.position.y;
			player.transform.position=v;
		}
			Vector3 v2=Camera.main.transform.position;
			// The camera closes one eighth of its gap to the player each frame, and its left edge
			// never goes below x 13.5.
			v2.x+=(player.transform.position.x-v2.x)/8.0f;
		if(v2.x-aspectset.horzExtent<13.5f){
			v2.x=13.5f+aspectset.horzExtent;
		}
			Camera.main.transform.position=v2;
		//--------------------end

		if(countdown<=0){
			// Running out of time or dropping below y 5 both end the run the same way, after the
			// score is recorded as experience.
			AccessData.addExp(AccessData.typeEXP.expClimb,MinigameInformationUI.score);
			Application.LoadLevel("minigame_endscene");
		}
		else if(player.transform.position.y<5){
			AccessData.addExp(AccessData.typeEXP.expClimb,MinigameInformationUI.score);
			Application.LoadLevel("minigame_endscene");
			}
	}
}
