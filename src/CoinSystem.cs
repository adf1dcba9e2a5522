using UnityEngine;

/// <summary>
/// Coins picked up in a run wait in coinInPocket; deposit2 moves them to the balance saved under
/// the PlayerPrefs float "coin".
/// </summary>
public class CoinSystem : MonoBehaviour {
	public static float coinInPocket;

	public static void deposit2(){
		PlayerPrefs.SetFloat("coin", PlayerPrefs.GetFloat("coin") + coinInPocket);
		coinInPocket = 0;
	}

	/// <summary>
	/// Clones template as a coin worth value that goes into the pocket when player (or a child of
	/// it) touches it. removeBehind: the coin is destroyed once it is 3 units behind the left view
	/// edge, as the level pieces it sits on are. solid: false makes its collider a trigger, so it
	/// never blocks or bumps the player; true keeps the template's collider and a collision
	/// collects it too. A CoinReuse copied from the template is removed so the coin counts once.
	/// </summary>
	public static GameObject createCoin(GameObject player, GameObject template, float value, bool removeBehind, bool solid = false){
		GameObject coin = Instantiate(template);
		CoinReuse reuse = coin.GetComponent<CoinReuse>();
		if(reuse != null){
			Destroy(reuse);
		}
		Collider2D box = coin.GetComponent<Collider2D>();
		if(box != null && !solid){
			box.isTrigger = true;
		}
		coinpick pick = coin.AddComponent<coinpick>();
		pick.player = player;
		pick.value = value;
		pick.removeBehind = removeBehind;
		return coin;
	}

	class coinpick : MonoBehaviour {
		public GameObject player;
		public float value;
		public bool removeBehind;
		bool taken;

		void take(GameObject other){
			for(Transform t = other.transform; t != null; t = t.parent){
				if(t.gameObject == player && !taken){
					taken = true;
					coinInPocket += value;
					Destroy(gameObject);
					return;
				}
			}
		}
		void OnTriggerEnter2D(Collider2D other){
			take(other.gameObject);
		}
		void OnCollisionEnter2D(Collision2D other){
			take(other.gameObject);
		}
		void Update(){
			if(removeBehind && transform.position.x < Camera.main.transform.position.x - aspectset.horzExtent - 3){
				Destroy(gameObject);
			}
		}
	}
}
