using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The NPC talk screen. The calling scene puts the NPC's dialogue entry in xmltag; Start shows
/// its first line on the "xmltext" Text.
/// </summary>
public class DialogNPCRead : MonoBehaviour {
	public static string xmltag;

	protected void Start () {
		GameObject text = GameObject.Find("xmltext");
		if(text != null && xmltag != null){
			text.GetComponent<Text>().text = XMLStringTable.getLine(xmltag, 0);
		}
	}
}
