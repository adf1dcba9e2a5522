using UnityEngine;

/// <summary>
/// A coin that belongs to a reused piece of level. hide deactivates it (not drawn, not
/// collectable) and show brings it back. The player's touch (an object named "player", or a child
/// of it) puts one coin in the pocket and hides it.
/// </summary>
public class CoinReuse : MonoBehaviour {
	public void show(){
		gameObject.SetActive(true);
	}

	public void hide(){
		gameObject.SetActive(false);
	}

	void OnTriggerEnter2D(Collider2D other){
		if(!gameObject.activeSelf){
			return;
		}
		for(Transform t = other.transform; t != null; t = t.parent){
			if(t.gameObject.name == "player"){
				CoinSystem.coinInPocket += 1;
				hide();
				return;
			}
		}
	}
}
