// The outdoor and living-room screens, and the more-apps panels.
using System.Linq;
using System.Reflection;
using Area730.CrossPromo;
using DeadMosquito.AndroidGoodies;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class OutdoorTests : GameTest
{
    /// <summary>
    /// Dl is built from More, so renaming the more-apps panel also moves the download panel path.
    /// </summary>
    const string Out = "UIRoot/OutDoor", Hud = "UIRoot/HUD", More = "UIRoot/HUD/MoreAppPanel2", Dl = More + "/DownLoadPanel";

    /// <summary>
    /// Uses activeSelf, so a child under a hidden parent still counts as on.
    /// </summary>
    static bool On(string path) => Find(path).activeSelf;
    /// <summary>
    /// Reads the animator bool "Action" plus the given suffix on the outdoor player, so Played("4")
    /// reads "Action4".
    /// </summary>
    static bool Played(string action) => Get<UIOutDoor>(Out).playerSet.playerAni.GetBool("Action" + action);
    static bool TopBanner => BannerView.IsShowingAt(AdPosition.Top);
    /// <summary>
    /// Looks up a non-public instance or static field by name through reflection. The cast throws
    /// if the field's type differs from T.
    /// </summary>
    static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).GetValue(o);
    /// <summary>
    /// Waits one 30 Hz frame so the key press is handled before the next assertion.
    /// </summary>
    static void Escape() { Input.PressKey(KeyCode.Escape); Wait(1 / 30f); }
    // The one product name UIOutDoor.SmallGames compares against, read from its code (ldstr tokens).
    static string NamedProduct() { var m = typeof(UIOutDoor).GetMethod("SmallGames"); var il = m.GetMethodBody().GetILAsByteArray();
        // Single stops the test unless exactly one of the found strings contains a space.
        return Enumerable.Range(0, il.Length - 4).Where(i => il[i] == 0x72 && il[i + 4] == 0x70).Select(i => m.Module.ResolveString(System.BitConverter.ToInt32(il, i + 1))).Single(s => s.Contains(' ')); }

    // These screens start outdoors.
    public OutdoorTests() { PlayerPrefsKey.CurrentRoomNumber = 0; }

    [Fact]
    public void ActionButtonsPlayTheActionShowingTheCrossPromoOnlyTheFirstTimeAndIgnoreTapsOverUGUI()
    {
        // Time scale starts at zero to prove that loading GameScene sets it back to 1.
        Time.timeScale = 0;
        Load("GameScene");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(On(Out + "/Panel_Common"));
        // While the pointer counts as over uGUI, the first tap must do nothing. After 0.1 s both
        // taps play, yet the cross-promo shows only once for the two actions.
        Host.Execute("over ugui");
        Tap(Out, "ClickPlayerAni", "1");
        Assert.False(Played("1"));
        Wait(0.1f);
        Tap(Out, "ClickPlayerAni", "1");
        Tap(Out, "ClickPlayerAni", "2");
        Assert.True(Played("1") && Played("2"));
        Assert.Equal(1, CrossPromoController.Instance.ShownCount);
    }

    [Fact]
    public void ActionFourUnlocksOnlyByAFinishedVideoThenPlays()
    {
        Load("GameScene");
        // A skipped video leaves Action_4 at 0 and the ad icon on. A finished ("fill") video sets
        // Action_4 to 1 and swaps the icon for the button, but that unlocking tap does not play
        // the action; only the next tap does.
        Host.Ads("skip");
        Tap(Out, "ClickPlayerAni", "4");
        Assert.Equal(0, PlayerPrefs.GetInt("Action_4"));
        Assert.True(On(Out + "/Panel_Common/Action4/AdsIcon"));
        Host.Ads("fill");
        Tap(Out, "ClickPlayerAni", "4");
        Assert.False(Played("4"));
        Assert.Equal(1, PlayerPrefs.GetInt("Action_4"));
        Assert.False(On(Out + "/Panel_Common/Action4/AdsIcon"));
        Assert.True(On(Out + "/Panel_Common/Action4/ButtonPoint"));
        Tap(Out, "ClickPlayerAni", "4");
        Assert.True(Played("4"));
    }

    [Fact]
    public void LockedActionFourPlaysAtOnceWhenNoVideoIsReadyAndStaysLocked()
    {
        // With no video ready, the locked action plays straight away and stays locked.
        Host.Ads("none");
        Load("GameScene");
        Tap(Out, "ClickPlayerAni", "4");
        Assert.True(Played("4"));
        Assert.Equal(0, PlayerPrefs.GetInt("Action_4"));
        Assert.True(On(Out + "/Panel_Common/Action4/AdsIcon"));
    }

    [Fact]
    public void RateShareAndExitPanelsStopTimeWhileOpen()
    {
        Load("GameScene");
        Tap(Out, "ShowRatePanel");
        Assert.Equal(0f, Time.timeScale);
        Tap(Out, "Share");
        Assert.False(On(Out + "/RatePanel"));
        Assert.Equal(1f, Time.timeScale);
        // The shared text holds the store link followed by a space.
        Assert.Contains("market://details?id=" + Application.identifier + " ", AGShare.LastText);
        Tap(Out, "ShowRatePanel");
        Tap(Out, "Rate");
        Assert.Equal(("market://details?id=" + Application.identifier, 1f), (Application.LastOpenedUrl, Time.timeScale));
        // A top banner is shown first, so the test can check that exiting hides it.
        MobileAdsManager.Instance.ShowBannerAds(TextAnchor.UpperCenter);
        Tap(Out, "ShowExitPanel");
        Assert.Equal(0f, Time.timeScale);
        Tap(Out, "Exit");
        Assert.True(Application.HasQuit);
        Assert.False(TopBanner);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void EscapeClosesTheTopmostPanelInOrderThenAsksToExit()
    {
        Load("GameScene");
        Tap(Hud, "ShowAdsPanel");
        Tap(Hud, "ShowMoreApp");
        Tap(More, "ClickMoreApp", "1");
        Tap(Out, "ShowRatePanel");
        // Five layers are open: the ads panel, more-apps, the download panel, the rate panel and
        // the first-launch name panel. Each Escape closes one, in the order rate, name, ads,
        // download, more-apps. Only with nothing open does Escape raise the exit panel, which
        // stops time, and one more Escape closes it.
        Escape();
        Assert.False(On(Out + "/RatePanel"));
        Assert.Equal(1f, Time.timeScale);
        Assert.True(On("UIRoot/LoadName"));
        Escape();
        Assert.False(On("UIRoot/LoadName"));
        Assert.True(On(Hud + "/AdsPanel"));
        Escape();
        Assert.False(On(Hud + "/AdsPanel"));
        Escape();
        Assert.False(On(Dl));
        Assert.True(On(More));
        Escape();
        Assert.False(On(More) || On(Out + "/ExitPanel"));
        Escape();
        Assert.True(On(Out + "/ExitPanel"));
        Assert.Equal(0f, Time.timeScale);
        Escape();
        Assert.False(On(Out + "/ExitPanel"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void SmallGamesGoesStraightWithoutAnInterstitialElseShowsOneEveryTrip()
    {
        // With no interstitial loaded, the trip reaches Games after a single frame.
        Host.Ads("none");
        Load("GameScene");
        Tap(Out, "SmallGames");
        Wait(1 / 30f);
        Assert.Equal("Games", SceneManager.GetActiveScene().name);
        Host.Ads("fill");
        MobileAdsManager.Instance.RequestInterstitial();
        // With ads filled, each of the two trips replaces the interstitial object, so one is shown
        // per trip. Both game counters end at 0.
        for (int i = 0; i < 2; i++)
        {
            Load("GameScene");
            var ad = Interstitial();
            Tap(Out, "SmallGames");
            Assert.NotSame(ad, Interstitial());
        }
        Wait(0.5f);
        Assert.Equal("Games", SceneManager.GetActiveScene().name);
        Assert.Equal((0, 0), (PlayerPrefsKey.changeGameNumber, PlayerPrefsKey.changeGameShowAdsNumber));
    }

    [Fact]
    public void SmallGamesForTheNamedProductShowsAnInterstitialEverySecondTrip()
    {
        // Under this product name the ad is spaced out: of four trips, the second and fourth show
        // one, so changeGameShowAdsNumber ends at 2.
        Application.productName = NamedProduct();
        Load("GameScene");
        // A trip counts as showing an ad when the interstitial reference changes across the tap.
        bool Trip() { var ad = Interstitial(); Tap(Out, "SmallGames"); return ad != Interstitial(); }
        Assert.Equal(new[] { false, true, false, true }, new[] { Trip(), Trip(), Trip(), Trip() });
        Assert.Equal((0, 2), (PlayerPrefsKey.changeGameNumber, PlayerPrefsKey.changeGameShowAdsNumber));
    }

    [Fact]
    public void MoreAppButtonOpensTheStoreLinkAtItsIndex()
    {
        Load("GameScene");
        Tap(Out, "ClickMoreApp", "2");
        // The opened URL is the raw entry at index 2 of the private moreApp array, with no market
        // prefix added.
        Assert.Equal(Field<string[]>(Get<UIOutDoor>(Out), "moreApp")[2], Application.LastOpenedUrl);
    }

    [Fact]
    public void LivingRoomShowsItsPanelPlaysActionsAndUsesTheOutdoorRatePanel()
    {
        // Room 1 shows the living-room panel instead of the outdoor one, but its rate button opens
        // the outdoor RatePanel.
        PlayerPrefsKey.CurrentRoomNumber = 1;
        Load("GameScene");
        Assert.True(On("UIRoot/LivingRoom/Panel_Common"));
        Assert.False(On(Out + "/Panel_Common"));
        Tap("UIRoot/LivingRoom", "ClickPlayerAni", "3");
        Assert.True(Get<UILivingRoom>("UIRoot/LivingRoom").playerSet.playerAni.GetBool("Action3"));
        Tap("UIRoot/LivingRoom", "ShowRatePanel");
        Assert.True(On(Out + "/RatePanel"));
        // Toggling the living-room object off and on must leave time at 1 even with the rate panel
        // open.
        Find("UIRoot/LivingRoom").SetActive(false);
        Find("UIRoot/LivingRoom").SetActive(true);
        Assert.Equal(1f, Time.timeScale);
        Tap("UIRoot/LivingRoom", "CloseRatePanel");
        Assert.False(On(Out + "/RatePanel"));
    }

    [Fact]
    public void MoreAppShowsTheChosenAppAndDownloadOpensItsStoreLink()
    {
        Load("GameScene");
        Tap(Hud, "ShowMoreApp");
        Tap(More, "ClickMoreApp", "1");
        string name = Get<UILabel>(Dl + "/LabelName").text;
        // Index 1 maps to sprite "More_14" and to a poster named after the label under DownLoad/.
        // Unlike the outdoor button, the download link gets the market prefix, and tapping it
        // hides the download panel.
        Assert.Equal("More_14", Get<UISprite>(Dl + "/SpriteIcon").spriteName);
        Assert.Equal("DownLoad/" + name, Get<UITexture>(Dl + "/TexturePoster").mainTexture.name);
        Tap(Dl, "DownLoad");
        Assert.Equal("market://details?id=" + Field<string[]>(Get<UIMoreApp>(More), "moreApp")[1], Application.LastOpenedUrl);
        Assert.False(On(Dl));
        Tap(Hud, "CloseMoreApp");
        Assert.False(On(More));
    }

    [Fact]
    public void UnknownAppIdShowsTheFirstEntryButKeepsTheIdAsked()
    {
        Load("GameScene");
        // An id missing from the list falls back to the first entry's icon ("More_24"), while the
        // store link keeps the id that was asked for.
        Get<UIMoreDownLoad>(Dl).OpenDownLoadPanel("none.such.app");
        Assert.Equal("More_24", Get<UISprite>(Dl + "/SpriteIcon").spriteName);
        Tap(Dl, "DownLoad");
        Assert.Equal("market://details?id=none.such.app", Application.LastOpenedUrl);
    }

    [Fact]
    public void MoreAppsDoNotOpenDuringAScreenshotAndClosingAlsoClosesTheDownload()
    {
        Load("GameScene");
        var shot = Get<ScreenShotControl>(Hud);
        // While IsTakeShot is set, or while the screenshot panel is open, ShowMoreApp must do
        // nothing.
        shot.IsTakeShot = true;
        Tap(Hud, "ShowMoreApp");
        shot.IsTakeShot = false;
        shot.ScreenShotPanel.SetActive(true);
        Tap(Hud, "ShowMoreApp");
        Assert.False(On(More));
        shot.ScreenShotPanel.SetActive(false);
        Tap(Hud, "ShowMoreApp");
        Tap(More, "ClickMoreApp", "0");
        // Closing more-apps with the download panel open must hide both panels.
        Tap(Hud, "CloseMoreApp");
        Assert.False(On(More) || On(Dl));
    }

    [Fact]
    public void MoreGamesShowsOnePanelWithoutBannerThenCloseLetsTheBannerShowAgain()
    {
        Load("GameScene");
        // Exactly one of Panel0..Panel2 is active, and its index picks the GameLink entry checked
        // later.
        var panels = Enumerable.Range(0, 3).Where(i => On("UIRoot/MoreGames/Panel" + i)).ToArray();
        Assert.Single(panels);
        Assert.False(TopBanner || On("UIRoot/MoreGames/ButtonClose"));
        // The click and close buttons appear only after a delay, checked at 1.1 s.
        Wait(1.1f);
        Assert.True(On("UIRoot/MoreGames/ButtonClick") && On("UIRoot/MoreGames/ButtonClose"));
        Tap("UIRoot/MoreGames", "ClickDownLoad");
        Assert.Equal("market://details?id=" + Field<string[]>(Get<UIMoreGames>("UIRoot/MoreGames"), "GameLink")[panels[0]], Application.LastOpenedUrl);
        Tap("UIRoot/MoreGames", "CloseMore");
        Assert.False(On("UIRoot/MoreGames") || PlayerPrefsKey.IsShowNativeMore);
        // Once IsShowNativeMore is cleared, running the outdoor Start again shows the top banner.
        Host.Call(Out, "Start");
        Assert.True(TopBanner);
    }
}
