using UnityEngine;
using Spine;

/// <summary>
/// Chat bubble with a random skin, destroyed after timeToDestroy seconds.
/// </summary>
public class ChatboxCtr : MonoBehaviour {
	
	public float timeToDestroy = 2.5f;
	private SkeletonAnimation anim;
	private float timer;

	// Use this for initialization
	void Start () {
		anim = GetComponent<SkeletonAnimation>();
		// Random.Range with ints excludes the top, so skins are named "1" through "26".
		anim.skeleton.SetSkin(""+Random.Range(1, 27));
	}
	
	// Update is called once per frame
	void Update () {
		
		timer += Time.deltaTime;

		if ( timer > timeToDestroy){
			timer = 0;
			Destroy(this.gameObject);
		}
	}
}
