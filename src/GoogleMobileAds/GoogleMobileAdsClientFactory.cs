/*
 * Creates the banner and interstitial ad clients, returning the Android implementation for each ad
 * type and passing the given listener on to it.
 */
namespace GoogleMobileAds
{
    using UnityEngine;


    internal class GoogleMobileAdsClientFactory
    {
        internal static Common.IGoogleMobileAdsBannerClient
                GetGoogleMobileAdsBannerClient(Common.IAdListener listener)
        {
            return new Android.AndroidBannerClient(listener);
        }

        internal static Common.IGoogleMobileAdsInterstitialClient
                GetGoogleMobileAdsInterstitialClient(Common.IAdListener listener) 
        {
            return new Android.AndroidInterstitialClient(listener);
        }
    }
}
