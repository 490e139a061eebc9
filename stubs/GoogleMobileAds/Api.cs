// Stand-in for the AdMob SDK (GoogleMobileAds.Api), not an ad service: a load answers on a later
// frame, loaded or, when AdStandIn.admobFills is off, failed; shows print what they show.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition
    {
        Bottom
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Carries no type or amount here, unlike the SDK's Reward, which has both.
    /// </summary>
    public class Reward : EventArgs
    {
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }

    public class AdMobAd
    {
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        internal bool loaded, onScreen;

        public bool IsLoaded() { return loaded; }

        internal void load(Action shown)
        {
            AdStandIn.later(() =>
            {
                if (!AdStandIn.admobFills)
                {
                    OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs());
                    return;
                }
                loaded = true;
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
                shown?.Invoke();
            });
        }

        // A loaded ad is used up by its show; one not loaded shows nothing.
        internal bool show(string what)
        {
            if (!loaded) return false;
            loaded = false;
            Debug.Log("AdMob " + what + " shown");
            open();
            return true;
        }

        // Releases the ad: it can no longer be shown, and a banner leaves the screen.
        public void Destroy()
        {
            loaded = false;
            if (onScreen) AdStandIn.onScreen("AdMob banner destroyed", -1);
            onScreen = false;
        }

        internal void open() { OnAdOpening?.Invoke(this, EventArgs.Empty); }

        internal void close() { OnAdClosed?.Invoke(this, EventArgs.Empty); }
    }

    public class BannerView : AdMobAd
    {
        readonly AdPosition position;

        /// <summary>
        /// The ad unit id and size are ignored here; the SDK uses them to request and size the
        /// banner.
        /// </summary>
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { this.position = position; }

        public void LoadAd(AdRequest request)
        {
            load(() =>
            {
                onScreen = true;
                AdStandIn.onScreen("AdMob banner shown at the " + position, 1);
                AdStandIn.bannerClick = () =>
                {
                    open();
                    close();
                };
            });
        }
    }

    public class InterstitialAd : AdMobAd
    {
        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request) { load(null); }

        public void Show()
        {
            if (show("interstitial")) AdStandIn.later(close);
        }
    }

    public class RewardBasedVideoAd : AdMobAd
    {
        public static RewardBasedVideoAd Instance { get; internal set; } = new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId) { load(null); }

        public void Show()
        {
            if (!show("rewarded video")) return;
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            AdStandIn.later(() =>
            {
                OnAdRewarded?.Invoke(this, new Reward());
                close();
            });
        }
    }
}
