/*
 * Stores the racer stats for each map, set on the component and published to the static
 * currentmapdata by applydata. The race scenes read them from there, and tournamentlist converts
 * them.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class tournamentducksetting: MonoBehaviour {
	public static int[] teamrank = new int[3];
    public static bool sfriendduck = false;
    [Serializable]
	public class duckparam{
		public float run =1;
		public float swim=1;
		public float climb=1;
		public float fly=1;
		public float jump=1;
		public float intel=1;
		public float en=100;

		public duckparam(){

		}
	}
	[Serializable]
	public class mapparam{
		public duckparam[] duck = new duckparam[6];
		public mapparam(){

		}
	}

	public static mapparam[] currentmapdata;
	public bool friendduck = false;
	public mapparam[] map = new mapparam[3];
	public void applydata(){
		currentmapdata = map;
        sfriendduck = friendduck;
	}
	// Use this for initialization
	void Start () {
		// A rank of 6 means "not raced yet", which raceres shows as "-".
		teamrank [0] = 6;
		teamrank [1] = 6;
		teamrank [2] = 6;
	}

	// Update is called once per frame
	void Update () {
	}
}
