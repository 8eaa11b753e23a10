using UnityEngine;
using GoogleMobileAds.Api;

public partial class AdsManager : MonoBehaviour
{
    public string bannerAdUnitId;
    public string interstitialAdUnitId;
    public string rewarededAdUnitId;
    public bool showInitial;
    private BannerView bannerView;
    private InterstitialAd interstitial;
    private RewardBasedVideoAd rewardBasedVideo;

    // Start is called before the first frame update
    void Start()
    {
        // The reward video object is a shared instance and must be fetched before
        // RequestRewardBasedVideo loads into it.
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        RequestBanner();
        RequestInterstitial();
        RequestRewardBasedVideo();
        // All three ads are requested regardless; showInitial only decides whether the banner
        // starts shown or hidden.
        if (!showInitial)
        {
            HideBanner();
        }
        else
        {
            ShowBanner();
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// ShowBanner and HideBanner act on the view created here, so they need Start to have run
    /// first.
    /// </summary>
    private void RequestBanner()
    {
        // Create a 320x50 banner at the bottom of the screen.
        bannerView = new BannerView(bannerAdUnitId, AdSize.Banner, AdPosition.Bottom);
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the banner with the request.
        bannerView.LoadAd(request);
    }

    private void RequestInterstitial()
    {
        // Initialize an InterstitialAd.
        interstitial = new InterstitialAd(interstitialAdUnitId);
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the interstitial with the request.
        interstitial.LoadAd(request);
    }

    private void RequestRewardBasedVideo()
    {
        AdRequest request = new AdRequest.Builder().Build();
        rewardBasedVideo.LoadAd(request, rewarededAdUnitId);
    }

    public void ShowVideo()
    {
        rewardBasedVideo.Show();
    }

    public void ShowBanner()
    {
        bannerView.Show();
    }

    public void HideBanner()
    {
        bannerView.Hide();
    }

    /// <summary>
    /// Like ShowVideo and the banner calls, this assumes Start already created the ad object;
    /// earlier calls hit a null field.
    /// </summary>
    public void ShowInterstitial()
    {
        interstitial.Show();
    }

}
