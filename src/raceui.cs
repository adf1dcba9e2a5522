/*
 * Button handlers for the race screen: a one-time speed boost, a quit confirmation panel that
 * pauses time, and exits to the scene named in raceres.town. racespeedup is static and is read
 * elsewhere; Start resets it to 1 whenever the race scene starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class raceui: MonoBehaviour {
	public static float racespeedup = 1.0f;

	public void pndown(){
		// The boost works only while the speed is still 1 and only after RunChecker's start delay
		// has run out. The speed then stays at 1000 until the next Start.
		if (racespeedup == 1) {
            if(RunChecker.delaystart > 0f)
            {
                return;
            }
            else
            {
                racespeedup = 1000;
                // The effect object is named "boost", so an existing one found here stops a second
                // copy from being made.
                GameObject checkboost = GameObject.Find("boost");
                if (checkboost != null)
                {
                    return;
                }
                GameObject toaddboost = Resources.Load("tounament prf/vfx_boost") as GameObject;
                GameObject boost = GameObject.Instantiate(toaddboost);

                boost.name = "boost";
                boost.transform.localScale = boost.transform.localScale * 0.5f;
                Quaternion currentRotation = boost.transform.rotation;
                Vector3 currentRotAngle = currentRotation.eulerAngles;
                // Only the z angle is zeroed; the prefab's x and y angles are kept.
                currentRotAngle.z = 0;
                currentRotation.eulerAngles = currentRotAngle;
                boost.transform.rotation = currentRotation;

                Debug.Log("down");
            }
        }

	}
    public void ok()
    {
        // Time.timeScale carries over when a scene loads, so it is set back to 1 before leaving.
        Time.timeScale = 1.0f;
        GameObject mainpaneltimeout = GameObject.Find("Out of Energy Panel");
        Destroy(mainpaneltimeout);
        Application.LoadLevel(raceres.town);
    }
    public void townClick()
    {
        Debug.Log("TownClick");
        GameObject parentObj = transform.Find("Quit Comfirmation Panel").gameObject;
        RectTransform parentTran = parentObj.GetComponent<RectTransform>();
        // The panel is shown by moving it to the centre and hidden by moving it 800 units down
        // (cancelClick). Time stays stopped while it is open.
        parentTran.localPosition = new Vector3(0, 0, 0);
        Time.timeScale = 0f;
    }
    public void cancelClick()
    {
        Debug.Log("cancelClick");
        Time.timeScale = 1.0f;
        GameObject parentObj = transform.Find("Quit Comfirmation Panel").gameObject;
        RectTransform parentTran = parentObj.GetComponent<RectTransform>();
        parentTran.localPosition = new Vector3(0, -800, 0);

    }
    public void quitClick()
    {
        // Time is restored first, because the confirmation panel froze it.
        Time.timeScale = 1;
        Application.LoadLevel(raceres.town);
    }
    // Use this for initialization
    void Start () {
		racespeedup = 1;
	}

	// Update is called once per frame
	void Update () {
	}
}
