/*
 * Holds a defend object's type, level and the isBroke, isCaptured and isFalling flags, which the
 * movement components check before moving it. SetBroke, SetFall, SetFly and SetCapture hand the
 * object over to physics or to a parent. Update plays a short hit pulse, spins the object
 * slightly, keeps a captured object at its local offset, and destroys it once it is far off the
 * left of the screen.
 */
using UnityEngine;


public class DefendCtr : MonoBehaviour {
	public DEFEND_TYPE type;
	public DEFEND_LEVEL defendLevel;
	private bool isShowEffectHit = false;
	private Vector3 currenScale;
	public bool isBroke = false;
	public GameObject piece1;
	public GameObject piece2;
	private Vector3 _localPosP1;
	private Vector3 _localPosP2;
	public Color color;

	public bool isCaptured = false;
	private Vector3 _localPos;
	public bool isFalling = false;

	void Start () {
	
		transform.Rotate (new Vector3 (0, 0, 1), Random.Range (10f, 180f));

		_localPosP1 = piece1.transform.localPosition;

		_localPosP2 = piece2.transform.localPosition;

		// Every instance runs this loop in its own Start, so each pair of tagged objects ends up
		// ignoring each other whichever starts later.
		GameObject [] arry = GameObject.FindGameObjectsWithTag ("defend");
		for (int i = 0; i < arry.Length; i++) {
			Physics2D.IgnoreCollision(GetComponent<Collider2D>(), arry [i].GetComponent<Collider2D> ());
		}
	}

	public void ShowHitEffect(){
		// The scale is saved only when no pulse is running, so repeated hits don't push the
		// baseline upward.
		if (!isShowEffectHit) {
			isShowEffectHit = true;
			currenScale = transform.localScale;
		}
	}

	public void Hit(){
	}

	/// <summary>
	/// Spawns the Resources "Effect" particles tinted with color, throws the two pieces in opposite
	/// directions under gravity, and hides the main sprite with its collider set to trigger.
	/// </summary>
	public void SetBroke(){
		GameObject g = (GameObject)Instantiate(Resources.Load("Effect"));
		g.transform.position= transform.position;
		g.transform.parent = transform;

		ParticleSystem par = g.GetComponent<ParticleSystem> ();
		par.startColor = color;
		par.Play ();

		isBroke = true;
		Rigidbody2D rigidbody2D = piece1.GetComponent<Rigidbody2D> ();
		rigidbody2D.gravityScale = 2;
		rigidbody2D.velocity = new Vector2 (-3, -3);
		Rigidbody2D rigidbody2D2 = piece2.GetComponent<Rigidbody2D> ();
		rigidbody2D2.gravityScale = 2;
		rigidbody2D2.velocity = new Vector2 (3, 3);

		GetComponent<Rigidbody2D> ().gravityScale = 2;
		GetComponent<SpriteRenderer> ().enabled = false;
		GetComponent<Collider2D>().isTrigger = true;
	}

	public void SetFall(){
		// A broken object keeps its break animation, so falling is ignored.
		if (isBroke) {
			return;
		}

		isFalling = true;
		Rigidbody2D rigidbody2D = GetComponent<Rigidbody2D> ();
		rigidbody2D.gravityScale = 2;
		// Launches upward and outward on the side of x = 0 it is on.
		if (transform.position.x < 0) {
			rigidbody2D.velocity = new Vector2 (-3, 10);
		} else {
			rigidbody2D.velocity = new Vector2 (3, 10);
		}


		piece1.gameObject.SetActive (false);
		piece2.gameObject.SetActive (false);
	}

	/// <summary>
	/// Negative gravity makes the object rise while drifting toward x = 0. isFalling is also set so
	/// the movement components stop.
	/// </summary>
	public void SetFly(){
		if (isBroke) {
			return;
		}
		
		isFalling = true;
		Rigidbody2D rigidbody2D = GetComponent<Rigidbody2D> ();
		rigidbody2D.gravityScale = -2;
		if (transform.position.x < 0) {
			rigidbody2D.velocity = new Vector2 (3, 3);
		} else {
			rigidbody2D.velocity = new Vector2 (-3, 3);
		}
		GetComponent<Collider2D> ().isTrigger = true;

		piece1.gameObject.SetActive (false);
		piece2.gameObject.SetActive (false);
	}


	public void SetCapture(Transform other){
		isCaptured = true;
		transform.SetParent (other);
		// The offset is stored after parenting, and Update reapplies it each frame to keep the
		// object fixed relative to other.
		_localPos = transform.localPosition;
	}


	void Update(){
		if (isShowEffectHit) {
			// Grows by 0.01 a frame until it is about 0.1 above the saved scale, roughly ten
			// frames, then snaps back.
			if (transform.localScale.x < currenScale.x + 0.1f) {
				transform.localScale += new Vector3 (0.01f, 0.01f);
			} else {
				transform.localScale = currenScale;
				isShowEffectHit = false;
			}
		}

		// The spin of up to one degree is applied per frame, so how fast it turns depends on the
		// frame rate.
		transform.Rotate (Vector3.forward * Random.Range (0f, 1f));

		if (isCaptured) {
			transform.localPosition = _localPos;
		}

		Vector2 sPos = Camera.main.WorldToScreenPoint (transform.position);
		// Only the left side is checked: the object is destroyed more than 100 pixels past the
		// left edge.
		if (sPos.x < -100) {
			Destroy (gameObject);
		}
	}

}
