/*
 * Switches from the end-game screen to the special-mode screen and plays the click sound if one is
 * set.
 */
using UnityEngine;

public class SpicalClick : OnClick {

	public GameObject endGameScreen;
	public GameObject specialScreen;

	public AudioSource buttonClickSound;
	// Use this for initialization
	void Start () {
	
	}
	
	override public void onClick () {

		endGameScreen.SetActive(false);
		specialScreen.SetActive(true);

		if(buttonClickSound)
		{
			buttonClickSound.Play();
		}
	}
}
