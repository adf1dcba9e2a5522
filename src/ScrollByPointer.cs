using UnityEngine;

/// <summary>
/// The town screen. Start records the open town's number ("town1" gives "1") and that the player
/// came from town, and shows once the popup of a key the last race won (questdetector.hidekey hides it).
/// </summary>
public class ScrollByPointer : MonoBehaviour {
	public static string currenttown = "1";
	public static bool comefromtown = false;

	void Start () {
		currenttown = Application.loadedLevelName.Replace("town", string.Empty);
		comefromtown = true;
		if(raceres.presentkey != "-1"){
			GameObject.Find("keybg").GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
			raceres.presentkey = "-1";
		}
	}
}
