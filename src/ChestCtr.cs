/*
 * Runs a timed treasure chest that moves from STAND to OPENING to OPENED. The time of the last
 * opening is saved in PlayerPrefs, and the next opening is due minutesToNextTreasure later by the
 * wall clock. Update shows the remaining time and advances the state. Tapping an opened chest
 * spawns the reward dialog and blocks further taps through the static canTap flag. Reset starts a
 * new countdown.
 */
using UnityEngine;
using Spine;

public class ChestCtr : MonoBehaviour {

	public TREASURE_STATE state;
	public int minutesToNextTreasure = 60;
	
	public System.TimeSpan timeRefreshTreasure;
	private System.DateTime lastTimeOpen;
	private System.DateTime nextTimeOpen;

	/// <summary>
	/// Static, so it is shared with other scripts. OnMouseDown sets it false, and Reset sets it
	/// true again.
	/// </summary>
	public static bool canTap = true;
	private TextMesh textMesh;
	private float timer;
	private float counting;
	private SkeletonAnimation anim;
	public Weapon_Spawn spawScript;
	public GameObject adsPanelRecieveWeapon;
	public GameObject story;

    AudioSource audio;

	public AudioClip buttonSound;

	// Use this for initialization
	void Start () {
		 audio = GetComponent<AudioSource>();
	     
		textMesh = GetComponentInChildren<TextMesh>();
		anim = GetComponent<SkeletonAnimation>();
	
		// On the first run there is no saved time. Now is stored, so the first chest is due one
		// full interval later.
		if ( PlayerPrefs.GetString("LAST_TIME_OPEN_TREASURE") == string.Empty){
			lastTimeOpen = System.DateTime.Now;
			PlayerPrefs.SetString("LAST_TIME_OPEN_TREASURE", lastTimeOpen.ToString());
		}else{


			string saveTimeString = PlayerPrefs.GetString("LAST_TIME_OPEN_TREASURE");
			// The time is stored as DateTime.ToString and read back with Convert.ToDateTime.
			lastTimeOpen = System.Convert.ToDateTime(saveTimeString);
		}


		// The deadline is absolute, so time that passes while the game is closed still counts.
		nextTimeOpen = lastTimeOpen + new System.TimeSpan(0, minutesToNextTreasure, 0);

		System.DateTime now = System.DateTime.Now;

		// The state is not changed here. If it is STAND, the first Update sees a negative
		// remaining time and moves to OPENING.
		if ( now > nextTimeOpen){

			textMesh.text = "tap me";
		}
		else{

			SetState(TREASURE_STATE.STAND);
			timeRefreshTreasure = nextTimeOpen-  now;
			// Minutes and Seconds are components, not totals, and the seconds are zero-padded: 5 min
			// 3 s shows "5:03".
			textMesh.text = timeRefreshTreasure.Minutes+":"+timeRefreshTreasure.Seconds.ToString("00");
		}
		
		Vector3 point = Camera.main.WorldToScreenPoint(transform.position);

		//set position
		point.x = Screen.width * 0.1f;

		// This keeps the chest's screen y and depth but places it at 10% of the screen width from
		// the left.
		transform.position = Camera.main.ScreenToWorldPoint(point);


		// save time to time open
		PlayerPrefs.SetInt("TIME_TO_NEXT_TREASURE", minutesToNextTreasure);

	}

	

	public void ReSetTreasure(){

	}

	/// <summary>
	/// Each branch reapplies the skin and puts slots and bones back into the setup pose before
	/// switching animation. Reset then restarts SkeletonAnimation with the new name and loop
	/// setting.
	/// </summary>
	public void SetState(TREASURE_STATE _state){

		state = _state;


		if ( _state == TREASURE_STATE.STAND){
			anim.skeleton.SetSkin("stand");
			anim.skeleton.SetSlotsToSetupPose();
			anim.skeleton.SetBonesToSetupPose();
			anim.AnimationName = "stand";
			anim.loop = true;
			anim.Reset();
		}

		else if ( _state == TREASURE_STATE.OPENING){
			anim.skeleton.SetSkin("opening - opened");
			anim.skeleton.SetSlotsToSetupPose();
			anim.skeleton.SetBonesToSetupPose();
			anim.AnimationName = "opening";
			anim.loop = false;
			anim.Reset();
		}

		else if ( _state == TREASURE_STATE.OPENED){
            // The sound plays only when an AudioSource is attached.
            if (audio)
            {
                audio.Play();
            }
			anim.skeleton.SetSkin("opening - opened");
			anim.skeleton.SetSlotsToSetupPose();
			anim.skeleton.SetBonesToSetupPose();
			anim.AnimationName = "opened";
			anim.loop = true;
			anim.Reset();
			textMesh.text = "tap me";
		}
	}


	/// <summary>
	/// Starts a new interval from now and saves it, so the countdown also survives a restart. It
	/// then shows the full wait and re-enables tapping.
	/// </summary>
	public void Reset(){
		SetState(TREASURE_STATE.STAND);
		
		lastTimeOpen = System.DateTime.Now;
		PlayerPrefs.SetString("LAST_TIME_OPEN_TREASURE", lastTimeOpen.ToString());
		
		nextTimeOpen = lastTimeOpen + new System.TimeSpan(0, minutesToNextTreasure, 0);
		
		System.DateTime now = System.DateTime.Now;
		
		timeRefreshTreasure = nextTimeOpen-  now;
		textMesh.text = timeRefreshTreasure.Minutes+":"+timeRefreshTreasure.Seconds.ToString("00");

		canTap = true;

	}

	void OnMouseDown ()
	{

		// Only an open chest whose claim is not already showing reacts; old dialogs are cleared
		// first so only one dialog shows at a time.
		if (state == TREASURE_STATE.OPENED && canTap)
        {
            foreach (GameObject dialog in GameObject.FindGameObjectsWithTag("dialog"))
            {
                GameObject.Destroy(dialog);
            }
			if(canTap){
                audio.PlayOneShot(buttonSound);
                GameObject go = GameObject.Instantiate(adsPanelRecieveWeapon);
				go.tag = "dialog";
				// This blocks more dialogs until Reset sets canTap true again.
				canTap = false;

			}
		}
	}

	// Update is called once per frame
	void Update () {

		// While the story object is active, the display is not refreshed. The wall-clock deadline
		// still keeps moving closer.
		if ( state == TREASURE_STATE.STAND && story.active == false){

			System.DateTime now = System.DateTime.Now;
			timeRefreshTreasure = nextTimeOpen-  now;

			// Opening starts once less than one second remains.
			if ( timeRefreshTreasure < new System.TimeSpan(0,0,1)){
			
				SetState(TREASURE_STATE.OPENING);
			}else{
				textMesh.text = timeRefreshTreasure.Minutes+":"+timeRefreshTreasure.Seconds.ToString("00");
			}
		}

		else if ( state == TREASURE_STATE.OPENING){

			timer += Time.deltaTime;
			// After one second in OPENING, the chest switches to the looping opened animation.
			if ( timer >= 1){
				timer = 0;
				SetState(TREASURE_STATE.OPENED);
				textMesh.text = "tap me";
			}

		}
	}
}
