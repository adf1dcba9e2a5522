/*
 * Shows the results after a minigame: the experience bar animates from the old level's progress
 * through any level-ups to the new progress, then the Retry and Menu buttons are revealed. In free
 * mode the scene is swapped for its free variant and retry costs 3 gems. A rewarded-video flow
 * also runs in free mode: it checks connectivity, requests an ad, polls its fill status each frame
 * and credits 20 gems per reward. Dialog panels are shown or hidden by setting their x scale to
 * 1.000621 or 0, and larger panels are moved off-screen through anchoredPosition.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class minigame_endscene : MonoBehaviour {
	
	public int OldLevel;
	public int CurrentLevel;
	
	/// <summary>
	/// oldMax and newMax are a level's experience span plus 1; o_exp and c_exp are progress within
	/// the old and current level.
	/// </summary>
	public float oldMax;
	public float newMax;
	public float o_exp;
	public float c_exp;
	public float new_pct;
	public float old_pct;
	public bool levelUp;
	
	public Image gage;
	public Text texttype;
	//jump score
	public Text score;
	public Text coin;
	public bool adsCanshow;
	public bool connection;
	public bool checkadsrecv;
	public float showtime = 1;
	public float connectcount = 3;
	/// <summary>
	/// Reports through both the callback and the connection field whether a fixed web request
	/// finished without error.
	/// </summary>
	IEnumerator checkInternetConnection(System.Action<bool> action){
		WWW www = new WWW("http://google.com");
		Debug.Log("connect to Google");
		yield return www;
		if (www.error != null) 
		{       
			action(false);
			connection = false;
			Debug.Log("connection false");
		} else {         
			action(true);
			connection = true;
			Debug.Log("connection true");
		}
	}
	/// <summary>
	/// Hides all four panels, shows only the waiting panel, then starts the connectivity check.
	/// </summary>
	public void showDialogGem(){
		GameObject.Find("Wait For Ads").transform.localScale = new Vector3(0.0f,1.000621f,1);
		GameObject.Find("No Fill").transform.localScale = new Vector3(0.0f,1.000621f,1);
		GameObject.Find("No Internet").transform.localScale = new Vector3(0.0f,1.000621f,1);
		GameObject.Find("Get Gems").transform.localScale = new Vector3(0.0f,1.000621f,1);
		GameObject.Find("Wait For Ads").transform.localScale = new Vector3(1.000621f,1.000621f,1);
		StartCoroutine(waitconnectionDialogGem());
	}
	IEnumerator waitconnectionDialogGem(){
		WWW www = new WWW("http://google.com");
		Debug.Log("connect to Google");
		yield return www;
		if (www.error != null) 
		{       
			connection = false;
		} else {         
			connection = true;
		}
		GameObject.Find("Wait For Ads").transform.localScale = new Vector3(0.0f,1.000621f,1);
		GameObject.Find("No Fill").transform.localScale = new Vector3(0.0f,1.000621f,1);
		GameObject.Find("No Internet").transform.localScale = new Vector3(0.0f,1.000621f,1);
		GameObject.Find("Get Gems").transform.localScale = new Vector3(0.0f,1.000621f,1);
		if(!connection){
			GameObject.Find("No Internet").transform.localScale = new Vector3(1.000621f,1.000621f,1);
			connectcount = 30;
		}else{
			// When online, requests a rewarded video and sets checkadsrecv so Update polls its
			// fill status.
			Camera.main.GetComponent<GoogleMobileAdsDemoScript>().RequestRewardBasedVideo();
			GameObject.Find("Wait For Ads").transform.localScale = new Vector3(1.000621f,1.000621f,1);
			checkadsrecv = true;
		}
	}
	/// <summary>
	/// Moves the gem dialog off-screen and stops polling.
	/// </summary>
	public void getAdsgemTrainClose(){
		GameObject getgem = GameObject.Find("Get Free Gems");
		getgem.GetComponent<RectTransform>().anchoredPosition = new Vector2(-2000, 0);
		checkadsrecv = false;
	}
	public void getAdsgemTrain(){
		showDialogGem();
	}
	public void capok(){
		GameObject reachingLvCap = GameObject.Find("Reaching Level Cap"); 
		reachingLvCap.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,8000);
	}
	/// <summary>
	/// The return scene name is chosen by free mode plus the current town.
	/// </summary>
	public void town(){
		selecttrain.expadd = true;
		if(InAppShop.freemode){
			Application.LoadLevel("Free Ver selectminigame"+ScrollByPointer.currenttown);
		}else{
			Application.LoadLevel("selectminigame"+ScrollByPointer.currenttown);
		}
	}
	
	public void retry()
	{
		if(InAppShop.freemode){
			GameObject.Find("Wait For Ads").transform.localScale = new Vector3(0.0f,1.000621f,1);
			GameObject.Find("No Fill").transform.localScale = new Vector3(0.0f,1.000621f,1);
			GameObject.Find("No Internet").transform.localScale = new Vector3(0.0f,1.000621f,1);
			GameObject.Find("Get Gems").transform.localScale = new Vector3(0.0f,1.000621f,1);
			
			// In free mode a retry costs 3 gems; with fewer, the gem dialog opens instead.
			if(GemSystem.balance() >= 3.0f){
				GemSystem.withdraw(3.0f);
				Debug.Log(GemSystem.balance()+"Why?");
				GemSystem.gemInPocket = 0.0f;
				Application.LoadLevel(selecttrain.currenttrain);
			}else{
				GameObject getgem = GameObject.Find("Get Free Gems");
				getgem.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,0);
				GameObject.Find("Get Gems").transform.localScale = new Vector3(1.000621f,1.000621f,1);
			}
			
		}else{
			Application.LoadLevel(selecttrain.currenttrain);
		}
	}
	
	/// <summary>
	/// Jumps the bar straight to its final value and labels it with the current level.
	/// </summary>
	public void skip()
	{
		levelUp = false;
		texttype.text = AccessData.typeToString(AccessData.lastAddExp)+ ": LV " + CurrentLevel;
		
		gage.fillAmount = gage.fillAmount + (c_exp / newMax - gage.fillAmount) / 8;
		gage.fillAmount = c_exp / newMax;
		
		if(GameObject.Find("Button") != null){
			Destroy (GameObject.Find ("Button"));
		}
	}
	
	// Use this for initialization
	void Start () {
		// In free mode the standard scene redirects to its free variant, and Update returns early
		// there, so nothing else runs before the load.
		if(InAppShop.freemode && Application.loadedLevelName == "minigame_endscene"){
			Application.LoadLevel("Free Ver minigame_endscene");
			return;
		}
		
		if(!InAppShop.freemode){
			GameObject.Find("front black").transform.localScale = Vector3.zero;
		}
		
		// The buttons are parked far above the view until the bar finishes.
		GameObject.Find("B Retry").GetComponent<RectTransform>().anchoredPosition = new Vector2(-170,4500);
		GameObject.Find("B Menu").GetComponent<RectTransform>().anchoredPosition = new Vector2(170,4500);
		
		OldLevel = AccessData.ExptoLevel(AccessData.oldExp);
		CurrentLevel = AccessData.ExptoLevel(AccessData.currentExp);
		if(PlayerPrefs.HasKey("EndSinglePlayerMode") &&  PlayerPrefs.GetString("EndSinglePlayerMode")=="yes"){
			selecttrain.expadd = true;
		}
		// The level-cap notice appears unless experience was added, or EndSinglePlayerMode is
		// "yes".
		if(selecttrain.expadd == false){
			GameObject reachingLvCap = GameObject.Find("Reaching Level Cap"); 
			reachingLvCap.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,0);
			selecttrain.expadd = false;
		}
		// If LevelToExp gives 100 for OldLevel and 250 for the level after it, oldMax is 151; with
		// oldExp 130, o_exp is 30 and the bar starts near 0.199.
		oldMax = Mathf.Round((AccessData.LevelToExp (OldLevel+1) - AccessData.LevelToExp (OldLevel)))+1;
		newMax = Mathf.Round((AccessData.LevelToExp (CurrentLevel+1) - AccessData.LevelToExp (CurrentLevel)))+1;

		c_exp = Mathf.Round (AccessData.currentExp - AccessData.LevelToExp (CurrentLevel));
		o_exp = Mathf.Round (AccessData.oldExp - AccessData.LevelToExp (OldLevel));
		
		Debug.Log(AccessData.LevelToExp (CurrentLevel+1)+ "," + AccessData.LevelToExp (CurrentLevel));
		
		Debug.Log("OLV "+OldLevel);
		Debug.Log("CLV "+CurrentLevel);
		Debug.Log("OXP "+o_exp + " max"+oldMax + " ol"+OldLevel);
		Debug.Log("CXP "+c_exp + " max"+newMax + " nl"+CurrentLevel);
		
		if(OldLevel < CurrentLevel){
			levelUp = true;
		}
		
		gage.fillAmount = o_exp / oldMax;
		
		// Shows the experience gained this run.
		score.text = Mathf.Floor(AccessData.currentExp - AccessData.oldExp).ToString();
		coin.text = Mathf.Floor(CoinSystem.coinInPocket).ToString();
		
		
		texttype.text = AccessData.typeToString(AccessData.lastAddExp)+ ": LV " + OldLevel;
		// Called after the coin count has already been put into the text.
		CoinSystem.deposit2 ();
	}
	
	void Update () 
	{
		if(InAppShop.freemode && Application.loadedLevelName == "minigame_endscene"){
			return;
		}
		
		if(InAppShop.freemode){
			if (checkadsrecv){
				// A fill status of 1 hides the waiting panel and dialog and plays the video; -1
				// shows No Fill; any other value keeps polling.
				if (GoogleMobileAdsDemoScript.CheckAdsFill() == 1)
				{
					GameObject.Find("Wait For Ads").transform.localScale = new Vector3(0.0f,1.000621f,1);
					GameObject getgem = GameObject.Find("Get Free Gems");
					getgem.GetComponent<RectTransform>().anchoredPosition = new Vector2(-2000, 0);
					Camera.main.GetComponent<GoogleMobileAdsDemoScript>().ShowRewardBasedVideo();
					checkadsrecv = false;
				}else if (GoogleMobileAdsDemoScript.CheckAdsFill() == -1)
				{
					GameObject.Find("Wait For Ads").transform.localScale = new Vector3(0.0f,1.000621f,1);
					GameObject.Find("No Fill").transform.localScale = new Vector3(0.0f,1.000621f,1);
					GameObject.Find("No Internet").transform.localScale = new Vector3(0.0f,1.000621f,1);
					GameObject.Find("Get Gems").transform.localScale = new Vector3(0.0f,1.000621f,1);
					GameObject.Find("No Fill").transform.localScale = new Vector3(1.000621f,1.000621f,1);
					checkadsrecv = false;
				}
			}
			// A reward read this frame adds 20 gems and requests another video.
			int reward = GoogleMobileAdsDemoScript.withdraw();
			if(reward > 0){
				Camera.main.GetComponent<GoogleMobileAdsDemoScript>().RequestRewardBasedVideo();
				GemSystem.gemInPocket += 20.0f;
				GemSystem.deposit2 ();
			}
			GameObject.Find("GemText").GetComponent<UnityEngine.UI.Text>().text = "" + GemSystem.balance();
		}
		
		showtime -= Time.deltaTime;
		// Each frame the bar moves 1/8 of the way to full, so from 0 it passes 0.99 after 35
		// frames. It then resets, advances OldLevel and repeats while OldLevel stays below
		// CurrentLevel; from then on the bar is measured against newMax.
		if (levelUp == true)
		{
			gage.fillAmount = gage.fillAmount + (1 - gage.fillAmount) / 8;
			
			if (gage.fillAmount >= 0.99) // 스코어 바 꽉차면
			{
				gage.fillAmount = 0;
				levelUp = false;
				o_exp = 0;
				oldMax = newMax;
				
				gage.fillAmount = o_exp / oldMax;
				
				OldLevel = OldLevel+1;
				if(OldLevel < CurrentLevel){
					levelUp = true;
				}
				texttype.text = AccessData.typeToString(AccessData.lastAddExp) + ": LV " + OldLevel;
			}
		}
		else
		{
			// Eases toward c_exp / newMax and snaps to it within 0.01, then removes "Button" and
			// reveals Retry and Menu.
			gage.fillAmount = gage.fillAmount + (c_exp / newMax - gage.fillAmount) / 8;
			Debug.Log(gage.fillAmount +","+ c_exp / newMax);
			Debug.Log(gage.fillAmount +" :::"+ c_exp / newMax);
			if (gage.fillAmount >= c_exp / newMax - 0.01)
			{
				gage.fillAmount = c_exp / newMax;
				
				Debug.Log(GameObject.Find("Button"));
				if (GameObject.Find("Button") != null)
				{
					Destroy (GameObject.Find ("Button"));
				}
				GameObject.Find("B Retry").GetComponent<RectTransform>().anchoredPosition = new Vector2(-170,45);
				GameObject.Find("B Menu").GetComponent<RectTransform>().anchoredPosition = new Vector2(170,45);
				// The free-mode layout places both buttons lower.
				if(InAppShop.freemode){
					GameObject.Find("B Retry").GetComponent<RectTransform>().anchoredPosition = new Vector2(-170,-17);
					GameObject.Find("B Menu").GetComponent<RectTransform>().anchoredPosition = new Vector2(170,-17);
				}
			}
			
		}
	}
}
