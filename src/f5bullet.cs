using UnityEngine;

public class f5bullet : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Measured from world x 0, not from the camera position.
        if(transform.position.x>aspectset.horzExtent+10)Destroy(gameObject);
	}
}
