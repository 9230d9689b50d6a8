/*
 * Handles the button that offers a rewarded video for 20 weapons. If an ad for the "default"
 * placement is ready and the static quota is above zero, it shows the ad, grants the weapons in
 * the same click, spends one unit of quota, fetches the next ad and logs an analytics event.
 * Otherwise it opens the no-ads panel. The offer panel is destroyed in both cases.
 */
using UnityEngine;

public class AdsPanel_BtnOk : MonoBehaviour {

	public GameObject panel;

    GameObject weaponSpawn;
    public GameObject adsPanelNoAdsAvailable;


    void Start()
    {
        weaponSpawn = GameObject.FindGameObjectWithTag("weapon_spawn");
    }

	public void OnClick () {
		
		GameObject go = GameObject.FindGameObjectWithTag("button_click_sound");		//play sound
        go.GetComponent<AudioSource>().Play();
        
		// Both checks must pass: an ad must be loaded for the "default" placement, and
		// AdsCtr.maxtimesToShowRewardVideo must still be positive.
		if( HZIncentivizedAd.isAvailable("default") && AdsCtr.maxtimesToShowRewardVideo >0){
			HZIncentivizedAd.show("default");
            //save
            int numWeapon = PlayerPrefs.GetInt("NUM_OF_WEAPON", 0);

            numWeapon += 20;

            PlayerPrefs.SetInt("NUM_OF_WEAPON", numWeapon);

            
            // A spawn happens only when the player had 0 weapons or fewer before this grant (0
            // becomes 20).
            if (numWeapon <= 20)
            {
                weaponSpawn.SendMessage("Spaw");
            }

			AdsCtr.maxtimesToShowRewardVideo--;
			// This requests the next ad right away, so a later click can find one available.
			HZIncentivizedAd.fetch("default");
			Analytics.Flurry.Instance.LogEvent("Videos Ads Reward: ", new System.Collections.Generic.Dictionary<string, string>(){ { "Videos Ads Reward:", "1+" } });
			
		}else{
            GameObject go2 = GameObject.Instantiate(adsPanelNoAdsAvailable);
            // The "dialog" tag lets ChestCtr find and destroy this panel before it opens another
            // dialog.
            go2.tag = "dialog";
		}

		Debug.Log("Heyzap ~~~~~~~~~~~~~~~~~~~~~~~~~~~");
		Destroy(panel);
	}   
}
