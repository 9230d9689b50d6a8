/*
 * Makes a plain weapon react to shields: a collision with a "defend" object gives it double
 * gravity so it drops, shows the shield's hit effect and, when canBreakDefend is set, breaks the
 * shield with the break sound instead of the plain hit sound.
 */
using UnityEngine;

public class Weapon_Normal : MonoBehaviour
{
    private Rigidbody2D rigidBody;
    private Collider2D box;

    private bool isActive;
    public bool canBreakDefend;
    private AudioSource source;
    public AudioClip hitSound;
    public AudioClip breakSound;
    // Use this for initialization
    void Start()
    {
        rigidBody = GetComponent<Rigidbody2D>();
        box = GetComponent<Collider2D>();
        source = GetComponent<AudioSource>();
        isActive = true;
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        // isActive is set in Start and nothing here clears it, so each later shield collision
        // repeats this.
        if (isActive)
        {
            Debug.Log(coll.gameObject.name);
            if (coll.gameObject.tag == "defend")
            {
                var objectHit = coll.gameObject;
                var defendCtr = objectHit.GetComponent<DefendCtr>();
                rigidBody.gravityScale = 2;
                defendCtr.ShowHitEffect();
                if(canBreakDefend)
                {
                    defendCtr.SetBroke();
                    source.PlayOneShot(breakSound);
                } else
                {
                    source.PlayOneShot(hitSound);
                }
            }
        }
    }
}
