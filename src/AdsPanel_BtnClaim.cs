/*
 * Grants 20 weapons when the claim button is clicked. It plays the click sound and adds 20 to the
 * saved weapon count. It spawns weapons if the player had none, restarts the chest countdown and
 * then closes the panel.
 */
using UnityEngine;

public class AdsPanel_BtnClaim : MonoBehaviour {

	public GameObject panel;

	GameObject weaponSpawn;
	GameObject chest;

	// Use this for initialization
	void Start () {
		weaponSpawn = GameObject.FindGameObjectWithTag ("weapon_spawn");
		chest = GameObject.FindGameObjectWithTag ("chest");
	}
	
	public void OnClick () {
		
		GameObject go = GameObject.FindGameObjectWithTag("button_click_sound");		//play sound
        go.GetComponent<AudioSource>().Play();

		int numWeapon = PlayerPrefs.GetInt("NUM_OF_WEAPON", 0);

		numWeapon+=20;

		PlayerPrefs.SetInt("NUM_OF_WEAPON", numWeapon);
		
		
			// This is true only when the count was 0 or less before the grant. For example, 0
			// becomes 20 and triggers a spawn, while 5 becomes 25 and does not.
			if (numWeapon <= 20)
			{
				weaponSpawn.SendMessage("Spaw");
			}

		// Reset restarts the chest's countdown and sets ChestCtr.canTap back to true, so the chest
		// can be tapped again later.
		chest.GetComponent<ChestCtr>().Reset();
		
		Destroy(panel);
	}
}
