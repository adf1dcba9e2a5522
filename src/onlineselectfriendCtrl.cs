/*
 * Friend-selection screen for online matches. Start builds one button per friend stored in
 * PlayerPrefs and names each button with the friend's id. click uses that name to download the
 * friend's saved slots. waitforSend then shows the friend's ducks and puts the duck with the
 * highest stat total into the static match fields. go stores the win reward and loads a random
 * race scene, and back returns to backScene. The visit flag blocks a second click while a download
 * is in flight. The Panel's local y switches between 0 (friend list) and -1100 (duck view).
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class onlineselectfriendCtrl : MonoBehaviour {

	public onlineselectfriendCtrl()
	{
	}

	/// <summary>
	/// These fields are static, so their values outlive scene loads and other scenes can read the
	/// chosen match.
	/// </summary>
	public static string backScene = "town1";
    /// <summary>
    /// Holds the duck objects shown for the current friend; they are destroyed and the list is
    /// cleared before the next friend's ducks appear.
    /// </summary>
    public static List<GameObject> ducklist = new List<GameObject>();

	//save enemy duck data
	public static string matchDuck = "noduck";
	public static string matchID = "noduck";
	public static string matchFacebook = "noduck";
	public static float gold = 0;
	/// <summary>
	/// Status array of the chosen opponent duck; null until a friend with a duck has been shown.
	/// </summary>
	public static float [] matchData;

	public bool visit;
    public float GoldForWin = 50;

	/// <summary>
	/// Field names must match the keys of the downloaded JSON. data01 and data02 arrive URL-escaped
	/// and are unescaped before parsing.
	/// </summary>
	[System.Serializable]
	public class MOSAVEDATA
	{
		public string status;
		public string data01;
		public string data02;
		public string data03;
		public string data04;
		public string data05;
		public string data06;
		public string data07;
	}

    public void go()
    {

		Debug.Log ("set G");
		gold = GoldForWin;
        tournamentlist.getnextrace();
        // Random.Range with ints excludes the upper bound, so the scene is area 1 to 5 and run 1
        // to 2, e.g. "area_3_run_2".
        Application.LoadLevel("area_" + Random.Range(1, 6).ToString() + "_run_" + Random.Range(1, 3).ToString());
    }
    public void back()
    {
        Application.LoadLevel(backScene);
    }


    public void selectfriend()
    {
        Vector3 t = GameObject.Find("Panel").GetComponent<RectTransform>().localPosition;
        // y = 0 moves the panel back to the friend list.
        t.y = 0;
        GameObject.Find("Panel").GetComponent<RectTransform>().localPosition = t;
    }

    public void click(GameObject go)
    {
        // visit is false while a download is pending, so extra clicks are ignored.
        if (visit == false)
        {
            Debug.Log("****** break click.");
            return;
        }
        visit = false;
        // Start named each button with the friend's id, so the static updatedata.id now points at
        // that friend and download builds that friend's URL.
        updatedata.id = go.name;
        GameObject.Find("sHeading").GetComponent<Text>().text = go.transform.Find("FriendName").gameObject.GetComponent<Text>().text + " 's Duck";
        string url_update = updatedata.download();
        StartCoroutine(waitforSend(url_update, updatedata.id));
            
    }

    public System.Collections.IEnumerator waitforSend(string data,string id)
    {

        WWW www = new WWW(data);
        yield return www;
        Debug.Log("****** " + WWW.UnEscapeURL(www.text));
        // Clicks are re-enabled as soon as the response arrives, even when it fails to parse.
        visit = true;
		onlineselectfriendCtrl.MOSAVEDATA msd = null;
		try{
			// JsonUtility throws ArgumentException on malformed text. Catching it leaves msd null,
			// and the coroutine ends below.
			msd = JsonUtility.FromJson<onlineselectfriendCtrl.MOSAVEDATA>(www.text);
		}catch(System.ArgumentException){
		}
		www.Dispose();
		if (msd == null) yield break;
		string data01 = WWW.UnEscapeURL(msd.data01);
		string data02 = WWW.UnEscapeURL (msd.data02);
		DuckSaveDataToJson.AllDuckData allduck = new DuckSaveDataToJson.AllDuckData();
        PlayerData.allduckstatus allducks = new PlayerData.allduckstatus();
		try{
			allduck =  JsonUtility.FromJson<DuckSaveDataToJson.AllDuckData>(data02);
            allducks = JsonUtility.FromJson<PlayerData.allduckstatus>(data01);
		}catch(System.ArgumentException ae){
			Debug.Log(ae.ToString());	
			allduck = null;
		}


		GameObject.Find ("res").GetComponent<Text> ().text = data02;
        

		if (ducklist.Count > 0) {
			foreach (GameObject item in ducklist) {
				Destroy(item);
			}
			ducklist.Clear();
		}


		// Resets all six slots: names duckname0 to duckname5 are emptied, and images "Duck Slot 1"
		// to "Duck Slot 6" get the unselected sprite.
		for (int k = 0; k < 6; k++) 
		{
			GameObject.Find ("duckname" + k).GetComponent<Text> ().text = string.Empty;
			GameObject.Find ("Duck Slot " + (k+1)).GetComponent<Image> ().sprite = GameObject.Find ("Duck Slot Unselected").GetComponent<Image> ().sprite;
		}

        if (allduck != null)
        {
            // maxnum counts only non-empty entries and indexes allducks.ducklists, so the nth
            // filled duckData entry pairs with the nth list entry, not with index i. maxscore_now
            // starts at -1, so the first duck always wins. maxscoreidx stays 0 when no duck is
            // found and otherwise holds i + 1.
            int maxnum = 0;
            float maxscore = 9.999999e+6f;
            float maxscore_now = -1;
            int maxscoreidx = 0;
            for (int i = 0; i < allduck.duckData.Length; i++)
            {
                // An empty id marks an unused slot; it creates no object and does not advance
                // maxnum.
                if (allduck.duckData[i].id != string.Empty)
                {
					GameObject create = DuckSaveDataToJson.newDuckByJson(data02, allduck.duckData[i].id,updatedata.id);
					create.transform.parent = GameObject.Find ("d"+i).transform;
					GameObject.Find ("duckname"+i).GetComponent<Text> ().text = string.Empty;

					// Adds the first six status values. For 10, 20, 0, 5, 0, 5 the total is 40.
					float sum_stat = allducks.ducklists [maxnum].status [0] + allducks.ducklists [maxnum].status [1] + allducks.ducklists [maxnum].status [2] + allducks.ducklists [maxnum].status [3] + allducks.ducklists [maxnum].status [4] + allducks.ducklists [maxnum].status [5];
					float sum_exp = AccessData.getExp(AccessData.typeEXP.expRun)+AccessData.getExp(AccessData.typeEXP.expSwim)+AccessData.getExp(AccessData.typeEXP.expFly)+AccessData.getExp(AccessData.typeEXP.expClimb)+AccessData.getExp(AccessData.typeEXP.expJump)+AccessData.getExp(AccessData.typeEXP.expInt);
					Debug.Log (sum_exp + "   vs   " + sum_stat);
					// With <=, a later duck with an equal total replaces the earlier one, so the
					// last of tied ducks is chosen.
					if (maxscore_now <= sum_stat )
					{
						matchDuck = data02;
						matchID = allduck.duckData[i].id;
						matchFacebook = updatedata.id;
						matchData = allducks.ducklists[maxnum].status;
						maxscore_now = sum_stat;

						// Status indices go to labels out of order: 0 to rNumber, 2 to sNumber, 3
						// to fNumber, 4 to cNumber, 1 to jNumber, 5 to iNumber, 6 to eNumber.
						GameObject.Find("rNumber").GetComponent<Text>().text = string.Empty + AccessData.ExptoLevel(allducks.ducklists[maxnum].status[0]);
						GameObject.Find("sNumber").GetComponent<Text>().text = string.Empty + AccessData.ExptoLevel(allducks.ducklists[maxnum].status[2]);
						GameObject.Find("fNumber").GetComponent<Text>().text = string.Empty + AccessData.ExptoLevel(allducks.ducklists[maxnum].status[3]);
						GameObject.Find("cNumber").GetComponent<Text>().text = string.Empty + AccessData.ExptoLevel(allducks.ducklists[maxnum].status[4]);
						GameObject.Find("jNumber").GetComponent<Text>().text = string.Empty + AccessData.ExptoLevel(allducks.ducklists[maxnum].status[1]);
						GameObject.Find("iNumber").GetComponent<Text>().text = string.Empty + AccessData.ExptoLevel(allducks.ducklists[maxnum].status[5]);
						GameObject.Find("eNumber").GetComponent<Text>().text = string.Empty + AccessData.ExptoLevel(allducks.ducklists[maxnum].status[6]);
						maxscoreidx = i+1;

					}

                    // Placed at local z = 1 inside its "d" + i parent.
                    create.transform.localPosition = new Vector3(0, 0, 1);
                    ducklist.Add(create);

                    maxnum++;
                }
				

            }

			// maxscoreidx - 1 recovers the duckData index of the chosen duck, and maxscoreidx
			// itself names the slot to highlight.
			if (maxscoreidx != 0) {
				GameObject.Find ("Duck Name").GetComponent<Text>().text = allduck.duckData [maxscoreidx-1].name;
				GameObject.Find ("Duck Slot " + maxscoreidx).GetComponent<Image> ().sprite = GameObject.Find ("Duck Slot Selected").GetComponent<Image> ().sprite;
			}




			// The panel switches to the duck view only when at least one duck was chosen.
			if( maxscore_now != -1)
			{
				Vector3 t = GameObject.Find("Panel").GetComponent<RectTransform>().localPosition;
				t.y = -1100;
				GameObject.Find("Panel").GetComponent<RectTransform>().localPosition = t;
			}

			visit = true;
        }

    }

	// Use this for initialization
	void Start () {
		visit = true;
		Vector3 t = GameObject.Find("Panel").GetComponent<RectTransform>().localPosition;
		t.y = 0;
		GameObject.Find("Panel").GetComponent<RectTransform>().localPosition = t;

        GameObject template = GameObject.Find("FriendButton");
        // With a count of 0 no buttons are made, but the template is still destroyed.
        int count = PlayerPrefs.GetInt("FB_friend.count");
		Debug.Log (count);
        for (int i = 0; i < count; i++)
        {
            GameObject create = GameObject.Instantiate(template);
            create.transform.parent = template.transform.parent;

            create.GetComponent<LoadImage>().paht = PlayerPrefs.GetString("FB_friend.pic." + i);
			Debug.Log( PlayerPrefs.GetString("FB_friend.name." + i));
            Debug.Log(PlayerPrefs.GetString("FB_friend.pic." + i));
			// The picture is loaded only when its key exists; otherwise the button keeps the
			// template's image.
			if( PlayerPrefs.HasKey("FB_friend.pic." + i) ){
				create.GetComponent<LoadImage>().LoadNow();
			}
			create.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
            Vector3 position = create.GetComponent<RectTransform>().localPosition;
            // Each button sits 150 units below the previous one: i = 2 gives template y - 300.
            position.y = template.GetComponent<RectTransform>().localPosition.y - i * 150;
			position.x = template.GetComponent<RectTransform>().localPosition.x;
            create.GetComponent<RectTransform>().localPosition = position;
			create.transform.localScale = new Vector3(0.7f,0.7f,0.7f);
			create.transform.Find("FriendName").GetComponent<Text>().text = string.Empty + PlayerPrefs.GetString("FB_friend.name." + i);
			create.transform.Find("Player").transform.Find("BG").transform.Find("Text name").GetComponent<Text>().text = string.Empty + PlayerPrefs.GetString("FB_friend.name." + i);
			// The friend name text is fully transparent, but click still reads it to build the
			// heading.
			create.transform.Find("FriendName").GetComponent<Text>().color = new Color(1,1,0,0);
            // The object name carries the friend id that click copies into updatedata.id.
            create.name = PlayerPrefs.GetString("FB_friend.id." + i);

            // Content height grows with each button, ending at (count - 1) * 150 + 300 so the list
            // can scroll to the last friend.
            GameObject.Find("friendCnt").GetComponent<RectTransform>().sizeDelta = new Vector2(GameObject.Find("friendCnt").GetComponent<RectTransform>().sizeDelta.x, i * 150 + 300);
            
        }
        // The template is removed, so only the copies remain in the list.
        Destroy(template);
    }
    
    // Update is called once per frame
    void Update () {

    }
}
