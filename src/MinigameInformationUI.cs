using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The minigame HUD. The running minigame writes score and coin every frame; this shows them,
/// floored, on its two Texts. Awake starts a new run at zero.
/// </summary>
public class MinigameInformationUI : MonoBehaviour {
	public static float score;
	public static float coin;
	public Text scoreText;
	public Text coinText;

	void Awake () {
		score = 0;
		coin = 0;
	}

	void Update () {
		if(scoreText != null){
			scoreText.text = Mathf.Floor(score).ToString();
		}
		if(coinText != null){
			coinText.text = Mathf.Floor(coin).ToString();
		}
	}
}
