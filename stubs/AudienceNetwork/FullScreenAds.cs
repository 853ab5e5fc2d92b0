// Stand-in for Facebook Audience Network (AudienceNetwork) interstitial and rewarded-video ads: a blank ad that loads on the next frame, shows for a few seconds and closes.
using UnityEngine;
using UnityEngine.UI;
using SdkStandIns;

namespace AudienceNetwork
{
    public delegate void FBInterstitialAdBridgeCallback();
    public delegate void FBRewardedVideoAdBridgeCallback();
    public delegate void FBInterstitialAdBridgeErrorCallback(string error);
    public delegate void FBRewardedVideoAdBridgeErrorCallback(string error);

    public abstract class FullScreenAd
    {
        const int kShowFrames = 90;
        readonly string kind;
        bool loaded;

        protected FullScreenAd(string inKind) { kind = inKind; }

        public void LoadAd() => Later.Run(() => loaded = true);

        public bool IsValid() => loaded;

        public bool Show()
        {
            if (!loaded) return false;
            loaded = false;
            var screen = new GameObject("AudienceNetwork" + kind);
            Object.DontDestroyOnLoad(screen);
            var label = new GameObject("AdText");
            label.transform.SetParent(screen.transform, false);
            label.AddComponent<Text>().text = "Blank " + kind + " (ad stand-in)";
            Later.Run(() => { Object.Destroy(screen); Finished(); }, kShowFrames);
            return true;
        }

        protected abstract void Finished();
    }

    public sealed class InterstitialAd : FullScreenAd
    {
        public InterstitialAd(string placementId) : base("InterstitialAd") { }

        public FBInterstitialAdBridgeCallback InterstitialAdDidClose { get; set; }
        public FBInterstitialAdBridgeErrorCallback InterstitialAdDidFailWithError { get; set; }

        protected override void Finished() => InterstitialAdDidClose?.Invoke();
    }

    public sealed class RewardedVideoAd : FullScreenAd
    {
        public RewardedVideoAd(string placementId) : base("RewardedVideoAd") { }

        public FBRewardedVideoAdBridgeCallback RewardedVideoAdComplete { get; set; }
        public FBRewardedVideoAdBridgeCallback RewardedVideoAdDidClose { get; set; }
        public FBRewardedVideoAdBridgeErrorCallback RewardedVideoAdDidFailWithError { get; set; }

        /// <summary>
        /// In this stub every showing fires RewardedVideoAdComplete before DidClose; the real SDK
        /// fires it only for a video watched to the end.
        /// </summary>
        protected override void Finished() { RewardedVideoAdComplete?.Invoke(); RewardedVideoAdDidClose?.Invoke(); }
    }
}
