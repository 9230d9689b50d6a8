/*
 * Starts the Heyzap ad SDK and a Flurry analytics session on Awake and prefetches a rewarded ad;
 * every frame it checks the static countdown and shows an interstitial once that countdown reaches
 * zero or below.
 */
using UnityEngine;
using Analytics;

public class AdsCtr : MonoBehaviour {
	public static int timeToShowFullScreenAds = 4;
	public static int maxtimesToShowRewardVideo = 4;

	private string flurryIOSApiKey = "YOUR_FLURRY_IOS_API_KEY";
	private string flurryAndroidKey = "YOUR_FLURRY_ANDROID_API_KEY";

	void Awake ()
	{
		HeyzapAds.start ("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS );
		HZIncentivizedAd.fetch();
		Debug.Log ("Heyzap setup");
		MonoSingleton<Flurry>.Instance.StartSession (flurryIOSApiKey, flurryAndroidKey);
		MonoSingleton<Flurry>.Instance.LogUserID("42 Monsters");
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(timeToShowFullScreenAds <= 0 )
		{
			// Resetting to 4 before showing keeps the next frame from showing another ad.
			timeToShowFullScreenAds = 4;
			HZInterstitialAd.show ();
			Debug.Log ("Show Ads");
		}
	}
}
