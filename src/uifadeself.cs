/*
 * Fades a black Image out: it stays opaque for 0.25 seconds, then its alpha is fadetime / speed,
 * and at zero the object is scaled away.
 */
using UnityEngine;
using UnityEngine.UI;
public class uifadeself : MonoBehaviour {

	float fadetime = 2.25f;
	public float speed = 4f;
	void Start (){
		fadetime = 2.25f;
		gameObject.GetComponent<Image> ().color = new Color(0,0,0,1);
	}
	void Update () {
		Color spritecolor = gameObject.GetComponent<Image> ().color;
			fadetime -= Time.deltaTime;
			if (fadetime < 2f) {
			if (fadetime < 0f) {
				fadetime = 0f;
				gameObject.transform.localScale = Vector3.zero;
			}
			spritecolor.a = fadetime / speed;
				gameObject.GetComponent<Image> ().color = spritecolor;
		}
	}
}
