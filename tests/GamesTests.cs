// The mini-game picker and the music game.
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Each test opens a scene, taps a UI method by name, then reads the active scene, panel flags,
/// sleep value and coins, or which interstitial object is current.
/// </summary>
public class GamesTests : GameTest
{
    const string Ui = "UIRoot";
    static string Scene => SceneManager.GetActiveScene().name;
    static bool On(string path) => Find(path).activeSelf;
    /// <summary>
    /// Reads the saved StateSleep value that the energy checks compare against.
    /// </summary>
    static float Sleep => PlayerPrefsKey.GetStateSleepData();
    // The scene as the game reaches it: after the first scene, whose ads manager it keeps.
    static void Open(string scene) { Load("Loading"); Load(scene); }

    [Fact]
    public void PickingAGameWithEnergyHidesTheBannerShowsTheLoadingPanelAndLoadsIt()
    {
        // Games resets a slowed timeScale of 0.5 to 1 on opening.
        Time.timeScale = 0.5f;
        Open("Games");
        Assert.True(BannerView.IsShowingAt(AdPosition.Bottom));
        Assert.Equal(1f, Time.timeScale);
        // Picking a game hides the bottom banner and shows the loading panel, and the scene
        // changes within 0.5 s.
        Tap(Ui, "SelectGames", "MusicGame");
        Assert.False(BannerView.IsShowingAt(AdPosition.Bottom));
        Assert.True(On(Ui + "/LoadingPanel"));
        Wait(0.5f);
        Assert.Equal("MusicGame", Scene);
    }

    [Fact]
    public void AtThirtyThePetIsTooTiredAndAFinishedVideoAddsFiftyAndStartsTheGame()
    {
        // A StateSleep of 30 is too tired to play. The pet name from PetName fills the message,
        // and a video is offered instead of the coin button.
        PlayerPrefs.SetFloat("StateSleep", 30);
        PlayerPrefs.SetString("PetName", "Bubbles");
        Open("Games");
        Tap(Ui, "SelectGames", "MusicGame");
        Assert.Equal("Bubbles is too tired to play.", Get<UILabel>(Ui + "/NoEnergyPanel/Content").text);
        Assert.True(On(Ui + "/NoEnergyPanel") && On(Ui + "/NoEnergyPanel/Video") && !On(Ui + "/NoEnergyPanel/CostCoin"));
        Assert.False(On(Ui + "/LoadingPanel"));
        Tap(Ui, "WatchTv");
        // A finished video adds 50, taking 30 to 80, and the game starts loading.
        Assert.Equal(80f, Sleep);
        Assert.True(!On(Ui + "/NoEnergyPanel") && On(Ui + "/LoadingPanel"));
        Wait(0.5f);
        Assert.Equal("MusicGame", Scene);
    }

    [Fact]
    public void SkippedVideosOfEitherNetworkPayNothingAndTheRewardedAdPaysWhenWatched()
    {
        PlayerPrefs.SetFloat("StateSleep", 10);
        // Both WatchTv taps pay nothing: the first video is skipped and the second has no fill, so
        // sleep stays 10 and the scene stays Games.
        Host.Ads("skip");
        Open("Games");
        Tap(Ui, "SelectGames", "MusicGame");
        Tap(Ui, "WatchTv");
        Advertisement.AdsFill = false;
        Tap(Ui, "WatchTv");
        Wait(0.1f);
        Assert.Equal((10f, true, "Games"), (Sleep, On(Ui + "/NoEnergyPanel"), Scene));
        // A rewarded ad watched to the end pays 50 within one frame: 10 becomes 60 and the panel
        // closes.
        MobileAds.ViewerFinishes = true;
        Tap(Ui, "WatchTv");
        Wait(1 / 30f);
        Assert.Equal((60f, false), (Sleep, On(Ui + "/NoEnergyPanel")));
    }

    [Fact]
    public void WithNoRewardReadyTheCoinButtonShowsAndBuyingTakesAHundredCoinsOrDoesNothing()
    {
        Host.Ads("none");
        PlayerPrefs.SetFloat("StateSleep", 20);
        PlayerPrefs.SetInt("GameCoins", 99);
        Open("Games");
        Tap(Ui, "SelectGames", "MusicGame");
        Assert.True(On(Ui + "/NoEnergyPanel/CostCoin") && !On(Ui + "/NoEnergyPanel/Video"));
        // Ninety-nine coins is one short of the 100 price, so nothing changes. At 100, coins drop
        // to 0 and sleep goes from 20 to 70.
        Tap(Ui, "BuyEnergy");
        Assert.Equal((99, 20f, true), (PlayerPrefsKey.GetGameCoins(), Sleep, On(Ui + "/NoEnergyPanel")));
        PlayerPrefs.SetInt("GameCoins", 100);
        Tap(Ui, "BuyEnergy");
        Assert.Equal((0, 70f, false), (PlayerPrefsKey.GetGameCoins(), Sleep, On(Ui + "/NoEnergyPanel")));
        Wait(0.5f);
        Assert.Equal("MusicGame", Scene);
    }

    [Fact]
    public void ExitGoesHomeStraightWithoutAnAdsManagerAndEscapeGoesThroughAnInterstitial()
    {
        // Games is loaded directly here, without the Loading scene that Open goes through.
        Load("Games");
        Tap(Ui, "ExitGames");
        Assert.True(On(Ui + "/LoadAniPanel"));
        Wait(0.5f);
        Assert.Equal("GameScene", Scene);
        Load("Games");
        var ad = Interstitial();
        Input.PressKey(KeyCode.Escape);
        Wait(1 / 30f);
        // Escape replaces the interstitial and hides the bottom banner before home loads.
        Assert.NotSame(ad, Interstitial());
        Assert.True(On(Ui + "/LoadAniPanel"));
        Assert.False(BannerView.IsShowingAt(AdPosition.Bottom));
        Wait(0.5f);
        Assert.Equal("GameScene", Scene);
    }

    [Fact]
    public void TheMusicGameShowsItsPlayPanelAndTopBannerPlaysThePlaylistInTurnThenTheFinishPanel()
    {
        Open("MusicGame");
        // The music game starts with its play panel and a top banner.
        Assert.True(On("Canvas/PlayPanel") && BannerView.IsShowingAt(AdPosition.Top));
        Tap("MainMenu", "PlayStartGame");
        Assert.False(On("Canvas/PlayPanel"));
        var audio = Get<AudioSource>("MainMenu");
        Wait(0.1f);
        // Song1 plays after 0.1 s, Song2 at 2.1 s and Song3 at 5.1 s. The finish panel appears by
        // 7.3 s.
        Assert.Equal("Song1", audio.clip.name);
        Wait(2);
        Assert.Equal("Song2", audio.clip.name);
        Wait(3);
        Assert.Equal("Song3", audio.clip.name);
        Assert.False(On("Canvas/FinishedPanel"));
        Wait(2.2f);
        Assert.True(On("Canvas/FinishedPanel"));
    }

    [Fact]
    public void RestartReloadsTheMusicGameAndOneEscapeExitsToGamesThroughOneInterstitialOrStraightWithoutAdsManager()
    {
        Load("MusicGame");
        Tap("MainMenu", "RestartGame");
        Wait(1 / 30f);
        Assert.Equal("MusicGame", Scene);
        Tap("MainMenu", "ExitLittleGame");
        Wait(1 / 30f);
        Assert.Equal("Games", Scene);
        Open("MusicGame");
        Tap("MainMenu", "PlayStartGame");
        Tap("MainMenu", "RestartGame");
        Wait(1 / 30f);
        Assert.True(On("Canvas/PlayPanel"));
        var ad = Interstitial();
        Input.PressKey(KeyCode.Escape);
        Wait(1 / 30f);
        var shown = Interstitial();
        // Escape brings in a new interstitial. The same one is still current 0.2 s later, so one
        // Escape shows only one.
        Assert.NotSame(ad, shown);
        Wait(0.2f);
        Assert.Same(shown, Interstitial());
        Wait(0.3f);
        Assert.Equal("Games", Scene);
        // Back in Games, the banner is at the bottom and no longer at the top.
        Assert.True(BannerView.IsShowingAt(AdPosition.Bottom) && !BannerView.IsShowingAt(AdPosition.Top));
    }
}
