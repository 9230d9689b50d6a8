/*
 * Controls one spawned weapon from idle to shot to kill or exit. It bobs in place until
 * Weapon_Spawn.Shoot calls Shoot, then flies by physics or, for a boomerang, along Weapon_Curve's
 * path. Touching the enemy after firing registers a kill and blocks further spawns through the
 * shared Weapon_Spawn.canSpawn flag. Leaving the screen destroys it and, after a miss, lowers
 * MainGame.numOfWeapon, may make the enemy escape and asks Weapon_Spawn for the next weapon. Start
 * must run first, since it looks up the tagged spawn, enemy and popup objects.
 */
using UnityEngine;
using Spine;
using System.Collections.Generic;
using Analytics;

public class Weapon_Controller : MonoBehaviour {
    /// <summary>
    /// Shared count of weapons fired since the last monster hit; it is sent with the hit event and
    /// reset to zero there.
    /// </summary>
    public static int weaponPerOneMonster = 0;
    public float speed = 1.0f;
    public bool isActive = true;
    public WEAPON_TYPE type;
    public bool isFire = false;
    private Vector3 startPosition;
    private Rigidbody2D rigidBody;
    private bool isMonsterDie = false;
    private GameObject defend;
    private GameObject spawn;
    private Weapon_Spawn spawnScrip;
    private Collider2D coll;
    private AudioSource source;
    public AudioClip shootSound;
    public AudioClip crySound;
    private bool hasEffect = false;
    private GameObject fire;
    private GameObject enemy;
    private EnemyCtr enemyCtr;
    private GameObject popup;
    private int counter = 0;
    private float timer;
    // Use this for initialization
    void Start () {
        startPosition = transform.position;
        rigidBody = GetComponent<Rigidbody2D>();
        source = GetComponent<AudioSource>();
        spawn = GameObject.FindGameObjectWithTag("weapon_spawn");
        spawnScrip = spawn.GetComponent<Weapon_Spawn>();
        coll = GetComponent<Collider2D>();
        // Starts as a trigger so the idle weapon has no physical contact; Shoot makes every type
        // except Gold solid.
        coll.isTrigger = true;
        enemy = GameObject.FindGameObjectWithTag("enemy");
        enemyCtr = enemy.GetComponent<EnemyCtr>();
        popup = GameObject.FindGameObjectWithTag("popup");
   }

    public void Spaw() {
        spawnScrip.Spaw();
    }

    public void Shoot() {
		// isFire makes sure one weapon fires, lowers the stored count and is logged, at most once.
		if(isActive && !isFire) {
            source.PlayOneShot(shootSound);
            if(type != WEAPON_TYPE.Boomerang) {
                Instantiate(Resources.Load("ShootingEffect"));
            }
            if (type == WEAPON_TYPE.Boomerang)
            {
                Weapon_Curve weaponCurve = GetComponent<Weapon_Curve>();
                weaponCurve.SetShoot();
            } else
            {
                // A single ForceMode2D.Force call acts for one physics step only, so speed scales
                // a brief upward kick before gravity takes over.
                rigidBody.AddForce(new Vector2(0, 0.17f * speed), ForceMode2D.Force);
                rigidBody.gravityScale = 1;
            }
            if(type != WEAPON_TYPE.Gold)
            {
                coll.isTrigger = false;
            }

            isFire = true;
            // The stored NUM_OF_WEAPON count drops as soon as a weapon is fired, while
            // MainGame.numOfWeapon drops only when a weapon misses or sticks in a shield.
            int numOfWeapon = PlayerPrefs.GetInt("NUM_OF_WEAPON");
            numOfWeapon--;
            PlayerPrefs.SetInt("NUM_OF_WEAPON", numOfWeapon);
            Flurry.Instance.LogEvent("Weapons used: ", new Dictionary<string, string>() { { "Weapon's name:", type.ToString()} } );
            weaponPerOneMonster++;
        }
        if (MainGame.isShowTapToShoot)
        {
            GameObject tapToShoot = GameObject.FindGameObjectWithTag("tap_to_shoot_text");
            tapToShoot.SetActive(false);
            MainGame.isShowTapToShoot = false;
        }
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.tag == "enemy" && isFire)
        {
            Debug.Log("Enemy was killed");
            // These four types stay lodged: a BoneFollower ties this weapon to the "weapon" bone
            // of the skeleton on the enemy's "egg" child, so it moves with the enemy's animation.
            if(type == WEAPON_TYPE.Fork || type == WEAPON_TYPE.WitchHand || type == WEAPON_TYPE.Bee || type == WEAPON_TYPE.Snake)
            {
                other.gameObject.SendMessage("Hit", true);
                this.transform.gameObject.AddComponent<BoneFollower>();
                BoneFollower boneFollower = GetComponent<BoneFollower>();
                Transform body = other.transform.FindChild("egg");
                boneFollower.skeletonRenderer = body.GetComponent<SkeletonAnimation>();
                boneFollower.boneName = "weapon";
            } else
            {
                other.gameObject.SendMessage("Hit", false);
            }
            source.PlayOneShot(crySound);
            isMonsterDie = true;
            // Keeps Weapon_Spawn.Spaw from creating a weapon until a later miss sets the flag
            // again.
            Weapon_Spawn.canSpawn = false;
            rigidBody.velocity = new Vector3(0, 0, 0);
            rigidBody.gravityScale = 2;
            GetComponent<Collider2D>().enabled = false;
            // These four types hit without camera shake; every other type sets the shared shake
            // flag.
            if(type == WEAPON_TYPE.Donut || type == WEAPON_TYPE.Soul || type == WEAPON_TYPE.Billar || type == WEAPON_TYPE.Tennis) {
            } else
            {
                CameraShake.isShacking = true;
            }
            popup.GetComponent<PopUpCtr>().SetState(POPUP_STATE.DISAPPEAR);
            // The counter includes this shot, so a kill on the third shot since the last kill logs
            // 3 before being reset.
            Flurry.Instance.LogEvent("Successfully hit monster", new Dictionary<string, string>() { { "Weapon's name", type.ToString() }, { "Number of weapons to kill one", string.Empty + weaponPerOneMonster } });
            Debug.Log(type.ToString());
            Debug.Log(weaponPerOneMonster);
            weaponPerOneMonster = 0;
        }
    }

    public void SetEffect() {
        hasEffect = true;
        fire = Instantiate(Resources.Load("Fire")) as GameObject;
        fire.transform.position = this.transform.position;
        fire.transform.parent = this.transform;
        fire.transform.localPosition = new Vector3(0, 0.8f, 0);

    }
	// Update is called once per frame
	void Update () {
        
		 if(!isFire) {
            // counter/50 is even for frames 0 to 49 and odd for 50 to 99, so the weapon drifts up
            // for 50 frames, then down for 50, at 1 unit per second.
            counter++;
            if ((counter / 50) % 2 == 0)
            {
                transform.position += new Vector3(0, 1 *Time.deltaTime, 0);
            } else
            {
                transform.position += new Vector3(0, -1 *Time.deltaTime, 0);
            }
		} else {
            timer += Time.deltaTime;
            // Ten seconds after firing the collider is switched off, so a lingering weapon can no
            // longer hit anything.
            if(timer >= 10) {
                GetComponent<Collider2D>().enabled = false;
            }
        }
        if (hasEffect)
        {
            fire.transform.localRotation = Quaternion.Euler(0, 0, 0);
            // While rising, the fire is mirrored on y and moved 0.5 below the weapon to trail it;
            // otherwise it sits 0.8 above.
            if(rigidBody.velocity.y > 0)
            {
                fire.transform.localScale = new Vector3(fire.transform.localScale.x, -Mathf.Abs(fire.transform.localScale.y), 0);
                fire.transform.localPosition = new Vector3(0, -0.5f, 0);
            } else
            {
                fire.transform.localScale = new Vector3(fire.transform.localScale.x, Mathf.Abs(fire.transform.localScale.y), 0);
                fire.transform.localPosition = new Vector3(0, 0.8f, 0);
            }

        }
        Vector2 viewPos = Camera.main.WorldToScreenPoint(transform.position);
        if (viewPos.y > Screen.height + 100 || viewPos.y < -100 || viewPos.x < -100 || viewPos.x > Screen.width + 100)
		{
            // Destroy takes effect at the end of the frame, so the bookkeeping below still runs in
            // this Update.
            if(type == WEAPON_TYPE.Boomerang)
            {
                Destroy(transform.parent.gameObject);
            } else
            {
                Destroy(gameObject);
            }
            if(!isMonsterDie)
            {
                Weapon_Spawn.canSpawn = true;
                // A weapon that Weapon_Sticky lodged in a shield was counted there, not here.
                if(isActive)
                {
                    MainGame.numOfWeapon--;
                    popup.GetComponent<PopUpCtr>().SetPop();
                    // NUM_OF_WEAPON was already lowered in Shoot, so the chat bubble appears on
                    // misses that leave an even stored count.
                    if(PlayerPrefs.GetInt("NUM_OF_WEAPON") % 2 == 0)
                    {
                        Instantiate(Resources.Load("Chatbox"), enemy.transform.position + new Vector3(1, 1, 0), Quaternion.identity);
                    }
                }
                
                if (MainGame.numOfWeapon <= 0)
                {
                    enemyCtr.SetEscape();
                    popup.GetComponent<PopUpCtr>().SetState(POPUP_STATE.DISAPPEAR);
                }
            }
            // isActive is cleared by Weapon_Sticky when it sticks in a shield, and that script then
            // does the spawning itself.
            if(isActive) {
                // A new weapon is requested only after a miss that leaves at least one weapon.
                if(!isMonsterDie && MainGame.numOfWeapon > 0) {
                    Spaw();
                }
            }
		}
	}
}
