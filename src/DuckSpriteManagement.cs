using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Draws a duck from its parts. The part objects sit under "DuckAll/body" (the body's own
/// renderer): hair, eyeFront, eyeBack, textureBody, hat and costume. A part number n shows the
/// sprite Resources "duck_animator/<part>/<part><n>" (part = hair, eye, texture, hat, costume)
/// when it is there; hat and costume number 0 means none, and that part's renderer is off.
/// Colours are html hex strings ("#RRGGBB" or "RRGGBB"); an empty or unreadable one is white.
/// </summary>
public class DuckSpriteManagement : MonoBehaviour {
	public enum CustomSpriteList {
		hat,
		costume
	};

	/// <summary>
	/// The slot (position in DuckCreator.duckGroupData) this duck stands for.
	/// </summary>
	public string saveIndex = "0";
	private int hairId;
	private int eyeId;
	private int textureId;
	private int hatId;
	private int costumeId;
	private string bodycolor;
	private string eyecolor;
	private string texturecolor;

	/// <summary>
	/// Applies the look saved for the duck in slot index. "9999" is the plain NPC look (every part
	/// 0, white). "-1", "-2" or a slot without a duck is an empty slot: the duck is not drawn. size
	/// above 0 sets the scale to size (0 keeps it); the renderers get sorting orders order, order
	/// + 1 ... in hierarchy order, so later parts draw over earlier ones.
	/// </summary>
	public void spriteRefresh(string index, float size, int order){
		if(size != 0){
			transform.localScale = new Vector3(size, size, size);
		}
		List<SpriteRenderer> renderers = parts(transform, new List<SpriteRenderer>());
		for(int i = 0; i < renderers.Count; i++){
			renderers[i].sortingOrder = order + i;
		}
		if(index == "9999"){
			getDataFromJson(index, string.Empty, 0, 0, 0, 0, 0, string.Empty, string.Empty, string.Empty);
		}else if(loadSaved(index)){
			apply();
		}else{
			foreach(SpriteRenderer r in renderers){
				r.enabled = false;
			}
		}
	}

	/// <summary>
	/// Shows the duck of slot index with one item tried on; nothing is saved.
	/// </summary>
	public void changeSprite(string index, CustomSpriteList part, int itemId){
		if(!loadSaved(index)){
			return;
		}
		if(part == CustomSpriteList.hat){
			hatId = itemId;
		}else{
			costumeId = itemId;
		}
		apply();
	}

	/// <summary>
	/// Applies a look given as values (a duck read from JSON). id and name do not change the look.
	/// </summary>
	public void getDataFromJson(string id, string name, int hair, int eye, int texture, int hat, int costume, string bodycolor, string eyecolor, string texturecolor){
		hairId = hair;
		eyeId = eye;
		textureId = texture;
		hatId = hat;
		costumeId = costume;
		this.bodycolor = bodycolor;
		this.eyecolor = eyecolor;
		this.texturecolor = texturecolor;
		apply();
	}

	/// <summary>
	/// The number the part ("hair", "eye", "texture", "hat" or "costume") shows.
	/// </summary>
	public int getNumberOfDuckParts(string part){
		if(part == "hair"){
			return hairId;
		}else if(part == "eye"){
			return eyeId;
		}else if(part == "texture"){
			return textureId;
		}else if(part == "hat"){
			return hatId;
		}else if(part == "costume"){
			return costumeId;
		}
		return 0;
	}

	/// <summary>
	/// Reads the saved look of the duck in slot index; false when the slot holds no duck.
	/// </summary>
	bool loadSaved(string index){
		int slot;
		if(!int.TryParse(index, out slot) || slot < 0 || !DuckCreator.hasIndexSave(slot)){
			return false;
		}
		string id = DuckCreator.duckGroupData[slot].ToString();
		hairId = PlayerPrefs.GetInt("duckData" + id + "_hair");
		eyeId = PlayerPrefs.GetInt("duckData" + id + "_eye");
		textureId = PlayerPrefs.GetInt("duckData" + id + "_texture");
		hatId = PlayerPrefs.GetInt("duckData" + id + "_hat");
		costumeId = PlayerPrefs.GetInt("duckData" + id + "_costume");
		bodycolor = PlayerPrefs.GetString("duckData" + id + "_bodycolor");
		eyecolor = PlayerPrefs.GetString("duckData" + id + "_eyecolor");
		texturecolor = PlayerPrefs.GetString("duckData" + id + "_texturecolor");
		return true;
	}

	void apply(){
		foreach(SpriteRenderer r in parts(transform, new List<SpriteRenderer>())){
			r.enabled = true;
		}
		setPart("body", null, 0, bodycolor ?? string.Empty);
		setPart("hair", "hair", hairId, null);
		setPart("eyeFront", "eye", eyeId, eyecolor ?? string.Empty);
		setPart("eyeBack", "eye", eyeId, eyecolor ?? string.Empty);
		setPart("textureBody", "texture", textureId, texturecolor ?? string.Empty);
		setPart("hat", "hat", hatId, null);
		setPart("costume", "costume", costumeId, null);
		showPart("hat", hatId != 0);
		showPart("costume", costumeId != 0);
	}

	/// <summary>
	/// Shows or hides the part's renderer. The object stays active: DuckSpriteAnimationControl finds
	/// the costume by name on Start and shows or hides it with SetActive.
	/// </summary>
	void showPart(string name, bool shown){
		Transform obj = part(name);
		if(obj != null && obj.GetComponent<SpriteRenderer>() != null){
			obj.GetComponent<SpriteRenderer>().enabled = shown;
		}
	}

	/// <summary>
	/// Gives the part object the sprite of number n (kind null: no sprite change) and the colour
	/// (null: no colour change).
	/// </summary>
	void setPart(string name, string kind, int n, string color){
		Transform obj = part(name);
		if(obj == null || obj.GetComponent<SpriteRenderer>() == null){
			return;
		}
		SpriteRenderer sr = obj.GetComponent<SpriteRenderer>();
		if(kind != null){
			Sprite sp = Resources.Load("duck_animator/" + kind + "/" + kind + n) as Sprite;
			if(sp != null){
				sr.sprite = sp;
			}
		}
		if(color != null){
			sr.color = htmlColor(color);
		}
	}

	Transform part(string name){
		Transform body = transform.Find("DuckAll");
		if(body != null){
			body = body.Find("body");
		}
		if(body == null || name == "body"){
			return body;
		}
		return body.Find(name);
	}

	static List<SpriteRenderer> parts(Transform t, List<SpriteRenderer> list){
		if(t.GetComponent<SpriteRenderer>() != null){
			list.Add(t.GetComponent<SpriteRenderer>());
		}
		for(int i = 0; i < t.childCount; i++){
			parts(t.GetChild(i), list);
		}
		return list;
	}

	static Color htmlColor(string hex){
		if(hex.StartsWith("#")){
			hex = hex.Substring(1);
		}
		int rgb;
		if(hex.Length != 6 || !int.TryParse(hex, System.Globalization.NumberStyles.HexNumber, null, out rgb)){
			return Color.white;
		}
		return new Color(((rgb >> 16) & 255) / 255f, ((rgb >> 8) & 255) / 255f, (rgb & 255) / 255f);
	}
}
