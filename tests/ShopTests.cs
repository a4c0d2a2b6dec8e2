// The food shop and the sleep boost.
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class ShopTests : GameTest
{
    /// <summary>
    /// Food ends with a slash so item names append directly; Bread sits under the separate
    /// FoodDisplay root, where the food items are tapped, not under the shop.
    /// </summary>
    const string Hud = "UIRoot/HUD", Shop = "UIRoot/FoodShop", Food = Shop + "/PanelFood/", Bread = "FoodDisplay/FoodList/Page1/";
    /// <summary>
    /// The HUD shop button comes first, then the food button, and the half-second wait lets the
    /// opening settle before any category is tapped.
    /// </summary>
    static void OpenShop() { Tap(Hud, "ButtonShop"); Tap(Hud, "ButtonFood"); Wait(0.5f); }
    /// <summary>
    /// Passes the category's own button path along with ButtonFood, so n = 2 reaches
    /// .../FoodShopBg/Category2/2.
    /// </summary>
    static void Category(int n) => Tap(Shop, "ButtonFood", $"{Shop}/PanelShop/Panel/FoodShopBg/Category{n}/{n}");
    static bool Shown(string path) => Find(path).activeSelf;
    static int Num(string food) => PlayerPrefsKey.GetCurrentFoodNum(food);
    /// <summary>
    /// Each bought item adds one child to FoodDisplay/Cart, so the child count is the number of
    /// items in the cart.
    /// </summary>
    static int Cart => Find("FoodDisplay/Cart").transform.childCount;

    [Fact]
    public void BuyingFoodPaysItsPriceFillsTheCartAndExitReturnsToTheHudWithThePetIdle()
    {
        // 100 coins less a croissant's 10 gives the 90 the coin label must show.
        PlayerPrefs.SetInt("GameCoins", 100);
        Load("GameScene");
        // Entering from outside decides where the shop exits to: the outdoor Panel_Common and the
        // idle pet are checked at the end.
        Tap(Hud, "OpenOutDoorScene");
        OpenShop();
        // The top banner stays hidden while the shop is open and must be back once it closes.
        Assert.False(BannerView.IsShowingAt(AdPosition.Top));
        Category(2);
        Wait(0.5f);
        Tap(Bread + "Croissant");
        Assert.Equal("90", Get<UILabel>(Hud + "/Game/StatusBar/LabelCoin").text);
        Assert.Equal(1, Num("Croissant"));
        Assert.Equal(1, Cart);
        // The first exit leaves the food page for the shop page; only the second closes the shop.
        Tap(Shop, "ButtonExit");
        Tap(Shop, "ButtonExit");
        Assert.False(Shown(Shop));
        Assert.True(Shown(Hud + "/Game") && Shown("UIRoot/OutDoor/Panel_Common"));
        Assert.Equal(RepeatStateMachine.AnimalsStates.Idle, Get<RepeatStateMachine>("RoomOutDoor/OutDoorPos/Pet").currentState);
        Assert.True(BannerView.IsShowingAt(AdPosition.Top));
    }

    [Fact]
    public void CategoriesLockBelowTheirLevelAndALockedPageSaysTheLevelThatUnlocksIt()
    {
        PlayerPrefs.SetInt("GameLevel", 9);
        Load("GameScene");
        OpenShop();
        // At level 9 exactly categories 5 to 7 show a lock, while 1 to 4 stay open.
        for (int i = 1; i <= 7; i++) Assert.Equal(i >= 5, Shown($"{Shop}/PanelShop/Panel/FoodShopBg/Category{i}/Lock"));
        Category(4);
        Assert.False(Shown(Food + "PanelLock"));
        // Paging right from the open category 4 lands on a locked page whose label names level 14.
        Tap(Shop, "ButtonRight");
        Assert.True(Shown(Food + "PanelLock"));
        Assert.Equal("Level 14 Unlock", Get<UILabel>(Food + "PanelLock/Label").text);
    }

    [Fact]
    public void PagingWrapsBothWaysSlidingTheOldPageOutAndTheSyrupPageCountsOnlyWhatIsOwned()
    {
        PlayerPrefs.SetInt("FoodNum_SyrupEnergy", 2);
        Load("GameScene");
        OpenShop();
        Category(1);
        // The shop panel stays up during the transition and is gone after half a second.
        Assert.True(Shown(Shop + "/PanelShop"));
        Wait(0.5f);
        Assert.False(Shown(Shop + "/PanelShop"));
        Assert.Equal("2", Get<UILabel>(Food + "PanelSyrup/CountEnergy/Label").text);
        // With no hungry syrup owned its counter stays hidden, and the syrup page shows no cart.
        Assert.False(Shown(Food + "PanelSyrup/CountHungry") || Shown("FoodDisplay/Cart"));
        // Paging left from the first category wraps to the last page, titled Can; the old syrup
        // page stays visible while it slides out and hides after the wait.
        Tap(Shop, "ButtonLeft");
        Assert.True(Shown("FoodDisplay/SyrupList/Page0"));
        Wait(0.5f);
        Assert.Equal("Can", Get<UILabel>(Food + "LabelTitle").text);
        Assert.False(Shown("FoodDisplay/SyrupList/Page0"));
        Assert.True(Shown("FoodDisplay/FoodList/Page6") && Shown("FoodDisplay/Cart"));
        // Paging right from the last page wraps back to the syrup page.
        Tap(Shop, "ButtonRight");
        Wait(0.5f);
        Assert.Equal("Syrup", Get<UILabel>(Food + "LabelTitle").text);
        Assert.False(Shown("FoodDisplay/FoodList/Page6"));
    }

    [Fact]
    public void TooFewCoinsOrATapOverTheUiBuysNothing()
    {
        // With 12 coins the toast can't be bought by tap or by buy button, so it costs more than
        // 12.
        PlayerPrefs.SetInt("GameCoins", 12);
        Load("GameScene");
        OpenShop();
        Category(2);
        Wait(0.5f);
        Tap(Bread + "Toast");
        Tap(Bread + "Toast", "ButtonBuy");
        // A tap while the pointer is over the UI buys nothing; the flag is reset so the later buy
        // button counts.
        UICamera.isOverUI = true;
        Tap(Bread + "Croissant");
        UICamera.isOverUI = false;
        Assert.Equal((12, 0, 0, 0), (PlayerPrefsKey.GetGameCoins(), Num("Toast"), Num("Croissant"), Cart));
        // The buy button then takes the croissant's 10: 12 - 10 = 2.
        Tap(Bread + "Croissant", "ButtonBuy");
        Assert.Equal((2, 1), (PlayerPrefsKey.GetGameCoins(), Num("Croissant")));
    }

    [Fact]
    public void SpecialFoodIgnoresTapsButItsBuyButtonBuysAndShowsTheCount()
    {
        PlayerPrefs.SetInt("GameCoins", 100);
        Load("GameScene");
        OpenShop();
        Category(1);
        Wait(0.5f);
        // Tapping a syrup item buys nothing and leaves its counter hidden.
        Tap("FoodDisplay/SyrupList/Page0/SyrupEnergy");
        Assert.Equal((100, 0), (PlayerPrefsKey.GetGameCoins(), Num("SyrupEnergy")));
        Assert.False(Shown(Food + "PanelSyrup/CountEnergy"));
        // Its buy button charges 80 (100 - 80 = 20), and the counter appears showing 1.
        Tap("FoodDisplay/SyrupList/Page0/SyrupEnergy", "ButtonBuy");
        Assert.Equal((20, 1), (PlayerPrefsKey.GetGameCoins(), Num("SyrupEnergy")));
        Assert.Equal("1", Get<UILabel>(Food + "PanelSyrup/CountEnergy/Label").text);
    }

    [Fact]
    public void FreeFoodCostsCoinsWithoutItsAdMarkAndWithItComesOnlyFromAFinishedVideo()
    {
        PlayerPrefs.SetInt("GameCoins", 100);
        // With no ad ready the ad mark is hidden and a donut costs 20, so 100 becomes 80.
        Host.Ads("none");
        Load("GameScene");
        OpenShop();
        Category(2);
        Wait(0.5f);
        Assert.False(Shown(Food + "PanelFoodList/AdsFoodPoint"));
        Tap(Bread + "Donut");
        Assert.Equal((80, 1), (PlayerPrefsKey.GetGameCoins(), Num("Donut")));
        Host.Ads("skip");
        // Paging away and back makes the page show the ad mark for the new ad state.
        Tap(Shop, "ButtonRight");
        Tap(Shop, "ButtonLeft");
        Assert.True(Shown(Food + "PanelFoodList/AdsFoodPoint"));
        // A skipped video grants nothing and charges nothing: coins stay 80 and the count stays 1.
        Tap(Bread + "Donut");
        Assert.Equal((80, 1, 1), (PlayerPrefsKey.GetGameCoins(), Num("Donut"), Cart));
        Host.Ads("fill");
        // A finished video gives the donut free, adding one to both the count and the cart.
        Tap(Bread + "Donut");
        Assert.Equal((80, 2, 2), (PlayerPrefsKey.GetGameCoins(), Num("Donut"), Cart));
    }

    [Fact]
    public void FreeFoodFallsBackToTheRewardedAdAndPaysOnlyWhenItIsEarned()
    {
        Load("GameScene");
        // With the video network unfilled the tap falls back to the rewarded ad, and an unfinished
        // view grants nothing.
        Advertisement.AdsFill = false;
        MobileAds.ViewerFinishes = false;
        OpenShop();
        Category(2);
        Wait(0.5f);
        Tap(Bread + "Donut");
        Wait(0.1f);
        Assert.Equal(0, Num("Donut"));
        MobileAds.ViewerFinishes = true;
        Tap(Bread + "Donut");
        Wait(0.1f);
        // Once the viewer finishes, the donut comes free with coins still at 0.
        Assert.Equal((0, 1, 1), (PlayerPrefsKey.GetGameCoins(), Num("Donut"), Cart));
    }

    [Fact]
    public void ExitFromAFoodPageReturnsToTheShopPageAndFromTheShopPageClearsTheCart()
    {
        PlayerPrefs.SetInt("GameCoins", 100);
        Load("GameScene");
        Tap(Hud, "OpenLivingRoomScene");
        OpenShop();
        Category(2);
        Wait(0.5f);
        Tap(Bread + "Croissant");
        Tap(Shop, "ButtonExit");
        // The first exit keeps the cart's single croissant; only leaving the shop page hides
        // FoodDisplay and empties the cart.
        Assert.True(Shown(Shop + "/PanelShop") && !Shown(Shop + "/PanelFood") && Cart == 1);
        Tap(Shop, "ButtonExit");
        Wait(0.1f);
        Assert.False(Shown("FoodDisplay") || Cart > 0);
        Assert.True(Shown("UIRoot/LivingRoom/Panel_Common"));
    }

    [Fact]
    public void SyrupButtonUsesOneSyrupEnergyAndBringsSleepToFull()
    {
        PlayerPrefs.SetInt("FoodNum_SyrupEnergy", 2);
        PlayerPrefs.SetFloat("StateSleep", 40);
        Load("GameScene");
        Tap(Hud, "OpenBedRoomScene");
        Assert.True(Shown(Hud + "/Game/ButtonSnapSleepFood"));
        Tap(Hud, "ButtonSnapSleepFood");
        // After 6.1 seconds one syrup is used (2 to 1), sleep is 100 and the bedroom progress fill
        // is 1.
        Wait(6.1f);
        Assert.Equal((1, 100f), (Num("SyrupEnergy"), PlayerPrefsKey.GetStateSleepData()));
        Assert.Equal(1f, Get<UISprite>(Hud + "/Game/ButtonBedRoom/SpriteProgress").fillAmount, 3);
        Assert.False(Shown(Hud + "/Game/ButtonSnapSleepFood"));
    }

    [Fact]
    public void AdButtonAddsFiftySleepOnlyForAFinishedVideoOfEitherNetwork()
    {
        PlayerPrefs.SetFloat("StateSleep", 10);
        Load("GameScene");
        Tap(Hud, "OpenBedRoomScene");
        Assert.True(Shown(Hud + "/Game/ButtonSleepAds"));
        Host.Ads("skip");
        // Neither the skipped video nor, with AdsFill off, the other network's unfinished view
        // adds sleep, so it stays 10.
        Tap(Hud, "ButtonAdsGetSleep");
        Advertisement.AdsFill = false;
        Tap(Hud, "ButtonAdsGetSleep");
        Wait(0.1f);
        Assert.Equal(10f, PlayerPrefsKey.GetStateSleepData());
        MobileAds.ViewerFinishes = true;
        // A finished view adds 50 (10 + 50 = 60) and hides the ad button.
        Tap(Hud, "ButtonAdsGetSleep");
        Wait(0.1f);
        Assert.Equal(60f, PlayerPrefsKey.GetStateSleepData());
        Assert.False(Shown(Hud + "/Game/ButtonSleepAds"));
        Host.Ads("fill");
        // Another 50 on 60 would make 110, but sleep is held at 100.
        Tap(Hud, "ButtonAdsGetSleep");
        Assert.Equal(100f, PlayerPrefsKey.GetStateSleepData());
    }
}
