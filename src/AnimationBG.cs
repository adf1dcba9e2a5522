using UnityEngine;

/// <summary>
/// AnimationBGBase with sprite tiles: each layer's tile shows its sprite, and depth comes from the
/// sorting order.
/// </summary>
public class AnimationBG : AnimationBGBase<Sprite> {
	/// <summary>
	/// Sorting order of layer 1; each deeper layer draws one lower.
	/// </summary>
	public int setOrderLayer;

	protected override void newBackground(int number, int layerGroup, Sprite sp){
		GameObject new_bg = new GameObject("bg" + layerGroup + "_" + number);
		SpriteRenderer sr = new_bg.AddComponent<SpriteRenderer>();
		sr.sprite = sp;
		sr.sortingOrder = setOrderLayer - (layerGroup - 1);
		new_bg.transform.position = place(new_bg, number, layerGroup);
	}
}
