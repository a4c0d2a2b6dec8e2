// The loading screens.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LoadingTests : GameTest
{
    /// <summary>
    /// Read fresh on every use, so a loop condition sees a scene switch as soon as it happens.
    /// </summary>
    static string Scene => SceneManager.GetActiveScene().name;

    [Fact]
    public void TheFirstSceneFillsItsBarHoldsGameSceneBackUntilFullAndShowsOneInterstitialPastTwentyPercent()
    {
        Load("Loading");
        var bar = Get<Image>("Canvas/ProgressBar");
        // The loop ends when the scene leaves "Loading" or after three seconds of game time. fill
        // holds the previous pass's amount, so each pass checks that the bar never moves back.
        for (float fill = 0; Scene == "Loading" && Time.time < 3; fill = bar.fillAmount)
        {
            Wait(1 / 30f);
            Assert.True(bar.fillAmount >= fill);
            // The interstitial count must be 0 while the fill is below 0.2 and exactly 1 from 0.2
            // on. For example, a fill of 0.15 expects 0 and a fill of 0.25 expects 1.
            Assert.Equal(bar.fillAmount >= 0.2f ? 1 : 0, PlayerPrefsKey.changeRoomShowAdsNumber);
        }
        Assert.Equal(("GameScene", 1f), (Scene, bar.fillAmount));
        Assert.True(PlayerPrefsKey.IsShowAdsBefore);
    }

    [Fact]
    public void WithNoInterstitialLoadedTheFirstSceneShowsNoAdAndStillLoadsGameScene()
    {
        Host.Ads("none");
        Load("Loading");
        Wait(1);
        Assert.Equal("GameScene", Scene);
        Assert.Equal((0, false), (PlayerPrefsKey.changeRoomShowAdsNumber, PlayerPrefsKey.IsShowAdsBefore));
    }

    [Fact]
    public void TheWalkLoadingScreenFillsItsBarBeforeLettingWalkSceneInAndShowsNoAd()
    {
        Load("Loading");
        var ad = MobileAdsManager.Instance.interstitial;
        Load("LoadingWalk");
        var bar = Get<Image>("Canvas/ProgressBar");
        Wait(0.3f);
        Assert.InRange(bar.fillAmount, 0.2f, 0.9f);
        for (int i = 0; i < 60 && Scene == "LoadingWalk"; i++) Wait(1 / 30f);
        Assert.Equal(("WalkScene", 1f), (Scene, bar.fillAmount));
        Assert.Same(ad, MobileAdsManager.Instance.interstitial);
        Assert.Equal(0, PlayerPrefsKey.changeRoomShowAdsNumber);
    }

    [Fact]
    public void ApproachMovesByTheAmountAndNeverPassesItsTarget()
    {
        // Approach(0.5, 0.2, 0.1) steps down by 0.1 to 0.4. A step of 0.25 from 0.9 toward 1 is
        // clamped at 1, and a step of 0.4 from 0.5 toward 0.2 stops at 0.2 instead of going to
        // 0.1.
        Assert.Equal(0.4f, LoadingSceneManager.Approach(0.5f, 0.2f, 0.1f), 5);
        Assert.Equal(1f, LoadingSceneManager.Approach(0.9f, 1f, 0.25f));
        Assert.Equal(0.2f, UILoadingScene.Approach(0.5f, 0.2f, 0.4f));
        Assert.Equal(0.5f, UILoadingScene.Approach(0.2f, 1f, 0.3f), 5);
    }
}
