/*
 * Lets the player pick a team of three ducks by dragging a duck picture onto one of three slots
 * named select0 to select2. Drag moves the picture to the pointer. DropOn tests the drop point
 * against each slot, places a copy of duckM in any slot it hits, and records it in the static
 * arrays raceDuck and duckindex, which the naming and race scenes read later. When all three slots
 * are filled, the start button is shown, and the dragged picture snaps back to its starting place.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class TournamentDuckImageMove: MonoBehaviour {
    /// <summary>
    /// Shared by every instance and every scene: entry i is the copy placed in slot i, or null if
    /// the slot is empty.
    /// </summary>
    public static GameObject[] raceDuck = new GameObject[3];
    /// <summary>
    /// For each slot, this holds the last digit of the placed duck's texture name plus one, and -1
    /// when the slot is empty. Readers subtract 1 to get the digit back.
    /// </summary>
    public static int[] duckindex = new int[3];
    public GameObject duckM;
	private float startx;
	private float starty;
	// Use this for initialization
	void Start () {
		// The starting position is kept so that DropOn can put the picture back after every drop.
		startx = transform.localPosition.x;
		starty = transform.localPosition.y;
        raceDuck[0] = null;
        raceDuck[1] = null;
        raceDuck[2] = null;
        duckindex[0] = -1;
        duckindex[1] = -1;
        duckindex[2] = -1;

    }
	public void Down(){
	}
	public void Drag(){
		Vector3 pos =transform.position;
		// The pointer's screen pixel coordinates are used unchanged as the world position, and z
		// is kept.
		pos.x =Input.mousePosition.x;
		pos.y = Input.mousePosition.y;
		transform.position =pos;
	}
	public void DropOn(){
		for (int i = 0; i < 3; i++) {
			GameObject havedrop = GameObject.Find ("select" + i);
            Debug.Log(" = select"+i);
			Image img = havedrop.GetComponent<Image> ();
			RawImage rimg = GetComponent<RawImage> ();
			// The rect's x and y are offsets from the pivot, so adding them to localPosition gives
			// the slot's lower-left corner. The drop is a 1x1 rect at the picture's own local
			// position, so a drop counts when that point lies inside a slot.
			Rect slotRect = new Rect (img.rectTransform.localPosition.x + img.rectTransform.rect.x, img.rectTransform.localPosition.y + img.rectTransform.rect.y, img.rectTransform.rect.width, img.rectTransform.rect.height);
			Rect dropRect = new Rect (rimg.rectTransform.localPosition.x, rimg.rectTransform.localPosition.y, 1, 1);
			if (slotRect.Overlaps (dropRect)) {
                // Dropping on a filled slot destroys the earlier duck, so each slot holds one duck
                // at most.
                if (raceDuck[i] != null)
                {
                    Destroy(raceDuck[i]);
                }
                GameObject selectDuck;
				selectDuck = Instantiate (duckM);
				
				selectDuck.transform.parent = duckM.transform.parent;
				selectDuck.transform.localPosition = img.transform.localPosition;
				selectDuck.transform.localScale = duckM.transform.localScale;
				RectTransform rt = selectDuck.GetComponent<RectTransform> ();
				rt.sizeDelta = new Vector2 (125, 125);
                raceDuck[i] = selectDuck;
                // Only the last character of the texture name is used. A name ending in 3 stores
                // 4. A last character that is not a digit makes Convert.ToInt32 throw.
                duckindex[i] = Convert.ToInt32(selectDuck.GetComponent<RawImage>().texture.name[selectDuck.GetComponent<RawImage>().texture.name.Length-1].ToString())+1;
                Debug.Log(duckindex[i]);
            }
		}
        // The start button appears by setting its x scale to 1, and only once all three slots hold
        // a duck.
        if (raceDuck[0] != null && raceDuck[1] != null && raceDuck[2] != null)
        {
            Vector3 scale = GameObject.Find("B Start").transform.localScale;
            scale.x = 1;
            GameObject.Find("B Start").transform.localScale =scale;
        }
        Vector3 pos = transform.localPosition;
		pos.x = startx;
		pos.y = starty;
		transform.localPosition  = pos;
	}
	// Update is called once per frame
	void Update () {
        // Each frame, for focus objects 1 to 6, a focus object with no children has its matching
        // shadow sprite turned off. Both objects must exist, or Find returns null and the access
        // throws.
        for(int i = 1; i < 7; i++)
        {
            GameObject focusDuck = GameObject.Find("Camera Focus Duck " + i);
            if (focusDuck.transform.childCount == 0)
            {
                GameObject.Find("BG_Duck_Available_Shadow"+i).GetComponent<SpriteRenderer>().enabled = false;
            }
        }
	}
}
