/*
 * Shows the three picked ducks on the name screen. d1, d2 and d3 are each refreshed with their
 * slot's TournamentDuckImageMove.duckindex minus 1; an empty slot's -1 becomes "-2".
 */
using UnityEngine;
using UnityEngine.UI;

public class tournamentname: MonoBehaviour {
	// Use this for initialization
	void Start () {
		Debug.Log ("________________________________");
		GameObject.Find("d1").GetComponent<DuckSpriteManagement>().spriteRefresh(""+ (TournamentDuckImageMove.duckindex[0]-1), 0.5f, 0);
        GameObject.Find("d2").GetComponent<DuckSpriteManagement>().spriteRefresh("" + (TournamentDuckImageMove.duckindex[1] - 1), 0.5f, 0);
        GameObject.Find("d3").GetComponent<DuckSpriteManagement>().spriteRefresh("" + (TournamentDuckImageMove.duckindex[2] - 1), 0.5f, 0);
    }

	// Update is called once per frame
	void Update () {
	}
}
