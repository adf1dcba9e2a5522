using UnityEngine;

/// <summary>
/// Half-size of the main camera's view in world units. The component sits on the minigame camera
/// and measures on Awake; scripts that move or resize the camera call ReStart again.
/// </summary>
public class aspectset : MonoBehaviour {
	public static float horzExtent;
	public static float vertExtent;

	/// <summary>
	/// vertExtent is the orthographic size, horzExtent that times the screen's width / height.
	/// </summary>
	public static void ReStart(){
		vertExtent = Camera.main.orthographicSize;
		horzExtent = vertExtent * Screen.width / Screen.height;
	}

	void Awake () {
		ReStart();
	}
}
