/*
 * Shows tournament results: four team labels get random names, the player's team replaces the
 * label at its averaged rank, and first place passes the town's quest and makes backtotown load a
 * cutscene.
 */
using UnityEngine;
using UnityEngine.UI;

public class tournamentres : MonoBehaviour {

	public bool cutscene;

	void Start () {

		for (int c = 1; c < 5; c++) {
			Text GameObjectText = GameObject.Find ("Text Team " + c).GetComponent<Text> ();
			// Each picked name is removed from the shared list, so no two labels repeat a name and
			// the list shrinks by four.
			int t = Random.Range (0, tournamentbotton.namelist.Count);
			GameObjectText.text = tournamentbotton.firstwords [Random.Range (0, tournamentbotton.firstwords.Length)] + " " + tournamentbotton.namelist [t];
			tournamentbotton.namelist.RemoveAt (t);
		}

		cutscene = false;

		// Integer average of three ranks; for example, 1, 2 and 2 give 5 / 3 = 1.
		int mycurrentrank = (tournamentducksetting.teamrank [0] + tournamentducksetting.teamrank [1] + tournamentducksetting.teamrank [2]) / 3;

		if (mycurrentrank < 5) {
			Text GameObjectText = GameObject.Find ("Text Team " + mycurrentrank).GetComponent<Text> ();
			GameObjectText.text = tournamentbotton.currentteam;
		}

		if (mycurrentrank == 1) {
			PlayerPrefs.SetString (raceres.town + "Quest4", "pass");
			cutscene = true;
		}
	}
	public void backtotown (){
		string[] cutscenelist = {"cutScene_area1","cutScene_area2","cutScene_area3_1","cutScene_area4_1","cutScene_area501","cutScene_area6"};
		if (cutscene) {
			if (raceres.town == "cutScene_area502_1") {
				raceres.town = "town5";
			}
			// The fifth character of the town name picks the scene; for example, "town3" gives 3,
			// then index 2, "cutScene_area3_1".
			Application.LoadLevel (cutscenelist [int.Parse (raceres.town [4] + "") - 1]);
		} else {
			Application.LoadLevel (raceres.town);
		}
	}

	void Update () {
	
	}
}
