/*
 * Scrolls a sprite left at speed units per second while the shared background flag or its own
 * always-run flag is set, and wraps it to sit behind a partner sprite.
 */
using UnityEngine;

public class Background_Scroll : MonoBehaviour {
	public float speed;
	private SpriteRenderer render;
	private Vector3 resetPos;
	public GameObject other;

	public bool isAlwayRun;

	// Use this for initialization
	void Start () {
		render = GetComponent<SpriteRenderer>();
		resetPos = new Vector3 (render.bounds.size.x ,0 ,0);
	
	}
	
	// Update is called once per frame
	void Update () {
		if(BackgroundCtr.isRunning || isAlwayRun)
		{
			if(transform.position.x <= -resetPos.x)
			{
				transform.position = other.transform.position + resetPos;
			}
			transform.position += new Vector3(-speed * Time.deltaTime,0,0);
		}
	}
}
