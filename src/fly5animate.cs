using UnityEngine;

public class fly5animate : MonoBehaviour {
	/// <summary>
	/// Destroys the whole GameObject, not only this component.
	/// </summary>
	public void removeMe(){
		Destroy(gameObject);
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
}
