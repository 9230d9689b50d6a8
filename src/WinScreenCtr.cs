/*
 * Plays the win screen: the skeleton animation is frozen for the first second, the balloon pop
 * sounds 3.43 s after start, and after 5 s the lose counter is reset and the screen destroys
 * itself.
 */
using UnityEngine;

public class WinScreenCtr : MonoBehaviour {
    private float timer = 0;
    private bool isShow = false;
    private SkeletonAnimation anim;
    private AudioSource ballonPop;
    // Use this for initialization
    void Start () {
        anim = GetComponent<SkeletonAnimation>();
        anim.timeScale = 0;
        ballonPop = GetComponent<AudioSource>();
        ballonPop.PlayDelayed(3.43f);
	}
	
	// Update is called once per frame
	void Update () {
        timer += Time.deltaTime;
        if(timer > 1 && !isShow) {
            anim.timeScale = 1;
        }
        if(timer > 5) {
            EscapeScreenCtr.loseCounter = 0;
            Destroy(gameObject);
        }
	}
}
