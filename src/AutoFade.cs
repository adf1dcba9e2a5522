using UnityEngine;
using System.Collections;

/// <summary>
/// Fades the screen to a colour over fadeOut seconds, loads the level, then fades back over
/// fadeIn seconds. The fade lives on its own object that survives the load. A call made while a
/// fade is running is ignored.
/// </summary>
public class AutoFade : MonoBehaviour {
	static AutoFade fading;
	Color color;
	float alpha;

	public static void LoadLevel(string level, float fadeOut, float fadeIn, Color color){
		if(fading != null){
			return;
		}
		GameObject obj = new GameObject("AutoFade");
		DontDestroyOnLoad(obj);
		fading = obj.AddComponent<AutoFade>();
		fading.color = color;
		fading.StartCoroutine(fading.fade(level, fadeOut, fadeIn));
	}

	IEnumerator fade(string level, float fadeOut, float fadeIn){
		alpha = 0;
		while(alpha < 1){
			yield return null;
			alpha = fadeOut > 0 ? Mathf.Min(1, alpha + Time.deltaTime / fadeOut) : 1;
		}
		Application.LoadLevel(level);
		yield return null;
		while(alpha > 0){
			yield return null;
			alpha = fadeIn > 0 ? Mathf.Max(0, alpha - Time.deltaTime / fadeIn) : 0;
		}
		fading = null;
		Destroy(gameObject);
	}

	void OnGUI () {
		if(alpha > 0){
			GUI.color = new Color(color.r, color.g, color.b, alpha);
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Texture2D.whiteTexture);
		}
	}
}
