// Stand-in for the Google Mobile Ads Unity plugin (GoogleMobileAds.Common): the listener and client interfaces.
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common {
	/// <summary>What a platform client tells the ad it works for.</summary>
	public interface IAdListener {
		void FireAdLoaded ();
	}

	public interface IGoogleMobileAdsBannerClient {
		void CreateBannerView (string adUnitId, AdSize adSize, AdPosition position);
		void LoadAd (AdRequest request);
		void ShowBannerView ();
		void HideBannerView ();
	}

	public interface IGoogleMobileAdsInterstitialClient {
	}
}
