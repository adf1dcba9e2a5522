using UnityEngine;

/// <summary>
/// Moving, spinning obstacle. v is set by f5cam before Start applies it.
/// </summary>
public class f5obst : MonoBehaviour {
public Rigidbody2D rg;
public Vector3 v = new Vector3(0,0,0);
public float HP = 1;
public float minSpeed =1f;
public float maxSpeed = 4f;
	// Use this for initialization
	void Start () {
        rg = GetComponent<Rigidbody2D>();
        rg.velocity = v;
        rg.angularVelocity = 100f;
	}
	
	// Update is called once per frame
	void Update () {
        // Removed 10 units past the left edge of the fixed view, or below it once shot down.
        if(transform.position.x<-aspectset.horzExtent-10||transform.position.y<-aspectset.vertExtent-10)Destroy(gameObject);
	}
}
