/*
 * Lets a weapon lodge in a shield it hits from below: it parents itself to the "defend" object,
 * and Update holds it there by reapplying the recorded local pose each frame. On sticking it does
 * the bookkeeping Weapon_Controller would do on a miss, lowering MainGame.numOfWeapon and then
 * either spawning the next weapon or making the enemy escape.
 */
using UnityEngine;

public class Weapon_Sticky : MonoBehaviour
{
    private Rigidbody2D rigidBody;
    private Collider2D box;
    private bool isActive;
    private Vector3 _localPos;
    private Quaternion _localRot;
    private Weapon_Controller weaponCtr;
    private AudioSource source;
    public AudioClip stickySound;

    private GameObject enemy;
    private EnemyCtr enemyCtr;
    private GameObject popup;
    // Use this for initialization
    void Start()
    {
        rigidBody = GetComponent<Rigidbody2D>();
        box = GetComponent<BoxCollider2D>();
        isActive = true;
        weaponCtr = GetComponent<Weapon_Controller>();
        source = GetComponent<AudioSource>();
        enemy = GameObject.FindGameObjectWithTag("enemy");
        enemyCtr = enemy.GetComponent<EnemyCtr>();
        isActive = true;
        popup = GameObject.FindGameObjectWithTag("popup");
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        Debug.Log(coll.gameObject.name);
        if (coll.gameObject.tag == "defend" && isActive)
        {
            var objectHit = coll.gameObject;
            // A weapon at or above the shield's position is ignored, so only a hit from below
            // sticks.
            if(transform.position.y >= coll.gameObject.transform.position.y)
            {
                return;
            }           
            // Cleared only once it sticks: from here on this script, not Weapon_Controller, counts
            // it and spawns the next one.
            weaponCtr.isActive = false;
            objectHit.SendMessage("Hit");
            isActive = false;
            box.enabled = false;
            rigidBody.velocity = new Vector3(0, 0, 0);
            // Nudged 0.5 up into the shield before parenting; the local pose is then recorded for
            // Update to hold.
            transform.position = transform.position + new Vector3(0, 0.5f, 0);
            transform.parent = objectHit.transform;
            _localPos = transform.localPosition;
            _localRot = transform.localRotation;
            source.PlayOneShot(stickySound);
            MainGame.numOfWeapon--;
            popup.GetComponent<PopUpCtr>().SetPop();
            if(PlayerPrefs.GetInt("NUM_OF_WEAPON") % 2 == 0)
            {
                Instantiate(Resources.Load("Chatbox"), enemy.transform.position + new Vector3(1, 1, 0), Quaternion.identity);
            }
            Debug.Log(MainGame.numOfWeapon);
            // With no weapons left the enemy escapes and spawning is blocked; otherwise the next
            // weapon spawns at once.
            if(MainGame.numOfWeapon <= 0)
            {
                enemyCtr.SetEscape();
                Weapon_Spawn.canSpawn = false;
            } else
            {
                weaponCtr.Spaw();
            }
            
        }      
    }
    // Update is called once per frame
    void Update()
    {
        if (!isActive)
        {
            transform.localPosition = this._localPos;
            transform.localRotation = this._localRot;
        }
    }
}
