/*
 * Runs the team naming screen. Start fills namelist with the name words and proposes a team name.
 * randomname joins a random word from firstwords with a random entry of namelist. startrace saves
 * the typed name and starts the first race through tournamentlist.nextrace. remove keeps the list
 * position of the last proposed name so that startrace can take it out of namelist.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class tournamentbotton: MonoBehaviour {
	public static string currentteam ="No Name(Your Team)";
    public static string backto;
    public static string[] firstwords = new string[]{"Yellow","Mighty","Mega","Giant","Soaring","Crazy","Wild","Ultimate","Tenacious",
                                                "Blue","Black","Fighting","Amazing","Devastating","Blazing","Soaring","Killer",
                                                "Donald","Green","Levitating","Bruising","Radioactive","Wicked","Loonie","Hungry","Gold","Courageous","Orange","Brave","Strong"};

    /// <summary>
    /// Rebuilt on every Start, so names removed by startrace come back when the screen opens again.
    /// </summary>
    public static System.Collections.ArrayList namelist;
    public void backtown()
    {
        Application.LoadLevel(raceres.town);
    }
	public void teamname(){
		Application.LoadLevel ("tournamentname");
	}
	public void randomname(){
            
		try{
			Debug.Log ("team name");
			GameObject nameobj = GameObject.Find ("teamname");
			InputField inputobj = nameobj.GetComponent<InputField> ();
			// The integer Random.Range excludes its upper bound, so remove is a valid index while
			// namelist has entries. An empty list or a missing field makes this throw, and the
			// catch leaves the text as it was.
			remove = Random.Range(0,namelist.Count);
			inputobj.text = firstwords [Random.Range (0, firstwords.Length)]+" "+namelist[remove];
			currentteam = inputobj.text;
		}catch{
			
		}
	}
	public int remove;
	public void startrace(){

        
		GameObject nameobj = GameObject.Find ("teamname");
		InputField inputobj = nameobj.GetComponent<InputField> ();
		currentteam = inputobj.text;
		// Takes out the last proposed name even if the player typed a different one.
		namelist.RemoveAt (remove);
		// "99" tells tournamentMultiduck to dress the player with the ducks picked through
		// TournamentDuckImageMove.
		DuckManagement.selectSaveIndex = "99";
		tournamentlist.nextrace ();
	}
	// Use this for initialization
	void Start () {
        namelist = new System.Collections.ArrayList();
        string[] xname = new string[] { "Ducks", "Crushers", "Renegades", "Quackers", "Nationals", "Spartans", "Titans", "Chargers","Cyclones",
                                            "Suns","Argonauts","Destroyers","Thunder","Heat","Lightning","Hurricanes","Crusaders","Pirates",
                                            "Leafs","Giants","Flyers","Mallards","Galaxy","Stars","Cowboys","Predators","Chiefs","Avalanche"};
        for(int i = 0; i < xname.Length; i++)
        {
            Debug.Log(xname[i]);
            namelist.Add(xname[i]);
        }
        Debug.Log("rand:" + namelist.Count);
        randomname ();
	}

	// Update is called once per frame
	void Update () {
	}
}
