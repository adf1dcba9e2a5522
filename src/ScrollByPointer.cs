using UnityEngine;

/// <summary>
/// The town screen. Start records the open town's number ("town1" gives "1") and that the player
/// came from town.
/// </summary>
public class ScrollByPointer : MonoBehaviour {
	public static string currenttown = "1";
	public static bool comefromtown = false;

	void Start () {
		currenttown = Application.loadedLevelName.Replace("town", string.Empty);
		comefromtown = true;
	}
}
