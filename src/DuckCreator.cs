/*
 * Keeps the roster of saved ducks. duckGroupData holds each duck's save id as a string in slot
 * order, and PlayerPrefs stores it as one comma-joined string under "duckGroupData"; each duck's
 * fields are stored under keys of the form "duckData<id>_<field>". loadData rebuilds the list from
 * PlayerPrefs and has to run before hasIndexSave or the list is read in a new session.
 * saveToPlayerPrefs writes a new duck from the currentSelect and currentExp statics, which must be
 * filled first, and deleteDuckData removes a duck by slot index.
 */
using UnityEngine;
using System;
using System.Collections;
public class DuckCreator : MonoBehaviour{	
	/// <summary>
	/// A duck's slot index is its position in this list, so removing an entry moves every later
	/// duck down one slot.
	/// </summary>
	public static ArrayList duckGroupData = new ArrayList();
	public static string backScene;
	
	public static Color colorToDuck;
	public int hairTotal;
	public int hatTotal;
	public int eyeTotal;
	public int textureTotal;
	public int costumeTotal;
	GameObject duck;
	private int hairId;
	private int eyeId;
	private int textureId;
	private int costumeId;	
	private int hatId;
	private int bodycolorId;
	private int eyecolorId;
	private int texturecolorId;
	GameObject eyeFront;
	GameObject eyeBack;
	GameObject hair;
	GameObject beak; 
	GameObject body;
	GameObject textureBody;
	GameObject hat;
	GameObject costume;
	public static string   currentSelectName;
	public static int   currentSelectHair;
	public static int   currentSelectEye;
	public static int   currentSelectTexture;
	public static int   currentSelectHat;
	public static int   currentSelectcostume;
	public static string   currentSelectBodyColor;
	public static string   currentSelectEyecolor;
	public static string   currentSelecttextureColor;

	public static int currentExpRun;
	public static int currentExpClimb;
	public static int currentExpFly;
	public static int currentExpInt;
	public static int currentExpJump;
	public static int currentExpSwim;

	/// <summary>
	/// Splits on commas only and adds each piece as one entry; an empty string gives a single empty
	/// entry.
	/// </summary>
	private static ArrayList splitWords(string t, string sep){
		ArrayList textList = new ArrayList();  
		string[] strvalues= t.Split(',');
		foreach(string i in strvalues){
			textList.Add(i);
		}
		return textList; 
	}

	/// <summary>
	/// New ids come from the last_duck_id counter: the first save gets 1 and each later save gets
	/// the last id plus one. Deleting a duck never lowers the counter, so ids are not reused; with
	/// ids 1 and 2 saved and 2 deleted, the next save still gets 3.
	/// </summary>
	public static void saveToPlayerPrefs(){
		int currentSaveId = 0;
		if(!PlayerPrefs.HasKey("last_duck_id")){
			currentSaveId = 1;
			PlayerPrefs.SetInt("last_duck_id", currentSaveId);
		}else{
			currentSaveId = PlayerPrefs.GetInt("last_duck_id") + 1;
			PlayerPrefs.SetInt("last_duck_id", currentSaveId);
		}
		Debug.Log("save data duckData " + currentSaveId);
		PlayerPrefs.SetString("duckData" + currentSaveId + "_id", currentSaveId.ToString());
		PlayerPrefs.SetString("duckData" + currentSaveId + "_name", currentSelectName);
		PlayerPrefs.SetInt("duckData" + currentSaveId + "_hair", currentSelectHair);
		PlayerPrefs.SetInt("duckData" + currentSaveId + "_eye", currentSelectEye);
		PlayerPrefs.SetInt("duckData" + currentSaveId + "_texture", currentSelectTexture);
		PlayerPrefs.SetInt("duckData" + currentSaveId + "_hat", currentSelectHat);
		PlayerPrefs.SetInt("duckData" + currentSaveId + "_costume", currentSelectcostume);
		PlayerPrefs.SetString("duckData" + currentSaveId + "_bodycolor", currentSelectBodyColor);
		PlayerPrefs.SetString("duckData" + currentSaveId + "_eyecolor", currentSelectEyecolor);
		PlayerPrefs.SetString("duckData" + currentSaveId + "_texturecolor", currentSelecttextureColor);
		// The new id becomes AccessData's current save before the six experience values are passed
		// to AccessData.
		AccessData.currentsave = currentSaveId.ToString();
		AccessData.setExp(AccessData.typeEXP.expRun, currentExpRun );
		AccessData.setExp(AccessData.typeEXP.expClimb , currentExpClimb );
		AccessData.setExp(AccessData.typeEXP.expFly , currentExpFly );
		AccessData.setExp(AccessData.typeEXP.expInt , currentExpInt );
		AccessData.setExp(AccessData.typeEXP.expJump , currentExpJump );
		AccessData.setExp(AccessData.typeEXP.expSwim , currentExpSwim );
		// Cleared so the next created duck starts with zero experience.
		currentExpRun=0;
		currentExpClimb=0;
		currentExpFly=0;
		currentExpInt=0;
		currentExpJump=0;
		currentExpSwim=0;
		// Appends the new id and rejoins the list, so a list of 1,4 plus new id 5 is stored as
		// "1,4,5".
		duckGroupData.Add(currentSaveId.ToString());
		string saveIndex = string.Empty;
		for(int i=0;i<duckGroupData.Count;i++){
			if(i==0){
				saveIndex = duckGroupData[i].ToString();
			}else{
				saveIndex = saveIndex + "," + duckGroupData[i].ToString();
			}
			}
		PlayerPrefs.SetString("duckGroupData", saveIndex);
		Debug.Log("-------------------saveToPlayerPrefs---------------------");
		for(int i=0;i<duckGroupData.Count;i++){
			Debug.Log(i + " Get Save ID = " + duckGroupData[i] + " , " + duckGroupData[i].GetType());	

		}
		Debug.Log("-----------------------------------------------------");
	}
	/// <summary>
	/// Takes a slot index, not a duck id. It looks up the id, deletes that duck's ten field keys,
	/// then rewrites the joined list. An index outside the list makes ArrayList throw before
	/// anything is removed.
	/// </summary>
	public static void deleteDuckData(int saveIndex){
		Debug.Log("-------------------deleteDuckData---------------------");
		string current_save_id = duckGroupData[saveIndex].ToString();
		Debug.Log("delete saveIndec = " + saveIndex + " Duck ID = " + current_save_id);	
		PlayerPrefs.DeleteKey("duckData" + current_save_id + "_id");
		PlayerPrefs.DeleteKey("duckData" + current_save_id + "_name");	
		PlayerPrefs.DeleteKey("duckData" + current_save_id + "_hair");	
		PlayerPrefs.DeleteKey("duckData" + current_save_id + "_eye");	
		PlayerPrefs.DeleteKey("duckData" + current_save_id + "_texture");	
		PlayerPrefs.DeleteKey("duckData" + current_save_id + "_hat");	
		PlayerPrefs.DeleteKey("duckData" + current_save_id + "_costume");	
		PlayerPrefs.DeleteKey("duckData" + current_save_id + "_bodycolor");	
		PlayerPrefs.DeleteKey("duckData" + current_save_id + "_eyecolor");	
		PlayerPrefs.DeleteKey("duckData" + current_save_id + "_texturecolor");	
		duckGroupData.RemoveAt(saveIndex);
		string saveIndex_id = string.Empty;
		for(int i=0;i<duckGroupData.Count;i++){
			if(i==0){
				saveIndex_id = duckGroupData[i].ToString();
			}else{
				saveIndex_id = saveIndex_id + "," + duckGroupData[i].ToString();
			}
		}
		PlayerPrefs.SetString("duckGroupData", saveIndex_id);
		for(int i=0;i<duckGroupData.Count;i++){
			Debug.Log(i + " Get Save ID = " + duckGroupData[i] + " , " + duckGroupData[i].GetType() + " duckGroupData.Count = " + duckGroupData.Count);	
						
		}
		// An empty roster drops the key, so loadData later finds no key instead of an empty string
		// that splitWords would turn into one empty id.
		if(duckGroupData.Count==0){
			PlayerPrefs.DeleteKey("duckGroupData");
		}
		Debug.Log("-----------------------------------------------------");
	}
	public static void loadData(){
		// Cleared first so repeated loads do not add the same ids twice.
		duckGroupData.RemoveRange( 0, duckGroupData.Count);
		ArrayList dataGroup = new ArrayList(); 
		if(PlayerPrefs.HasKey("duckGroupData")){
			dataGroup = splitWords(PlayerPrefs.GetString("duckGroupData"), "," );
		}
		foreach (string d in dataGroup) {
			duckGroupData.Add(d);
		}
	}

	public static bool hasIndexSave(int index){
		bool have = false;
		// True for indexes below Count; with 3 ducks, slots 0 to 2 are filled and slot 3 is not.
		if(index + 1 <= duckGroupData.Count){
			have = true;
		}
		return have;
	}
	// Use this for initialization
	void Start () {
		currentExpRun = 0;
		currentExpClimb = 0;
		currentExpFly = 0;
		currentExpInt = 0;
		currentExpJump = 0;
		currentExpSwim = 0;

	}
	
	// Update is called once per frame
	void Update () {
	}
}
