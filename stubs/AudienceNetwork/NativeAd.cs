// Stand-in for Facebook Audience Network (AudienceNetwork): a native ad that loads blank content on the next frame and reports impression and click.
using UnityEngine;
using UnityEngine.UI;
using SdkStandIns;

namespace AudienceNetwork
{
    public delegate void FBNativeAdBridgeCallback();
    public delegate void FBNativeAdBridgeErrorCallback(string error);

    public sealed class NativeAd
    {
        GameObject registered;
        bool loaded, impressionLogged;

        public NativeAd(string placementId) { }

        public string Title => string.Empty;
        public string IconImageURL => string.Empty;
        public string CoverImageURL => string.Empty;

        public FBNativeAdBridgeCallback NativeAdDidLoad { get; set; }
        public FBNativeAdBridgeCallback NativeAdWillLogImpression { get; set; }
        public FBNativeAdBridgeErrorCallback NativeAdDidFailWithError { get; set; }
        public FBNativeAdBridgeCallback NativeAdDidClick { get; set; }

        public void LoadAd()
        {
            Later.Run(() =>
            {
                loaded = true;
                NativeAdDidLoad?.Invoke();
                LogImpression();
            });
        }

        public void RegisterGameObjectForImpression(GameObject gameObject, Button[] clickableButtons)
        {
            registered = gameObject;
            impressionLogged = false;
            if (loaded) Later.Run(LogImpression);
        }

        void LogImpression()
        {
            if (!loaded || impressionLogged || registered == null) return;
            impressionLogged = true;
            NativeAdWillLogImpression?.Invoke();
        }

        public void ExternalClick() { if (loaded) NativeAdDidClick?.Invoke(); }
    }
}
