/*
 * Tracks whether the right and left arrow keys are currently held, in a dictionary that other
 * components can read. Start seeds both entries with false, and Update sets them on key-down and
 * clears them on key-up.
 */
using UnityEngine;
using System.Collections.Generic;

public class KeyBoardCtrl : MonoBehaviour 
{
    /// <summary>
    /// Only the two arrow keys are ever entries, so reading any other KeyCode through the indexer
    /// throws. The field is null until Start has run.
    /// </summary>
    public Dictionary<KeyCode, bool> key;  

	// Use this for initialization
	void Start () 
	{           
	    key = new Dictionary<KeyCode, bool>();
	    key[KeyCode.RightArrow] = false;
	    key[KeyCode.LeftArrow] = false;
	}

    public void Update()
    {
        if(Input.GetKeyDown(KeyCode.RightArrow))
        {
            key[KeyCode.RightArrow] = true;
        }
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            key[KeyCode.LeftArrow] = true;
        }

        // Key-up is checked after key-down, so a press and release in the same frame leaves the
        // entry false.
        if (Input.GetKeyUp(KeyCode.RightArrow))
        {
            key[KeyCode.RightArrow] = false;
        }
        if (Input.GetKeyUp(KeyCode.LeftArrow))
        {
            key[KeyCode.LeftArrow] = false;
        }
    }
}
