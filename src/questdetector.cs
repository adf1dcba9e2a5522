/*
 * Drives a town scene's quest markers, its unlock popups and, in free mode, a timed free-gem
 * reward. Awake hides free-mode UI when not in free mode, seeds the next-reward time in
 * PlayerPrefs, starts a connectivity check and ties each quest icon to its race object, hiding
 * finished ones. Once the connection flag is set, Update fetches the time from a NIST web page and
 * turns the stored "NextGemTime" into a countdown in seconds. When the countdown reaches zero it
 * opens the Daily Reward panel and stores a new target one period ahead. Button handlers add gems
 * directly or through a rewarded video, and GemSystem.deposit2 commits the pocketed gems.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class questdetector : MonoBehaviour {
    public string npcxml;
    public float connectwait = 10f;
    public bool internetdateTimeMark = false;
    /// <summary>
    /// MinValue means no network time has been parsed yet; Update waits for any other value before
    /// it runs the countdown.
    /// </summary>
    public System.DateTime internetdateTime = System.DateTime.MinValue;
    /// <summary>
    /// 999999 is a sentinel. The first Update that has a network time replaces it with the seconds
    /// left until NextGemTime, and later frames subtract Time.deltaTime.
    /// </summary>
    public float countdowntime = 999999f;
    public bool freeGemWait = false;

    public float freeGemFirst = 300;
    /// <summary>
    /// Length of one free-gem period in minutes. It sets the next target time, the reset countdown
    /// (15 * 60 = 900 s) and the divisor in the missed-period count.
    /// </summary>
    int timesget = 15;
    public int adsgem = 2;
    public int gemadd = 2;
    public bool adsCanshow = false;
    public bool checkadsrecv = false;
    /// <summary>
    /// Number of whole periods that passed while the game was closed. Each adds another gemadd to
    /// the reward, so gemadd 2 with 3 missed periods gives 2 + 3*2 = 8 gems.
    /// </summary>
    int gemlongtimes = 0;
    /// <summary>
    /// Gates the navigation in fbfrinedclick. Awake clears it while the crown popup is shown, and
    /// hidecw sets it again at the end of the popup sequence.
    /// </summary>
    public static bool arrowclick = true;
    public static bool connection = false;
    public bool timefake = false;
    public static System.DateTime lastgetitemtime = System.DateTime.MinValue;
    /// <summary>
    /// Static copy of adsgem set in Awake; it multiplies gems granted from ads and from the first
    /// free gems.
    /// </summary>
    public static int adsmul = 2;
    /// <summary>
    /// Seconds before the quest icons start fading in; Awake resets it to 1.
    /// </summary>
    public static float delayiconquest = 1.0f;
    private static System.Action<bool> bs;

	/// <summary>
	/// Requests a web page and counts any WWW error as offline. The result goes to the callback,
	/// which Awake uses to set the static connection flag.
	/// </summary>
	System.Collections.IEnumerator checkInternetConnection(System.Action<bool> action) {
        WWW www = new WWW("http://google.com");
		GameObject.Find("Debug").GetComponent<Text>().text += "\n\rconnect to Google";
        yield return www;

        if (www.error != null) {
			action(false);
			GameObject.Find("Debug").GetComponent<Text>().text += "\n\rconnection false";
        } else {
            action(true);
			GameObject.Find("Debug").GetComponent<Text>().text += "\n\rconnection True";
        }
    }

	/// <summary>
	/// Reads the value of the time="..." attribute from the page and treats it as microseconds
	/// since the Unix epoch, dividing by 1000 before AddMilliseconds. It stores the result as local
	/// time.
	/// </summary>
	System.Collections.IEnumerator CurrentTime()
	{
		Debug.Log ("wait current time");
		WWW www = new WWW("http://nist.time.gov/actualtime.cgi?lzbc=siqm9b");
		yield return www;
		if (www.error != null) 
		{
			Debug.Log ("wait current time: Error");
			// On error the coroutine starts a fresh copy of itself with no delay, so it keeps
			// polling until a request succeeds; internetdateTime stays MinValue meanwhile.
			StartCoroutine(CurrentTime ());
			GameObject.Find ("Debug").GetComponent<Text> ().text += "\n\rtime error";
		}
		else
		{
			Debug.Log ("wait current time: OK");
			string utcDateTime = System.Text.RegularExpressions.Regex.Match (www.text, @"(?<=\btime="")[^""]*").Value;
			double milliseconds = Convert.ToInt64 (utcDateTime) / 1000.0;
			DateTime dateTime = new System.DateTime (1970, 1, 1).AddMilliseconds (milliseconds).ToLocalTime ();
			GameObject.Find ("Debug").GetComponent<Text> ().text += "\n\r Current Time Update"+dateTime.ToString();
			internetdateTime = dateTime;					

			// A device-clock seed (timefake) is replaced in Update and has no missed periods.
			if (PlayerPrefs.HasKey ("NextGemTime") && !timefake) 
			{
				string nextgettime = PlayerPrefs.GetString ("NextGemTime");
				DateTime dateNextgettime = System.Convert.ToDateTime (nextgettime);
				// The cast binds to TotalMinutes, so whole minutes are divided by timesget with
				// integer division, then one is subtracted. For example, 50 minutes past the
				// stored time gives 50 / 15 - 1 = 2 missed periods. Anything under 30 minutes
				// gives 0 or less.
				int missedPeriods = (int)(internetdateTime - dateNextgettime).TotalMinutes / timesget - 1;
				Debug.Log ("CurrentTime :"+internetdateTime.ToString());
				Debug.Log ("LastGetTime :"+dateNextgettime.ToString());
				Debug.Log ("Delta Minutes :"+(internetdateTime - dateNextgettime).Minutes);
				Debug.Log ("GemAdd :"+missedPeriods);
				if (missedPeriods < 0) 
				{
					missedPeriods = 0;
					Debug.Log ("GemAdd Zero :"+missedPeriods);
				}
				gemlongtimes = missedPeriods;
			}
		}
	}

	/// <summary>
	/// Stores the internet time plus timesget minutes as the new NextGemTime, so the next reward
	/// target is anchored to the network clock rather than the device clock.
	/// </summary>
	System.Collections.IEnumerator NextGemTime()
	{
		WWW www = new WWW("http://nist.time.gov/actualtime.cgi?lzbc=siqm9b");
		yield return www;
		if (www.error != null) 
		{
			// Retries without delay, as CurrentTime does, so a paid reward's old NextGemTime is not
			// counted again in a later session.
			StartCoroutine (NextGemTime ());
			GameObject.Find ("Debug").GetComponent<Text> ().text += "\n\rtime error";
		}
		else
		{
			string utcDateTime = System.Text.RegularExpressions.Regex.Match (www.text, @"(?<=\btime="")[^""]*").Value;
			double milliseconds = Convert.ToInt64 (utcDateTime) / 1000.0;
			DateTime dateTime = new System.DateTime (1970, 1, 1).AddMilliseconds (milliseconds).ToLocalTime ().AddMinutes(timesget);
			GameObject.Find ("Debug").GetComponent<Text> ().text += "\n\r Next GemTime Update";
			// Saved with DateTime.ToString and read back elsewhere with Convert.ToDateTime; both
			// use the current culture's format.
			PlayerPrefs.SetString ("NextGemTime", dateTime.ToString());
		}
	}

	/// <summary>
	/// Blocking variant of the time fetch using HttpWebRequest. It returns DateTime.MinValue when
	/// the status is not OK.
	/// </summary>
	public static DateTime GetNistTimeDEL()
	{
		DateTime dateTime = DateTime.MinValue;
		System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create ("http://nist.time.gov/actualtime.cgi?lzbc=siqm9b");
		request.Method = "GET";
		request.Accept = "text/html, application/xhtml+xml, */*";
		request.UserAgent = "Mozilla/5.0 (compatible; MSIE 10.0; Windows NT 6.1; Trident/6.0)";
		request.ContentType = "application/x-www-form-urlencoded";
		request.CachePolicy = new System.Net.Cache.RequestCachePolicy (System.Net.Cache.RequestCacheLevel.NoCacheNoStore);
		// GetResponse blocks the calling thread until the server answers.
		System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)request.GetResponse ();
		if (response.StatusCode == System.Net.HttpStatusCode.OK) 
		{
			System.IO.StreamReader stream = new System.IO.StreamReader (response.GetResponseStream ());
			string html = stream.ReadToEnd ();
			string utcDateTime = System.Text.RegularExpressions.Regex.Match (html, @"(?<=\btime="")[^""]*").Value;
			double milliseconds = Convert.ToInt64 (utcDateTime) / 1000.0;
			dateTime = new System.DateTime (1970, 1, 1).AddMilliseconds (milliseconds).ToLocalTime ();
		}
		response.Close ();
		GameObject.Find ("Debug").GetComponent<Text> ().text += "\n\r" + dateTime.ToString ();
		return dateTime;
	}

	/// <summary>
	/// Hides the Get Free Gems panel and shows a rewarded video directly, without the fill polling
	/// used by getAdsgem. The reward itself is credited in Update through
	/// GoogleMobileAdsDemoScript.withdraw.
	/// </summary>
	public void getAdsgemTrain(){
		Debug.Log (".AdsGemTrain");
		GameObject.Find ("Free Ver --- Get Free Gems").GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-2000, 0);
		adsCanshow = false;
		GameObject.Find ("Town Panel").GetComponent<GoogleMobileAdsDemoScript> ().ShowRewardBasedVideo ();
	}

	public void getnormalgemTrain(){
		GameObject.Find ("Free Ver --- Get Free Gems").GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-2000, 0);
		checkadsrecv = false;
	}

	/// <summary>
	/// Swaps the reward panel's buttons to the Wait For Ads state and requests a video. Setting
	/// checkadsrecv makes Update poll CheckAdsFill each frame until it returns 1 (show the video)
	/// or -1 (no fill).
	/// </summary>
	public void getAdsgem(){
		Debug.Log (".AdsGem");
		GameObject.Find ("Get 2X Gems").transform.localScale = new Vector3 (0,1.000621f,1);
		GameObject.Find ("No Fill").transform.localScale = new Vector3 (0,1.000621f,1);
		GameObject.Find ("Wait For Ads").transform.localScale = new Vector3 (1,1.000621f,1);
		GameObject.Find ("Town Panel").GetComponent<GoogleMobileAdsDemoScript> ().RequestRewardBasedVideo ();
		checkadsrecv = true;
	}

	/// <summary>
	/// Credits the plain reward: gemadd plus gemadd per missed period. It then clears the missed
	/// count so the same periods are not paid twice.
	/// </summary>
	public void getnormalgem(){
		GameObject.Find ("Free Ver --- Daily Reward").GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-2000, 0);
		GemSystem.gemInPocket += gemadd+gemlongtimes*gemadd;
		gemlongtimes = 0;			
		GemSystem.deposit2 ();
		checkadsrecv = false;
	}

	/// <summary>
	/// Records the current scene in InAppShop.backScene before loading the shop scene.
	/// </summary>
	public void gotoCashShop()
	{
		InAppShop.backScene = Application.loadedLevelName;
		Application.LoadLevel ("Free Ver Cash Shop");
	}

	/// <summary>
	/// In free mode, zeroing countdowntime makes the next connected Update open the Daily Reward
	/// panel. Otherwise, when arrowclick allows, it sets the return scene for several screens,
	/// applies this object's tournament list and settings, and loads the NPC talk scene.
	/// </summary>
	public void fbfrinedclick()
	{
		if (InAppShop.freemode) {
			countdowntime = 0;
		} else {
			if (arrowclick) {
				GameObject obj = this.gameObject;
				Debug.Log (obj.name);
				onlineselectfriendCtrl.backScene = Application.loadedLevelName;
				DuckManagement.backScene = Application.loadedLevelName;
				obj.GetComponent<tournamentlist> ().applylist ();
				obj.GetComponent<tournamentducksetting> ().applydata ();
				DuckManagement.nextScene = "onlineselectfriend";
				DuckManagement.sceneEvent = DuckManagement.eventList.select_duck;
				raceres.town = Application.loadedLevelName;
				string tmpstr = this.gameObject.GetComponent<tournamentlist> ().runlist [0];
				// Keeps only the last character of the first run entry; an entry ending in 3 gives
				// index "3". Awake uses the same rule to pick quest icons.
				tmpstr = tmpstr [tmpstr.Length - 1] + "";
				raceres.index = tmpstr;
				DialogNPCRead.xmltag = "area1_npc2";
				itemlist.items = this.gameObject.GetComponent<itemlist> ().item;
				ZenriTec.LogIn.LogInInterface.backscene = Application.loadedLevelName;
				Application.LoadLevel ("UI Talk with NPC 2");
			}
		}
	}

	/// <summary>
	/// Steps through the unlock popups. Step 0 closes the crown and opens the Improved Trainer.
	/// Step 1 closes the trainer and, outside free mode, opens the Facebook Friend popup. Step 6
	/// closes that popup. The last step of each path writes EndSinglePlayerModeAllshow, which stops
	/// Awake from showing the crown again, and restores arrowclick.
	/// </summary>
	public void hidecw(int i =0)
	{
		if (i == 0) {
			Vector2 pos = GameObject.Find ("Unlocked Crown").GetComponent<RectTransform> ().anchoredPosition;
			// y = 800 moves a popup out of view; x = 0, y = 0 places it at its anchor.
			pos.y = 800;
			GameObject.Find ("Unlocked Crown").GetComponent<RectTransform> ().anchoredPosition = pos;
			// Until EndSinglePlayerModeAllshow is also written, this value makes Awake show the
			// crown again on the next load.
			PlayerPrefs.SetString ("EndSinglePlayerMode", "yes");
			GameObject tmpobj = GameObject.Find ("Unlocked Improved Trainer");
			pos = tmpobj.GetComponent<RectTransform> ().anchoredPosition;
			pos.x = 0;
			pos.y = 0;
			tmpobj.GetComponent<RectTransform> ().anchoredPosition = pos;
		}
		if (i == 1) {
			Vector2 pos = GameObject.Find ("Unlocked Improved Trainer").GetComponent<RectTransform> ().anchoredPosition;
			pos.y = 800;
			GameObject.Find ("Unlocked Improved Trainer").GetComponent<RectTransform> ().anchoredPosition = pos;
			if (InAppShop.freemode) {
				PlayerPrefs.SetString ("EndSinglePlayerModeAllshow", "have");
				arrowclick = true;
			} else {

				var tmpobj = GameObject.Find ("Unlocked Facebook Friend");
				pos = tmpobj.GetComponent<RectTransform> ().anchoredPosition;
				pos.x = 0;
				pos.y = 0;
				tmpobj.GetComponent<RectTransform> ().anchoredPosition = pos;
				// On platforms other than iPhone and Android, the Facebook popup is moved back out
				// of view right away and step 6 finishes the sequence.
				if (Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android) {
					pos = tmpobj.GetComponent<RectTransform> ().anchoredPosition;
					pos.x = 0;
					pos.y = 800;
					tmpobj.GetComponent<RectTransform> ().anchoredPosition = pos;
					hidecw (6);
				}
			}
		}
		if (i == 6) {
			Vector2 pos = GameObject.Find ("Unlocked Facebook Friend").GetComponent<RectTransform> ().anchoredPosition;
			pos.y = 800;
			GameObject.Find ("Unlocked Facebook Friend").GetComponent<RectTransform> ().anchoredPosition = pos;
			PlayerPrefs.SetString ("EndSinglePlayerModeAllshow", "have");
			arrowclick = true;
		}
	}

	public void hidekey()
	{
		// Uses the same y = 800 offset as the popups to move the key backdrop out of view.
		Vector2 pos = GameObject.Find ("keybg").GetComponent<RectTransform> ().anchoredPosition;
		pos.y = 800;
		GameObject.Find ("keybg").GetComponent<RectTransform> ().anchoredPosition = pos;
	}

    void Awake()
    {
		adsmul = adsgem;
		// Outside free mode, every scene object whose name is longer than 10 characters and starts
		// with "Free Ver" is shrunk to zero and moved off-screen.
		if (InAppShop.freemode == false) {
			object[] tmpobjs = FindSceneObjectsOfType (typeof(GameObject));
			foreach (object tmp in tmpobjs) {
				GameObject tmpobj = tmp as GameObject;
				if (tmpobj.name.Length > 10 && tmpobj.name.Substring (0, 8) == "Free Ver") {
					Debug.Log (tmpobj.name);
					tmpobj.transform.localScale = new Vector3 (0, 0, 0);
					tmpobj.transform.position = new Vector3(-10000f,0,0);
				}
			}
		} else {
			// Seeds the target from the device clock when none is stored. timefake marks it so
			// Update overwrites it with network time plus timesget once that is known.
			if (PlayerPrefs.HasKey ("NextGemTime") == false) 
			{
				var tmpdatetime = System.DateTime.Now.AddMinutes (timesget);
				PlayerPrefs.SetString ("NextGemTime", tmpdatetime.ToString());
				timefake = true;
			}

			// cashshopfirst is set only on a free-mode load with a balance of 15 gems or fewer. On
			// the first load that has it, cashshopwarpdisable is written; from the next load on,
			// the Cash Shop animator plays "New State". Without cashshopfirst, Cash Shop and
			// Heavenlight are moved off-screen.
			if (PlayerPrefs.HasKey ("cashshopfirst") == false && GemSystem.balance () <= 15) {
				PlayerPrefs.SetString ("cashshopfirst", "true");
			}

			if (PlayerPrefs.HasKey ("cashshopfirst") == true) {
				if (PlayerPrefs.HasKey ("cashshopwarpdisable") == false) {
					PlayerPrefs.SetString ("cashshopwarpdisable", "true");
				}else{
					Debug.Log ("*******************************************Mode:"+InAppShop.freemode);
					GameObject.Find ("Free Ver --- Cash Shop").GetComponent<Animator> ().Play ("New State");
				}
			} else {
				GameObject.Find ("Free Ver --- Cash Shop").transform.position = new Vector3(-10000f,0,0);
				GameObject.Find ("Free Ver --- Heavenlight").transform.position = new Vector3(-10000f,0,0);
			}
		}
		connectwait = 10f;
		// The lambda stores the result in the static connection flag, which Update checks before
		// any time fetch.
		StartCoroutine (checkInternetConnection((bool isConnected) => {
			connection = isConnected;
		}));
		arrowclick = true;
		delayiconquest = 1.0f;
		// Quest icons 1 to 5 start transparent; Update fades them in after delayiconquest runs
		// out.
		for (int c = 1; c < 6; c++) {
			GameObject tmpo = GameObject.Find ("quest" + c);
			Image img = tmpo.GetComponent<Image>();
			Color col = img.color;
			Debug.Log(col.a);
			col.a = 0f;
			img.color = col;
		}
		bool isQuestSinglePlayer = false;
		// The Facebook Friend button is kept only on iPhone or Android, and only once
		// EndSinglePlayerMode exists.
		if (PlayerPrefs.HasKey ("EndSinglePlayerMode") && (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)) {
		} else {
			Destroy(GameObject.Find("B Facebook Friend"));
		}
		// isQuestSinglePlayer is false, so the crown popup opens only when EndSinglePlayerMode is
		// "yes" and the sequence-complete key is absent. arrowclick then stays false until hidecw
		// finishes.
		if (!PlayerPrefs.HasKey ("EndSinglePlayerModeAllshow")) {
			if (isQuestSinglePlayer || PlayerPrefs.HasKey ("EndSinglePlayerMode")) {
				if (isQuestSinglePlayer || PlayerPrefs.GetString ("EndSinglePlayerMode")=="yes") {
					GameObject tmpobj = GameObject.Find ("Unlocked Crown");
					Vector3 pos = tmpobj.GetComponent<RectTransform>().anchoredPosition;
					pos.x = 0;
					pos.y = 0;
					tmpobj.GetComponent<RectTransform>().anchoredPosition = pos;
					arrowclick = false;
				} else {
				}
			} else {
			}
		}

		// Each child named "race" is tied to the quest icon numbered by the last character of its
		// first run entry. A saved key of scene name + "Quest" + that digit hides the icon.
		GameObject starttransform = GameObject.Find("front layer start at 9000");
		for (int c = 0; c < (starttransform.transform.childCount); c++) {
			if (starttransform.transform.GetChild (c).name == "race") {
				string tmpstr = starttransform.transform.GetChild (c).gameObject.GetComponent<tournamentlist> ().runlist [0];
				tmpstr = tmpstr [tmpstr.Length - 1] + "";
				GameObject tmpquest = GameObject.Find ("quest" + tmpstr);
				tmpquest.GetComponent<uifollow> ().target = starttransform.transform.GetChild (c).gameObject;
				if (PlayerPrefs.HasKey (Application.loadedLevelName + "Quest" + tmpstr)) {
					tmpquest.transform.localScale = new Vector3 (0, 0, 0);
				}
			}
		}
		var tournamentobj = GameObject.Find ("tournament");
		if (tournamentobj != null) {
			GameObject tmpq4 = GameObject.Find ("quest4");
			tmpq4.GetComponent<uifollow> ().target = tournamentobj;	
			Debug.Log ("ticket" + Application.loadedLevelName [4]);
			// quest4 is hidden when its quest is done, or when no ticket key exists for the fifth
			// character of the scene name.
			if (PlayerPrefs.HasKey (Application.loadedLevelName + "Quest4") || !PlayerPrefs.HasKey ("ticket" + Application.loadedLevelName [4])) {
				tmpq4.transform.localScale = new Vector3 (0, 0, 0);
			}
		}
		var finalobj = GameObject.Find ("finalrace");
		if (finalobj != null) {
			GameObject tmpq5 = GameObject.Find ("quest5");
			tmpq5.GetComponent<uifollow> ().target = finalobj;	
			if (PlayerPrefs.HasKey (Application.loadedLevelName + "Quest5")) {
				tmpq5.transform.localScale = new Vector3 (0, 0, 0);
			}
			// quest5 is also hidden once EndSinglePlayerMode exists, whether or not its own quest
			// key is saved.
			if (PlayerPrefs.HasKey ("EndSinglePlayerMode")) {
				tmpq5.transform.localScale = new Vector3 (0, 0, 0);
			}
		}

    }
	// Update is called once per frame
	void Update () {
		if (InAppShop.freemode) {
			if (checkadsrecv) {
				if (GoogleMobileAdsDemoScript.CheckAdsFill () == 1) {
					GameObject.Find ("Wait For Ads").transform.localScale = new Vector3 (0,1.000621f,1);
					GameObject.Find ("Free Ver --- Daily Reward").GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-2000, 0);
					GameObject.Find ("Town Panel").GetComponent<GoogleMobileAdsDemoScript> ().ShowRewardBasedVideo ();
					checkadsrecv = false;
				}else if (GoogleMobileAdsDemoScript.CheckAdsFill () == -1) {
					GameObject.Find ("Wait For Ads").transform.localScale = new Vector3 (0,1.000621f,1);
					GameObject.Find ("No Fill").transform.localScale = new Vector3 (0,1.000621f,1);
					GameObject.Find ("Get Gems").transform.localScale = new Vector3 (0,1.000621f,1);
					GameObject.Find ("No Fill").transform.localScale = new Vector3 (1.000621f,1.000621f,1);
					checkadsrecv = false;
				}
			}
			bool tmpadsfree;
			if ((GemSystem.allowFreeGem == true) && (PlayerPrefs.HasKey("cantFreeGem")==false)) {
				tmpadsfree = adsCanshow;
			} else {
				tmpadsfree = false;
			}

			if (!connection) {
			}
			if (connection) {
				// internetdateTimeMark ensures only one CurrentTime coroutine is started from
				// here, even while its retries are running.
				if ((internetdateTime == System.DateTime.MinValue) && !internetdateTimeMark) {
					internetdateTimeMark = true;
					StartCoroutine (CurrentTime ());
				}
				if (internetdateTime != System.DateTime.MinValue) {

					// Replaces a missing or device-clock target with network time plus timesget,
					// so the countdown is based on the network clock.
					if (PlayerPrefs.HasKey ("NextGemTime") == false || timefake) 
					{
						var tmpdatetime = internetdateTime.AddMinutes (timesget);
						PlayerPrefs.SetString ("NextGemTime", tmpdatetime.ToString());
						timefake = false;
					}
					Debug.Log ("cdt 9999:"+countdowntime);
					// The sentinel triggers a one-time conversion using the Minutes and Seconds
					// components of target minus now. For example, 10:15:00 minus 10:03:30 gives
					// 11*60 + 30 = 690 seconds, shown as MORE IN 11:30. A target already passed
					// gives a negative value, so the reward opens on this same frame.
					if (countdowntime == 999999) {
						string nextgettime = PlayerPrefs.GetString ("NextGemTime");
						DateTime dateNextgettime = System.Convert.ToDateTime (nextgettime);
						Debug.Log (dateNextgettime.ToString () + "____" + internetdateTime.ToString ());
						countdowntime = (dateNextgettime - internetdateTime).Minutes * 60 + (dateNextgettime - internetdateTime).Seconds * 1.0f;
					} else {
						countdowntime -= Time.deltaTime;
					}
					GameObject.Find ("Refill Timer").GetComponent<Text> ().text = string.Format ("MORE IN {0:D2}:{1:D2}", Mathf.FloorToInt (countdowntime / 60), Mathf.FloorToInt (countdowntime % 60));
					Debug.Log (countdowntime);
					// At zero the Daily Reward panel opens with gemadd * (1 + gemlongtimes), and
					// the ads text shows that amount times adsgem. With gemadd 2, 3 missed periods
					// and adsgem 2, that is 8 and 16. The countdown restarts at timesget*60
					// seconds and NextGemTime moves to network time plus timesget.
					if (countdowntime <= 0) {
						GameObject.Find ("Wait For Ads").transform.localScale = new Vector3 (0,1.000621f,1);
						GameObject.Find ("No Fill").transform.localScale = new Vector3 (0,1.000621f,1);
						GameObject.Find ("Get Gems").transform.localScale = new Vector3 (0,1.000621f,1);
						GameObject.Find ("No Fill").transform.localScale = new Vector3 (0,1.000621f,1);
						GameObject tmpobj = GameObject.Find ("Free Ver --- Daily Reward");
						GameObject.Find ("TextFreeGem").GetComponent<Text> ().text = "I HAVE " + (gemadd + gemlongtimes * gemadd) + " GEMS FOR YOU!";
						GameObject.Find ("TextWatchAds").GetComponent<Text> ().text = "WATCH ADS TO GET " + (gemadd + gemlongtimes * gemadd) * adsgem + " GEMS!";

						GameObject.Find ("Get 2X Gems").transform.localScale = new Vector3 (1.000621f,1.000621f,1);
						GameObject.Find ("No Fill").transform.localScale = new Vector3 (0,1.000621f,1);
						tmpobj.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, 0);
						countdowntime = timesget*60; 
						StartCoroutine (NextGemTime ());
					} else {

					}
					GameObject.Find ("Refill Timer").GetComponent<Text> ().text = string.Format ("MORE IN {0:D2}:{1:D2}", Mathf.FloorToInt (countdowntime / 60), Mathf.FloorToInt (countdowntime % 60));

					GameObject.Find ("Free Ver --- Im Gem").transform.Find ("Text").gameObject.GetComponent<Text> ().text = GemSystem.balance () + "";
				}
			}

			// freeGemFirst * adsmul is added on every frame that the flag is set.
			if (freeGemWait) {
				GemSystem.gemInPocket += freeGemFirst*adsmul;
				GemSystem.deposit2 ();
			}
			{
				// A positive withdraw result credits the current reward times adsmul and requests
				// the next video.
				if (GoogleMobileAdsDemoScript.withdraw() > 0) {
					GameObject.Find ("Town Panel").GetComponent<GoogleMobileAdsDemoScript> ().RequestRewardBasedVideo ();
					GemSystem.gemInPocket += (gemadd + gemlongtimes * gemadd)*adsmul;
				}
			}
			// Any pending gems clear the missed-period count. deposit2 then runs every frame in
			// free mode, whether or not anything was added.
			if (GemSystem.gemInPocket > 0) {			
				gemlongtimes = 0;
			}
			GemSystem.deposit2 ();
			GameObject.Find ("Free Ver --- Im Gem").transform.Find ("Text").gameObject.GetComponent<Text> ().text = GemSystem.balance () + "";
		} else {
		}

		// Runs in both modes. After the delay, each icon's alpha rises by deltaTime/2 per frame,
		// so a full fade takes about 2 seconds; the alpha is capped at 1.
		delayiconquest -= Time.deltaTime;
		if (delayiconquest <= 0) {
			
			for (int c = 1; c < 6; c++) {
				GameObject tmpo = GameObject.Find ("quest" + c);
				Image img = tmpo.GetComponent<Image>();
				Color col = img.color;
				col.a += Time.deltaTime / 2.0f;
				if (col.a > 1) {
					col.a = 1;
				}
				img.color = col;
			}
		}
	}
}
