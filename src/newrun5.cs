/*
 * Runs a side-scrolling hop game from the main camera. Start measures one ice block and lays out a
 * chain of ground blocks, each paired with a flipped ceiling piece under the top object, and
 * blockrec replaces blocks that scroll off the left by calling addOne again. Update turns arrow
 * keys or UI buttons into one-block hops using the jumpPower table, ramps difficulty each second
 * and moves the ceiling through a five-state cycle. plc on the player reports the block it lands
 * on through currectrec and ends the run when a ceiling piece hits it in states 3 or 4.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class newrun5 : MonoBehaviour {
	[System.Serializable]
	public class blockrec:MonoBehaviour
	{
		public GameObject top;
		public int before;
		public int current;
		public int after;
		public blockrec next;
		public blockrec prev;
		public bool killer;

		// Update is called once per frame
		void Update()
		{
			// More than 3 units past the camera's left edge, the block moves tl to its own right
			// edge, removes itself and its ceiling piece and appends a new block, so the block
			// count stays constant.
			if(transform.position.x < Camera.main.transform.position.x-aspectset.horzExtent-3)
			{
				Vector3 vtemp=GameObject.Find("tl").transform.position;
				vtemp.x=gameObject.transform.position.x+icesize.x/2;
				GameObject.Find("tl").transform.position=vtemp;
				Destroy(top);
				Destroy(gameObject);
				Camera.main.GetComponent<newrun5>().addOne();
			}
		}

	}
	public float staycount;
	public float upspeed=5;
	public float downspeed=5;
	public float staytime=3;
	public float upspeed_inc=0.1f;
	public float downspeed_inc=0.1f;
	public float staytime_dec=0.1f;
	public float upspeed_max=10;
	public float downspeed_max=10;
	public float staytime_min=1;
	public float spacerate=70;
	public float spacerate_dec=1;
	public float spacerate_min=10;
	public float sec=1;
	public float coinrate=100;
	public float scoreAmp=0.5f;
	public GameObject ice;
	public GameObject icetop;
	public float[] height;
	public Vector2[] jumpPower;
	public int blockcount=0;
	public float shake=1.5f;
	/// <summary>
	/// Measured in Start; x is both the spacing between blocks and the farthest one hop may carry
	/// the player.
	/// </summary>
	public static Vector2 icesize;
	public GameObject top;
	public GameObject player;
	public class blockpair:MonoBehaviour
	{
		public GameObject ground;
		public blockrec br;
		public bool free;
		public int rnd;
	}
	public float jumpx;
	public void bclick()
	{
		goback=true;
	}
	public void bclickup()
	{
		goback=false;
	}
	public void click()
	{
		go=true;
	}
	public void clickup()
	{
		go=false;
	}
	public blockrec afterrec;
	public blockrec currectrec;
	public blockrec backuprec;

	/// <summary>
	/// Appends block number blockcount; r forces the height index instead of a random 0 to 2, and
	/// free forces an open ceiling. With blockcount 3 and icesize.x 2, the centre lands at x 7. The
	/// previous tail is linked through afterrec, and a coin appears coinrate percent of the time.
	/// </summary>
	public void addOne(int r=-1,bool free=false)
	{
		
		GameObject nice=Instantiate(ice);

		Vector3 pos=nice.transform.position;
		int rnd=Random.Range(0,3);
		if(r!=-1)
		{
			rnd=r;
		}
		pos.x=icesize.x*blockcount+icesize.x/2;
		pos.y=-8+height[rnd];
		nice.transform.position=pos;
		nice.AddComponent<BoxCollider2D>();
		blockrec br=nice.AddComponent<blockrec>();
		br.current=rnd;
		br.prev=null;
		if(afterrec!=null)
		{
			afterrec.after=rnd;
			afterrec.next=br;
		}
		else
		{
			
		}
		afterrec=br;

		

		if(Random.Range(0,100)<coinrate)
		{
			GameObject ncoin=CoinSystem.createCoin(player,GameObject.Find("coin"),1,true);
			Vector3 cpos=ncoin.transform.position;
			cpos.x=pos.x;
			cpos.y=-2.2f+height[rnd];
			ncoin.transform.position=cpos;
		}
		GameObject ntop=Instantiate(ice);
		blockpair bp=ntop.AddComponent<blockpair>();
		bp.ground=nice;
		bp.br=br;
		bp.rnd=rnd;
		ntop.name="deadtop";
		ntop.transform.parent=top.transform;
		pos=ntop.transform.localPosition;
		pos.x=icesize.x*blockcount+icesize.x/2;
		pos.y=2.27f+height[rnd];
		// The open-ceiling chance drops by spacerate_dec per block down to spacerate_min, so
		// closed ceilings, which sit 2 units lower with a solid collider and make the block a
		// killer, grow more common.
		spacerate-=spacerate_dec;
		if(spacerate<spacerate_min)
		{
			spacerate=spacerate_min;
		}

		if(Random.Range(0,100)<spacerate)
		{
			free=true;
		}
		bp.free=free;
		br.killer=true;
		if(free)
		{
			pos.y=2.27f+height[rnd]+2;
			br.killer=false;
		}
		ntop.transform.localPosition=pos;
		Vector3 tscale=ntop.transform.localScale;
		tscale.y=-1;
		ntop.transform.localScale=tscale;
		if(!free)
		{
			ntop.AddComponent<BoxCollider2D>().isTrigger=false;
		}
		br.top=ntop;
		blockcount++;
	}

	void Start () {
		if(AssignControl.keyboard)Destroy(GameObject.Find("Canvas"));
		aspectset.ReStart();

		back=false;
		state=0;
		player.AddComponent<plc>();
		blockcount=0;
		GameObject temp=Instantiate(ice);
		icesize=temp.GetComponent<MeshRenderer>().bounds.size;
		Debug.Log("*********************************"+temp.GetComponent<MeshRenderer>().bounds.size);
		Vector3 vtmp=player.transform.position;
		vtmp.x=icesize.x*blockcount+icesize.x/2;
		player.transform.position=vtmp;
		afterrec=null;
		// The first block is flat and open so the player starts on a safe tile.
		addOne(0,true);
		addOne(0);addOne(0);addOne(1);addOne(0);addOne(2);addOne(1);addOne(0);addOne(1);addOne(1);addOne(1);addOne(2);addOne(2);addOne(0);addOne(2);addOne(1);addOne(2);addOne(2);
	}
	// Update is called once per frame

	void Update () {
        MinigameInformationUI.score = (player.transform.position.x-1)*scoreAmp;
        MinigameInformationUI.coin = CoinSystem.coinInPocket;

		if(Input.GetKeyDown(KeyCode.RightArrow))
		{
			go=true;
		}
		if(Input.GetKeyDown(KeyCode.LeftArrow))
		{
			goback=true;
		}
		if(Input.GetKeyUp(KeyCode.RightArrow))
		{
			go=false;
		}
		if(Input.GetKeyUp(KeyCode.LeftArrow))
		{
			goback=false;
		}
		// plc sets currectrec only on landing and it is cleared here, giving one hop per landing.
		// The force row is current*3+after, so current 1 and after 2 use jumpPower[5];
		// jumpPower[9] is added to every hop.
		if(go&&currectrec!=null)
		{
			back=false;
			Rigidbody2D rg=player.GetComponent<Rigidbody2D>();
			// Toward a killer block only the vertical part is kept, unless the ceiling is above 3
			// and not in states 3 or 4.
			if(currectrec.next.killer==false||(state<3&&top.transform.position.y>3))
			{
                rg.AddForce(jumpPower[currectrec.current*3+currectrec.after]+jumpPower[9]);
			}
			else
			{
				Vector2 vtmp=jumpPower[currectrec.current*3+currectrec.after]+jumpPower[9];
				vtmp.x=0;
				rg.AddForce(vtmp);
			}
			jumpx=player.transform.position.x;

			currectrec.next.prev=currectrec;
			currectrec.next.before=currectrec.current;
			currectrec=null;
			backuprec=currectrec;
			DuckSpriteAnimationControl.setPlay(player,DuckSpriteAnimationControl.ActingList.run,0);
		}
		
		if(goback&&currectrec!=null&&currectrec.prev!=null)
		{
			Debug.Log("back");
			back=true;

			Rigidbody2D rg=player.GetComponent<Rigidbody2D>();
			// Backward hops use the row for current and before, with x negated.
			Vector2 vt=jumpPower[currectrec.current*3+currectrec.before];
			vt.x=-jumpPower[currectrec.current*3+currectrec.before].x;
			if(currectrec.prev.killer==false||(state<3&&top.transform.position.y>3))
			{
				rg.AddForce(vt+jumpPower[9]);
			currectrec=null;
			backuprec=currectrec;
			jumpx=player.transform.position.x;
			}
			else
			{
				Vector2 vtmp=vt+jumpPower[9];
				vtmp.x=0;
				rg.AddForce(vtmp);
			}
			currectrec=null;

			backuprec=currectrec;
			DuckSpriteAnimationControl.setPlay(player,DuckSpriteAnimationControl.ActingList.run,0);
		}
		sec-=Time.deltaTime;
		if(sec<0)
		{
			sec=1;
			upspeed=upspeed+upspeed_inc;
			downspeed=downspeed+downspeed_inc;
			staytime=staytime-staytime_dec;
			if(upspeed>upspeed_max)
			{
				upspeed=upspeed_max;
			}
			if(downspeed>downspeed_max)
			{
				downspeed=downspeed_max;
			}
			if(staytime<staytime_min)
			{
				staytime=staytime_min;
			}
		}
		// The states are checked by consecutive ifs, so a state entered this frame also runs its
		// own block in the same frame; changey is applied to the ceiling at the end.
		float changey=0;
		if(state==0)
		{
			changey=upspeed;
			if(top.transform.position.y>9)
			{
				// At the top of the rise, every ceiling piece is opened and then closed again with
				// a chance of 100 minus spacerate percent, which re-rolls the pattern.
				GameObject tops=GameObject.Find("top");
				int cc=tops.transform.childCount;
				for(int a=0;a<cc;a++)
				{
					GameObject ctop=tops.transform.GetChild(a).gameObject;
					blockpair bp=ctop.GetComponent<blockpair>();
					if(!bp.free)
					{
						bp.free=true;
						bp.br.killer=false;
						Vector3 vtmp=ctop.transform.localPosition;
						vtmp.y+=2;
						ctop.transform.localPosition=vtmp;
						Destroy(ctop.GetComponent<BoxCollider2D>());
					}
					if(Random.Range(0,100)>spacerate)
					{
						bp.free=false;
						bp.br.killer=true;
						Vector3 vtmp=ctop.transform.localPosition;
						vtmp.y-=2;
						ctop.transform.localPosition=vtmp;
						ctop.AddComponent<BoxCollider2D>().isTrigger=false;
					}
				}
				changey=0;
				state=1;
			}
		}
		if(state==1)
		{
			changey=-upspeed;
			if(top.transform.position.y<6)
			{
				staycount=staytime;
				state=2;
			}
		}
		if(state==2)
		{
			staycount-=Time.deltaTime;

			Quaternion q=Camera.main.transform.rotation;
			Vector3 vtmp=q.eulerAngles;
			// The tilt grows from 0 to shake over the hold: with staytime 3 and staycount 1.5, it
			// is at most half of shake.
			vtmp.z=((staytime-staycount)/staytime)*Random.Range(-shake,shake);
			if(staycount<0)
			{
				state=3;
			}
			q.eulerAngles=vtmp;
			Camera.main.transform.rotation=q;
		}
		if(state==3)
		{
			changey=-downspeed;
			Quaternion q=Camera.main.transform.rotation;
			Vector3 vtmp=q.eulerAngles;

			if(top.transform.position.y<0.5f)
			{
				Vector3 vtmp2=top.transform.position;
				vtmp2.y=0.5f;
				top.transform.position=vtmp2;
				vtmp.z=0;
				state=4;staycount=0.5f;
			}
			q.eulerAngles=vtmp;
			Camera.main.transform.rotation=q;
		}
		if(state==4)
		{
			staycount-=Time.deltaTime;
			Quaternion q=Camera.main.transform.rotation;
			Vector3 vtmp=q.eulerAngles;
			// The ceiling is pinned at 0 while the random tilt shrinks with the remaining
			// staycount, until state 0 restarts the rise.
			Vector3 vtmp2=top.transform.position;
			vtmp2.y=0;
			top.transform.position=vtmp2;
			if(staycount<0)
			{
				staycount=0;
				state=0;
			}
			vtmp.z=staycount*Random.Range(-10f,10f);

			q.eulerAngles=vtmp;
			Camera.main.transform.rotation=q;
		}
		Vector3 ttemp=top.transform.position;
		ttemp.y+=changey*Time.deltaTime;
		top.transform.position=ttemp;


		// Scale x sets the facing each frame. With jumpx, the clamps keep each hop within one
		// block width of where it began and stop horizontal velocity there.
		Vector3 tscale=player.transform.localScale;
		tscale.x=0.5f;
		player.transform.localScale=tscale;
		if(back)
		{
			tscale=player.transform.localScale;
			tscale.x=-0.5f;
			player.transform.localScale=tscale;
			if(player.transform.position.x<jumpx-icesize.x)
			{
				Vector3 ptemp=player.transform.position;
				ptemp.x=jumpx-icesize.x;
				player.transform.position=ptemp;
				Vector2 pvec=player.GetComponent<Rigidbody2D>().velocity;
				pvec.x=0;
				player.GetComponent<Rigidbody2D>().velocity=pvec;
				back=false;
			}
		}
		else
		{
			if(player.transform.position.x>jumpx+icesize.x)
			{
				Vector3 ptemp=player.transform.position;
				ptemp.x=jumpx+icesize.x;
				player.transform.position=ptemp;
				Vector2 pvec=player.GetComponent<Rigidbody2D>().velocity;
				pvec.x=0;
				player.GetComponent<Rigidbody2D>().velocity=pvec;
			}
		}


	}
	public class plc:MonoBehaviour
	{
		void OnCollisionEnter2D(Collision2D coll)
		{
			if(coll.gameObject.name!="deadtop")
			{
				// Any non-ceiling object landed on becomes the current block; an object without
				// blockrec gives null, which leaves no hop available.
				Camera.main.GetComponent<newrun5>().currectrec=coll.gameObject.GetComponent<blockrec>();
				DuckSpriteAnimationControl.setPlay(GameObject.Find("player"),DuckSpriteAnimationControl.ActingList.stand,0);
			}
			else
			{
				Debug.Log(coll.gameObject.transform.position.x-gameObject.transform.position.x);
				// Hazard less than 1.6 ahead ends the run only while the ceiling is crushing or
				// down, once: not again while the fade runs. Farther ahead it bounces the player back.
				if(coll.gameObject.transform.position.x-gameObject.transform.position.x<1.6f)
				{
					if(GameObject.Find("AutoFade")==null&&(Camera.main.GetComponent<newrun5>().state==3||Camera.main.GetComponent<newrun5>().state==4))
					{
                            AccessData.addExp(AccessData.typeEXP.expRun,MinigameInformationUI.score);
                            AutoFade.LoadLevel("minigame_endscene",2,2,Color.white);
						
					}
				}
				else
				{               
					// Hitting a ceiling piece 1.6 or more ahead knocks the player back and sets
					// back, so the backward clamp applies.
					Vector2 vt=gameObject.GetComponent<Rigidbody2D>().velocity;
					vt.x=-5;
					vt.y=2;
					gameObject.GetComponent<Rigidbody2D>().velocity=vt;
					Camera.main.GetComponent<newrun5>().back=true;
				}
			}
		}
		void OnTriggerEnter2D(Collider2D other)
		{
			if(other.gameObject.name=="deadtop")
			{
				
				if(gameObject.transform.position.x>other.gameObject.transform.position.x-95f)
				{
					if(GameObject.Find("AutoFade")==null&&(Camera.main.GetComponent<newrun5>().state==3||Camera.main.GetComponent<newrun5>().state==4))
					{
                        AccessData.addExp(AccessData.typeEXP.expRun,MinigameInformationUI.score);
                        AutoFade.LoadLevel("minigame_endscene",2,2,Color.white);
					}
				}
			}
		}
	}
	/// <summary>
	/// These are motion and input flags shared by Update, the button handlers and plc; state is the
	/// ceiling cycle, running from 0 (rise) to 4 (settle).
	/// </summary>
	public bool back;
	public bool go;
	public bool goback;
	public int state;

}
