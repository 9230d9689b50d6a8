/*
 * Restarts play in normal mode. It saves MODE as "NORMAL" before calling RePlay on the MainGame
 * found on the main camera, then hides the end-game screen.
 */
using UnityEngine;

public class RePlayClick : OnClick {

	private MainGame mainGame;
	public GameObject endGameScreen;
	public AudioSource buttonClickSound;

	// Use this for initialization
	void Start () {
		mainGame = Camera.main.GetComponent<MainGame>();
	}
	
	override public void onClick () {
		PlayerPrefs.SetString("MODE", "NORMAL");
		mainGame.RePlay();
		endGameScreen.SetActive(false);
		if(buttonClickSound)
		{
			buttonClickSound.Play();
		}
	}
}
