/*
 * Keeps the ordered list of race scenes and the position in it. applylist publishes the configured
 * runlist, and Start sets currentindex to 0. At index 0, nextrace turns every racer's configured
 * numbers in currentmapdata into attribute values through AccessData.getAttVal, loads the first
 * race and moves to index 1. Later calls load the race result scene instead, from which raceres
 * goes on through the list.
 */
using UnityEngine;

public class tournamentlist: MonoBehaviour {
	public string[] runlist;
	/// <summary>
	/// -1 before any list has started. Otherwise it counts the races already loaded, so the race
	/// now running is at currentindex-1.
	/// </summary>
	public static int currentindex =-1;
	public static string[] readrunlist;
	public static string backto;

	public void applylist(){
		readrunlist = runlist;

	}
	/// <summary>
	/// Does the same conversion at index 0 but returns the scene name instead of loading it.
	/// Starting from 0, it converts, moves to 1 and returns the first entry.
	/// </summary>
	public static string getnextrace(){
		if (currentindex == 0) {
			for (int i = 0; i < tournamentducksetting.currentmapdata.Length; i++) {
				for (int j = 0; j < tournamentducksetting.currentmapdata[i].duck.Length; j++) {
					// Convert.ToInt32 rounds to the nearest int, with halves going to even, so 2.5
					// becomes 2 and 3.5 becomes 4. The results overwrite the values in place, so
					// another call at index 0 converts the already converted numbers.
					tournamentducksetting.currentmapdata [i].duck [j].run =AccessData.getAttVal(System.Convert.ToInt32(tournamentducksetting.currentmapdata [i].duck [j].run),AccessData.typeEXP.expRun);
					tournamentducksetting.currentmapdata [i].duck [j].jump =AccessData.getAttVal (System.Convert.ToInt32(tournamentducksetting.currentmapdata [i].duck [j].jump),AccessData.typeEXP.expJump);
					tournamentducksetting.currentmapdata [i].duck [j].swim =AccessData.getAttVal (System.Convert.ToInt32(tournamentducksetting.currentmapdata [i].duck [j].swim),AccessData.typeEXP.expSwim);
					tournamentducksetting.currentmapdata [i].duck [j].intel =AccessData.getAttVal (System.Convert.ToInt32(tournamentducksetting.currentmapdata [i].duck [j].intel),AccessData.typeEXP.expInt);
					tournamentducksetting.currentmapdata [i].duck [j].fly =AccessData.getAttVal (System.Convert.ToInt32(tournamentducksetting.currentmapdata [i].duck [j].fly),AccessData.typeEXP.expFly);
					tournamentducksetting.currentmapdata [i].duck [j].climb =AccessData.getAttVal (System.Convert.ToInt32(tournamentducksetting.currentmapdata [i].duck [j].climb),AccessData.typeEXP.expClimb);

				}
			}
	
		}

		currentindex++;
		Debug.Log (currentindex);
		return readrunlist [currentindex-1];
	}
	public static void nextrace(){
        Debug.Log(" nextrace ()");
        if (currentindex == 0) {
			for (int i = 0; i < tournamentducksetting.currentmapdata.Length; i++) {
				for (int j = 0; j < tournamentducksetting.currentmapdata[i].duck.Length; j++) {
					tournamentducksetting.currentmapdata [i].duck [j].run =AccessData.getAttVal(System.Convert.ToInt32(tournamentducksetting.currentmapdata [i].duck [j].run),AccessData.typeEXP.expRun);
					tournamentducksetting.currentmapdata [i].duck [j].jump =AccessData.getAttVal (System.Convert.ToInt32(tournamentducksetting.currentmapdata [i].duck [j].jump),AccessData.typeEXP.expJump);
					tournamentducksetting.currentmapdata [i].duck [j].swim =AccessData.getAttVal (System.Convert.ToInt32(tournamentducksetting.currentmapdata [i].duck [j].swim),AccessData.typeEXP.expSwim);
					tournamentducksetting.currentmapdata [i].duck [j].intel =AccessData.getAttVal (System.Convert.ToInt32(tournamentducksetting.currentmapdata [i].duck [j].intel),AccessData.typeEXP.expInt);
					tournamentducksetting.currentmapdata [i].duck [j].fly =AccessData.getAttVal (System.Convert.ToInt32(tournamentducksetting.currentmapdata [i].duck [j].fly),AccessData.typeEXP.expFly);
					tournamentducksetting.currentmapdata [i].duck [j].climb =AccessData.getAttVal (System.Convert.ToInt32(tournamentducksetting.currentmapdata [i].duck [j].climb),AccessData.typeEXP.expClimb);

				}
			}
			// The scene is loaded before the increment, so the first race is element 0 and
			// currentindex is 1 while it runs.
			Application.LoadLevel (readrunlist [currentindex]);
			currentindex++;
		} else {
			Application.LoadLevel ("raceresult");
		} 
	}
	// Use this for initialization
	void Start () {
		currentindex = 0;
	}

	// Update is called once per frame
	void Update () {
	}
}
