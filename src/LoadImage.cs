using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// LoadNow downloads the picture at paht and puts it on this object's RawImage. A failed
/// download leaves the image as it is.
/// </summary>
public class LoadImage : MonoBehaviour {
	public string paht;

	public void LoadNow(){
		StartCoroutine(load());
	}

	IEnumerator load(){
		WWW www = new WWW(paht);
		yield return www;
		if(www.error == null && GetComponent<RawImage>() != null){
			GetComponent<RawImage>().texture = www.texture;
		}
	}
}
