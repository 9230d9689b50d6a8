/*
 * Shows one random special mode on this button and starts it when clicked. Clicking saves the
 * mode, resets LEVEL to 1 and calls MainGame.RePlay.
 */
using UnityEngine;

public class Special_Button1Click : OnClick {

	private string mode;
	private MainGame mainGame;
	public GameObject specialScreen;
	public Sprite[] spriteTexts;
	public string[] listModes;

	private SpriteRenderer renderer;

	public AudioSource buttonClickSound;

	// Use this for initialization
	void Start () {
		mainGame = Camera.main.GetComponent<MainGame>();
		Transform tr = transform.FindChild("Text");
		renderer = tr.gameObject.GetComponent<SpriteRenderer>();

		// One index picks both the label sprite and the mode, so listModes must be at least as
		// long as spriteTexts. For example, index 2 pairs spriteTexts[2] with listModes[2].
		int index = Random.Range(0, spriteTexts.Length);
		renderer.sprite = spriteTexts[index];
		mode = listModes[index];

	}
	
	override public void onClick () {

		specialScreen.SetActive(false);
		PlayerPrefs.SetString("MODE", mode);
		PlayerPrefs.SetInt("LEVEL", 1);
		mainGame.RePlay();

		if(buttonClickSound)
		{
			buttonClickSound.Play();
		}
	}
}
