// Stand-in for the Audience Network SDK (AudienceNetwork), not an ad service: a load answers on a
// later frame, loaded or, when AdStandIn.audienceFills is off, failed; shows print what they show.
using UnityEngine;

namespace AudienceNetwork
{
    public class AdView
    {
        public FBAdViewBridgeErrorCallback adViewDidFailWithError;
        public FBAdViewBridgeCallback AdViewDidClick;
        public FBAdViewBridgeCallback AdViewDidLoad;
        bool onScreen;

        public AdView(string placementId, AdSize size) { }

        public void Register(GameObject gameObject) { }

        public void LoadAd()
        {
            AdStandIn.later(() =>
            {
                if (AdStandIn.audienceFills) AdViewDidLoad?.Invoke();
                else adViewDidFailWithError?.Invoke("No fill");
            });
        }

        public void Show(double y)
        {
            onScreen = true;
            AdStandIn.onScreen("Audience Network banner shown at y=" + y, 1);
            AdStandIn.bannerClick = () => AdViewDidClick?.Invoke();
        }

        // Releases the banner: it leaves the screen.
        public void Dispose()
        {
            if (onScreen) AdStandIn.onScreen("Audience Network banner destroyed", -1);
            onScreen = false;
        }
    }

    public class InterstitialAd
    {
        public FBInterstitialAdBridgeErrorCallback InterstitialAdDidFailWithError;
        public FBInterstitialAdBridgeCallback interstitialAdDidClose;
        public FBInterstitialAdBridgeCallback InterstitialAdDidLoad;
        bool loaded;

        public InterstitialAd(string placementId) { }

        public void Register(GameObject gameObject) { }

        public void LoadAd()
        {
            AdStandIn.later(() =>
            {
                loaded = AdStandIn.audienceFills;
                if (loaded) InterstitialAdDidLoad?.Invoke();
                else InterstitialAdDidFailWithError?.Invoke("No fill");
            });
        }

        // A loaded interstitial is used up by its show; one not loaded shows nothing.
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("Audience Network interstitial shown");
            AdStandIn.later(() => interstitialAdDidClose?.Invoke());
        }

        // Releases the interstitial: it can no longer be shown.
        public void Dispose() { loaded = false; }
    }
}

namespace AudienceNetwork.Utility
{
    public static class AdUtility
    {
        public static double height() { return Screen.height; }
    }
}
