using UnityEngine;

public class f5bullet : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Measured from world x 0, not from the camera position. A bullet sent back by obstc6
        // goes once it is as far past the left edge.
        if(transform.position.x>aspectset.horzExtent+10||transform.position.x<-aspectset.horzExtent-10)Destroy(gameObject);
	}
}
