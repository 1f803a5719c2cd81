/*
 * Loads and shows AdMob rewarded video and interstitial ads through static members on a singleton.
 * Rewarded video progress is kept as a status string that the SDK callbacks set, and a coins
 * reward is added to the stored money. Update polls every frame: once the configured delay since
 * the last shown ad has passed, it requests an interstitial if none exists, or shows the existing
 * one while the Loading scene is active.
 */
using UnityEngine;
using System;
using GoogleMobileAds.Api;
using GameSettings;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AdsManager : GameSingleton<AdsManager>
{
    
    /// <summary>
    /// Null means no interstitial is loading or loaded. RequestIntersticial and Update both rely on
    /// this, and the close and failed-load handlers reset it to null.
    /// </summary>
    static InterstitialAd interstitial;
    static RewardBasedVideoAd m_videoReward;
    public static bool dontShowInterstitial;
    /// <summary>
    /// Time.time when either kind of ad was last shown. It starts at 0, so the first interstitial
    /// waits the full delay measured from startup.
    /// </summary>
    static float lastAdServedTime;

    /// <summary>
    /// Created on first access, so the four SDK handlers are attached only once to the shared
    /// rewarded video instance.
    /// </summary>
    static RewardBasedVideoAd videoReward
    {
        get
        {

            if (m_videoReward == null)
            {
                m_videoReward = RewardBasedVideoAd.Instance;

                m_videoReward.OnAdFailedToLoad += OnVideoRewardFailedToLoad;
                m_videoReward.OnAdLoaded += OnVideoRewardLoaded;
                m_videoReward.OnAdRewarded += OnVideoRewardRewarded;
                m_videoReward.OnAdClosed += OnVideoRewardClosed;
            }

            return m_videoReward;
        }
    }

    /// <summary>
    /// Holds "loading", "failed", "loaded" or "done", and is null until the first request.
    /// </summary>
    public static string videoRewardStatus { get; private set; }


    static AdRequest GetAdRequest()
    {
        return new AdRequest.Builder().Build();
    }

    public static void RequestVideoReward()
    {
        string adUnitId = "ca-app-pub-0000000000000000/0000000000";

        videoRewardStatus = "loading";

        videoReward.LoadAd(GetAdRequest(), adUnitId);

    }

    static void OnVideoRewardFailedToLoad(object sender, EventArgs args)
    {
        videoRewardStatus = "failed";
    }

    static void OnVideoRewardLoaded(object sender, EventArgs args)
    {
        videoRewardStatus = "loaded";
    }

    static void OnVideoRewardClosed(object sender, EventArgs args)
    {
        videoRewardStatus = "done";
    }

    static void OnVideoRewardRewarded(object sender, Reward args)
    {
        // Only rewards of type "coins" change the game. The amount is cast to int, so 2.9 adds 2.
        if (args.Type == "coins")
        {
            GameSettings.MainSettings.money += ((int)args.Amount);
        }
    }

    public static bool ShowVideoReward()
    {
        if (videoReward.IsLoaded())
        {
            // Showing a rewarded video also restarts the interstitial delay.
            lastAdServedTime = Time.time;
            AdsManager.videoReward.Show();
            return true;
        }
        else return false;
    }

    public static void RequestIntersticial()
    {
        string adUnitId = "ca-app-pub-0000000000000000/1111111111";

        if (AdsManager.interstitial != null)
        {
            Debug.Log("You already have an interstitial ad loading or loaded.");
            return;
        }

        interstitial = new InterstitialAd(adUnitId);
        AdsManager.interstitial.OnAdClosed += OnInterstitialAdClosed;
        // A failed load goes to the close handler, so the ad is destroyed and cleared and Update
        // sends a new request once the delay condition holds.
        AdsManager.interstitial.OnAdFailedToLoad += OnInterstitialAdClosed;
        interstitial.LoadAd(GetAdRequest());
    }

    public static bool ShowInterstitial()
    {
        if (interstitial != null && AdsManager.interstitial.IsLoaded())
        {
            lastAdServedTime = Time.time;
            AdsManager.interstitial.Show();
            return true;
        }
        else return false;
    }

    static void OnInterstitialAdClosed(object sender, EventArgs args)
    {
        interstitial.Destroy();
        interstitial = null;
    }

    void Update()
    {
        string sceneName = SceneManager.GetActiveScene().name;
        float delay = GameSettings.MainSettings.delayBetweenInterstitialAds;
        // The Game scene uses a third of the delay, so 90 seconds becomes 30. Here it only
        // requests ads, because showing happens only in the Loading scene.
        if (sceneName == "Game") delay /= 3f;
        if (!GameSettings.MainSettings.adsFree && Time.time - lastAdServedTime >= delay)
        {
            if (interstitial == null)
            {
                RequestIntersticial();
            }
            else if(sceneName == "Loading")
            {
                ShowInterstitial();
            }
        }
    }
    
    private void OnGUI()
    {

    }

}
