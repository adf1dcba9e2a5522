using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The race's referee, on the finish line object. It counts delaystart down before the start,
/// then records racers in the order they reach the line's x. The race ends when the player's duck
/// (duckindex 0) is across, or every racer is: racers still running are placed after, farthest
/// first. The player's place (1 to 5, 6 when lower or absent) goes into teamrank, the pictures of
/// the first five go into ducklist and survive the load, and nextrace shows the result.
/// </summary>
public class RunChecker : MonoBehaviour {
	public static float delaystart;
	/// <summary>
	/// The duck pictures of places 1 to 5, null where the race had fewer ducks.
	/// </summary>
	public static GameObject[] ducklist = new GameObject[5];
	/// <summary>
	/// Racers of the current race; each PlayerClass adds itself on Start.
	/// </summary>
	internal static List<PlayerClass> racers = new List<PlayerClass>();
	List<PlayerClass> order = new List<PlayerClass>();
	bool done;

	void Awake () {
		racers.Clear();
		// Seconds before the racers may run.
		delaystart = 3f;
	}

	void Update () {
		if(done){
			return;
		}
		if(delaystart > 0){
			delaystart -= Time.deltaTime;
			return;
		}
		racers.RemoveAll(r => r == null);
		PlayerClass you = null;
		foreach(PlayerClass r in racers){
			if(!order.Contains(r) && r.transform.position.x >= transform.position.x){
				order.Add(r);
			}
			if(r.duckindex == 0){
				you = r;
			}
		}
		if(racers.Count == 0 || (order.Count < racers.Count && (you == null || !order.Contains(you)))){
			return;
		}
		done = true;
		List<PlayerClass> rest = racers.FindAll(r => !order.Contains(r));
		rest.Sort((a, b) => b.transform.position.x.CompareTo(a.transform.position.x));
		order.AddRange(rest);
		int place = you == null ? 6 : order.IndexOf(you) + 1;
		if(place > 5){
			place = 6;
		}
		tournamentducksetting.teamrank[tournamentlist.currentindex - 1] = place;
		ducklist = new GameObject[5];
		for(int i = 0; i < order.Count && i < ducklist.Length; i++){
			GameObject picture = order[i].picture;
			if(picture != null){
				picture.transform.parent = null;
				DontDestroyOnLoad(picture);
				ducklist[i] = picture;
			}
		}
		tournamentlist.nextrace();
	}
}
