// Stand-in for Facebook Audience Network (AudienceNetwork): a native ad that loads blank content (its icon and cover a blank image file) on the next frame and reports impression and click.
using System;
using System.IO;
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

        public string Title => "Blank native ad (ad stand-in)";
        public string IconImageURL => BlankImageURL();
        public string CoverImageURL => BlankImageURL();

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

        /// A blank 1x1 PNG in the temporary folder, as a file:// address.
        static string BlankImageURL()
        {
            string path = Path.Combine(Path.GetTempPath(), "audience-network-blank-ad.png");
            if (!File.Exists(path)) File.WriteAllBytes(path, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8DwHwAFBQIAX8jx0gAAAABJRU5ErkJggg=="));
            return new Uri(path).AbsoluteUri;
        }

        public void ExternalClick() { if (loaded) NativeAdDidClick?.Invoke(); }
    }
}
