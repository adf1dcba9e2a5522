/*
 * Shows the outcome of the race just run and decides which scene comes next. Start reads the
 * player's rank for that race and shows the rank text. On a first place it pays coins, marks the
 * quest as passed and grants the reward items in itemlist.items; on any other place it sets a loss
 * flag instead. It then hangs each duck from RunChecker.ducklist under its numbered camera so it
 * can be shown. conclick loads the next scene in the race list from tournamentlist, or, when the
 * list is used up, either the tournament result scene or the town. The static fields town, index,
 * boss and presentkey pass state to other scenes.
 */
using UnityEngine;
using UnityEngine.UI;

public class raceres: MonoBehaviour {
    public GameObject winsound;
    public GameObject losesound;
	/// <summary>
	/// Read here to change town after a boss race. Start clears it at the end.
	/// </summary>
	public static bool boss;

    /// <summary>
    /// The scene that the exits load. A boss race overwrites it in Start.
    /// </summary>
    public static string town = "town1";

    /// <summary>
    /// The quest number inside town, used in the save keys. "-1" skips all quest rewards.
    /// </summary>
    public static string index = "1";

    /// <summary>
    /// The number of the key granted by the latest win, or "-1" if none was granted. Start resets
    /// it each time.
    /// </summary>
    public static string presentkey = "-1";

	public void conclick(){
        // currentindex already points one past the race just finished, so it names the next race.
        // With three races, after race 1 it is 1: element 1 loads and the index becomes 2. After
        // race 3 it is 3, so the else branch runs.
        if (tournamentlist.currentindex < tournamentlist.readrunlist.Length)
        {
            Application.LoadLevel(tournamentlist.readrunlist[tournamentlist.currentindex]); //change level to the activity that the player is at
            tournamentlist.currentindex++;
        }
        else
        {
            tournamentlist.currentindex = 0;
            // A list with one entry is a single race, so play goes straight back to town instead
            // of to the tournament result.
            if (tournamentlist.readrunlist.Length != 1)
            {
                Application.LoadLevel("tournamentresult");
            }
            else
            {
                Application.LoadLevel(town);
            }
        }
	}

	// Use this for initialization
	void Start () {
		// Index 0 is unused because ranks start at 1. Index 6 matches the 6 that
		// tournamentducksetting.Start gives every rank, so an unset rank shows "-". The rank is
		// read at currentindex-1, which is the race just run.
		string[] rankword = new string[]{ "UNUSE", "1ST", "2ND", "3RD", "4TH", "5TH", "-" };
		string[] resword = new string[]{ "UNUSE", "WOO! YOU WON THE RACE!", "2ND PLACE, NOT BAD AT ALL", "3RD PLACE - TOO BAD!", "4th PLACE, EH OH...", "5th PLACE,.....", "-" };
		Debug.Log ("your rank" + tournamentducksetting.teamrank [tournamentlist.currentindex-1]);
		GameObject.Find ("Text Position").GetComponent<Text> ().text = rankword [tournamentducksetting.teamrank [tournamentlist.currentindex-1]];
		GameObject.Find ("Text Result").GetComponent<Text> ().text = resword [tournamentducksetting.teamrank [tournamentlist.currentindex-1]];
        presentkey = "-1";

        if (rankword[tournamentducksetting.teamrank[tournamentlist.currentindex - 1]]=="1ST")
        {
            PlayerPrefs.SetString("Everwin", "true");
            Instantiate(winsound);
            // Gold held by onlineselectfriendCtrl is shown, added to the pocket and then zeroed,
            // so it is paid only once.
            if (onlineselectfriendCtrl.gold > 0)
            {
                GameObject.Find("Im Coin").transform.Find("Text").gameObject.GetComponent<Text>().text = ""+ onlineselectfriendCtrl.gold;
                CoinSystem.coinInPocket += onlineselectfriendCtrl.gold;
                CoinSystem.deposit2();
                onlineselectfriendCtrl.gold = 0;
            }
            if (index != "-1")
            {
                // The quest is marked passed first, and then each listed item is granted in list
                // order.
                PlayerPrefs.SetString(town + "Quest" + index, "pass");
                for (int i = 0; i < itemlist.items.Length; i++)
                {
                        
                    // A key or ticket is granted only if its save key is not yet set. If several
                    // keys are granted, the last one in the list is what presentkey ends up
                    // holding.
                    if (itemlist.items[i] == "key1" && !PlayerPrefs.HasKey("key1"))
                    {
                        PlayerPrefs.SetString("key1", "ok");
                        presentkey = "1";
                    }else if (itemlist.items[i] == "key2" && !PlayerPrefs.HasKey("key2"))
                    {
                        PlayerPrefs.SetString("key2", "ok");
                        presentkey = "2";
                    }
                    else if (itemlist.items[i] == "key3" && !PlayerPrefs.HasKey("key3"))
                    {
                        PlayerPrefs.SetString("key3", "ok");
                        presentkey = "3";
                    }
                    else if (itemlist.items[i] == "ticket1" && !PlayerPrefs.HasKey("ticket1"))
                    {
                        PlayerPrefs.SetString("ticket1", "ok");
                    }
                    else if (itemlist.items[i] == "ticket2" && !PlayerPrefs.HasKey("ticket2"))
                    {
                        PlayerPrefs.SetString("ticket2", "ok");
                    }
                    else if (itemlist.items[i] == "ticket3" && !PlayerPrefs.HasKey("ticket3"))
                    {
                        PlayerPrefs.SetString("ticket3", "ok");
                    }
                    else if (itemlist.items[i] == "ticket4" && !PlayerPrefs.HasKey("ticket4"))
                    {
                        PlayerPrefs.SetString("ticket4", "ok");
                    }
                    else if (itemlist.items[i] == "ticket5" && !PlayerPrefs.HasKey("ticket5"))
                    {
                        PlayerPrefs.SetString("ticket5", "ok");
                    }
                    else if (itemlist.items[i] == "ticket6" && !PlayerPrefs.HasKey("ticket6"))
                    {
                        PlayerPrefs.SetString("ticket6", "ok");
                    }
                    else
                    {
                        // Any other item is read as a coin amount. The first win pays that amount
                        // and sets the QuestC flag, and later wins pay a fixed 60. A non-numeric
                        // item (also a key or ticket already granted) throws and is skipped.
                        try
                        {
                            if (!PlayerPrefs.HasKey(town + "QuestC" + index))
                            {

                                GameObject.Find("Im Coin").transform.Find("Text").gameObject.GetComponent<Text>().text = itemlist.items[i];
                                CoinSystem.coinInPocket += int.Parse(itemlist.items[i]);
                                CoinSystem.deposit2();
                                PlayerPrefs.SetString(town + "QuestC" + index, "ok");
                            }
                            else
                            {
                                int.Parse(itemlist.items[i]);
                                GameObject.Find("Im Coin").transform.Find("Text").gameObject.GetComponent<Text>().text = "60";
                                CoinSystem.coinInPocket += 60;
                                CoinSystem.deposit2();
                            }
                        }catch(System.FormatException)
                        {

						}
                    }
                }
            }
			// A boss win sends the exits to a cutscene scene instead of town.
			if (boss) {
				town = "cutScene_area502_1";
			}
				
        }
        else
        {
			Instantiate(losesound);
            PlayerPrefs.SetString("tutolose", "true");
			// A boss loss sends the exits to town5.
			if (boss) {
				town = "town5";
			}
        }

		// Duck i is shown under the camera named "Camera (i)", and the cameras are placed 100
		// units apart in y. A camera with no duck is moved far out of view.
		for (int i =0; i<RunChecker.ducklist.Length; i++) {
            Debug.Log("dlc : " + RunChecker.ducklist [i]);
			if (RunChecker.ducklist [i] != null) {
				RunChecker.ducklist [i].transform.parent = (GameObject.Find ("Camera (" + i + ")")).transform;
				RunChecker.ducklist [i].transform.localScale = new Vector3 (1, 1, 1);
				RunChecker.ducklist [i].transform.localPosition = new Vector3 (0, 0, 1);
				(GameObject.Find ("Camera (" + i + ")")).transform.position  = new Vector3 (-100, -100 * i, 0);
				DuckSpriteAnimationControl.setPlay (RunChecker.ducklist [i], DuckSpriteAnimationControl.ActingList.stand, 0);
			} else {
				(GameObject.Find ("Camera (" + i + ")")).transform.position = new Vector3 (-10000, -10000, 0);
			}
		}

		// Cleared so that the next race counts as a boss race only if boss is set again.
		boss = false;

	}

	// Update is called once per frame
	void Update () {

	}
}
