using UnityEngine;

public class ShootingEffectCtr : MonoBehaviour {

    private float timer;
    public float timeToDestroy = 2;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        timer += Time.deltaTime;
        // The object destroys itself timeToDestroy seconds after it is created.
        if (timer > timeToDestroy) {
            timer = 0;
            Destroy(this.gameObject);
        }
	}
}
