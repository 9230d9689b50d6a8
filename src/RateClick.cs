/*
 * Hides the end-game screen, plays the click sound if one is set, and opens the store page for the
 * bundle id from GameConst.
 */
using UnityEngine;

public class RateClick : OnClick {

	private string appleID = "YOUR_APPLE_APP_ID";
	public GameObject endGameScreen;
	public AudioSource buttonClickSound;

	// Use this for initialization
	void Start () {
	
	}
	
	override public void onClick () {

		endGameScreen.SetActive(false);

		if(buttonClickSound)
		{
			buttonClickSound.Play();
		}
		Application.OpenURL("market://details?id="+GameConst.Instance().GetBundleId());
	}
}
