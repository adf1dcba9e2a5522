using UnityEngine;

/// <summary>
/// The camera follows m_look: each frame, after every Update has run, it takes m_look's x and y and
/// keeps its own z.
/// </summary>
public class CameraClass : MonoBehaviour {
	public GameObject m_look;

	void LateUpdate () {
		if(m_look == null){
			return;
		}
		Vector3 pos = transform.position;
		pos.x = m_look.transform.position.x;
		pos.y = m_look.transform.position.y;
		transform.position = pos;
	}
}
