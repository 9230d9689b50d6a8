/*
 * Opens the Android store's publisher search for the publisher that GameConst returns.
 */
using UnityEngine;

public class MoreGameBtn : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	public void OnClick () {

		Application.OpenURL("market://search?q=pub:"+GameConst.Instance().GetPublisher());
	}
}
