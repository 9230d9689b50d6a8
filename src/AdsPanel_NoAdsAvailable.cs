/*
 * Closes the no-ads-available panel after playing the click sound, which is looked up by tag each
 * time.
 */
using UnityEngine;

public class AdsPanel_NoAdsAvailable : MonoBehaviour {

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
