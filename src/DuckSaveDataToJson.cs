/*
 * Turns the saved ducks into one JSON string with JsonUtility and turns such a string back into a
 * duck object. createJson reads each slot's fields from PlayerPrefs into the serializable classes.
 * newDuckByJson parses the same shape and passes the matching entry to the duck's
 * DuckSpriteManagement.
 */
using UnityEngine;
using System;

public class DuckSaveDataToJson : MonoBehaviour {
	[Serializable]
	public class sortDucktData {
		public string id;
		public string name;
		public int hair;
		public int eye;
		public int texture;
		public int hat;
		public int costume;
		public string bodycolor;
		public string eyecolor;
		public string texturecolor;
	}
	[Serializable]
	public class AllDuckData{
		public sortDucktData[] duckData;

	}
	// Use this for initialization
	void Start () {
	}

	public static string createJson(){
		// Reloads the roster from PlayerPrefs before reading the slots.
		DuckCreator.loadData();

		// Fixed at six slots: ducks past the sixth are left out and unused entries stay null.
		sortDucktData[] sortData= new sortDucktData[6];
		int count = 0;
		for(int i=0;i<6;i++){
			if(DuckCreator.hasIndexSave(i)){
				if(DuckCreator.duckGroupData.Count>0){
					
					string current_id = DuckCreator.duckGroupData[i].ToString();
					// Data
					sortData[count] = new sortDucktData();
					sortData[count].id = current_id;
					sortData[count].name = PlayerPrefs.GetString("duckData" + current_id + "_name");	
					sortData[count].hair = PlayerPrefs.GetInt("duckData" + current_id + "_hair");	
					sortData[count].eye = PlayerPrefs.GetInt("duckData" + current_id + "_eye");	
					sortData[count].texture = PlayerPrefs.GetInt("duckData" + current_id + "_texture");	
					sortData[count].hat = PlayerPrefs.GetInt("duckData" + current_id + "_hat");	
					sortData[count].costume = PlayerPrefs.GetInt("duckData" + current_id + "_costume");	
					sortData[count].bodycolor = PlayerPrefs.GetString("duckData" + current_id + "_bodycolor");	
					sortData[count].eyecolor = PlayerPrefs.GetString("duckData" + current_id + "_eyecolor");	
					sortData[count].texturecolor = PlayerPrefs.GetString("duckData" + current_id + "_texturecolor");	
					
					count++;
					
				}
			}

		}

		AllDuckData toJsonData =new AllDuckData();
		toJsonData.duckData =  sortData;


	
		Debug.Log(JsonUtility.ToJson(toJsonData));
		return JsonUtility.ToJson(toJsonData);

	}
	public static GameObject newDuckByJson(string jsondata, string selectId, string FbId){
		// The prefab is created even when no entry matches selectId, and is then returned with no
		// data applied.
		GameObject duck_obj =	Instantiate(Resources.Load("duck_animator/_pref/DuckMaster")) as GameObject;
		
		AllDuckData readJson = JsonUtility.FromJson<AllDuckData>(jsondata);
		for (int i=0;i< readJson.duckData.Length;i++){
			// Ids are compared as strings; if several entries match, the last one's data and name
			// are kept.
			if(readJson.duckData[i].id == selectId){
				var obj = readJson.duckData[i];
				duck_obj.GetComponent<DuckSpriteManagement>().getDataFromJson(obj.id, obj.name, obj.hair, obj.eye, obj.texture, obj.hat, obj.costume, obj.bodycolor, obj.eyecolor, obj.texturecolor);				
				// For example, FbId "ab" and id "3" give the name "ab3".
				duck_obj.name = FbId + readJson.duckData[i].id ;
			}
		}
		
		return duck_obj;
	}
	// Update is called once per frame
	void Update () {
	
	}

}
