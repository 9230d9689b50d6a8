/*
 * Shows the saved weapon count on a child text mesh and rereads it from PlayerPrefs every frame.
 * At start it moves the object horizontally to 10% of the screen width, keeping its screen height
 * and depth.
 */
using UnityEngine;

public class BagCtr : MonoBehaviour {

	private TextMesh textMesh;
	// Use this for initialization
	void Start () {
		textMesh = GetComponentInChildren<TextMesh> ();
		textMesh.text = "" + PlayerPrefs.GetInt ("NUM_OF_WEAPON");
		Vector3 ScreenPos = Camera.main.WorldToScreenPoint(this.transform.position);
		ScreenPos.x = Screen.width * 0.1f;
		this.transform.position = Camera.main.ScreenToWorldPoint (ScreenPos);
	}
	
	// Update is called once per frame
	void Update () {
		textMesh.text = "" + PlayerPrefs.GetInt ("NUM_OF_WEAPON");
	}
}
