// Stand-in for the Heyzap ads SDK: the session start, rewarded videos fetched per tag, and interstitials.
using System.Collections.Generic;
using UnityEngine;

public static class HeyzapAds {
	public const int FLAG_NO_OPTIONS = 0;

	internal static bool started;
	internal static HashSet<string> fetched = new HashSet<string>();

	public static void start (string publisherId, int flags) {
		started = true;
		Debug.Log("Heyzap: started for publisher " + publisherId + " (flags " + flags + ")");
	}

	/// <summary>Forgets the session and every fetched video, as on a fresh launch.</summary>
	public static void Reset () {
		started = false;
		fetched.Clear();
	}
}

/// <summary>Rewarded videos: one fetched for a tag is available until it is shown.</summary>
public static class HZIncentivizedAd {
	public static void fetch () {
		fetch("default");
	}

	public static void fetch (string tag) {
		if (!HeyzapAds.started) {
			Debug.Log("Heyzap: not started, video for tag " + tag + " not fetched");
			return;
		}
		HeyzapAds.fetched.Add(tag);
		Debug.Log("Heyzap: video fetched for tag " + tag);
	}

	public static bool isAvailable (string tag) {
		return HeyzapAds.fetched.Contains(tag);
	}

	public static void show (string tag) {
		if (!HeyzapAds.fetched.Remove(tag)) {
			Debug.Log("Heyzap: no video available for tag " + tag);
			return;
		}
		Debug.Log("Heyzap: video shown for tag " + tag);
	}
}

public static class HZInterstitialAd {
	public static void show () {
		if (!HeyzapAds.started) {
			Debug.Log("Heyzap: not started, interstitial not shown");
			return;
		}
		Debug.Log("Heyzap: interstitial shown");
	}
}
