/*
 * On the first collision with an object tagged defend, the weapon stops looping its animation and
 * falls with gravity scale 2. Its collider becomes a trigger, the hit sound plays and its
 * transform is passed to the defender's DefendCtr.SetCapture. Update sets the skin and animation
 * to "1-2" on every frame where Weapon_Controller reports isFire.
 */
using UnityEngine;

public class Weapon_Capture : MonoBehaviour {
	private Rigidbody2D rigidBody;
	private Collider2D box;
	/// <summary>
	/// Cleared by the first defender hit, so later collisions are ignored.
	/// </summary>
	private bool isActive;
    private Weapon_Controller weaponCtr;

    private SkeletonAnimation anim;
    public AudioClip hitSound;
    private bool isChangeState;

    AudioSource source;

    // Use this for initialization
    void Start () {
		rigidBody = GetComponent<Rigidbody2D> ();
		box = GetComponent<Collider2D> ();
        anim = GetComponent<SkeletonAnimation>();
        weaponCtr = GetComponent<Weapon_Controller>();
		isActive = true;
        source = GetComponent<AudioSource>();
	}

	void OnCollisionEnter2D(Collision2D coll){
        if (isActive)
        {
            Debug.Log(coll.gameObject.name);
            if (coll.gameObject.tag == "defend")
            {
                anim.loop = false;
    			isActive = false;
    			
    			GameObject obj = coll.gameObject;
                DefendCtr defend = obj.GetComponent<DefendCtr>();

    			rigidBody.gravityScale = 2;

    			defend.SetCapture(transform);
    			box.isTrigger = true;
                source.PlayOneShot(hitSound, 1);
    		}
        }
	}

	// Update is called once per frame
	void Update () {
        if (weaponCtr.isFire)
        {
            isChangeState = true;
        }
        if (isChangeState)
        {
            isChangeState = false;
            anim.skeleton.SetSkin("1-2");
            anim.skeleton.SetToSetupPose();
            anim.skeleton.SetSlotsToSetupPose();
            anim.AnimationName = "1-2";
        }
	}
}
