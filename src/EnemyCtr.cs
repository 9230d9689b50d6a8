/*
 * Runs the one enemy through its Spine-animated looks and its three ways out: being hit, flying up
 * off screen, or escaping. MainGame calls SetSkinEnemy and SetTimeScaleAnim to dress the enemy and
 * to freeze or run it. Hit sets isDie, raises the level and drops the defenders. SetEscape lowers
 * the level and sends the defenders flying. Update then runs timed phases off one shared timer and
 * hands control back through MainGame's static isEnemyDie and isEnemyEscaped flags. The escape
 * phase ends only when isEscapeDone is set from outside, by EscapeScreenCtr's tap.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyCtr : MonoBehaviour {
	/// <summary>
	/// Set by Hit. While it is true, Update counts timer to 2.2 s, then resets the enemy and starts
	/// the win phase.
	/// </summary>
	public bool isDie;

	/// <summary>
	/// While true, Update lifts the enemy 25 units per second until its screen y passes the top
	/// edge, then restores it and raises MainGame.isEnemyDie.
	/// </summary>
	public bool isGoUp;
    public bool isEscape;
    /// <summary>
    /// Set from outside by EscapeScreenCtr's tap. Update reads it to close the escape phase and
    /// clears it again.
    /// </summary>
    public bool isEscapeDone;
    /// <summary>
    /// Shared by the death, win and escape phases in Update. The death phase zeroes it at 2.2 s, so
    /// the win phase's 5 s count starts from that reset.
    /// </summary>
    private float timer;

	private AudioSource source;
	public AudioClip hitEnemySound;
	public AudioClip stickyEnemySound;
    public GameObject escapeEffectPref;
    /// <summary>
    /// One instance is made in Start and reused. It is shown two seconds into each escape and
    /// hidden when the escape is done.
    /// </summary>
    private GameObject escapeEffect;
    /// <summary>
    /// Holds column 15 of the level row, stored by SetSkinEnemy and used by SetFace as the prefix
    /// of the face skin name.
    /// </summary>
    private string skinColor;

	public AudioSource[] enemyKilledSoundPrefab;

	/// <summary>
	/// Instances of enemyKilledSoundPrefab made in Start. Hit plays them all and SetSkinEnemy stops
	/// them all.
	/// </summary>
	private List<AudioSource> enemyKilledSound;

	/// <summary>
	/// Win phase flag. It is set when the death phase ends and cleared 5 s later, when
	/// MainGame.isEnemyDie is raised.
	/// </summary>
	private bool isShowWinEffect;

    /// <summary>
    /// Stays true until the escape effect has been shown in the current escape, so it is shown once
    /// per escape. It is set back when the escape ends.
    /// </summary>
    private bool isShowEscapeEffect = true;

    /// <summary>
    /// Gives every Spine part of the enemy the same playback speed: the body, both pairs of hands,
    /// the wings and the aura. MainGame passes 0 to freeze the enemy on the wanted poster and 1
    /// when the fight starts. The body and the wings are stepped once while their old scale is
    /// still in place, then given the new one. All eight named children must exist. FindChild also
    /// finds inactive children, so hidden hands and wings get the scale too.
    /// </summary>
    public void SetTimeScaleAnim(float val)
    {
		var body = this.transform.FindChild("egg");
        SkeletonAnimation anim = body.GetComponent<SkeletonAnimation>();
        anim.Update(1);
        anim.timeScale = val;

        var left_hand = this.transform.FindChild("left_hand");
        var right_hand = this.transform.FindChild("right_hand");
        var r_left_hand = this.transform.FindChild("r_left_hand");
        var l_right_hand = this.transform.FindChild("l_right_hand");

        SkeletonAnimation leftHandAnim = left_hand.GetComponent<SkeletonAnimation>();
        SkeletonAnimation rightHandAnim = right_hand.GetComponent<SkeletonAnimation>();
        SkeletonAnimation secondLeftHandAnim = r_left_hand.GetComponent<SkeletonAnimation>();
        SkeletonAnimation secondRightHandAnim = l_right_hand.GetComponent<SkeletonAnimation>();
        leftHandAnim.timeScale = val;
        rightHandAnim.timeScale = val;
        secondLeftHandAnim.timeScale = val;
        secondRightHandAnim.timeScale = val;

        var left_wing = this.transform.FindChild("left_wing");
        var right_wing = this.transform.FindChild("right_wing");

        SkeletonAnimation leftWingAnim = left_wing.GetComponent<SkeletonAnimation>();
        SkeletonAnimation rightWingAnim = right_wing.GetComponent<SkeletonAnimation>();

        leftWingAnim.Update(2);
        rightWingAnim.Update(2);
        leftWingAnim.timeScale = val;
        rightWingAnim.timeScale = val;

        var aura = this.transform.FindChild("aura");

        SkeletonAnimation auraAnim = aura.GetComponent<SkeletonAnimation>();
        auraAnim.timeScale = val;
    }

    /// <summary>
    /// Skin 0 hides the hit_face child. Any other number shows it with the skin skinColor-number,
    /// so "blue" and 2 give "blue-2". It then resets the pose and queues "popup" twice, with delays
    /// of 0.5 and 0.7. Hit passes a random 1 to 3, and the end of each phase passes 0.
    /// </summary>
    public void SetFace(int skin)
    {
        var hitFace = this.transform.FindChild("hit_face");
        SkeletonAnimation anim = hitFace.GetComponent<SkeletonAnimation>();
        if (skin == 0)
        {
            hitFace.gameObject.SetActive(false);
        }
        else
        {
            hitFace.gameObject.SetActive(true);
            anim.skeleton.SetSkin(skinColor + "-" + skin);
            anim.skeleton.SetToSetupPose();
            anim.skeleton.SetSlotsToSetupPose();
            anim.state.AddAnimation(0, "popup", false, 0.5f);
            anim.state.AddAnimation(0, "popup", false, 0.7f);
        }
    }

    /// <summary>
    /// The isEscape guard makes this run once per escape, so repeat calls cannot lower the level
    /// again. The level drops by one, with 1 as the floor, and is stored under LEVEL. Every object
    /// tagged defend then gets a SetFly message.
    /// </summary>
    public void SetEscape()
    {
        if (isEscape == false)
        {
            isEscape = true;
            MainGame.level--;
            if (MainGame.level < 1)
            {
                MainGame.level = 1;
            }
            PlayerPrefs.SetInt("LEVEL", MainGame.level);
            GameObject[] listDef = GameObject.FindGameObjectsWithTag("defend");
            for (int i = 0; i < listDef.Length; i++)
            {
                listDef[i].SendMessage("SetFly");
            }
            
        }
    }

    /// <summary>
    /// Dresses the enemy from one CSV level row. Column 1 gives the body skin. Columns 8 and 9 hold
    /// a side letter and a skin for the left and right hands. Columns 10 and 11 give the wing and
    /// aura skins, and column 15 the face prefix. For hands, wings and aura, a field of two or more
    /// characters means that part is absent, and it is hidden.
    /// </summary>
    public void SetSkinEnemy(int level, List<string> currentLevel)
    {
        // Column 1 such as "4.2" gives the body skin "4-2". It needs at least one dot, or
        // skinData[1] is out of range.
        var skinData = currentLevel[1].Split('.');
        var leftHandSkin = currentLevel[8].Split(' ');
        var rightHandSkin = currentLevel[9].Split(' ');
        var wingSkin = currentLevel[10];
        var auraSkin = currentLevel[11];
        skinColor = currentLevel[15];

        var mainBody = this.transform.FindChild("egg");
        SkeletonAnimation mainSkeleton = mainBody.GetComponent<SkeletonAnimation>();
        mainSkeleton.skeleton.SetSkin(skinData[0] + "-" + skinData[1]);
        mainSkeleton.skeleton.SetToSetupPose();
        mainSkeleton.skeleton.SetSlotsToSetupPose();
        Debug.Log(skinData[0] + "-" + skinData[1]);

        // is this enemy has hands
        if (leftHandSkin[0].Length < 2)
        {
            // A one-character first token, such as "L" in "L 3", means the enemy has hands. The
            // right-hand column is read only inside this branch, so a handless left column hides
            // all four hands.
            Debug.Log(leftHandSkin[0]);
            var firstLeftHand = this.transform.FindChild("left_hand");
            
            var firstRightHand = this.transform.FindChild("right_hand");

            var secondLeftHand = this.transform.FindChild("r_left_hand");

            var secondRightHand = this.transform.FindChild("l_right_hand");

            SkeletonAnimation firstLeftHandSkeleton = firstLeftHand.GetComponent<SkeletonAnimation>();
            SkeletonAnimation firstRightHandSkeleton = firstRightHand.GetComponent<SkeletonAnimation>();
            SkeletonAnimation secondLeftHandSkeleton = secondLeftHand.GetComponent<SkeletonAnimation>();
            SkeletonAnimation secondRightHandSkeleton = secondRightHand.GetComponent<SkeletonAnimation>();
            // "L" picks the first left hand, and any other single character picks r_left_hand. The
            // hand not picked is hidden, so only one left hand ever shows.
            if (leftHandSkin[0] == "L")
            {
                firstLeftHand.gameObject.SetActive(true);
                firstLeftHandSkeleton.skeleton.SetSkin(leftHandSkin[1]);
                firstLeftHandSkeleton.skeleton.SetToSetupPose();
                firstLeftHandSkeleton.skeleton.SetSlotsToSetupPose();

                // second
                secondLeftHand.gameObject.SetActive(false);
            }
            else
            {
                secondLeftHand.gameObject.SetActive(true);
                secondLeftHandSkeleton.skeleton.SetSkin(leftHandSkin[1]);
                secondLeftHandSkeleton.skeleton.SetToSetupPose();
                secondLeftHandSkeleton.skeleton.SetSlotsToSetupPose();

                // first
                firstLeftHand.gameObject.SetActive(false);
            }
            
            // is this enemy has right hand
            if (rightHandSkin[0].Length < 2)
            {
                // The same rule holds on the right: "R" picks right_hand, and any other single
                // character picks l_right_hand.
                if (rightHandSkin[0] == "R")
                {
                    firstRightHand.gameObject.SetActive(true);
                    firstRightHandSkeleton.skeleton.SetSkin(rightHandSkin[1]);
                    firstRightHandSkeleton.skeleton.SetToSetupPose();
                    firstRightHandSkeleton.skeleton.SetSlotsToSetupPose();

                    // second
                    secondRightHand.gameObject.SetActive(false);
                }
                else
                {
                    secondRightHand.gameObject.SetActive(true);
                    secondRightHandSkeleton.skeleton.SetSkin(rightHandSkin[1]);
                    secondRightHandSkeleton.skeleton.SetToSetupPose();
                    secondRightHandSkeleton.skeleton.SetSlotsToSetupPose();

                    // first
                    firstRightHand.gameObject.SetActive(false);
                }
            }
            else
            {
                // If the right column has two or more characters, both right hands are hidden
                // while the left hand stays as set above.
                firstRightHand.gameObject.SetActive(false);
                secondRightHand.gameObject.SetActive(false);
            }
        }
        else
        {
            // If the left column has two or more characters, the enemy has no hands at all and all
            // four are hidden.
            var firstLeftHand = this.transform.FindChild("left_hand");

            var firstRightHand = this.transform.FindChild("right_hand");
            
            var secondLeftHand = this.transform.FindChild("r_left_hand");

            var secondRightHand = this.transform.FindChild("l_right_hand");
            firstLeftHand.gameObject.SetActive(false);
            firstRightHand.gameObject.SetActive(false);
            secondRightHand.gameObject.SetActive(false);
            secondLeftHand.gameObject.SetActive(false);
        }

        // setup wing
        if (wingSkin.Length < 2)
        {
            // A one-character wing value switches both wings on.
            Debug.Log(wingSkin);
            var leftWing = this.transform.FindChild("left_wing");
            var rightWing = this.transform.FindChild("right_wing");
            leftWing.gameObject.SetActive(true);
            rightWing.gameObject.SetActive(true);

            SkeletonAnimation leftWingSkel = leftWing.GetComponent<SkeletonAnimation>();
            SkeletonAnimation rightWingSkel = rightWing.GetComponent<SkeletonAnimation>();

            // Both wings play the animation named after the wing skin.
            leftWingSkel.AnimationName = wingSkin;
            rightWingSkel.AnimationName = wingSkin;

            Vector3 scale = rightWing.transform.localScale;

            // Wing value "1" uses separate skins, "1-1" on the left and "1-2" on the right, with
            // the right wing's x scale at 1. Any other value puts the same skin on both wings and
            // mirrors the right wing with x scale -1.
            if (wingSkin != "1")
            {
                leftWingSkel.skeleton.SetSkin(wingSkin);
                rightWingSkel.skeleton.SetSkin(wingSkin);
                scale.x = -1;
                rightWing.transform.localScale = scale;
            }
            else
            {
                leftWingSkel.skeleton.SetSkin("1-1");
                rightWingSkel.skeleton.SetSkin("1-2");
                scale.x = 1;
                rightWing.transform.localScale = scale;
            }
            
            // The pose resets come after SetSkin so that both wings start from the new skin's
            // setup pose and attachments.
            leftWingSkel.skeleton.SetToSetupPose();
            rightWingSkel.skeleton.SetToSetupPose();
            leftWingSkel.skeleton.SetSlotsToSetupPose();
            rightWingSkel.skeleton.SetSlotsToSetupPose();
        }
        else
        {
            var leftWing = this.transform.FindChild("left_wing");
            var rightWing = this.transform.FindChild("right_wing");
            leftWing.gameObject.SetActive(false);
            rightWing.gameObject.SetActive(false);
        }

        // setup aura

        if (auraSkin.Length < 2)
        {
            // A one-character aura value shows the aura with that skin. Unlike the body and wings,
            // no setup-pose reset follows.
            Debug.Log(auraSkin);
            var aura = this.transform.FindChild("aura");
            aura.gameObject.SetActive(true);
            SkeletonAnimation auraSkel = aura.GetComponent<SkeletonAnimation>();
            auraSkel.skeleton.SetSkin(auraSkin);
        }
        else
        {
            var aura = this.transform.FindChild("aura");
            aura.gameObject.SetActive(false);
        }

        Debug.Log("Set Skin Done");

        // Stops kill sounds still playing from the last Hit. MainGame's Start calls this on a
        // fresh instance before this component's Start has built the list, hence the null check.
        if (enemyKilledSound != null)
        {
            for (int i = 0; i < enemyKilledSound.Count; i++)
            {
                enemyKilledSound[i].Stop();
            }
        }
    }

    /// <summary>
    /// Switches the body to the "die 2" animation. Hit calls it.
    /// </summary>
    public void SetEnemyDie(){
        var body = this.transform.FindChild("egg");
        SkeletonAnimation anim = body.GetComponent<SkeletonAnimation>();
        anim.AnimationName = "die 2";
    }

    /// <summary>
    /// Returns the body to "idle". It is called at the end of the death phase and of the fly-up.
    /// </summary>
    public void SetEnemyNormal(){
        var body = this.transform.FindChild("egg");
        SkeletonAnimation anim = body.GetComponent<SkeletonAnimation>();
        anim.AnimationName = "idle";
        // The collider, off since the hit, is turned back on so the monster can be hit again
        // after the restart.
        GetComponent<Collider2D>().enabled = true;
    }
    
    // Use this for initialization
    void Start () {
		// Makes the escape effect and one instance per kill-sound prefab, once for the enemy's
		// whole life. They are reused on every level.
		source = GetComponent<AudioSource> ();
        escapeEffect = Instantiate(escapeEffectPref);
        escapeEffect.SetActive(false);

		enemyKilledSound = new List<AudioSource> ();
		for (int i = 0; i < enemyKilledSoundPrefab.Length; i++) {
			enemyKilledSound.Add (Instantiate (enemyKilledSoundPrefab [i]));
		}
	}

	/// <summary>
	/// Starts the death phase. It plays the sticky or normal hit sound and every kill sound, raises
	/// the level by one and saves it at once, and sends SetFall to the defenders. It also plays the
	/// die animation, shows a random face 1 to 3 and clears Weapon_Spawn.canSpawn.
	/// </summary>
	void Hit(bool isSticky){
		Debug.Log ("I'm don't wanna die so young");
		isDie = true;
		if (isSticky) {
			source.PlayOneShot (stickyEnemySound);
		} else {
			source.PlayOneShot (hitEnemySound);
		}

		for (int i = 0; i < enemyKilledSound.Count; i++) {
			enemyKilledSound [i].Play ();
		}

		// The level rises here and falls in SetEscape. MainGame's Start reads the saved LEVEL back
		// on the next launch.
		MainGame.level++;
        PlayerPrefs.SetInt("LEVEL", MainGame.level);
        PlayerPrefs.Save();
        GameObject[] listDef = GameObject.FindGameObjectsWithTag("defend");
        for (int i = 0; i < listDef.Length; i++)
        {
            listDef[i].SendMessage("SetFall");
        }
        // The collider is turned off to stop repeat hits until SetEnemyNormal turns it back on.
        GetComponent<Collider2D>().enabled = false;
        SetEnemyDie();
        SetFace(Random.Range(1, 4));
        Weapon_Spawn.canSpawn = false;
	}
	
	// Update is called once per frame
	void Update () {
        // Death phase. At 2.2 s after Hit, the defenders are destroyed and the enemy is parked at
        // (-20, -20), set back to idle with no face. The WinScreen resource is spawned and the win
        // phase begins.
        if (isDie) {
            timer += Time.deltaTime;
            if (timer > 2.2f) {
                timer = 0f;
                GameObject[] listDef = GameObject.FindGameObjectsWithTag("defend");
                for (int i = 0; i < listDef.Length; i++)
                {
                    Destroy(listDef[i]);
                }
                isDie = false;
                isShowWinEffect = true;
                transform.position = new Vector3(-20f, -20f, 0f);
                SetEnemyNormal();
                SetFace(0);
                isGoUp = false;
                BackgroundCtr.isRunning = true;
                Instantiate(Resources.Load("WinScreen"));
            }
        }

        // Win phase. It runs 5 s on the timer the death phase just zeroed, then raises
        // MainGame.isEnemyDie, which makes MainGame restart at the new level.
        if (isShowWinEffect)
        {
			timer += Time.deltaTime;
			if (timer > 5f) {
                timer = 0f;
                isShowWinEffect = false;
				MainGame.isEnemyDie = true;
			}
		}

        // The check is in screen pixels, so the fly-up ends once the enemy's pivot passes
        // Screen.height. It raises MainGame.isEnemyDie without changing the level.
        if (isGoUp) {
            transform.position += new Vector3(0, 25 * Time.deltaTime, 0);
            Vector2 pos = Camera.main.WorldToScreenPoint(transform.position);
            if (pos.y > Screen.height){
                SetEnemyNormal();
                MainGame.isEnemyDie = true;
                SetFace(0);
                isGoUp = false;
                BackgroundCtr.isRunning = true;
            }
        }

        // Escape phase. The enemy rises 15 units per second, and at 2 s the escape effect is shown
        // once with its animation restarted. The phase ends only when isEscapeDone is set: the
        // timer, flags and effect are reset and MainGame.isEnemyEscaped is raised.
        if (isEscape)
        {
            timer += Time.deltaTime;
            transform.position += new Vector3(0, 15 * Time.deltaTime, 0);
            if (timer > 2f && isShowEscapeEffect)
            {
                isShowEscapeEffect = false;
                escapeEffect.SetActive(true);
                SkeletonAnimation anim = escapeEffect.GetComponent<SkeletonAnimation>();
                anim.Reset();
            }
            if (isEscapeDone)
            {
                isEscapeDone = false;
                timer = 0f;
                MainGame.isEnemyEscaped = true;
                isEscape = false;
                SetFace(0);
                BackgroundCtr.isRunning = true;
                isShowEscapeEffect = true;
                escapeEffect.SetActive(false);
            }
        }
	}
}
