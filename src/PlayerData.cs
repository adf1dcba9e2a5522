using UnityEngine;
using System;

/// <summary>
/// The player's six duck slots as JSON for the online race, in DuckCreator's slot order. status
/// holds the duck's experience per type in the order run, jump, swim, fly, climb, intelligence,
/// energy, then in status[7] its rating: the sum of its six training levels.
/// </summary>
public class PlayerData {
	[Serializable]
	public class duckstatus {
		/// <summary>
		/// The slot, or -1 when the slot is empty.
		/// </summary>
		public int duckindex = -1;
		public float[] status = new float[8];
	}
	[Serializable]
	public class allduckstatus {
		public duckstatus[] ducklists;
	}

	public static string ToJson(){
		DuckCreator.loadData();
		AccessData.typeEXP[] types = {AccessData.typeEXP.expRun, AccessData.typeEXP.expJump, AccessData.typeEXP.expSwim, AccessData.typeEXP.expFly, AccessData.typeEXP.expClimb, AccessData.typeEXP.expInt, AccessData.typeEXP.expEN};
		string current = AccessData.currentsave;
		allduckstatus all = new allduckstatus();
		all.ducklists = new duckstatus[6];
		for(int i = 0; i < 6; i++){
			all.ducklists[i] = new duckstatus();
			if(DuckCreator.hasIndexSave(i)){
				all.ducklists[i].duckindex = i;
				AccessData.currentsave = DuckCreator.duckGroupData[i].ToString();
				for(int t = 0; t < types.Length; t++){
					all.ducklists[i].status[t] = AccessData.getExp(types[t]);
					if(t < 6){
						all.ducklists[i].status[7] += AccessData.ExptoLevel(all.ducklists[i].status[t]);
					}
				}
			}
		}
		AccessData.currentsave = current;
		return JsonUtility.ToJson(all);
	}
}
