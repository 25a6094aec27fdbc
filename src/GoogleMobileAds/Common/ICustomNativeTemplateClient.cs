using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Handles results for the ICustomNativeTemplateClient.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {
        // Gets the custom native template id.
        string GetTemplateId();

        // Gets list of image asset as bytes array with the given key.
        byte[] GetImageByteArray(string key);

        // Gets list of all available asset names.
        List<string> GetAvailableAssetNames();

        // Gets the text asset for the given key.
        string GetText(string key);

        // Performs the click action.
        void PerformClick(string assetName);

        // Records an impression.
        void RecordImpression();
    }
}
