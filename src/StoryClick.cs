/*
 * Closes the story board when clicked, then shows the poster or the end-game screen depending on
 * MainGame.level. The button's own sprite appears only after 11 seconds.
 */
using UnityEngine;

public class StoryClick : OnClick {

	public GameObject storyBoard;
	public GameObject poster;
	public GameObject endgame;

	private SpriteRenderer renderer;
	private float timer;
	public AudioSource buttonClickSound;

	// Use this for initialization
	void Start () {
		renderer = GetComponent<SpriteRenderer>();
		renderer.enabled = false;
		poster.SetActive(false);
	}
	
	override public void onClick () {
		
		storyBoard.SetActive(false);
		// Levels up to 42 show the poster and hide the end-game screen. Higher levels show the
		// end-game screen.
		if(MainGame.level <= 42)
		{
			poster.SetActive(true);
			endgame.SetActive(false);
		}else
		{
			endgame.SetActive(true);
		}
		if(buttonClickSound)
		{
			buttonClickSound.Play();
		}
	}

	// Update is called once per frame
	void Update () {
		
		timer += Time.deltaTime;

		if ( timer > 11f && timer < 20f){
			renderer.enabled = true;
			// Jumping to 20 makes the 11-20 window false from now on, so the sprite is enabled
			// only once.
			timer = 20;
		}

	}
}
