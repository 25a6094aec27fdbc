using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Specifies the types of native ads available.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// Custom native ads.
        /// </summary>
        CustomTemplate
    }
}
