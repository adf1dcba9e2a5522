using UnityEngine;

public class coinremove2 : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Removes coins 10 units behind the moving camera's left edge.
        if(transform.position.x<Camera.main.transform.position.x-aspectset.horzExtent-10)Destroy(gameObject);
	}
}
