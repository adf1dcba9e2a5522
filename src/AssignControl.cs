using UnityEngine;

/// <summary>
/// keyboard is true on every platform but iPhone and Android, where the game is played by touch.
/// </summary>
public class AssignControl : MonoBehaviour {
	public static bool keyboard {
		get { return Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android; }
	}
}
