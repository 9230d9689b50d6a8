/*
 * Moves a boomerang along the Transform points in path once Weapon_Controller.Shoot calls
 * SetShoot, spinning it as it goes; striking a "defend" object ends the flight and lets it drop.
 */
using UnityEngine;

public class Weapon_Curve : MonoBehaviour {
    public float speed;
    private float t = 0;
    public Transform[] path;

    private Rigidbody2D rigidBody;
    private Collider2D box;

    public bool isShooting = false;
    private bool isFalling = false;
    private AudioSource source;
    public AudioClip hitSound;
	// Use this for initialization
	void Start () {
        rigidBody = GetComponent<Rigidbody2D>();
        box = GetComponent<PolygonCollider2D>();
        source = GetComponent<AudioSource>();
    }

    public void SetShoot() {
        isShooting = true;
    }

	void OnCollisionEnter2D(Collision2D coll) {
		if(isShooting) {
			Debug.Log(coll.gameObject.name);
			if(coll.gameObject.tag == "defend") {
				var objectHit = coll.gameObject;

                // Hitting a shield ends path following, doubles gravity and switches to a slower
                // 250-degree-per-second falling spin.
                rigidBody.gravityScale = 2;
                objectHit.SendMessage("ShowHitEffect");
				isShooting = false;
                isFalling = true;
                
                source.PlayOneShot(hitSound);
            }
        }
    }

	// Update is called once per frame
	void Update () {
        if(isShooting) {
            // t keeps the progress along path from frame to frame through the ref argument.
            transform.position = Spline.MoveOnPath(path, transform.position, ref t, speed, 100f, EasingType.Cubic, true, true);
            transform.Rotate(0, 0, 360 * Time.deltaTime);
        }
        if (isFalling) {
            transform.Rotate(0, 0, 250 * Time.deltaTime);
        }
    }
}
