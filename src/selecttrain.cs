using UnityEngine;

/// <summary>
/// The training-select screen. A minigame button calls onClick with the minigame's scene name,
/// which is kept in currenttrain so the end screen's retry can load it again.
/// </summary>
public class selecttrain : MonoBehaviour {
	/// <summary>
	/// Whether the last run's experience was added; false means the level cap stopped it.
	/// </summary>
	public static bool expadd = true;
	public static string currenttrain;

	public void onClick(string scene){
		currenttrain = scene;
		Application.LoadLevel(scene);
	}
}
