/*
 * Keeps one persistent ad controller across scenes for AdMob banners, interstitials and rewarded
 * ads, and for Unity Ads videos. Awake removes duplicates, starts the SDKs and issues the first
 * requests. SDK callbacks only set flags; Update turns those flags into new requests and raises
 * InterstitialClosed and RewardAdClosed on the main thread. A loading flag with a 600-second
 * timeout stops duplicate requests for each full-screen format. ShowInterstitialAds tries each
 * format in turn and carries a scene name through NextSceneName so the scene loads after the ad
 * closes, or right away when none is available.
 */
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using System;

public class MobileAdsManager : MonoBehaviour {
    /// <summary>
    /// Parameterless handler type used by both close events below.
    /// </summary>
    public delegate void EventHandler();
    /// <summary>
    /// Raised from Update one frame after the SDK reports a close; subscribers in the shown code
    /// remove themselves inside their handler, so each subscription fires once.
    /// </summary>
    public event EventHandler InterstitialClosed;
    public event EventHandler RewardAdClosed;

    private BannerView bannerViewTop;
    private BannerView bannerViewDown;

    [HideInInspector]
    public InterstitialAd interstitial;
    private RewardedAd rewardedAd;
    /// <summary>
    /// Set by the surviving copy in Awake; callers test it with Unity's object truthiness before
    /// use.
    /// </summary>
    public static MobileAdsManager Instance;

    /// <summary>
    /// Time.time at the last interstitial request, used for the 600-second stale-request check.
    /// </summary>
    private float beforeTime;
    private bool IsInterstitialLoading;
    private float beforeRewardAdTime;
    private bool IsRewardAdLoading;
    /// <summary>
    /// Cleared in ShowRewardedAd and set in HandleUserEarnedReward; read by RewardAdClosed
    /// subscribers to decide whether to grant the reward.
    /// </summary>
    public bool IsRewardFinished; //判斷廣告是否有完成

    /// <summary>
    /// Requested visibility of each banner, which the load handlers apply, so a banner that
    /// finishes loading after HideBannerAds stays hidden.
    /// </summary>
    private bool IsUpperBanner;
    private bool IsLowerBanner;
    /// <summary>
    /// Set by SDK close callbacks and consumed in Update.
    /// </summary>
    private bool IsInterstitialClosed;
    private bool IsRewardAdClosed;
    private string AppId = "YOUR_ADMOB_APP_ID";
    private string BannerId = "YOUR_ADMOB_BANNER_AD_UNIT_ID";
    private string InterstitalId = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";
    private string RewardAdId = "YOUR_ADMOB_REWARDED_AD_UNIT_ID";

    /// <summary>
    /// Empty means stay in the current scene; shared by ShowInterstitialAds, ShowSpecialVideo and
    /// the close handlers.
    /// </summary>
    private string NextSceneName = string.Empty;

    void Awake()
    {
        // The count includes this instance, so a copy already kept by DontDestroyOnLoad makes this
        // one destroy itself and skip initialization.
        if (FindObjectsOfType(typeof(MobileAdsManager)).Length > 1)
        {
            Destroy(this.gameObject);
            return;
        }
        DontDestroyOnLoad(this.gameObject);
        Instance = this;
        Debug.Log("Init Google Ads");
        MobileAds.Initialize(AppId);
        // Create a smart banner at the top of the screen.
        RequestBannerTop();
        // Create a 320x50 banner at the bottom of the screen.
        RequestBannerDown();

        RequestInterstitial();
        RequestRewardedAd();
        InitUnityAds();
    }

    private void RequestBannerTop()
    {
        // Create a smart banner at the top of the screen.
        Debug.Log("RequestBannerTop");
        // The previous native view is destroyed before it is replaced.
        if (bannerViewTop != null) bannerViewTop.Destroy();
        bannerViewTop = new BannerView(BannerId, AdSize.SmartBanner, AdPosition.Top);
        // Register for ad events.
        bannerViewTop.OnAdLoaded += HandleAdTopLoaded;
        // Load a banner ad.
        bannerViewTop.LoadAd(CreateAdRequest());
    }

    private void RequestBannerDown()
    {
        Debug.Log("RequestBannerDown");
        if (bannerViewDown != null) bannerViewDown.Destroy();
        bannerViewDown = new BannerView(BannerId, AdSize.Banner, AdPosition.Bottom);
        // Register for ad events.
        bannerViewDown.OnAdLoaded += HandleAdDownLoaded;
        // Load a banner ad.
        bannerViewDown.LoadAd(CreateAdRequest());
    }

    public void HandleAdTopLoaded(object sender, EventArgs args)
    {
        // Loading doesn't decide visibility; this applies whatever ShowBannerAds or HideBannerAds
        // last asked for.
        if (IsUpperBanner)
        {
            bannerViewTop.Show();
        }
        else
        {
            bannerViewTop.Hide();
        }
        MonoBehaviour.print("HandleAdLoaded Top event received");
    }

    public void HandleAdDownLoaded(object sender, EventArgs args)
    {
        if (IsLowerBanner)
        {
            bannerViewDown.Show();
        }
        else
        {
            bannerViewDown.Hide();
        }
        MonoBehaviour.print("HandleAdLoaded Down event received");
    }


    public void ShowBannerAds(TextAnchor anchor)
    {
        // While IsCanRequestAds is false, nothing is shown or requested.
        if (!IsCanRequestAds) return;
        switch (anchor)
        {
            // Only these two anchors map to banners; any other anchor does nothing.
            case TextAnchor.UpperCenter:
                IsUpperBanner = true;
                if (bannerViewTop != null)
                {
                    bannerViewTop.Show();
                }
                else
                {
                    // After DestroyBanner the view is null, so a new one is requested; its load
                    // handler shows it because the flag above is already true.
                    RequestBannerTop();
                }
                break;
            case TextAnchor.LowerCenter:
                IsLowerBanner = true;
                if (bannerViewDown != null)
                {
                    bannerViewDown.Show();
                }
                else
                {
                    RequestBannerDown();
                }
                break;
            default:
                break;
        }
    }

    public void HideBannerAds()
    {
        // Each flag is cleared even if its view is null, so a banner that loads later stays
        // hidden.
        if (IsUpperBanner)
        {
            IsUpperBanner = false;
            if (bannerViewTop != null)
            {
                bannerViewTop.Hide();
            }
        }

        if (IsLowerBanner)
        {
            IsLowerBanner = false;
            if (bannerViewDown != null)
            {
                bannerViewDown.Hide();
            }
        }
    }

    public void DestroyBanner()
    {
        IsUpperBanner = false;
        IsLowerBanner = false;
        if (bannerViewTop != null) bannerViewTop.Destroy();
        if (bannerViewDown != null) bannerViewDown.Destroy();
        // Cleared, so the next ShowBannerAds requests a new banner.
        bannerViewTop = bannerViewDown = null;
    }

    public void RequestInterstitial()
    {
        if (!IsCanRequestAds) return;
        if (IsInterstitialLoading)
        {
            // A request with no result treats the flag as stale after 600 s: started at 100, a
            // call at 400 returns, a call at 700 proceeds.
            if((Time.time - beforeTime) >= 600)
            {
                IsInterstitialLoading = false;
            }
            else
            {
                Debug.Log("Interstitial Is Loading");
                return;
            }
        }
        Debug.Log("RequestInterstitial");
        IsInterstitialLoading = true;
        beforeTime = Time.time;
        // The old interstitial is destroyed before a new one is created.
        if (interstitial != null) interstitial.Destroy();
        interstitial = new InterstitialAd(InterstitalId);
        // Register for ad events.
        interstitial.OnAdLoaded += HandleInterstitialLoaded;
        interstitial.OnAdClosed += HandleInterstitialClosed;
        interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;

        // Load an interstitial ad.
        interstitial.LoadAd(CreateAdRequest());
    }

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        print("HandleInterstitialLoaded event received");
    }

    public void HandleInterstitialFailedToLoad(object sender, EventArgs args)
    {
        // Clearing the flag on failure lets the next call retry at once instead of waiting out the
        // timeout.
        IsInterstitialLoading = false;
        print("HandleInterstitialFailedToLoad event received");
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        print("HandleInterstitialClosed event received");
        IsInterstitialLoading = false;
        // The SDK may call this off the main thread, where Time can't be read. Update requests
        // the next ad and raises InterstitialClosed on a later frame.
        IsInterstitialClosed = true;
    }

    public void ShowInterstitial()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        else
        {
            // Nothing is shown on this call; the request only prepares a later one.
            RequestInterstitial();
        }
    }

    public bool IsInterstitialReady
    {
        get
        {
            // No interstitial counts as ready while IsCanRequestAds is false.
            if (!IsCanRequestAds) return false;
            return interstitial.IsLoaded();
        }
    }

    /// <summary>
    /// Tries in order: AdMob interstitial, Unity Ads video, AdMob rewarded ad, then a direct scene
    /// load.
    /// </summary>
    public void ShowInterstitialAds(string nextScene = "")
    {
        NextSceneName = nextScene;
        if(IsInterstitialReady)
        {
            // Subscribing before Show lets the close, relayed through Update, load NextSceneName.
            InterstitialClosed += new EventHandler(OnInterstitialClosed);
            interstitial.Show();
        }
        else if(Advertisement.IsReady("video"))
        {
            // Requests an interstitial for next time while the Unity video plays.
            RequestInterstitial();
            ShowSpecialVideo(nextScene);
        }
        else if (IsRewardedAdReady)
        {
            // The reward isn't checked here; closing only continues to the next scene.
            RewardAdClosed += new EventHandler(OnRewardAdClosed);
            ShowRewardedAd();
        }
        else
        {
            // With nothing available, requests for next time and loads the scene straight away.
            RequestInterstitial();
            if (!NextSceneName.Equals(string.Empty))
            {
                SceneManager.LoadSceneAsync(NextSceneName);
            }
        }
    }

    private void OnInterstitialClosed()
    {
        // Removing a new delegate instance works because delegates compare equal by target and
        // method.
        InterstitialClosed -= new EventHandler(OnInterstitialClosed);
        if (!NextSceneName.Equals(string.Empty))
        {
            SceneManager.LoadSceneAsync(NextSceneName);
        }
    }

    private void OnRewardAdClosed()
    {
        RewardAdClosed -= new EventHandler(OnRewardAdClosed);
        if (!NextSceneName.Equals(string.Empty))
        {
            SceneManager.LoadSceneAsync(NextSceneName);
        }
    }

    void Update()
    {
        // The flag is cleared first, and the replacement request starts before subscribers run, so
        // a handler that checks readiness sees a load already in progress.
        if (IsInterstitialClosed)
        {
            IsInterstitialClosed = false;
            RequestInterstitial();
            if (InterstitialClosed != null)
            {
                InterstitialClosed.Invoke();
            }
        }

        if (IsRewardAdClosed)
        {
            // Same order as the interstitial block: clear, re-request, then notify.
            IsRewardAdClosed = false;
            RequestRewardedAd();
            if (RewardAdClosed != null)
            {
                RewardAdClosed.Invoke();
            }
        }
    }

    public void RequestRewardedAd()
    {
        // Same 600-second stale-request guard as RequestInterstitial, kept by its own flag and
        // timestamp.
        if(IsRewardAdLoading)
        {
            if((Time.time - beforeRewardAdTime) >= 600)
            {
                IsRewardAdLoading = false;
            }
            else
            {
                Debug.Log("RewardedAd Is Loading");
                return;
            }
        }
        Debug.Log("RequestRewardedAd");
        IsRewardAdLoading = true;
        beforeRewardAdTime = Time.time;
        // Each request builds a new RewardedAd, so handlers are attached to every new instance.
        rewardedAd = new RewardedAd(RewardAdId);
        // Called when an ad request has successfully loaded.
        rewardedAd.OnAdLoaded += HandleRewardedAdLoaded;
        // Called when an ad request failed to load.
        rewardedAd.OnAdFailedToLoad += HandleRewardedAdFailedToLoad;
        // Called when an ad is shown.
        rewardedAd.OnAdOpening += HandleRewardedAdOpening;
        // Called when an ad request failed to show.
        rewardedAd.OnAdFailedToShow += HandleRewardedAdFailedToShow;
        // Called when the user should be rewarded for interacting with the ad.
        rewardedAd.OnUserEarnedReward += HandleUserEarnedReward;
        // Called when the ad is closed.
        rewardedAd.OnAdClosed += HandleRewardedAdClosed;
        // Create an ad request.
        AdRequest request = CreateAdRequest();
        // Load the rewarded ad with the request.
        rewardedAd.LoadAd(request);
    }


    public void HandleRewardedAdLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardedAdLoaded event received");
    }

    /// <summary>
    /// As on the interstitial path, a failed load clears IsRewardAdLoading, so the next request
    /// retries at once instead of waiting 600 seconds.
    /// </summary>
    public void HandleRewardedAdFailedToLoad(object sender, AdErrorEventArgs args)
    {
        // Clearing the flag on failure lets the next request retry at once.
        IsRewardAdLoading = false;
        MonoBehaviour.print(
            "HandleRewardedAdFailedToLoad event received with message: "
                             + args.Message);
    }

    public void HandleRewardedAdOpening(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardedAdOpening event received");
    }

    public void HandleRewardedAdFailedToShow(object sender, AdErrorEventArgs args)
    {
        MonoBehaviour.print(
            "HandleRewardedAdFailedToShow event received with message: "
                             + args.Message);
    }

    public void HandleRewardedAdClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardedAdClosed event received");
        // Clears the loading flag so the RequestRewardedAd that Update makes next isn't blocked.
        IsRewardAdLoading = false;
        IsRewardAdClosed = true;
    }

    public void HandleUserEarnedReward(object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;
        MonoBehaviour.print(
            "HandleRewardedAdRewarded event received for "
                        + amount.ToString() + " " + type);
        IsRewardFinished = true;
    }

    public void ShowRewardedAd()
    {
        if (rewardedAd.IsLoaded())
        {
            // Reset before showing so an earlier reward can't count for this view.
            IsRewardFinished = false;
            rewardedAd.Show();
        }
        else
        {
            MonoBehaviour.print("Rewarded ad is not ready yet");
        }
    }

    public bool IsRewardedAdReady
    {
        get {
            // Reports AdMob only; IsCanShowReward also counts Unity Ads.
            if (rewardedAd.IsLoaded()) return true;
            return false;
        }
    }

    private void InitUnityAds()
    {
        // Initializes Unity Ads only once, with the game ID already set on Advertisement.
        if (!Advertisement.isInitialized)
        {
            // Initialize the Ads service.
            Advertisement.Initialize(Advertisement.gameId);
        }
    }

    public bool IsVideoReady
    {
        // With no placement argument, readiness is for the default placement.
        get{ return Advertisement.IsReady(); }
    }

    public bool IsRewardedVideoReady
    {
        get { return Advertisement.IsReady("rewardedVideo"); }
    }

    public void ShowVideoAd()
    {
        Advertisement.Show("video");
    }

    public void ShowSpecialVideo(string nextScene = "")
    {
        NextSceneName = nextScene;
        if (Advertisement.IsReady("video"))
        {
            var options = new ShowOptions
            {
                resultCallback = delegate (UnityEngine.Advertisements.ShowResult result) {
                    // The callback ignores the result, so a skipped or failed video still moves to
                    // the next scene.
                    if (!NextSceneName.Equals(string.Empty))
                    {
                        // Loads synchronously, unlike the LoadSceneAsync calls elsewhere.
                        SceneManager.LoadScene(NextSceneName);
                    }
                }
            };
            Advertisement.Show("video", options);
        }
        else
        {
            if (!NextSceneName.Equals(string.Empty))
            {
                SceneManager.LoadScene(NextSceneName);
            }
        }
    }

    public bool IsCanShowReward
    {
        // True when either AdMob or the Unity Ads rewarded placement has an ad; AdsVideo uses this
        // to show or hide its box.
        get { if (rewardedAd.IsLoaded() || Advertisement.IsReady("rewardedVideo")) return true; return false; }
    }

    AdRequest CreateAdRequest()
    {
        // Request options depend on Application.productName: two names get child-directed tagging,
        // one gets a maximum content rating extra, and all others get a plain request.
        if(Application.productName.CompareTo("Talking Bird") == 0 || Application.productName.CompareTo("Talking Calf") == 0)
        {
            return new AdRequest.Builder().TagForChildDirectedTreatment(true).Build();
        }
        else if (Application.productName.CompareTo("Talking Dog") == 0)
        {
            return new AdRequest.Builder().AddExtra("max_ad_content_rating", "G").Build();
        }
        return new AdRequest.Builder().Build();
    }

    private bool IsCanRequestAds
    {
        //怕Google說廣告不能顯示當掉,先做日期檢查不顯示廣告
        get {
            // Uses local device time; it blocks requests only in a fixed span of days within one
            // month of one year and allows them on every other day.
            DateTime TodayTime = DateTime.Now;
            int Year = TodayTime.Year;
            int Month = TodayTime.Month;
            int Day = TodayTime.Day;
            if(Year == 2019 && Month == 8)
            {
                if(Day >= 21 && Day <= 25)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
