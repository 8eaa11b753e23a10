// Stand-in for the Google Mobile Ads plug-in's API (GoogleMobileAds.Api), written for this project
// so its scripts run without the ad network: loading and showing only change state and are logged.
// No ad is fetched, and nothing is paid or rewarded. A load completes on the next frame, handed to
// the main thread through MobileAdsEventExecutor as the plug-in's callbacks are.
using System;
using GoogleMobileAds.Common;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        internal static void Loaded(Action done)
        {
            MobileAdsEventExecutor.Initialize();
            MobileAdsEventExecutor.ExecuteInUpdate(done);
        }

        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition { Top, Bottom }

    public class BannerView
    {
        public readonly string adUnitId;
        public bool isLoaded, isShown;

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            AdRequest.Loaded(() =>
            {
                isLoaded = true;
                Debug.Log("Banner loaded: " + adUnitId);
            });
        }

        public void Show()
        {
            isShown = true;
            Debug.Log("Banner shown");
        }

        public void Hide()
        {
            isShown = false;
            Debug.Log("Banner hidden");
        }
    }

    /// <summary>Shown only when loaded; showing uses up the loaded ad.</summary>
    public class InterstitialAd
    {
        public readonly string adUnitId;
        public bool isLoaded;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            AdRequest.Loaded(() =>
            {
                isLoaded = true;
                Debug.Log("Interstitial loaded: " + adUnitId);
            });
        }

        public void Show()
        {
            Debug.Log("Interstitial " + (isLoaded ? "shown" : "not loaded"));
            isLoaded = false;
        }
    }

    /// <summary>One shared instance; showing plays the loaded video but grants no reward.</summary>
    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        public string adUnitId;
        public bool isLoaded;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            AdRequest.Loaded(() =>
            {
                isLoaded = true;
                Debug.Log("Rewarded video loaded: " + adUnitId);
            });
        }

        public void Show()
        {
            Debug.Log("Rewarded video " + (isLoaded ? "shown" : "not loaded"));
            isLoaded = false;
        }
    }
}
