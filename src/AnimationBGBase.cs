using UnityEngine;

/// <summary>
/// Tiled background in up to four layers, whatever a tile is made of (T: AnimationBG's sprites,
/// AnimationBG_SVG's tile objects). Start lays tiles of each layer side by side (named
/// "bg<layer>_<n>" under its layer object) until they span the view plus one tile, and tracks the
/// first. Each frame a tile that has passed out of view behind the camera is removed and one is
/// appended at the far end.
/// </summary>
public abstract class AnimationBGBase<T> : MonoBehaviour where T : Object {
	public const int LAYER_1 = 1;
	public const int LAYER_2 = 2;
	public const int LAYER_3 = 3;
	public const int LAYER_4 = 4;
	public GameObject layerObj1;
	public GameObject layerObj2;
	public GameObject layerObj3;
	public GameObject layerObj4;
	public T BG1Sprite;
	public T BG2Sprite;
	public T BG3Sprite;
	public T BG4Sprite;
	/// <summary>
	/// With setYLayer on, that layer's tiles sit at posYLayer instead of on the view's bottom edge.
	/// </summary>
	public bool setYLayer1;
	public bool setYLayer2;
	public bool setYLayer3;
	public bool setYLayer4;
	public float posYLayer1;
	public float posYLayer2;
	public float posYLayer3;
	public float posYLayer4;
	public bool pause;
	/// <summary>
	/// Height of the camera's view, measured on Start.
	/// </summary>
	public float c_height;
	/// <summary>
	/// Number of the last tile laid in each layer.
	/// </summary>
	public int BG1_count;
	public int BG2_count;
	public int BG3_count;
	public int BG4_count;
	/// <summary>
	/// Number of each layer's first (leftmost) tile, and that tile.
	/// </summary>
	public int currentNumberObj_layer1 = 1;
	public int currentNumberObj_layer2 = 1;
	public int currentNumberObj_layer3 = 1;
	public int currentNumberObj_layer4 = 1;
	public GameObject currentFirstObj_layer1;
	public GameObject currentFirstObj_layer2;
	public GameObject currentFirstObj_layer3;
	public GameObject currentFirstObj_layer4;

	protected void Start () {
		c_height = Camera.main.orthographicSize * 2;
		BG1_count = layTiles(LAYER_1, layerObj1, BG1Sprite);
		BG2_count = layTiles(LAYER_2, layerObj2, BG2Sprite);
		BG3_count = layTiles(LAYER_3, layerObj3, BG3Sprite);
		BG4_count = layTiles(LAYER_4, layerObj4, BG4Sprite);
	}

	int layTiles(int layer, GameObject layerObj, T sp){
		if(layerObj == null || sp == null){
			return 0;
		}
		newBackground(1, layer, sp);
		Renderer first = layerObj.transform.Find("bg" + layer + "_1").GetComponent<Renderer>();
		float width = first.bounds.size.x;
		int count = width > 0 ? Mathf.CeilToInt(c_height * Screen.width / Screen.height / width) + 1 : 1;
		for(int n = 2; n <= count; n++){
			newBackground(n, layer, sp);
		}
		return count;
	}

	/// <summary>
	/// True, and the tile is destroyed, once its right edge is left of the view's left edge.
	/// </summary>
	protected bool checkDistanceDestroy(GameObject tile){
		float left = Camera.main.transform.position.x - Camera.main.orthographicSize * Screen.width / Screen.height;
		if(tile.GetComponent<Renderer>().bounds.max.x < left){
			Destroy(tile);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Lays tile number (from 1) of the layer: makes the tile of sp and places it.
	/// </summary>
	protected abstract void newBackground(int number, int layerGroup, T sp);

	/// <summary>
	/// Puts the tile under its layer object, tracks the layer's first tile, and returns where the
	/// tile goes: the layer's x plus number - 1 tile widths, on the view's bottom edge or at
	/// posYLayer.
	/// </summary>
	protected Vector3 place(GameObject new_bg, int number, int layerGroup){
		GameObject layerObj = layerGroup == LAYER_1 ? layerObj1 : layerGroup == LAYER_2 ? layerObj2 : layerGroup == LAYER_3 ? layerObj3 : layerObj4;
		new_bg.transform.parent = layerObj.transform;
		Bounds size = new_bg.GetComponent<Renderer>().bounds;
		Vector3 pos = layerObj.transform.position;
		pos.x += size.size.x * (number - 1);
		pos.y = -(c_height / 2) + size.size.y / 2;
		if(layerGroup == LAYER_1){
			currentFirstObj_layer1 = GameObject.Find(layerObj1.name + "/bg1_" + currentNumberObj_layer1);
			pos.y = setYLayer1 ? posYLayer1 : pos.y;
		}else if(layerGroup == LAYER_2){
			currentFirstObj_layer2 = GameObject.Find(layerObj2.name + "/bg2_" + currentNumberObj_layer2);
			pos.y = setYLayer2 ? posYLayer2 : pos.y;
		}else if(layerGroup == LAYER_3){
			currentFirstObj_layer3 = GameObject.Find(layerObj3.name + "/bg3_" + currentNumberObj_layer3);
			pos.y = setYLayer3 ? posYLayer3 : pos.y;
		}else{
			currentFirstObj_layer4 = GameObject.Find(layerObj4.name + "/bg4_" + currentNumberObj_layer4);
			pos.y = setYLayer4 ? posYLayer4 : pos.y;
		}
		return pos;
	}

	/// <summary>
	/// Layers stay where they are; each removed first tile is replaced at the far end.
	/// </summary>
	protected virtual void Update () {
		if(pause){
			return;
		}
		if(currentFirstObj_layer1 != null && checkDistanceDestroy(currentFirstObj_layer1)){
			currentNumberObj_layer1++;
			newBackground(++BG1_count, LAYER_1, BG1Sprite);
		}
		if(currentFirstObj_layer2 != null && checkDistanceDestroy(currentFirstObj_layer2)){
			currentNumberObj_layer2++;
			newBackground(++BG2_count, LAYER_2, BG2Sprite);
		}
		if(currentFirstObj_layer3 != null && checkDistanceDestroy(currentFirstObj_layer3)){
			currentNumberObj_layer3++;
			newBackground(++BG3_count, LAYER_3, BG3Sprite);
		}
		if(currentFirstObj_layer4 != null && checkDistanceDestroy(currentFirstObj_layer4)){
			currentNumberObj_layer4++;
			newBackground(++BG4_count, LAYER_4, BG4Sprite);
		}
	}
}
