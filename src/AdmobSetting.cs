using System;
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;


public class AdmobSetting : MonoBehaviour
{

    [Header("Admob Interstitial")]
    //Interstitial
    public string interstitial_Android;
    public string interstitial_IOS;

    [Header("Admob banner")]
    //Banner
    public string Banner_Android;
    public string Banner_IOS;

    [Header("Admob rewarded video")]
    //rv
    public string Rv_Android;
    public string Rv_IOS;


    public static AdmobSetting instance;
    private InterstitialAd interstitial;
    private BannerView bannerView;
    private RewardBasedVideoAd rewardBasedVideo;
    private bool rewardHandlersRegistered;
    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        instance = this;

        DontDestroyOnLoad(this.gameObject);
    }
    // Use this for initialization
    void Start()
    {

        reqestInterstitial();
        RequestBanner();


        this.RequestRewardBasedVideo();

    }

    //interstitial functions
    public void reqestInterstitial()
    {
        string adUnitId = interstitial_Android;
        if (interstitial != null)
        {
            interstitial.Destroy();
        }
        interstitial = new InterstitialAd(adUnitId);

        // Called when an ad request has successfully loaded.
        this.interstitial.OnAdLoaded += this.HandleInterstitialLoaded;
        // Called when an ad request failed to load.
        this.interstitial.OnAdFailedToLoad += this.HandleInterstitialFailedToLoad;
        // Called when an ad is shown.
        this.interstitial.OnAdOpening += this.HandleInterstitialOpened;
        // Called when the ad is closed.
        this.interstitial.OnAdClosed += this.HandleInterstitialClosed;
        // Called when the ad click caused the user to leave the application.
        this.interstitial.OnAdLeavingApplication += this.HandleInterstitialLeftApplication;

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the interstitial with the request.
        this.interstitial.LoadAd(request);

    }


    public void showinterstitial()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        else
        {
            reqestInterstitial();
        }

    }



    private void RequestBanner()
    {
        string adUnitId = Banner_Android;


#if UNITY_EDITOR

        adUnitId = "unused";

#endif

        // Create a 320x50 banner at the bottom of the screen.
        bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
        bannerView.OnAdLoaded += this.HandleAdLoaded1;
        bannerView.OnAdFailedToLoad += this.HandleAdFailedToLoad;
        bannerView.OnAdOpening += this.HandleAdOpened1;
        bannerView.OnAdClosed += this.HandleAdClosed1;
        bannerView.OnAdLeavingApplication += this.HandleAdLeftApplication;

        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);

    }

    public void showBanner()
    {
        bannerView.Show();
    }

    public void hidebanner()
    {
        bannerView.Hide();
    }

    private void RequestRewardBasedVideo()
    {

        string adUnitId = Rv_Android;
        #if UNITY_EDITOR

        adUnitId = "unused";

        #endif

        // Get singleton reward based video ad reference.
        this.rewardBasedVideo = RewardBasedVideoAd.Instance;

        // RewardBasedVideoAd is a singleton, so handlers should only be registered once.
        if (!rewardHandlersRegistered)
        {
            this.rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
            this.rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
            this.rewardBasedVideo.OnAdOpening += this.HandleRewardBasedVideoOpened;
            this.rewardBasedVideo.OnAdStarted += this.HandleRewardBasedVideoStarted;
            this.rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
            this.rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
            this.rewardBasedVideo.OnAdLeavingApplication += this.HandleRewardBasedVideoLeftApplication;
            rewardHandlersRegistered = true;
        }

        AdRequest request = new AdRequest.Builder().Build();
        // Load the rewarded video ad with the request.
        this.rewardBasedVideo.LoadAd(request, adUnitId);
    }

    public void showRV()
    {


        if (this.rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
        else
        {
            RequestRewardBasedVideo();
        }

    }
    public bool isRewardAdLoad()
    {

        return this.rewardBasedVideo.IsLoaded();
    }





    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        print("HandleInterstitialLoaded event received.");
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {

        print("Interstitial failed to load: " + args.Message);
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        print("HandleInterstitialOpened event received");
    }

    void HandleInterstitialClosing(object sender, EventArgs args)
    {

        print("HandleInterstitialClosing event received");
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        print("HandleInterstitialClosed event received");

    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        print("HandleInterstitialLeftApplication event received");
    }



    public void HandleAdLoaded1(object sender, EventArgs args)
    {
        print("HandleAdLoaded event received.");

    }

    public void HandleAdLoaded2(object sender, EventArgs args)
    {
        print("HandleAdLoaded event received.");

    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleFailedToReceiveAd event received with message: " + args.Message);
    }

    public void HandleAdOpened1(object sender, EventArgs args)
    {
        print("HandleAdOpened event received");

    }

    public void HandleAdOpened2(object sender, EventArgs args)
    {
        print("HandleAdOpened event received");

    }

    void HandleAdClosing(object sender, EventArgs args)
    {
        print("HandleAdClosing event received");

    }

    public void HandleAdClosed1(object sender, EventArgs args)
    {
        print("HandleAdClosed event received");

    }

    public void HandleAdClosed2(object sender, EventArgs args)
    {
        print("HandleAdClosed event received");

    }

    public void HandleAdLeftApplication(object sender, EventArgs args)
    {

        print("HandleAdLeftApplication event received");
    }

    //Rewarded-Video


    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoLoaded event received.");
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleRewardBasedVideoFailedToLoad: " + args.Message);
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoOpened event received");

    }

    void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoStarted event received");

    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {



        this.RequestRewardBasedVideo();
        print("HandleRewardBasedVideoClosed event received");
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoLeftApplication event received");
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {




    }

}
