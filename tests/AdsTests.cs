// The ball buttons and the hit-ball round, the reward coins, and the ads manager.
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;
using Xunit;

public class AdsTests : GameTest
{
    /// <summary>
    /// Hierarchy paths joined with '/', as Find takes them; BallSet and Hit hold the ball and
    /// hit-ball buttons.
    /// </summary>
    const string Hud = "UIRoot/HUD", BallSet = "UIRoot/OutDoor/Panel_Common/BallSet", Hit = "UIRoot/OutDoor/Panel_Common/HitBallSet", Box = "RoomOutDoor/RewardBoxPoint/RewardBox";
    /// <summary>
    /// Uses activeInHierarchy, so an object counts as shown only when it and every parent are
    /// active.
    /// </summary>
    static bool On(string path) => Find(path).activeInHierarchy;
    static int Coins() => PlayerPrefsKey.GetGameCoins();
    /// <summary>
    /// The pair is (top, bottom), so (false, true) below means only the bottom banner shows.
    /// </summary>
    static (bool, bool) Banners() => (BannerView.IsShowingAt(AdPosition.Top), BannerView.IsShowingAt(AdPosition.Bottom));
    static string Scene() => SceneManager.GetActiveScene().name;
    static void Outdoors() { Load("GameScene"); Tap(Hud, "OpenOutDoorScene"); }

    [Fact]
    public void BallButtonShowsLockedWhileAVideoIsReadyAndAFinishedVideoUnlocksAndResetsTheBall()
    {
        Outdoors();
        var ball = Find("RoomOutDoor/Ball").transform;
        Assert.True(On(BallSet + "/ButtonBall/ButtonPoint"));
        Tap(BallSet, "ClickButton");
        Assert.True(On("UIRoot/OutDoor/UnlockPanel"));
        // Moved away first so the reset to (3, 0, 2) can be seen.
        ball.position = new Vector3(9, 0, 9);
        Tap(BallSet, "WatchVideoAds");
        // A finished video is expected to buy the ball at once: HaveBuyBall 1, unlock panel and
        // point hidden, upgrade light on, and the light gone 3.1 seconds later.
        Assert.Equal((1, false, false, true), (PlayerPrefs.GetInt("HaveBuyBall"), On("UIRoot/OutDoor/UnlockPanel"), On(BallSet + "/ButtonBall/ButtonPoint"), On(BallSet + "/ButtonBall/UpgradeLight")));
        Assert.Equal(new Vector3(3, 0, 2), ball.position);
        Wait(3.1f);
        Assert.False(On(BallSet + "/ButtonBall/UpgradeLight"));
        // Once bought, ClickButton alone is expected to put the ball back at (3, 0, 2).
        ball.position = new Vector3(9, 0, 9);
        Tap(BallSet, "ClickButton");
        Assert.Equal(new Vector3(3, 0, 2), ball.position);
    }

    [Fact]
    public void BallButtonHiddenWithNoVideoUnlockedOnlyByAFinishedAdAndShownOnceBought()
    {
        // Set before the scene loads, so BallSet starts with no video and the ball button hidden.
        Host.Ads("none");
        Outdoors();
        Assert.False(On(BallSet + "/ButtonBall"));
        Host.Ads("skip");
        Tap(BallSet, "WatchVideoAds");
        // With this fill off the video goes through MobileAdsManager's rewarded ad, which is
        // expected to pay only once MobileAds.ViewerFinishes is set.
        Advertisement.AdsFill = false;
        MobileAdsManager.Instance.RequestRewardedAd();
        Tap(BallSet, "WatchVideoAds");
        Wait(0.1f);
        Assert.Equal(0, PlayerPrefs.GetInt("HaveBuyBall"));
        MobileAds.ViewerFinishes = true;
        Tap(BallSet, "WatchVideoAds");
        // The purchase lands a frame later: still 0 right after the tap, 1 after Wait(0.1f).
        Assert.Equal(0, PlayerPrefs.GetInt("HaveBuyBall"));
        Wait(0.1f);
        Assert.Equal(1, PlayerPrefs.GetInt("HaveBuyBall"));
        Tap(BallSet, "Hide");
        Assert.Equal((false, false), (On(BallSet + "/ButtonBall"), On("RoomOutDoor/Ball")));
        Host.Ads("none");
        // Switched off and on with no ad ready, BallSet is expected to keep a bought ball's button
        // but without its point, and no fire button outside the Christmas version.
        Find(BallSet).SetActive(false);
        Find(BallSet).SetActive(true);
        Assert.Equal((true, false, false), (On(BallSet + "/ButtonBall"), On(BallSet + "/ButtonBall/ButtonPoint"), On(BallSet + "/ButtonFire")));
    }

    [Fact]
    public void TheChristmasVersionShowsTheFireButtonThatPlaysTheFireworksAndKeepsItAfterAHitBallRound()
    {
        GameScene.Christmas = true;
        PlayerPrefs.SetInt("HaveBuyBall", 1);
        PlayerPrefs.SetInt("HaveBuyHitBall", 1);
        Outdoors();
        Assert.Equal((false, true), (On(BallSet + "/ButtonBall"), On(BallSet + "/ButtonFire")));
        Wait(0.1f);
        Tap(BallSet, "ClickFireButton");
        Assert.True(Get<ParticleSystem>("RoomOutDoor/ChristmasSet/FireWork").isPlaying);
        Tap(Hit, "ClickButton");
        // 10.1 seconds outlasts the round; afterwards the Christmas layout is expected to stay,
        // the fire button shown and the ball button hidden.
        Wait(10.1f);
        Assert.Equal((false, true, true), (On(BallSet + "/ButtonBall"), On(BallSet + "/ButtonFire"), On(Hit + "/ButtonHitBall")));
    }

    [Fact]
    public void HitBallRoundWithAFullBarOffersTwentyCoinsAndAFinishedVideoDoublesThem()
    {
        PlayerPrefs.SetInt("HaveBuyBall", 1);
        PlayerPrefs.SetInt("HaveBuyHitBall", 1);
        Outdoors();
        Tap(Hit, "ClickButton");
        Assert.Equal((false, false, true), (On(Hud + "/Game"), On(Hit + "/ButtonHitBall"), On(Hit + "/PanelProgress")));
        // 18 taps clear both gray marks; 8 taps in the next test clear only SmallGray.
        for (int i = 0; i < 18; i++) Tap("RoomOutDoor/RabbitBall");
        Assert.Equal((false, false), (On(Hit + "/PanelProgress/SmallGray"), On(Hit + "/PanelProgress/BigGray")));
        Wait(5);
        Assert.InRange(Get<UITexture>(Hit + "/PanelProgress/Progress").fillAmount, 0.4f, 0.6f);
        Wait(5.1f);
        Assert.Equal((true, true, true, false, false), (On(Hud + "/Game"), On(Hit + "/ButtonHitBall"), On(BallSet + "/ButtonBall"), On(BallSet + "/ButtonFire"), On(Hit + "/PanelProgress")));
        // The reward panel is expected 5 seconds after the round ends, 15.1 since ClickButton; a
        // finished video then doubles + 20 to 40 coins.
        Wait(5);
        Assert.Equal((true, "+ 20"), (On(Hit + "/PanelReward"), Get<UILabel>(Hit + "/PanelReward/CoinNumber").text));
        Tap(Hit, "WatchTvForReward");
        Assert.Equal((40, false), (Coins(), On(Hit + "/PanelReward")));
    }

    [Fact]
    public void HitBallGivesTenFromFortyPercentNothingBelowASkippedVideoNothingAndCancelTheBase()
    {
        PlayerPrefs.SetInt("HaveBuyBall", 1);
        PlayerPrefs.SetInt("HaveBuyHitBall", 1);
        Outdoors();
        Tap(Hit, "ClickButton");
        // 8 taps are expected to earn + 10 and clear only SmallGray; the 7 taps of the second
        // round earn nothing.
        for (int i = 0; i < 8; i++) Tap("RoomOutDoor/RabbitBall");
        Tap(Hit, "ClickButton");
        Assert.Equal((false, true), (On(Hit + "/PanelProgress/SmallGray"), On(Hit + "/PanelProgress/BigGray")));
        Wait(15.1f);
        Assert.Equal("+ 10", Get<UILabel>(Hit + "/PanelReward/CoinNumber").text);
        Host.Ads("skip");
        Tap(Hit, "WatchTvForReward");
        // A skipped video pays nothing and leaves the panel open, so Cancel can still take the
        // base 10.
        Assert.Equal((0, true), (Coins(), On(Hit + "/PanelReward")));
        Tap(Hit, "Cancel");
        Assert.Equal((10, false), (Coins(), On(Hit + "/PanelReward")));
        Tap(Hit, "ClickButton");
        for (int i = 0; i < 7; i++) Tap("RoomOutDoor/RabbitBall");
        Wait(15.1f);
        Assert.Equal((false, false, 10), (On(Hit + "/PanelEffect"), On(Hit + "/PanelReward"), Coins()));
    }

    [Fact]
    public void HitBallButtonWaitsForTheBallThenAVideoUnlocksItAndWithNoAdTheRoundRunsLocked()
    {
        Outdoors();
        Assert.False(On(Hit + "/ButtonHitBall"));
        PlayerPrefs.SetInt("HaveBuyBall", 1);
        // Switching Hit off and on after HaveBuyBall is set shows the button with its point,
        // without reloading the scene.
        Find(Hit).SetActive(false);
        Find(Hit).SetActive(true);
        Assert.True(On(Hit + "/ButtonHitBall/ButtonPoint"));
        Tap(Hit, "ClickButton");
        // With a video ready ClickButton is expected to buy the hit ball instead of starting the
        // round.
        Assert.Equal((1, false, true), (PlayerPrefs.GetInt("HaveBuyHitBall"), MoveItemRabbitBall.Instance.IsMove, On(Hit + "/ButtonHitBall/UpgradeLight")));
        PlayerPrefs.SetInt("HaveBuyHitBall", 0);
        Host.Ads("none");
        MobileAdsManager.Instance.ShowRewardedAd();
        Tap(Hit, "ClickButton");
        // With no ad the purchase is not made but the round is expected to start anyway.
        Assert.Equal((0, true), (PlayerPrefs.GetInt("HaveBuyHitBall"), MoveItemRabbitBall.Instance.IsMove));
    }

    [Fact]
    public void RewardBoxOpensTheAdsPanelAndAFinishedVideoPaysFifty()
    {
        Load("GameScene");
        Wait(1.1f);
        Assert.True(On(Box + "/Box"));
        Tap(Box);
        Assert.True(On(Hud + "/AdsPanel"));
        Tap(Hud, "WatchAds");
        // Fifty coins are paid, the status-bar label matches, the panel closes and the pet is back
        // in Idle.
        Assert.Equal((50, "50", false), (Coins(), Get<UILabel>("UIRoot/HUD/Game/StatusBar/LabelCoin").text, On(Hud + "/AdsPanel")));
        Assert.Equal(RepeatStateMachine.AnimalsStates.Idle, Get<RepeatStateMachine>("RoomOutDoor/OutDoorPos/Pet").currentState);
    }

    [Fact]
    public void RewardBoxPollsUntilSevenSecondsAndIgnoresTapsUnderMoreAppsOrAScreenshot()
    {
        Host.Ads("none");
        Load("GameScene");
        // No ad for 2 seconds, then fill: the box is expected to show by 3.1 seconds.
        Wait(2);
        Host.Ads("fill");
        Wait(1.1f);
        Assert.True(On(Box + "/Box"));
        // Taps on the box while more apps is open or the screenshot panel is active must not open
        // AdsPanel.
        Tap(Hud, "ShowMoreApp");
        Tap(Box);
        Tap(Hud, "CloseMoreApp");
        Find(Hud + "/ScreenShotPanel").SetActive(true);
        Tap(Box);
        Assert.False(On(Hud + "/AdsPanel"));
        Host.Ads("none");
        Load("GameScene");
        // Fill arriving at 7.5 seconds, past seven, is expected to leave the box hidden through
        // 10.5.
        Wait(7.5f);
        Host.Ads("fill");
        Wait(3);
        Assert.False(On(Box + "/Box"));
    }

    [Fact]
    public void RewardCoinsNeedAFinishedViewOnEachPathAndClosingThePanelIdlesThePet()
    {
        Load("GameScene");
        Host.Ads("skip");
        Tap(Box, "OnClickBox");
        Tap(Hud, "WatchAds");
        Assert.Equal(0, Coins());
        // After Host.Ads("skip") neither the Unity Ads video nor, with its fill off, the rewarded
        // ad pays; ViewerFinishes makes the rewarded one pay 50 a frame later.
        Advertisement.AdsFill = false;
        Tap(Hud, "WatchAds");
        Wait(0.1f);
        Assert.Equal(0, Coins());
        MobileAds.ViewerFinishes = true;
        Tap(Hud, "WatchAds");
        Wait(0.1f);
        Assert.Equal(50, Coins());
        // A second later the box shows again, and OnClickBox alone is expected to add a further 50
        // within 0.1 seconds.
        Wait(1);
        Assert.True(On(Box + "/Box"));
        Tap(Box, "OnClickBox");
        Wait(0.1f);
        Assert.Equal(100, Coins());
        var pet = Get<RepeatStateMachine>("RoomOutDoor/OutDoorPos/Pet");
        pet.currentState = RepeatStateMachine.AnimalsStates.Stop;
        // Closing the panel without watching is expected to set a stopped pet back to Idle.
        Tap(Box);
        Tap(Hud, "CloseAdsPanel");
        Assert.Equal((false, RepeatStateMachine.AnimalsStates.Idle), (On(Hud + "/AdsPanel"), pet.currentState));
    }

    [Fact]
    public void OneAdsManagerIsKeptAcrossScenesShowsOnlyTheBannersAskedForAndRequestsPlainAds()
    {
        Load("Loading");
        var ads = MobileAdsManager.Instance;
        Assert.Equal((false, false), Banners());
        Load("GameScene");
        Wait(0.1f);
        Assert.Same(ads, MobileAdsManager.Instance);
        Assert.Single(Object.FindObjectsOfType(typeof(MobileAdsManager)));
        ads.ShowBannerAds(TextAnchor.LowerCenter);
        Assert.Equal((false, true), Banners());
        // Showing the top banner is expected to keep the bottom one.
        ads.ShowBannerAds(TextAnchor.UpperCenter);
        Assert.Equal((true, true), Banners());
        ads.HideBannerAds();
        Assert.Equal((false, false), Banners());
        // After DestroyBanner the bottom banner does not return with the next call; only the top
        // one shows.
        ads.DestroyBanner();
        ads.ShowBannerAds(TextAnchor.UpperCenter);
        Assert.Equal((true, false), Banners());
        Assert.Equal((false, 0), (AdRequest.LastBuilt.ChildDirected, AdRequest.LastBuilt.Extras.Count));
    }

    [Fact]
    public void InterstitialFallsBackToTheVideoThenTheRewardedAdThenNoneEachLoadingTheNextScene()
    {
        Load("GameScene");
        var ads = MobileAdsManager.Instance;
        ads.ShowInterstitialAds("Games");
        Assert.Equal("GameScene", Scene());
        Wait(1);
        Assert.Equal("Games", Scene());
        MobileAds.AdsFill = false;
        ads.ShowInterstitial();
        // With the interstitial unfilled the Unity Ads video stands in, and even an unfinished one
        // is expected to load the named scene, here within 0.1 seconds.
        Advertisement.ViewerFinishes = false;
        ads.ShowInterstitialAds("GameScene");
        Wait(0.1f);
        Assert.Equal("GameScene", Scene());
        Advertisement.AdsFill = false;
        ads.ShowInterstitialAds("Games");
        // With both fills off the rewarded ad is expected not to be ready again once shown; the
        // scene still changes a second later.
        Assert.False(ads.IsRewardedAdReady);
        Wait(1);
        Assert.Equal("Games", Scene());
        // An empty name loads no scene, and with no ad left the last call is still expected to
        // load GameScene.
        ads.ShowInterstitialAds("");
        Wait(1);
        Assert.Equal("Games", Scene());
        ads.ShowInterstitialAds("GameScene");
        Wait(1);
        Assert.Equal("GameScene", Scene());
    }

    [Fact]
    public void CloseEventsComeOnTheNextFrameOnceAndTheRewardCountsOnlyWhenEarned()
    {
        Load("GameScene");
        var ads = MobileAdsManager.Instance;
        int interstitial = 0, rewarded = 0;
        ads.InterstitialClosed += () => interstitial++;
        ads.RewardAdClosed += () => rewarded++;
        ads.ShowInterstitial();
        ads.ShowRewardedAd();
        // IsRewardFinished is true at the call, but neither Closed event fires until the next
        // frame, and then each fires once.
        Assert.Equal((0, 0, true), (interstitial, rewarded, ads.IsRewardFinished));
        Wait(0.2f);
        Assert.Equal((1, 1, true), (interstitial, rewarded, ads.IsInterstitialReady));
        MobileAds.ViewerFinishes = false;
        ads.ShowRewardedAd();
        Wait(0.2f);
        // An unfinished view still raises RewardAdClosed but leaves IsRewardFinished false.
        Assert.Equal((1, 2, false), (interstitial, rewarded, ads.IsRewardFinished));
    }

    [Fact]
    public void ARequestWaitsSixHundredSecondsForTheOneLoadingAndAFailedLoadEndsTheWaitForBothKinds()
    {
        Load("GameScene");
        var ads = MobileAdsManager.Instance;
        var request = AdRequest.LastBuilt;
        // After Engine.Step(599) neither request is expected to build a new AdRequest; one more
        // step lets both through.
        Engine.Step(599);
        ads.RequestInterstitial();
        ads.RequestRewardedAd();
        Assert.Same(request, AdRequest.LastBuilt);
        Engine.Step(1);
        ads.RequestRewardedAd();
        // The first argument is read before the assignment, so the old and new requests are
        // compared and request keeps the new one for the next check.
        Assert.NotSame(request, request = AdRequest.LastBuilt);
        ads.RequestInterstitial();
        Assert.NotSame(request, AdRequest.LastBuilt);
        // Showing both with fill off is expected to fail their loads; once fill is back, both
        // requests go out at once, with no 600-step wait, and both ads are ready.
        MobileAds.AdsFill = false;
        ads.ShowInterstitial();
        ads.ShowRewardedAd();
        MobileAds.AdsFill = true;
        ads.RequestInterstitial();
        ads.RequestRewardedAd();
        Assert.Equal((true, true), (ads.IsInterstitialReady, ads.IsRewardedAdReady));
    }
}
