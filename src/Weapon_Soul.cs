/*
 * Keeps a ghost weapon untouchable until it has risen maxDistanceGhost above its start; only then
 * its circle collider turns on and the "visible" animation plays.
 */
using UnityEngine;

public class Weapon_Soul : MonoBehaviour
{
    public float maxDistanceGhost;
    private Vector3 startPos;
    private Collider2D coll;
    private SkeletonAnimation anim;
    private bool isGod = true;
    // Use this for initialization
    void Start()
    {
        startPos = transform.position;
        coll = GetComponent<CircleCollider2D>();
        coll.enabled = false;
        anim = GetComponent<SkeletonAnimation>();
    }

    // Update is called once per frame
    void Update()
    {
        // Only upward travel counts, and isGod makes the switch happen a single time.
        if (transform.position.y - startPos.y >= maxDistanceGhost && isGod)
        {
            coll.enabled = true;
            isGod = false;
            anim.AnimationName = "visible";
            anim.Reset();
        }
    }
}
