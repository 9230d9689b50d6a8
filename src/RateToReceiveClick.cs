using UnityEngine;

public class RateToReceiveClick : MonoBehaviour {
    public GameObject panel;
    private GameObject weaponSpawn;
    private string bundleID = "com.examplestudio.42monsters";  // your app's bundle ID
    private string appleID = "YOUR_APPLE_ID";       // your app's apple ID (this has to be filled in for iOS - find this number in your iTunes Connect page for your app)
	// Use this for initialization
	void Start () {
        weaponSpawn = GameObject.FindGameObjectWithTag("weapon_spawn");
	}

	/// <summary>
	/// The reward is granted only once, based on the saved "HAS_RATE" flag and not on whether the
	/// store page was really opened.
	/// </summary>
	public void OnClick(){
		if (PlayerPrefs.GetString("HAS_RATE") == "YES") {

		} else {
			PlayerPrefs.SetString("HAS_RATE", "YES");
			var source = GameObject.FindGameObjectWithTag ("button_click_sound");
			source.GetComponent<AudioSource> ().Play ();
			Application.OpenURL ("market://details?id=" + GameConst.Instance().GetBundleId());

			int numOfWeapon = PlayerPrefs.GetInt("NUM_OF_WEAPON");
			numOfWeapon += 30;
			PlayerPrefs.SetInt("NUM_OF_WEAPON", numOfWeapon);
            // A total of 30 or less means the stock was empty before the bonus, so a new weapon is
            // spawned.
            if (numOfWeapon <= 30)
            {
                weaponSpawn.SendMessage("Spaw");
            }
			Destroy (panel);
		}
	}
}
