/*
 * Breaks any "defend" object the weapon overlaps: Start makes the collider a trigger, so shield
 * contact arrives through OnTriggerEnter2D, which shows the hit effect, sets the shield broken and
 * plays the break sound.
 */
using UnityEngine;

// This kind of weapon will destroy defend
public class Weapon_UnStopable : MonoBehaviour
{
    private Rigidbody2D rigidBody;
    private Collider2D box;

    private bool isActive;
    private AudioSource source;
    public AudioClip breakSound;
    // Use this for initialization
    void Start()
    {
        rigidBody = GetComponent<Rigidbody2D>();
        box = GetComponent<Collider2D>();
        source = GetComponent<AudioSource>();
        isActive = true;
        box.isTrigger = true;
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        // isActive is never cleared here, so each trigger entry into a shield repeats the break.
        if (isActive)
        {
            Debug.Log(coll.gameObject.name);
            if (coll.gameObject.tag == "defend")
            {
                var objectHit = coll.gameObject;
                var defendCtr = objectHit.GetComponent<DefendCtr>();
                defendCtr.ShowHitEffect();
                defendCtr.SetBroke();
                source.PlayOneShot(breakSound);
            }
        }
    }
}
