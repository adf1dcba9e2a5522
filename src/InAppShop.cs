using UnityEngine;

/// <summary>
/// The purchase check. freemode is true while the full version has not been bought; nothing in
/// the game buys it, so it stays true.
/// </summary>
public class InAppShop : MonoBehaviour {
	public static bool freemode = true;
	/// <summary>
	/// The scene the cash shop returns to.
	/// </summary>
	public static string backScene;
}
