/*
 * Returns from the special-mode screen to the end-game screen and plays the click sound if one is
 * set.
 */
using UnityEngine;

public class Special_BackClick : OnClick {
	public GameObject endGameScreen;
	public GameObject specialScreen;

	public AudioSource buttonClickSound;
	// Use this for initialization
	void Start () {
	
	}
	
	override public void onClick () {

		endGameScreen.SetActive(true);
		specialScreen.SetActive(false);

		if(buttonClickSound)
		{
			buttonClickSound.Play();
		}
	}
}
