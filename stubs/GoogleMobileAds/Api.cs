// Stand-in for the Google Mobile Ads Unity plugin (GoogleMobileAds.Api): BannerView, AdSize, AdPosition and AdRequest.
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api {
	/// <summary>A banner whose work is done by the platform client the plugin's factory gives it.</summary>
	public class BannerView : IAdListener {
		private IGoogleMobileAdsBannerClient client;

		public BannerView (string adUnitId, AdSize adSize, AdPosition position) {
			client = GoogleMobileAdsClientFactory.GetGoogleMobileAdsBannerClient(this);
			client.CreateBannerView(adUnitId, adSize, position);
		}

		public void LoadAd (AdRequest request) {
			client.LoadAd(request);
		}

		public void Show () {
			client.ShowBannerView();
		}

		public void Hide () {
			client.HideBannerView();
		}

		// Nothing in the game listens for the banner's events.
		void IAdListener.FireAdLoaded () {
		}
	}

	public class AdSize {
		public static readonly AdSize Banner = new AdSize(320, 50);

		private int width;
		private int height;

		public AdSize (int width, int height) {
			this.width = width;
			this.height = height;
		}

		public int Width {
			get { return width; }
		}

		public int Height {
			get { return height; }
		}
	}

	public enum AdPosition {
		Top
	}

	/// <summary>An ad request; built with AdRequest.Builder.</summary>
	public class AdRequest {
		private AdRequest () {
		}

		public class Builder {
			public AdRequest Build () {
				return new AdRequest();
			}
		}
	}
}
