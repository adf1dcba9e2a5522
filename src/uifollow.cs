using UnityEngine;

/// <summary>
/// Keeps this UI marker on the screen position of target.
/// </summary>
public class uifollow : MonoBehaviour {
	public GameObject target;

	void Update () {
		if(target != null){
			transform.position = Camera.main.WorldToScreenPoint(target.transform.position);
		}
	}
}
