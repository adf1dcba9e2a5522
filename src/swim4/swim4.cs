/*
 * Runs an endless swimming stage from the main camera. Start fills a pool of 9.6-wide segments and
 * places three buffer segments; addpat then appends segments whose entry gap matches the previous
 * exit gap. checkremove on each segment recycles it once it is off screen and requests another.
 * Update steers the player from a held input and sets its velocity, FixedUpdate makes the camera
 * trail it, and any collision without the bubble ends the run.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class swim4Design{
    /// <summary>
    /// Prefab indices placed first, in order; these segments are destroyed rather than pooled.
    /// </summary>
    public static int[] startlist = new int[]{};
};
namespace swim4{
public class swim4code : MonoBehaviour {
	private class playerCheck:MonoBehaviour
	{
		void OnCollisionEnter2D(Collision2D coll)
		{
			GameObject bubble=GameObject.Find("buble");
			if(bubble!=null)
				return;
			// pause is static, so Update stops the player as soon as the run ends.
			pause=true;

            AccessData.addExp(AccessData.typeEXP.expSwim,MinigameInformationUI.score);
			Application.LoadLevel("minigame_endscene");
		}
	}
	private Rigidbody2D rg;
	public float speedhard=2;
	public float speed_per_deep=0.1f;
	public float speed_max=5;
	public int startpat=1;
	public int poolsize=30;
	public int patmax=2;
	public int patcount=0;
	public bool up=true;
	public float coinrate=30;
	public int objectinpool=0;
	private class checkremove:MonoBehaviour
	{

		public bool movepos=false;
		public bool notinque=false;
		public bool reuse=true;
		void Start()
		{
			movepos=true;

		}
		void Update()
		{

			swim4code sc=Camera.main.GetComponent<swim4code>();
			// Both steps wait until swim4data has replaced the -10000 marker. The segment first
			// shifts down by half its left height, and only the newest one then adds delta_height
			// to baseline, so the next segment starts where this one ends.
			if(movepos&&gameObject.GetComponent<swim4data>().delta_height!=-10000f)
			{
				Vector2 vtmp=transform.position;
				vtmp.y=transform.position.y-gameObject.GetComponent<swim4data>().left_height/2;
				transform.position=vtmp;
				movepos=false;
			}
			//do move
			if(sc.lastmark!=null&&sc.lastmark==gameObject&&gameObject.GetComponent<swim4data>().delta_height!=-10000f)
			{
				sc.baseline+=(gameObject.GetComponent<swim4data>().delta_height);
				sc.lastmark=null;
			}

			if(transform.position.x+9.6-4.8f<Camera.main.transform.position.x-aspectset.horzExtent&&notinque)
			{
				if(reuse)
				{
				notinque=false;
				sc.removepat(gameObject);sc.addpat();}
				else
				{
					sc.addpat();
					Destroy(gameObject);
				}
			}
		}
	}
	public GameObject[] patprf;
	GameObject lastmark;
	GameObject newestpat;
	public float baseline=0;
	public System.Collections.ArrayList patpool=new System.Collections.ArrayList();

	private GameObject addpat2(int inx=-1)
	{
		GameObject gmo=new GameObject();
		return gmo;
	}
	public int startgamepatcounter=0;
	/// <summary>
	/// inx -1 takes the next startlist prefab or else a pooled segment; other values instantiate
	/// that prefab. Placement is at patcount*9.6 on baseline, so patcount 4 gives x 38.4.
	/// </summary>
	private GameObject addpat(int inx=-1)
	{
		GameObject gmo;
		checkremove cr;
		if(inx==-1)
		{
			if(startgamepatcounter<swim4Design.startlist.Length)
			{
				gmo=Instantiate(patprf[swim4Design.startlist[startgamepatcounter]]);
				startgamepatcounter++;
				cr=gmo.AddComponent<checkremove>();
				cr.reuse=false;
			}
			else
			{
				gmo=getpat();
				cr=gmo.AddComponent<checkremove>();
			}
		}
		else
		{
			gmo=Instantiate(patprf[inx]);
			cr=gmo.AddComponent<checkremove>();
		}
		cr.notinque=true;
		Vector2 newpos=gmo.transform.position;
		newpos.x=patcount*9.6f;
		newpos.y=baseline;
		gmo.transform.position=newpos;

		lastmark=gmo;
		if(Random.Range(0,100)<coinrate*0)
		{
			GameObject player=GameObject.Find("player");
			GameObject coind=GameObject.Find("coindummy");
			GameObject ncoin=CoinSystem.createCoin(player,coind,1,false);
			Vector2 cpos=ncoin.transform.position;
			cpos.x=newpos.x;
			cpos.y=newpos.y+Random.Range(-2f,2f);
			ncoin.transform.position=cpos;
		}
		patcount++;	
		newestpat=gmo;
		return gmo;
	}
	/// <summary>
	/// Each recycle raises speed by speed_per_deep up to speed_max, then parks the segment at y 10
	/// in the pool without its checkremove.
	/// </summary>
	private void removepat(GameObject select)
	{
		speedhard=speedhard+speed_per_deep;
		if(speedhard>speed_max){speedhard=speed_max;}


		Destroy(select.GetComponent<checkremove>());
		Vector2 npos=select.transform.position;
		npos.y=10;
		select.transform.position=npos;


		patpool.Add(select);
	}
	public float delaycontrol=10;
	public float bubleimmo=8;
	private static bool pause;

	/// <summary>
	/// Picks at random among pooled segments whose ingatesize is within 0.05 of the newest
	/// outgatesize, falling back to index 0 when none match; the coin child shows coinrate percent
	/// of the time.
	/// </summary>
	private GameObject getpat()
	{
		objectinpool=patpool.Count;
		float outgatesize=0;
		float ingatesize=0;

		outgatesize=newestpat.GetComponent<swim4data>().outgatesize;
		System.Collections.ArrayList match=new System.Collections.ArrayList();
		for(int a=0;a<patpool.Count;a++)
		{
			ingatesize=((GameObject)patpool[a]).GetComponent<swim4data>().ingatesize;
			Debug.Log(outgatesize+","+ingatesize+","+Mathf.Abs(ingatesize-outgatesize));
			if(Mathf.Abs(ingatesize-outgatesize)<0.05f)
			{
				match.Add(a);
			}
		}
		int ri=0;
		if(match.Count==0)
		{
			ri=0;
			Debug.Log("not match");
		}
		else
		{
			ri=(int)match[Random.Range(0,match.Count)];
		}
		Transform c=null;
		GameObject gm=(GameObject)patpool[ri];
		c=gm.transform.Find("coin");
		if(c!=null)
		{
			if(Random.Range(0,100) < coinrate)
			{
				c.gameObject.GetComponent<CoinReuse>().show();
			}
			else
			{
				c.gameObject.GetComponent<CoinReuse>().hide();
			}
		}
		patpool.RemoveAt(ri);
		newestpat=gm;
		match.Clear();
		return gm;

	}
	public float scorePerSec=1;
	public float score;
	private GameObject player;
	void Start()
	{
		pause = false;
		up=false;
		if(AssignControl.keyboard)
		{
            GameObject.Find("touch screen to").GetComponent<Text>().text="SPACE TO SWIM UP";
		}
		player=GameObject.Find("player");
		player.AddComponent<playerCheck>();
		currentAng=-90;
		startgamepatcounter=0;
		baseline=0;
		patpool=new System.Collections.ArrayList();
		// Pooled prefabs cycle from 1 to patmax (1,2,1,2 for patmax 2), so patprf[0] never enters
		// the pool.
		for(int a=0;a<poolsize;a++)
		{
			int pnum=a%patmax+1;
			GameObject gmo=Instantiate(patprf[pnum]);
			gmo.transform.position=new Vector2(0-9.6f*a+1,30);
			gmo.name="pool"+a;
			patpool.Add(gmo);
		}
		for(int a=0;a<3;a++)
		{
			GameObject np=addpat(startpat);
			np.GetComponent<checkremove>().reuse=false;
			np.name="Buffer";
		}
		rg=GetComponent<Rigidbody2D>();
	}
	public void press()
	{
		up=true;

		GameObject to=GameObject.Find("touch screen to");
		Destroy(to);
	}
	public void release()
	{
		up=false;
	}
	private float currentAng;
	void FixedUpdate()
	{
		// Past horzExtent*2/8 beyond the left edge, the camera x locks to the player; y always
		// closes an eighth of the gap. Before that point, the camera body is held still.
		if(player.transform.position.x>Camera.main.transform.position.x-aspectset.horzExtent+aspectset.horzExtent*2/8)
		{
			Vector3 npos2=Camera.main.transform.position;
			npos2.y+=(player.transform.position.y-npos2.y)/8;
			npos2.x=player.transform.position.x+aspectset.horzExtent-aspectset.horzExtent*2/8;
			Camera.main.transform.position=npos2;
		}
		else
		{
			Vector3 npos2=Camera.main.transform.position;
			npos2.y+=(player.transform.position.y-npos2.y)/8;
			Camera.main.transform.position=npos2;
			rg.velocity=Vector2.zero;
		}
	}
	// Update is called once per frame
	void Update () {
		Rigidbody2D rg=player.GetComponent<Rigidbody2D>();
		if(pause)
		{
			rg.velocity=Vector2.zero;
			return;
		}

		if(Input.GetKeyDown(KeyCode.Space))
		{
			press();
		}
		if(Input.GetKeyUp(KeyCode.Space))
		{
			release();
		}

		bubleimmo-=Time.deltaTime;
		if(bubleimmo<0)
		{
			GameObject buble=GameObject.Find("buble");
			if(buble!=null)
			{
				Destroy(buble);
			}
		}

		GameObject toScreen=GameObject.Find("touch screen to");
		if(toScreen!=null)
		{
			Vector3 vtemp=Camera.main.WorldToScreenPoint(player.transform.position+Vector3.down);
			toScreen.transform.position=vtemp;
		}


		// Steering starts once delaycontrol runs out. Holding up turns at 225 degrees per second
		// against 75 down, a net 150 up; each turn stops where the heading's sine passes 0.9 or
		// -0.9, about 64 degrees from horizontal.
		delaycontrol=delaycontrol-Time.deltaTime;
		if(delaycontrol<=0)
		{
			delaycontrol=0;
		if(up&&Mathf.Sin((currentAng+3+90)*Mathf.Deg2Rad)<0.9)
		{
			currentAng=currentAng+225*Time.deltaTime;

		}
		if(Mathf.Sin((currentAng-1+90)*Mathf.Deg2Rad)>-0.9)
		{
			currentAng=currentAng-75*Time.deltaTime;
		}
		}
		Quaternion rot=player.transform.rotation;
		rot.eulerAngles=Vector3.forward*currentAng;
		player.transform.rotation=rot;

		GameObject ducktool=GameObject.Find("DuckMaster");
		ducktool.transform.position=player.transform.position;
		Quaternion drot=ducktool.transform.rotation;
		drot.eulerAngles=Vector3.forward*(currentAng+90);
		ducktool.transform.rotation=drot;
		// currentAng is the heading minus 90 degrees, so the starting -90 moves at (1, 0) times
		// speedhard.
		Vector2 poolvec;
		poolvec.x=Mathf.Cos((currentAng+90)*Mathf.Deg2Rad);
		poolvec.y=Mathf.Sin((currentAng+90)*Mathf.Deg2Rad);
		rg.velocity=poolvec*speedhard;
        MinigameInformationUI.coin= CoinSystem.coinInPocket;
        score += scorePerSec * Time.deltaTime;
        MinigameInformationUI.score = score;

	}
}
}
