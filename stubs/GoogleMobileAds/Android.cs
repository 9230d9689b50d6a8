// Stand-in for the Google Mobile Ads Unity plugin (GoogleMobileAds.Android): the Android banner and interstitial clients.
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;
using UnityEngine;

namespace GoogleMobileAds.Android {
	/// <summary>Prints each change of the banner.</summary>
	public class AndroidBannerClient : IGoogleMobileAdsBannerClient {
		private IAdListener listener;
		private string adUnitId;

		public AndroidBannerClient (IAdListener listener) {
			this.listener = listener;
		}

		public void CreateBannerView (string adUnitId, AdSize adSize, AdPosition position) {
			this.adUnitId = adUnitId;
			Debug.Log("Banner " + adUnitId + " created: " + adSize.Width + "x" + adSize.Height + " at " + position);
		}

		// As on Android, a banner shows itself once its ad has loaded.
		public void LoadAd (AdRequest request) {
			Debug.Log("Banner " + adUnitId + " loaded and shown");
			listener.FireAdLoaded();
		}

		public void ShowBannerView () {
			Debug.Log("Banner " + adUnitId + " shown");
		}

		public void HideBannerView () {
			Debug.Log("Banner " + adUnitId + " hidden");
		}
	}

	public class AndroidInterstitialClient : IGoogleMobileAdsInterstitialClient {
		private IAdListener listener;

		public AndroidInterstitialClient (IAdListener listener) {
			this.listener = listener;
		}
	}
}
