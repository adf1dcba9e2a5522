using UnityEngine;

/// <summary>
/// The scene's loading overlay. It hides itself (scale 0) on Awake; show brings it up, and it
/// stays until the next scene loads and removes it with the scene.
/// </summary>
public class LoadingScene : MonoBehaviour {
	static LoadingScene overlay;

	void Awake () {
		overlay = this;
		transform.localScale = Vector3.zero;
	}

	public static void show(){
		if(overlay != null){
			overlay.transform.localScale = Vector3.one;
		}
	}
}
