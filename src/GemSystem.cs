using UnityEngine;

/// <summary>
/// The free version's gems, as CoinSystem keeps coins: gems earned wait in gemInPocket and
/// deposit2 moves them to the balance saved under the PlayerPrefs float "gem".
/// </summary>
public class GemSystem : MonoBehaviour {
	public static float gemInPocket;
	/// <summary>
	/// Free gems from the town's timed reward may be offered.
	/// </summary>
	public static bool allowFreeGem = true;

	public static float balance(){
		return PlayerPrefs.GetFloat("gem");
	}

	public static void deposit2(){
		PlayerPrefs.SetFloat("gem", balance() + gemInPocket);
		gemInPocket = 0;
	}

	/// <summary>
	/// Takes v from the balance; with less than v saved nothing is taken.
	/// </summary>
	public static void withdraw(float v){
		if(balance() >= v){
			PlayerPrefs.SetFloat("gem", balance() - v);
		}
	}
}
