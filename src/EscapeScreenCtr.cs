/*
 * Escape screen. A tap on its collider ends the enemy's escape through isEscapeDone and adds one
 * to the static loseCounter. The seal sound plays 1.4 s after the screen starts.
 */
using UnityEngine;

public class EscapeScreenCtr : MonoBehaviour {
    public static int loseCounter = 0;
    private GameObject enemy;
    private EnemyCtr enemyCtr;
    private AudioSource audio;
    private float timer;
    private bool isPlaySeal;
    public AudioClip sealSound;
	// Use this for initialization
	void Start () {
        audio = GetComponent<AudioSource>();
        enemy = GameObject.FindGameObjectWithTag("enemy");
        enemyCtr = enemy.GetComponent<EnemyCtr>();
	}

    void OnMouseDown()
    {
        // Clearing the flag makes Update play the seal sound again 1.4 s after the tap.
        isPlaySeal = false;
        enemyCtr.isEscapeDone = true;
        loseCounter++;
    }
	
	// Update is called once per frame
	void Update () {
		if (!isPlaySeal)
        {
            timer += Time.deltaTime;
            if (timer > 1.4f)
            {
                timer = 0;
                isPlaySeal = true;
                audio.PlayOneShot(sealSound);
            }
        }
	}
}
