// The HUD status, room changes and their ads, the room picker, the shop menu, leaving home.
using System.Reflection;
using Area730.CrossPromo;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Each test loads GameScene, taps HUD or picker methods, and checks cameras, panels, labels, ad
/// counters and the scene that ends up active.
/// </summary>
public class HomeTests : GameTest
{
    /// <summary>
    /// Game ends with a slash so paths append directly. TrimEnd('/') yields the Game panel itself.
    /// </summary>
    const string Hud = "UIRoot/HUD", Game = "UIRoot/HUD/Game/";

    static bool On(string path) => Find(path).activeSelf;
    static string Label(string path) => Get<UILabel>(path).text;
    /// <summary>
    /// Setting the saved room before Load makes the scene open in that room.
    /// </summary>
    static void Room(PlayerStateManager.Room room) => PlayerPrefsKey.CurrentRoomNumber = (int)room;

    [Fact]
    public void HudShowsSavedCoinsLevelAndNeedBarsWithTheWarningAtThirtyOrBelow()
    {
        PlayerPrefs.SetInt("GameCoins", 120);
        PlayerPrefs.SetInt("GameLevel", 2);
        PlayerPrefs.SetFloat("PlayerExp", 100);
        PlayerPrefs.SetFloat("StateHunger", 30);
        PlayerPrefs.SetFloat("StateHappy", 31);
        Load("GameScene");
        // Waits 3 s before reading the HUD values.
        Wait(3);
        Assert.Equal("120", Label(Game + "StatusBar/LabelCoin"));
        Assert.Equal("2", Label(Game + "StatusBar/LabelLevel"));
        // A level-2 pet with 100 exp fills the exp bar to 0.5.
        Assert.Equal(0.5f, Get<UISprite>(Game + "StatusBar/ExpBar").fillAmount, 3);
        Assert.Equal(0.3f, Get<UISprite>(Game + "ButtonKitchen/SpriteProgress").fillAmount, 3);
        Assert.Equal(0.32f, Get<UISprite>(Game + "ButtonKitchen/SpriteProgress1").fillAmount, 3);
        // Hunger at 30 shows the warning background, and happiness at 31 does not.
        Assert.True(On(Game + "ButtonKitchen/SpriteProgressBg"));
        Assert.Equal(0.31f, Get<UISprite>(Game + "ButtonOutDoor/SpriteProgress").fillAmount, 3);
        Assert.False(On(Game + "ButtonOutDoor/SpriteProgressBg"));
        Assert.Equal("DownBgFrontPet", Get<UISprite>(Game + "ButtonBedRoom/SpriteFront").spriteName);
    }

    [Fact]
    public void OpeningARoomSwitchesCameraPanelsAndLabelButNotForTapsOverUGUI()
    {
        Load("GameScene");
        // The tap while over UGUI does not open the kitchen. After a 0.1 s wait, the same tap
        // does.
        Host.Execute("over ugui");
        Tap(Hud, "OpenKitchenScene");
        Assert.False(On("KitchenCamera"));
        Wait(0.1f);
        Tap(Hud, "OpenKitchenScene");
        Assert.True(On("KitchenCamera"));
        Assert.False(On("SelectCamera/Select"));
        Assert.Equal("Kitchen", Label(Game + "StatusBar/LabelDeco"));
        Assert.True(On(Game + "PanelFoodCount"));
        Assert.True(On(Game + "ButtonKitchen"));
        Assert.False(On(Game + "ButtonOutDoor"));
        Tap(Hud, "OpenOutDoorScene");
        Assert.True(On("OutDoorCamera") && On("UIRoot/OutDoor/Panel_Common"));
        Assert.False(On("KitchenCamera") || On(Game + "PanelFoodCount"));
    }

    [Fact]
    public void BedroomShowsTheSyrupButtonFirstElseTheAdButtonWhenSleepIsLowAndAVideoIsReady()
    {
        (bool, bool) Bedroom(int syrup, float sleep, string ads = "fill")
        {
            // Each case sets the ad mode, syrup count and sleep, then reloads into the bedroom.
            Host.Ads(ads);
            PlayerPrefs.SetInt("FoodNum_SyrupEnergy", syrup);
            PlayerPrefs.SetFloat("StateSleep", sleep);
            Room(PlayerStateManager.Room.BedRoom);
            Load("GameScene");
            return (On(Game + "ButtonSnapSleepFood"), On(Game + "ButtonSleepAds"));
        }
        // The syrup button shows with a syrup at sleep 30 and not at 61. With none, the ad button
        // shows at 30 but not at 31 or without a video.
        Assert.Equal((false, false), Bedroom(0, 10, "none"));
        Assert.Equal((true, false), Bedroom(1, 30));
        Assert.Equal((false, false), Bedroom(1, 61));
        Assert.Equal((false, true), Bedroom(0, 30));
        Assert.Equal((false, false), Bedroom(0, 31));
        Assert.True(On(Game + "ButtonSleep") && On("BedRoomCamera1"));
    }

    [Fact]
    public void FirstTwoRoomChangesShowTheCrossPromoOnceThenTheThirdWaitsForTheInterstitial()
    {
        Load("GameScene");
        Tap(Hud, "OpenKitchenScene");
        Tap(Hud, "OpenBedRoomScene");
        // The first two changes show the cross promo once and count 2.
        Assert.Equal(1, CrossPromoController.Instance.ShownCount);
        Assert.Equal(2, PlayerPrefsKey.changeRoomNumber);
        var ad = Interstitial();
        // The third change shows an interstitial, resets the count to 0 and counts one ad. The
        // camera switches only after the next frame.
        Tap(Hud, "OpenOutDoorScene");
        Assert.NotSame(ad, Interstitial());
        Assert.Equal((0, 1), (PlayerPrefsKey.changeRoomNumber, PlayerPrefsKey.changeRoomShowAdsNumber));
        Assert.True(On("BedRoomCamera1"));
        Wait(1 / 30f);
        Assert.True(On("OutDoorCamera"));
        Assert.False(On("BedRoomCamera1"));
    }

    [Fact]
    public void WithoutAnInterstitialTheUnityVideoShowsAtMostOnceInTenSeconds()
    {
        // With no Google fill, the Unity video shows at 10 s and stamps PreviousTime with
        // Time.time.
        GoogleMobileAds.Api.MobileAds.AdsFill = false;
        PlayerPrefsKey.changeRoomNumber = 2;
        Load("GameScene");
        Wait(10);
        Tap(Hud, "OpenKitchenScene");
        Assert.Equal((0, 1), (PlayerPrefsKey.changeRoomNumber, PlayerPrefsKey.changeRoomShowAdsNumber));
        Assert.Equal(Time.time, PlayerPrefsKey.PreviousTime);
        PlayerPrefsKey.changeRoomNumber = 2;
        Wait(9.9f);
        // At 9.9 s later no ad shows: the room opens at once and the count climbs to 3. Another
        // 0.2 s, 10.1 s in all, lets the next change show one.
        Tap(Hud, "OpenBedRoomScene");
        Assert.True(On("BedRoomCamera1"));
        Assert.Equal((3, 1), (PlayerPrefsKey.changeRoomNumber, PlayerPrefsKey.changeRoomShowAdsNumber));
        Wait(0.2f);
        Tap(Hud, "OpenKitchenScene");
        Assert.Equal((0, 2), (PlayerPrefsKey.changeRoomNumber, PlayerPrefsKey.changeRoomShowAdsNumber));
        Assert.True(On("KitchenCamera"));
        Assert.Equal(0, CrossPromoController.Instance.ShownCount);
    }

    [Fact]
    public void OpeningTheRoomShownOnlyRefreshesTheBarsWithAFadingPercentage()
    {
        // Tapping the room already shown leaves the change count at 0 and shows no cross promo.
        Room(PlayerStateManager.Room.Kitchenroom);
        Load("GameScene");
        PlayerPrefs.SetFloat("StateHunger", 50);
        Tap(Hud, "OpenKitchenScene");
        Assert.Equal(0, PlayerPrefsKey.changeRoomNumber);
        Assert.Equal(0, CrossPromoController.Instance.ShownCount);
        Wait(5.2f);
        // The bars read the new hunger of 50 as 0.5 and "50%" at full alpha 5.2 s later. By 2 s
        // after that the label has started to fade.
        Assert.Equal(0.5f, Get<UISprite>(Game + "ButtonKitchen/SpriteProgress").fillAmount);
        Assert.Equal("50%", Label(Game + "ButtonKitchen/CurrentValue"));
        Assert.Equal(1f, Get<UILabel>(Game + "ButtonKitchen/CurrentValue").alpha);
        Wait(2f);
        Assert.True(Get<UILabel>(Game + "ButtonKitchen/CurrentValue").alpha < 1);
    }

    [Fact]
    public void RoomPickerZoomsIgnoringTapsThenOpensTheRoom()
    {
        Load("GameScene");
        // Picking Out starts a zoom. The Kitchen tap 1 s in is ignored, and the outdoor camera
        // appears between 2.9 s and 3.1 s after the first tap.
        Tap("SelectCamera/Select", "SelectScene", "Out");
        Wait(1);
        Tap("SelectCamera/Select", "SelectScene", "Kitchen");
        Wait(1.9f);
        Assert.False(On("OutDoorCamera"));
        Wait(0.2f);
        Assert.True(On("OutDoorCamera"));
        Assert.False(On("KitchenCamera") || On("SelectCamera"));
    }

    [Fact]
    public void PickingWalkLoadsTheWalkLoadingSceneSavingTheSceneBefore()
    {
        Load("GameScene");
        MobileAdsManager.Instance.ShowBannerAds(TextAnchor.UpperCenter);
        // Walk loads LoadingWalk within 3.1 s, saves GameScene as PreviousScene and hides the top
        // banner.
        Tap("SelectCamera/Select", "SelectScene", "Walk");
        Wait(3.1f);
        Assert.Equal("LoadingWalk", SceneManager.GetActiveScene().name);
        Assert.Equal("GameScene", PlayerPrefs.GetString("PreviousScene"));
        Assert.False(GoogleMobileAds.Api.BannerView.IsShowingAt(GoogleMobileAds.Api.AdPosition.Top));
    }

    [Fact]
    public void ShopButtonTogglesTheMenuDrawingItOverTheOpenPanel()
    {
        Load("GameScene");
        Tap(Hud, "ButtonShop");
        Assert.True(On(Game + "PanelShop"));
        // While open, the shop button draws at depths 10 and 12. The food button below drops them
        // to 1 and 3.
        Assert.Equal((10, 12), (Get<UISprite>(Game + "ButtonShop").depth, Get<UISprite>(Game + "ButtonShop/SpriteFront").depth));
        Tap(Hud, "ButtonShop");
        Assert.False(On(Game + "PanelShop"));
    }

    [Fact]
    public void FoodButtonOpensTheFoodShopAndStopsThePet()
    {
        Room(PlayerStateManager.Room.OutDoor);
        Load("GameScene");
        Tap(Hud, "ButtonShop");
        Tap(Hud, "ButtonFood");
        Assert.True(On("UIRoot/FoodShop"));
        Assert.False(On(Game.TrimEnd('/')) || On(Game + "PanelShop") || On("UIRoot/OutDoor/Panel_Common"));
        Assert.Equal((1, 3), (Get<UISprite>(Game + "ButtonShop").depth, Get<UISprite>(Game + "ButtonShop/SpriteFront").depth));
        // Opening the food shop puts the pet into the Stop state.
        Assert.Equal(RepeatStateMachine.AnimalsStates.Stop, Object.FindObjectOfType<RepeatStateMachine>().currentState);
    }

    [Fact]
    public void DecorationButtonOpensTheFurniturePickerForTheRoom()
    {
        Room(PlayerStateManager.Room.Kitchenroom);
        Load("GameScene");
        Tap(Hud, "ButtonShop");
        Tap(Hud, "ButtonDecoration");
        Assert.True(On("UIRoot/FurnitureInfo/Panel/ScenePanels/Kitchen"));
        Assert.False(On(Game + "PanelShop") || On(Game.TrimEnd('/')));
    }

    [Fact]
    public void DressButtonOpensTheDressRoomPickerRememberingTheRoomBefore()
    {
        Room(PlayerStateManager.Room.Kitchenroom);
        Load("GameScene");
        Tap(Hud, "ButtonShop");
        Tap(Hud, "ButtonDress");
        Assert.True(On("DressCamera") && On("UIRoot/DressUp/Panel_Common"));
        Assert.True(On("UIRoot/FurnitureInfo/Panel/ScenePanels/DressRoom"));
        Assert.False(On("KitchenCamera") || On(Game.TrimEnd('/')));
        // The room left for the dress room is kept as BeforeRoom.
        Assert.Equal(PlayerStateManager.Room.Kitchenroom, PlayerPrefsKey.BeforeRoom);
    }

    [Fact]
    public void FirstTripToTheGamesIsStraightAndFree()
    {
        Load("GameScene");
        var ad = Interstitial();
        Tap(Hud, "SmallGames");
        Wait(0.1f);
        Assert.Equal("Games", SceneManager.GetActiveScene().name);
        // The first trip shows no interstitial and clears IsFirstGameAds.
        Assert.Same(ad, Interstitial());
        Assert.False(PlayerPrefsKey.IsFirstGameAds);
        Assert.Equal("GameScene", PlayerPrefs.GetString("PreviousScene"));
    }

    [Fact]
    public void LaterTripsToTheGamesShowAnInterstitialAboutOneTimeInThree()
    {
        PlayerPrefsKey.IsFirstGameAds = false;
        int shown = 0;
        for (int i = 0; i < 9; i++)
        {
            Load("GameScene");
            var ad = Interstitial();
            Tap(Hud, "SmallGames");
            if (ad != Interstitial()) shown++;
            Wait(0.5f);
            Assert.Equal("Games", SceneManager.GetActiveScene().name);
        }
        // Shows are random, so nine trips accept any count from 1 to 6 around the expected three.
        Assert.InRange(shown, 1, 6);
    }

    [Fact]
    public void TappedDoorLoadsItsSceneHidingBannersButNotOverUI()
    {
        Load("GameScene");
        MobileAdsManager.Instance.ShowBannerAds(TextAnchor.LowerCenter);
        Host.Execute("over ugui");
        // Taps while over UGUI and over UI leave the scene and bottom banner as they were. After
        // the wait, the third tap hides the banner and loads Games.
        Tap("RoomOutDoor/GameHouse");
        Host.Execute("over ui");
        Tap("RoomOutDoor/GameHouse");
        Wait(0.1f);
        Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
        Assert.True(GoogleMobileAds.Api.BannerView.IsShowingAt(GoogleMobileAds.Api.AdPosition.Bottom));
        Tap("RoomOutDoor/GameHouse");
        Assert.False(GoogleMobileAds.Api.BannerView.IsShowingAt(GoogleMobileAds.Api.AdPosition.Bottom));
        Wait(0.1f);
        Assert.Equal("Games", SceneManager.GetActiveScene().name);
    }
}
