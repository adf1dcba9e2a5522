/*
 * Runs the six-slot duck selection screen in one of five modes chosen by the static sceneEvent,
 * which the calling scene sets along with backScene, nextScene and, for items, currentItemIdSelect
 * before loading it. Start sets the heading and the action button's label and renames that button
 * so onClick can tell the action by name. It also prepares the slot previews and the per-slot
 * delete buttons. onSelect records the chosen slot, moves the frame, fills the stat panel and
 * previews a hat or costume. onClick then deletes, selects or applies the item and loads the next
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
public class DuckManagement : MonoBehaviour {
    public enum eventList
    {
        delete_for_buy,
        delete_for_manage,
        select_duck,
        hat_to_duck,
        costume_to_duck
    }; 

 

    public Texture2D buttonOkayTexture;
	/// <summary>
	/// Compared as text against the enum names everywhere, so renaming a member changes which
	/// branches run.
	/// </summary>
	public static eventList sceneEvent;
	public static string backScene = string.Empty;
	public static string nextScene = string.Empty;
	public GameObject button1;
	public GameObject button2;
	public Text showDuckName;
	public Text showRuning;
	public Text showSwimming;
	public Text showClimbing;
	public Text showjumping;
	public Text showFlying;
	public Text showIntelligence;
	public Text showEnergy;
	public GameObject selectFrame;
	public GameObject confirmDeletePopup;
	public GameObject statusPanel;
	public GameObject npc;
	/// <summary>
	/// Id of the hat or costume being applied. It is shown on the previewed duck and written to the
	/// chosen duck's PlayerPrefs key.
	/// </summary>
	public static int  currentItemIdSelect;
	/// <summary>
	/// Holds the chosen slot index as text, not a duck id.
	/// </summary>
	public static string selectSaveIndex = "99";


	private int currentNumberSelect;
	/// <summary>
	/// Entries 1 to 6 match the objects BDeleteSlot1 to BDeleteSlot6, which is the slot index plus
	/// one; entry 0 is never filled.
	/// </summary>
	private GameObject[] buttonDeleteGroup= new GameObject[7];
	private GameObject duck;
	/// <summary>
	/// 99 means no duck has been previewed yet.
	/// </summary>
	private int lastNumberSelect;

	/// <summary>
	/// Slot indexes start at 0 but the slot objects are numbered from 1, so slot 2 uses "Duck Slot
	/// 3" together with "Camera2/DuckMaster2". Selecting an empty slot does nothing.
	/// </summary>
	public void onSelect(int indexSave){
		Debug.Log("Select duck " + indexSave+ " = " + DuckCreator.hasIndexSave(indexSave));
		if(DuckCreator.hasIndexSave(indexSave)){
			currentNumberSelect = indexSave;
			Vector3 position = GameObject.Find("UI Duck Select/Tournament Select Duck Panel/Duck Slot " + (indexSave+1) ).transform.position;
			selectFrame.transform.position = position;
			button2.SetActive(true);
			npc.SetActive(false);
			statusPanel.SetActive(true);
			int current_select_id = int.Parse(DuckCreator.duckGroupData[indexSave].ToString());
			// The current save is switched to the selected duck before the getExp calls that fill
			// the stat texts.
			AccessData.currentsave = current_select_id.ToString();	
			showDuckName.text = PlayerPrefs.GetString("duckData" + current_select_id + "_name");	
			showRuning.text = (AccessData.ExptoLevel(AccessData.getExp(AccessData.typeEXP.expRun))).ToString();	
			showSwimming.text  = (AccessData.ExptoLevel(AccessData.getExp(AccessData.typeEXP.expSwim))).ToString();	
			showClimbing.text  = (AccessData.ExptoLevel(AccessData.getExp(AccessData.typeEXP.expClimb))).ToString();	
			showjumping.text  = (AccessData.ExptoLevel(AccessData.getExp(AccessData.typeEXP.expJump))).ToString();	
			showFlying.text  = (AccessData.ExptoLevel(AccessData.getExp(AccessData.typeEXP.expFly))).ToString();	
			showIntelligence.text  = (AccessData.ExptoLevel(AccessData.getExp(AccessData.typeEXP.expInt))).ToString();	
			showEnergy.text  = (AccessData.ExptoLevel(AccessData.getExp(AccessData.typeEXP.expEN))).ToString();	
	
			if(sceneEvent.ToString()=="hat_to_duck"){
                // Reverts the duck previewed before this one, so only one slot shows the item at a
                // time. Picking slot 2 and then slot 0 refreshes slot 2 and puts the item on slot
                // 0.
                if(lastNumberSelect!=99){duck = GameObject.Find("Camera" + lastNumberSelect + "/DuckMaster" + lastNumberSelect);
			duck.GetComponent<DuckSpriteManagement>().spriteRefresh (lastNumberSelect.ToString(), 0f, 500);}
			
			duck = GameObject.Find("Camera" + indexSave + "/DuckMaster" + indexSave);
			duck.GetComponent<DuckSpriteManagement>().changeSprite (indexSave.ToString(),DuckSpriteManagement.CustomSpriteList.hat, currentItemIdSelect);
			lastNumberSelect =  indexSave;
			}
			if(sceneEvent.ToString()=="costume_to_duck"){
                if(lastNumberSelect!=99){duck = GameObject.Find("Camera" + lastNumberSelect + "/DuckMaster" + lastNumberSelect);
			duck.GetComponent<DuckSpriteManagement>().spriteRefresh (lastNumberSelect.ToString(), 0f, 500);}
			
			duck = GameObject.Find("Camera" + indexSave + "/DuckMaster" + indexSave);
			duck.GetComponent<DuckSpriteManagement>().changeSprite (indexSave.ToString(),DuckSpriteManagement.CustomSpriteList.costume, currentItemIdSelect);
			lastNumberSelect =  indexSave;
			}



			// With one duck left, manage mode hides the delete button, so the last duck can't be
			// removed here.
			if(sceneEvent.ToString() == "delete_for_manage" && DuckCreator.duckGroupData.Count<=1){
				button2.SetActive(false);
			}
			if(sceneEvent.ToString() == "delete_for_manage" || sceneEvent.ToString() == "delete_for_buy"){
				for(int i=1;i<=6;i++){
					buttonDeleteGroup[i].SetActive(false);
				}
				// Only the selected slot's delete button stays visible.
				buttonDeleteGroup[indexSave + 1].SetActive(true);
			}
		}
	}
	/// <summary>
	/// Branches test sceneEvent first and then the clicked object's name. In delete_for_buy mode
	/// the first branch handles every button except back, which falls through to the last branch.
	/// </summary>
	public void onClick(GameObject button){
		Debug.Log(" in pocket = " + CoinSystem.coinInPocket );
		if(sceneEvent.ToString() == "delete_for_buy" && button.name != "back"){
			// In this mode a button name that doesn't match an earlier test reaches the
			// BDeleteSlot check, so it needs at least 11 characters or Substring throws.
			if(button.name == "delete"){
		
				// The popup is shown by setting its local y to 0 and hidden by moving its world y
				// down by 2400.
				confirmDeletePopup = GameObject.Find  ("UI Duck Select/Replace Comfirmation Panel");
				Vector3 popupPos = confirmDeletePopup.transform.localPosition;
				popupPos.y = 0;
				confirmDeletePopup.transform.localPosition = popupPos;
				GameObject Text = GameObject.Find  ("UI Duck Select/Replace Comfirmation Panel/Quit Confirmation/Text");
				Text.GetComponent<Text>().text = "DO YOU REALLY WANT TO REMOVE " + showDuckName.text + " ?" ;
			
			}else if(button.name == "B Okay Replace"){
				// Frees a slot, loads duck creation, and sets coinInPocket to 0 before calling
				// deposit2.
				DuckCreator.deleteDuckData(currentNumberSelect);
				Application.LoadLevel("UI Duck Creation");
				CoinSystem.coinInPocket = 0;
				CoinSystem.deposit2();
			}else if(button.name == "B Cancel Replace"){
		
				confirmDeletePopup = GameObject.Find  ("UI Duck Select/Replace Comfirmation Panel");
				Vector3 popupPos = confirmDeletePopup.transform.position;
				popupPos.y -= 2400;
				confirmDeletePopup.transform.position = popupPos;
			}else if(button.name.Substring(0,11) == "BDeleteSlot"){
		
				
				confirmDeletePopup = GameObject.Find  ("UI Duck Select/Replace Comfirmation Panel");
				Vector3 popupPos = confirmDeletePopup.transform.localPosition;
				popupPos.y = 0;
				confirmDeletePopup.transform.localPosition = popupPos;
				GameObject TextB = GameObject.Find  ("UI Duck Select/Replace Comfirmation Panel/Quit Confirmation/Text");
				TextB.GetComponent<Text>().text = "DO YOU REALLY WANT TO REMOVE " + showDuckName.text + " ?" ;
			}
		}else if(sceneEvent.ToString() == "delete_for_manage" &&  button.name == "delete"){
			DuckCreator.deleteDuckData(currentNumberSelect);
			Application.LoadLevel("duckManagement");
		}else if(sceneEvent.ToString() == "select_duck" &&  button.name == "select"){
			Debug.Log("Select Duck ID = " + DuckCreator.duckGroupData[currentNumberSelect] );
			// Stores the slot index; the duck's id is the duckGroupData entry at that index.
			selectSaveIndex = currentNumberSelect.ToString();
			// Without a nextScene the choice is stored and the screen stays open.
			if (nextScene != string.Empty) {
				Application.LoadLevel (nextScene);
			}
		}else if(sceneEvent.ToString() == "hat_to_duck" &&  button.name == "select"){
			Debug.Log("Select Duck ID = " + DuckCreator.duckGroupData[currentNumberSelect] );
			string current_select_id = DuckCreator.duckGroupData[currentNumberSelect].ToString();
			// The item is written straight to the chosen duck's hat key, replacing any earlier
			// hat.
			PlayerPrefs.SetInt("duckData" + current_select_id + "_hat", currentItemIdSelect);	
			CoinSystem.coinInPocket = 0;
			CoinSystem.deposit2();
			if (nextScene != string.Empty) {
				Application.LoadLevel (nextScene);
			}
		}else if(sceneEvent.ToString() == "costume_to_duck" &&  button.name == "select"){
			Debug.Log("costume_to_duck Select Duck ID = " + DuckCreator.duckGroupData[currentNumberSelect] );
			string current_select_id = DuckCreator.duckGroupData[currentNumberSelect].ToString();
			PlayerPrefs.SetInt("duckData" + current_select_id + "_costume", currentItemIdSelect);	
			CoinSystem.coinInPocket = 0;
			CoinSystem.deposit2();
			if (nextScene != string.Empty) {
				Application.LoadLevel (nextScene);
			}
		}else if(button.name == "back" ){
			// In the modes that spend coins, deposit2 also runs when the player backs out.
			if(sceneEvent.ToString() == "delete_for_buy" || sceneEvent.ToString() == "hat_to_duck" ||  sceneEvent.ToString() == "costume_to_duck" ){
				CoinSystem.deposit2();
			}

			if(backScene != string.Empty){

				LoadingScene.show();
				Application.LoadLevel(backScene);
			}
		}
	}
	void Start () {
		statusPanel.SetActive (false);
		// Reset so the first onSelect has no earlier preview to revert.
		lastNumberSelect = 99;
		selectFrame = GameObject.Find("UI Duck Select/Tournament Select Duck Panel/Duck Slot Selected");
		string tag = "Header ????";
        GameObject obj;
		if(sceneEvent.ToString() == "delete_for_buy"){
			tag = "PLEASE REMOVE YOUR DUCK";
			// The button is renamed before the lookup because its text child is found by the new
			// name, and onClick matches on that name too.
			button2.name = "delete";
            obj = GameObject.Find(button2.name + "/Text");
            obj.GetComponent<Text>().text = "REMOVE";
	        button2.SetActive(false);
			// Filled slots redraw their preview duck; empty slots have their preview destroyed.
			for(int i=0;i<6;i++){

				if(DuckCreator.hasIndexSave(i)){
					GameObject.Find("Camera" + i + "/DuckMaster" + i ).GetComponent<DuckSpriteManagement>().spriteRefresh (i.ToString(), 0f, 0);
				}else{
					Destroy(GameObject.Find("Camera" + i + "/DuckMaster" + i ));
				}
			}
		}else if(sceneEvent.ToString() == "delete_for_manage"){
			tag = "Duck Manage";
			button2.name = "delete";
            obj = GameObject.Find(button2.name + "/Text");
            obj.GetComponent<Text>().text = "DELETE";
			button2.SetActive(false);
			for(int i=0;i<6;i++){
				
				if(DuckCreator.hasIndexSave(i)){
					GameObject.Find("Camera" + i + "/DuckMaster" + i ).GetComponent<DuckSpriteManagement>().spriteRefresh (i.ToString(), 0f, 0);
				}else{
					Destroy(GameObject.Find("Camera" + i + "/DuckMaster" + i ));
				}
			}
		}else if(sceneEvent.ToString() == "select_duck"){
			tag = "SELECT DUCK";
			button2.name = "select";
            obj = GameObject.Find(button2.name + "/Text");
            obj.GetComponent<Text>().text = "SELECT";
			button2.SetActive(false);
			for(int i=0;i<6;i++){
				
				if(DuckCreator.hasIndexSave(i)){
					GameObject.Find("Camera" + i + "/DuckMaster" + i ).GetComponent<DuckSpriteManagement>().spriteRefresh (i.ToString(), 0f, 0);
				}else{
					Destroy(GameObject.Find("Camera" + i + "/DuckMaster" + i ));
				}
			}
		}else if(sceneEvent.ToString() == "hat_to_duck"){
			tag = "SELECT DUCK";
			button2.name = "select";
            obj = GameObject.Find(button2.name + "/Text");
            obj.GetComponent<Text>().text = "SELECT";
			button2.SetActive(false);
			for(int i=0;i<DuckCreator.duckGroupData.Count;i++){
				GameObject duck = GameObject.Find("Camera" + i + "/DuckMaster" + i );

			}
		}else if(sceneEvent.ToString() == "costume_to_duck"){
			tag = "SELECT DUCK";
			button2.name = "select";
            obj = GameObject.Find(button2.name + "/Text");
            obj.GetComponent<Text>().text = "SELECT";
			button2.SetActive(false);
			for(int i=0;i<DuckCreator.duckGroupData.Count;i++){
				GameObject duck = GameObject.Find("Camera" + i + "/DuckMaster" + i );
				
			}
			}

		// Found at the end of Start; onSelect indexes these entries, so Start must run before any
		// slot is selected.
		for(int i=1;i<=6;i++){

			buttonDeleteGroup[i] = GameObject.Find("UI Duck Select/Tournament Select Duck Panel/BDeleteSlot" + i);
			buttonDeleteGroup[i].SetActive(false);
		}

		GameObject.Find("UI Duck Select/Tournament Select Duck Panel/Heading").GetComponent<Text>().text = tag;
		// Named back so onClick's last branch handles it.
		button1.name = "back";
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
