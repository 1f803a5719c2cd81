// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api): an ad loads at once; showing it
// closes it, and the rewarded video first rewards a fixed number of coins.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class InterstitialAd
    {
        bool loaded;
        public event EventHandler<EventArgs> OnAdLoaded;
#pragma warning disable CS0067 // nothing fails to load here
        public event EventHandler<EventArgs> OnAdFailedToLoad;
#pragma warning restore CS0067
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { }

        /// <summary>
        /// Loads at once and raises OnAdLoaded before returning, whereas the real plug-in requests
        /// the ad over the network and raises its events later.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("Interstitial ad shown.");
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy() { loaded = false; }
    }

    public class RewardBasedVideoAd
    {
        /// <summary>The coins that a watched video rewards.</summary>
        public const double RewardAmount = 10;

        static RewardBasedVideoAd instance;
        bool loaded;

        public static RewardBasedVideoAd Instance => instance ??= new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdLoaded;
#pragma warning disable CS0067 // nothing fails to load here
        public event EventHandler<EventArgs> OnAdFailedToLoad;
#pragma warning restore CS0067
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("Rewarded video shown.");
            OnAdRewarded?.Invoke(this, new Reward { Type = "coins", Amount = RewardAmount });
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
