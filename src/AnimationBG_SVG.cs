using UnityEngine;

/// <summary>
/// AnimationBGBase with mesh tiles: each layer's tile is a copy of a tile object, and depth comes
/// from z (10 + layer - 1) instead of a sorting order.
/// </summary>
public class AnimationBG_SVG : AnimationBGBase<GameObject> {
	protected override void newBackground(int number, int layerGroup, GameObject sp){
		GameObject new_bg = GameObject.Instantiate(sp);
		new_bg.name = "bg" + layerGroup + "_" + number;
		Vector3 pos = place(new_bg, number, layerGroup);
		pos.z = 10 + layerGroup - 1;
		new_bg.transform.position = pos;
	}
}
