using UnityEngine;

/// <summary>
/// Experience of the duck whose id is in currentsave, one PlayerPrefs float per type under
/// "duckData<id>_<type>", e.g. "duckData3_expRun", beside the keys DuckCreator writes.
/// Level 1 starts at 0 experience and level L at LevelToExp(L) = 25 * L * (L - 1), so the steps
/// are 50, 100, 150 ... Levels stop at LEVELCAP.
/// </summary>
public class AccessData {
	public enum typeEXP {
		expRun,
		expSwim,
		expClimb,
		expFly,
		expJump,
		expInt,
		expEN
	};

	/// <summary>
	/// Highest level; addExp adds nothing to a type that has reached it.
	/// </summary>
	const int LEVELCAP = 99;

	public static string currentsave;
	/// <summary>
	/// Set by addExp for the end screen: the total before and after the run, and its type.
	/// </summary>
	public static float oldExp;
	public static float currentExp;
	public static typeEXP lastAddExp = typeEXP.expRun;

	public static float getExp(typeEXP t){
		return PlayerPrefs.GetFloat("duckData" + currentsave + "_" + t.ToString());
	}

	public static void setExp(typeEXP t, float v){
		PlayerPrefs.SetFloat("duckData" + currentsave + "_" + t.ToString(), v);
	}

	/// <summary>
	/// Adds score to the current duck's t. At the level cap nothing is added and expadd becomes
	/// false, so the end screen shows "Reaching Level Cap"; a gain past the cap stops at it.
	/// </summary>
	public static void addExp(typeEXP t, float score){
		lastAddExp = t;
		oldExp = getExp(t);
		if(ExptoLevel(oldExp) >= LEVELCAP){
			currentExp = oldExp;
			selecttrain.expadd = false;
			return;
		}
		float exp = oldExp + score;
		if(exp > LevelToExp(LEVELCAP)){
			exp = LevelToExp(LEVELCAP);
		}
		setExp(t, exp);
		currentExp = exp;
		selecttrain.expadd = true;
	}

	/// <summary>
	/// The highest level whose LevelToExp is not above exp: 0 to 49 is level 1, 50 to 149 level 2.
	/// </summary>
	public static int ExptoLevel(float exp){
		int level = 1;
		while(level < LEVELCAP && exp >= LevelToExp(level + 1)){
			level++;
		}
		return level;
	}

	public static float LevelToExp(int level){
		return 25f * level * (level - 1);
	}

	/// <summary>
	/// The race attribute of a level, the same for every type: a speed of 2 units a second at
	/// level 1 and 0.1 more per level.
	/// </summary>
	public static float getAttVal(int level, typeEXP t){
		return 2f + 0.1f * (level - 1);
	}

	public static float getAttVal(typeEXP t){
		return getAttVal(ExptoLevel(getExp(t)), t);
	}

	/// <summary>
	/// The current duck's energy: the maximum of its energy level (nothing spends energy).
	/// </summary>
	public static float getEn(){
		return getMaxEn2(ExptoLevel(getExp(typeEXP.expEN)));
	}

	/// <summary>
	/// 100 at energy level 1 and 10 more per level.
	/// </summary>
	public static float getMaxEn2(int level){
		return 100f + 10f * (level - 1);
	}

	public static string typeToString(typeEXP t){
		switch(t){
		case typeEXP.expRun: return "RUN";
		case typeEXP.expSwim: return "SWIM";
		case typeEXP.expClimb: return "CLIMB";
		case typeEXP.expFly: return "FLY";
		case typeEXP.expJump: return "JUMP";
		case typeEXP.expInt: return "INTELLIGENCE";
		default: return "ENERGY";
		}
	}
}
