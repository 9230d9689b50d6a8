/*
 * Logs the click and opens the store page for the bundle id from GameConst.
 */
using UnityEngine;

public class RateInPoster : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	public void Rate () {
		Debug.Log("RATE CLICK");
		
		Application.OpenURL("market://details?id="+GameConst.Instance().GetBundleId());
	}
}
