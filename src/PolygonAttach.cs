using UnityEngine;

public class PolygonAttach : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Replaces the terrain path with a 4 by 4 square from the origin and rebuilds it at start.
		Ferr2DT_PathTerrain a=GetComponent<Ferr2DT_PathTerrain>();
		
		a.ClearPoints();
		a.AddAutoPoint(new Vector2(0,0));
		a.AddAutoPoint(new Vector2(0,4));
		a.AddAutoPoint(new Vector2(4,4));
		a.AddAutoPoint(new Vector2(4,0));
		a.RecreatePath(true);
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
