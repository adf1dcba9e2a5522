using UnityEngine;

/// <summary>
/// One racer. It stands while RunChecker.delaystart is above 0, then runs right at the mean of
/// its duck's six race attributes in currentmapdata (units a second); the player's duck
/// (duckindex 0) runs 1.5 times as fast once raceui.racespeedup is above 1. Its picture is kept on
/// it.
/// </summary>
public class PlayerClass : MonoBehaviour {
	public string playername;
	public int duckindex;
	public GameObject picture;
	bool running;

	void Start () {
		RunChecker.racers.Add(this);
	}

	void Update () {
		Rigidbody2D body = GetComponent<Rigidbody2D>();
		float speed = 0;
		if(RunChecker.delaystart <= 0){
			tournamentducksetting.duckparam duck = tournamentducksetting.currentmapdata[tournamentlist.currentindex - 1].duck[duckindex];
			speed = (duck.run + duck.swim + duck.climb + duck.fly + duck.jump + duck.intel) / 6;
			if(duckindex == 0 && raceui.racespeedup > 1){
				speed = speed * 1.5f;
			}
			if(!running && picture != null && picture.GetComponent<DuckSpriteAnimationControl>() != null){
				DuckSpriteAnimationControl.setPlay(picture, DuckSpriteAnimationControl.ActingList.run, 0);
			}
			running = true;
		}
		body.velocity = new Vector2(speed, body.velocity.y);
		if(picture != null){
			Vector3 pos = picture.transform.position;
			pos.x = transform.position.x;
			pos.y = transform.position.y;
			picture.transform.position = pos;
		}
	}
}
