/*
 * Closes the ad offer panel after playing the shared click sound, which is found by tag on every
 * click.
 */
using UnityEngine;

public class AdsPanel_Btn_No : MonoBehaviour {

	public GameObject panel;

	// Use this for initialization
	void Start () {
	
	}
	
	public void OnClick () {

		GameObject go = GameObject.FindGameObjectWithTag("button_click_sound");		//play sound
        go.GetComponent<AudioSource>().Play();

		Destroy(panel);
	}
}
