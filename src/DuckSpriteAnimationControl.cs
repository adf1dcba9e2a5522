/*
 * Plays Animator states by name on a duck and repeats them a set number of times. Each frame it
 * also shows or hides the wing, the hurt eye and the blinking eyes. setPlay is the entry point: it
 * records the wanted state and count, Update starts that state on its next frame, and Update
 * replays it whenever its normalizedTime reaches 1.
 */
using UnityEngine;

public class DuckSpriteAnimationControl : MonoBehaviour
{

	public enum ActingList
	{
		run,fall,eat,stand,swim,swimToDive,diveLoop,diveToSwim,standToFly,flyLoop,flyToStand
		,climb,standToFlyUp,flyUpLoop,lookUp,lookDown,jumpWing,area1_p1,area4_C_p3,area4_C_p5,area502_B_p2,area502_B_p3,area6_p1,area6_p7,
		climbRope_still,climbRope_up,climbRope_down,diveLoop_still,pre_jump
	}; 

	/// <summary>
	/// 0 repeats forever, a value n above 0 plays the state n times, and -1 marks a finished run
	/// that Update no longer replays.
	/// </summary>
	public int iteration ;
	public ActingList SelectAnimation;
	public bool lockEyeBlinks;
	public bool showHurtEye;
	public bool showWing;
	public GameObject wing;
	public GameObject eyeFront;
	public GameObject eyeBack;
	public GameObject eyeClose;
	public GameObject eyeHurt;
	GameObject costume;
	string objName;
	float closeEyeTime;
	public string currentActingName;
	float playDelayFirstTime;

	bool firstPlay;
	public void play (string acting)
	{
		currentActingName = acting;
		// Restarts the state on layer 0 from its beginning.
		gameObject.GetComponent<Animator> ().Play (acting, 0, 0.0f);

	}
	void nowAnimation(int loopNumber,string acName){
		firstPlay = true;
		currentActingName = acName;
		iteration = loopNumber;
	}
	/// <summary>
	/// Asking for stand while run plays does not cut straight to stand; it marks run as finished,
	/// so run stops after its current cycle.
	/// </summary>
	bool checkSeamAnimation(string acName){
		bool isSeam = false;
		if(acName == "stand" && currentActingName == "run"){
			isSeam = true;
			iteration =-1;
		}
		return isSeam;
	}
	bool checkAnimationEnd(){
		bool endAni = false;
		if (iteration == -1) {
			endAni = true;
		}
		return endAni;
	}
	/// <summary>
	/// A state that is already playing is restarted only after its count has run out, so repeated
	/// calls with the current looping state do nothing.
	/// </summary>
	public static void setPlay(GameObject duck_object, ActingList acting_name, int _iteration=0){

		string acName = acting_name.ToString ();
		if (!duck_object.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName (acName)) {
			if(acName == "stand" && duck_object.GetComponent<DuckSpriteAnimationControl>().checkSeamAnimation("stand")){

			}else{
				duck_object.GetComponent<DuckSpriteAnimationControl> ().nowAnimation (_iteration,acName);
			}
			

		} else {
			if (duck_object.GetComponent <Animator> ().GetCurrentAnimatorStateInfo (0).IsName (acting_name.ToString ())
				&& duck_object.GetComponent<DuckSpriteAnimationControl>().checkAnimationEnd()) {
				duck_object.GetComponent<DuckSpriteAnimationControl> ().nowAnimation (_iteration,acName);
			}
		}
	}
	void Start ()
	{
		// Found by this object's name, so that name must lead to this duck in the hierarchy.
		costume = GameObject.Find(gameObject.name + "/DuckAll/body/costume");
		firstPlay = true;
		closeEyeTime = 1;
		objName = gameObject.name;

		currentActingName = SelectAnimation.ToString();
		playDelayFirstTime = 0;

	}


	/// <summary>
	/// Shows the costume only when the duck's costume part is not 0; hiding always takes effect.
	/// </summary>
	public void CostumeVisible(bool active){
		int currentNumber = gameObject.GetComponent<DuckSpriteManagement> ().getNumberOfDuckParts ("costume");
		if (active) {
			if(currentNumber!=0){
				costume.SetActive(true);
			}
		} else if (!active) {
			costume.SetActive (false);
		}
		print ("********************* costume_currentNumber = " + currentNumber+", active = " + active + ", costume = " +costume.activeSelf);
	
	}


	// Update is called once per frame
	void Update ()
	{
		if (firstPlay) {

		
			if (playDelayFirstTime <= 0) {
				firstPlay = false;
				if (iteration == 0) {
					play (currentActingName);
				} else {
					// With a count of 2, the count drops to 1 here and the state plays; at the
					// next end it reaches 0, becomes -1 and plays again, so the state runs twice.
					iteration--;
					if (iteration == 0) {
						iteration = -1;
					}
					play (currentActingName);
				}
			} else {
				playDelayFirstTime -= Time.deltaTime;
			}

		}else if (GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).normalizedTime >= 1.0f && iteration != -1) {
			if (iteration == 0) {

				play (currentActingName);
			} else {
				iteration--;
				if (iteration == 0) {
					iteration = -1;
				}

				play (currentActingName);
			}
		}
		if (showWing) {
			if(!wing.activeSelf){wing.SetActive (true);}
		} else if (wing.activeSelf) {
			wing.SetActive (false);
		}
		if (showHurtEye) {
			if(!eyeHurt.activeSelf){eyeHurt.SetActive (true);}
			// A zero timer makes the blink logic switch on the first frame after the hurt eye is
			// gone.
			closeEyeTime = 0;
		}else{
		eyeHurt.SetActive (false);
		}
		if(eyeHurt.activeSelf){
			if(eyeFront.activeSelf == true){eyeFront.SetActive (false);}
			if(eyeBack.activeSelf == true){	eyeBack.SetActive (false);}
		}
			if (!eyeHurt.activeSelf && !lockEyeBlinks) {
				closeEyeTime -= Time.deltaTime;
				if (closeEyeTime < 0) {
					if (eyeClose.activeSelf) {
						eyeClose.SetActive (false);
						eyeFront.SetActive (true);
						eyeBack.SetActive (true);
						// The int overload gives 1 to 9 whole seconds with the eyes open; a closed
						// blink lasts 0.1 to 0.5 seconds.
						closeEyeTime = UnityEngine.Random.Range (1, 10);
					} else {
						eyeClose.SetActive (true);
						eyeFront.SetActive (false);
						eyeBack.SetActive (false);
						closeEyeTime = UnityEngine.Random.Range (0.1f, 0.5f);
					}
				}
			} else if (!eyeHurt.activeSelf) {
				// With blinking locked, the eyes are held open and the timer is reset every frame.
				eyeClose.SetActive (false);
				eyeFront.SetActive (true);
				eyeBack.SetActive (true);
				closeEyeTime = UnityEngine.Random.Range (1, 10);
			}
	}
}
