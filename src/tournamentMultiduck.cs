/*
 * Creates all the racers when a race scene starts. The player's duck is made from the tournament
 * prefab and dressed with the duck chosen in town. Its attributes are written into entry 0 of the
 * current map's duck list, and the camera follows it. One NPC is then made for each remaining
 * entry, each one unit above the last. Each NPC's picture is chosen from a friend's match data,
 * the boss, an existing DuckMaster object or a new copy. The map used is
 * tournamentducksetting.currentmapdata at currentindex-1, so currentindex must already have been
 * advanced by tournamentlist.
 */
using UnityEngine;
using UnityEngine.UI;

public class tournamentMultiduck: MonoBehaviour {
	// Use this for initialization
	void Start () {
		// -1 means no tournament list has started yet: the race takes the first map's entry.
		if (tournamentlist.currentindex == -1) {
			tournamentlist.currentindex = 1;
		}

		// The scene's "player" object only supplies the starting position.
		Vector3 pos = GameObject.Find ("player").transform.position;
		CameraClass tempCamClass = Camera.main.GetComponent<CameraClass> ();
		// The camera looks at itself until the player duck exists, and then it is pointed at the
		// player.
		tempCamClass.m_look = Camera.main.gameObject;

		GameObject duckPrefab =Resources. Load ("tounament prf/player") as GameObject;
		// The color is set on the loaded prefab itself, so every racer copied from it below starts
		// with a fully transparent sprite.
		duckPrefab.GetComponent<SpriteRenderer>().color = new Color(0,0,0,0);
		GameObject player = GameObject.Instantiate (duckPrefab);
		GameObject animationPrefab = Resources. Load ("duck_animator/_pref/DuckMaster") as GameObject;
		player.layer = 31;
		PlayerClass pc = player.GetComponent<PlayerClass> ();
		pc.playername = "Okabe rintuaro";
		pc.duckindex = 0;
		pc.picture = GameObject.Instantiate (animationPrefab);
		// Both names are set again later. The object ends up with the saved duck's name.
		player.name = "yourduck";
		pc.playername = "YOU";
		pc.picture.transform.localScale = new Vector3 (0.5f,0.5f, 0.5f);
		DuckSpriteManagement script =  pc.picture.GetComponent<DuckSpriteManagement> ();
		DuckManagement manscript =  pc.picture.GetComponent<DuckManagement> ();
		DuckSpriteAnimationControl animationScript = pc.picture.GetComponent<DuckSpriteAnimationControl> ();
		// The picture is dressed only when the player comes from town. Otherwise script.saveIndex
		// keeps whatever the prefab holds.
		if (ScrollByPointer.comefromtown) {
			pc.picture.transform.localScale = new Vector3 (0.5f, 0.5f, 0.5f);
			Debug.Log ("map" + (tournamentlist.currentindex - 1));
            Debug.Log("player select" + (TournamentDuckImageMove.duckindex[tournamentlist.currentindex - 1] - 1));
            // "99" is set by tournamentbotton.startrace and means "use the team picks". duckindex
            // holds digit+1, so subtracting 1 gives the digit back. For example, a stored 4 for
            // the first map gives save index "3".
            if (DuckManagement.selectSaveIndex == "99")
            {
                Debug.Log("Duck use :" + tournamentlist.currentindex + "," + (TournamentDuckImageMove.duckindex[tournamentlist.currentindex - 1] - 1));
                script.spriteRefresh("" + (TournamentDuckImageMove.duckindex[tournamentlist.currentindex - 1] - 1), 1f, 10000);
                script.saveIndex = "" + (TournamentDuckImageMove.duckindex[tournamentlist.currentindex - 1] - 1);
            }
            else
            {
                script.spriteRefresh("" + DuckManagement.selectSaveIndex, 2f, 10000);
                script.saveIndex = DuckManagement.selectSaveIndex;
            }

            DuckSpriteAnimationControl.setPlay (pc.picture, DuckSpriteAnimationControl.ActingList.stand, 0);
		}


		// saveIndex picks an entry of DuckCreator.duckGroupData. That entry forms the name key and
		// becomes AccessData.currentsave, so the getAttVal and getEn calls below read this duck's
		// stats.
		string dname = PlayerPrefs.GetString ("duckData" + (string)DuckCreator.duckGroupData [System.Convert.ToInt32 (script.saveIndex)] + "_name");
		AccessData.currentsave = int.Parse (DuckCreator.duckGroupData [int.Parse (script.saveIndex)].ToString ()).ToString ();
		player.name = dname;
		// Entry 0 always belongs to the player, and its configured values are replaced with the
		// saved duck's.
		tournamentducksetting.currentmapdata [tournamentlist.currentindex-1].duck [0].run = AccessData.getAttVal (AccessData.typeEXP.expRun);
		tournamentducksetting.currentmapdata [tournamentlist.currentindex-1].duck [0].jump = AccessData.getAttVal (AccessData.typeEXP.expJump);
		tournamentducksetting.currentmapdata [tournamentlist.currentindex-1].duck [0].fly = AccessData.getAttVal (AccessData.typeEXP.expFly);
		tournamentducksetting.currentmapdata [tournamentlist.currentindex-1].duck [0].climb = AccessData.getAttVal (AccessData.typeEXP.expClimb);
		tournamentducksetting.currentmapdata [tournamentlist.currentindex-1].duck [0].swim = AccessData.getAttVal (AccessData.typeEXP.expSwim);
		tournamentducksetting.currentmapdata [tournamentlist.currentindex-1].duck [0].intel = AccessData.getAttVal (AccessData.typeEXP.expInt);
		tournamentducksetting.currentmapdata [tournamentlist.currentindex-1].duck [0].en = AccessData.getEn ();

		player.transform.position = pos;
		tempCamClass.m_look= player;
		player.GetComponent<Rigidbody2D> ().collisionDetectionMode = CollisionDetectionMode2D.Continuous;
		Debug.Log("Duckcount : "+tournamentducksetting.currentmapdata [tournamentlist.currentindex-1].duck.Length);
		// Exactly two entries count as a race, and any other count as a tournament. The analytics
		// label adds characters 5 and 11 of the loaded scene's name.
		int dcount = tournamentducksetting.currentmapdata [tournamentlist.currentindex - 1].duck.Length;
		string racemode = "Tournament";
		if (dcount == 2) {
			racemode = "Race";
		}
		Debug.Log(racemode+" "+Application.loadedLevelName[5]+"-"+Application.loadedLevelName[11]);
		this.gameObject.AddComponent<SceneAnalytics> ().logData = racemode+" "+Application.loadedLevelName[5]+"-"+Application.loadedLevelName[11];
		this.gameObject.GetComponent<SceneAnalytics> ().setLog();
		// Each NPC starts one unit above the previous racer, and its duckindex is its entry
		// number.
		for (int i = 1; i < tournamentducksetting.currentmapdata [tournamentlist.currentindex-1].duck.Length; i++) {
			pos.y = pos.y + 1;
			player = GameObject.Instantiate (duckPrefab);
			player.name = "NPC";
			player.layer = 31;
			pc = player.GetComponent<PlayerClass> ();
			pc.playername = "NPC";
			pc.duckindex = i;
			// Only entry 1 of a map with fewer than four ducks can be special, and the friend case
			// is checked before the boss and DuckMaster cases. The friend's stats are turned from
			// matchData values into levels. The index order is run 0, jump 1, swim 2, fly 3, climb
			// 4, intel 5 and energy 6, which is not the order of the fields.
			if (i == 1 && tournamentducksetting.currentmapdata [tournamentlist.currentindex-1].duck.Length < 4 && tournamentducksetting.sfriendduck) {
                Debug.Log ("RUN LV:" +AccessData.getAttVal(AccessData.ExptoLevel (onlineselectfriendCtrl.matchData [0]), AccessData.typeEXP.expRun));
                tournamentducksetting.currentmapdata [tournamentlist.currentindex-1].duck [1].run = AccessData.getAttVal (AccessData.ExptoLevel(onlineselectfriendCtrl.matchData[0]),AccessData.typeEXP.expRun);
				tournamentducksetting.currentmapdata [tournamentlist.currentindex-1].duck [1].jump = AccessData.getAttVal (AccessData.ExptoLevel(onlineselectfriendCtrl.matchData[1]),AccessData.typeEXP.expJump);
				tournamentducksetting.currentmapdata [tournamentlist.currentindex-1].duck [1].fly = AccessData.getAttVal (AccessData.ExptoLevel(onlineselectfriendCtrl.matchData[3]),AccessData.typeEXP.expFly);
				tournamentducksetting.currentmapdata [tournamentlist.currentindex-1].duck [1].climb = AccessData.getAttVal (AccessData.ExptoLevel(onlineselectfriendCtrl.matchData[4]),AccessData.typeEXP.expClimb);
				tournamentducksetting.currentmapdata [tournamentlist.currentindex-1].duck [1].swim = AccessData.getAttVal (AccessData.ExptoLevel(onlineselectfriendCtrl.matchData[2]),AccessData.typeEXP.expSwim);
				tournamentducksetting.currentmapdata [tournamentlist.currentindex-1].duck [1].intel = AccessData.getAttVal (AccessData.ExptoLevel(onlineselectfriendCtrl.matchData[5]),AccessData.typeEXP.expInt);
				tournamentducksetting.currentmapdata [tournamentlist.currentindex-1].duck [1].en = AccessData.getMaxEn2(AccessData.ExptoLevel(onlineselectfriendCtrl.matchData[6]));

                GameObject duckObj = DuckSaveDataToJson.newDuckByJson(onlineselectfriendCtrl.matchDuck, onlineselectfriendCtrl.matchID, onlineselectfriendCtrl.matchFacebook);
                pc.picture = duckObj;

            } else if(i==1 && tournamentducksetting.currentmapdata [tournamentlist.currentindex-1].duck.Length < 4 && raceres.boss){
				pc.picture = GameObject.Find ("boss");
			}else if (i==1 && tournamentducksetting.currentmapdata [tournamentlist.currentindex-1].duck.Length < 4 && GameObject.Find("DuckMaster")!=null){
				pc.picture = GameObject.Find ("DuckMaster");
			} else {
				pc.picture = GameObject.Instantiate (animationPrefab);
			}

			script =  pc.picture.GetComponent<DuckSpriteManagement> ();
			animationScript = pc.picture.GetComponent<DuckSpriteAnimationControl> ();

			pc.picture.transform.localScale = new Vector3 (0.5f,0.5f, 0.5f);

			// With four or more ducks, every NPC gets the "9999" sprite, and the third argument
			// drops by 1000 per entry: 9000 for i=1 and 8000 for i=2, against 10000 for the
			// player.
			if (tournamentducksetting.currentmapdata [tournamentlist.currentindex-1].duck.Length >=4) {
				script.spriteRefresh ("9999", 1f, 10000 -(1000 * i));
			} 

			DuckSpriteAnimationControl.setPlay (pc.picture, DuckSpriteAnimationControl.ActingList.stand, 0);

			player.transform.position = pos;
			player.GetComponent<Rigidbody2D> ().collisionDetectionMode = CollisionDetectionMode2D.Continuous;
		}
		// A leftover duck_rotate_able object is removed together with its parent.
		if (GameObject.Find ("duck_rotate_able") != null) {
			Destroy (GameObject.Find ("duck_rotate_able").transform.parent.gameObject);
		}
	}

	// Update is called once per frame
	void Update () {
	}
}
