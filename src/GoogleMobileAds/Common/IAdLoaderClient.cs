using GoogleMobileAds.Api;
using System;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// LoadAd returns nothing, so results arrive only through the two events below.
    /// </summary>
    public interface IAdLoaderClient
    {
        // Loads an ad.
        void LoadAd(AdRequest request);

        // Ad loader's AdFailedToLoad event.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Ad loader's CustomNativeTemplateAdLoaded event.
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;
    }
}
