// Saved values (PlayerPrefs) and per-run flags shared by the screens.
using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Saved values live in PlayerPrefs and last between runs; the static fields in the Per Run region
/// start fresh each run.
/// </summary>
public static class PlayerPrefsKey
{
    const string GameCoinsKey = "GameCoins";
    const string GameLevelKey = "GameLevel";
    const string StateHungerKey = "StateHunger";
    const string StateSleepKey = "StateSleep";
    const string StateHappyKey = "StateHappy";
    /// <summary>
    /// The food prefixes are joined with the food's name, so a food "Apple" is saved under
    /// "FoodNum_Apple" and "FoodEatValue_Apple".
    /// </summary>
    const string FoodNumKey = "FoodNum_";
    const string FoodEatValueKey = "FoodEatValue_";
    const string PlayerDressKey = "PlayerDress";
    const string PetNameKey = "PetName";

    // Subscribers take the type of the value that changed; SetStateSleepData passes the bedroom.
    public static event Action<int> PlayerStateChange;

    #region Saved
    public static int GetGameCoins()
    {
        return PlayerPrefs.GetInt(GameCoinsKey, 0);
    }

    public static void AddGameCoins(int coins)
    {
        // The sum is read, added and written back, so a negative amount subtracts; the HUD
        // refreshes its coins only when a UIHUD instance exists.
        PlayerPrefs.SetInt(GameCoinsKey, GetGameCoins() + coins);
        if (UIHUD.instance)
            UIHUD.instance.ChangeCurrentCoin();
    }

    public static int GetGameCurrentLevelData()
    {
        // The level starts at 1 until one is saved.
        return PlayerPrefs.GetInt(GameLevelKey, 1);
    }

    // Need values are on 0..100 and full at first.
    public static float GetStateHungerData()
    {
        return PlayerPrefs.GetFloat(StateHungerKey, 100);
    }

    public static float GetStateSleepData()
    {
        return PlayerPrefs.GetFloat(StateSleepKey, 100);
    }

    public static float GetStateHappyData()
    {
        return PlayerPrefs.GetFloat(StateHappyKey, 100);
    }

    public static void SetStateSleepData(float value)
    {
        PlayerPrefs.SetFloat(StateSleepKey, value);
        if (PlayerStateChange != null)
            PlayerStateChange((int)PlayerStateManager.Room.BedRoom);
    }

    // A count per food name, with the food's eat value saved beside it. count may be -1.
    public static void AddCurrentFood(string name, int count, float eatValue)
    {
        // The count is added to the saved one, so 2 and then -1 leave 1; the eat value is
        // overwritten on each call.
        PlayerPrefs.SetInt(FoodNumKey + name, GetCurrentFoodNum(name) + count);
        PlayerPrefs.SetFloat(FoodEatValueKey + name, eatValue);
    }

    public static int GetCurrentFoodNum(string name)
    {
        return PlayerPrefs.GetInt(FoodNumKey + name, 0);
    }

    public static int GetPlayerCurrentDress()
    {
        return PlayerPrefs.GetInt(PlayerDressKey, 0);
    }

    public static void SetPlayerCurrentDress(int dress)
    {
        PlayerPrefs.SetInt(PlayerDressKey, dress);
    }

    public static string GetGamePetNameData()
    {
        // With no saved name, a product named "Happy Pet Dog" gives "Dog"; a product name with no
        // spaces is used whole.
        return PlayerPrefs.GetString(PetNameKey, GetPlayerkeyWords());
    }

    public static void SetGamePetNameData(string name)
    {
        PlayerPrefs.SetString(PetNameKey, name);
    }

    // The pet keyword: the last word of the product name.
    public static string GetPlayerkeyWords()
    {
        string[] words = Application.productName.Split(' ');
        return words[words.Length - 1];
    }
    #endregion

    #region Per Run
    public static bool IsMouseOverUI
    {
        // NGUI's check, used for pointers over NGUI widgets.
        get { return UICamera.isOverUI; }
    }

    public static bool IsMouseOverUGUI
    {
        // This is false when the scene has no EventSystem.
        get { return EventSystem.current != null && EventSystem.current.IsPointerOverGameObject(); }
    }

    // -2 until UIHUD.Awake replaces it.
    public static int CurrentRoomNumber = -2;
    public static PlayerStateManager.Room BeforeRoom;

    public static int changeRoomNumber;
    public static int changeRoomShowAdsNumber;
    public static int changeGameNumber;
    public static int changeGameShowAdsNumber;

    public static bool CanShowAds
    {
        // Room ads are allowed once three or more room changes have been counted.
        get { return changeRoomNumber >= 3; }
    }

    public static bool CanShowGameAds
    {
        // Game ads need two or more game changes.
        get { return changeGameNumber >= 2; }
    }

    public static float PreviousTime = 0;
    public static bool IsShowAdsBefore;
    public static bool IsFirstGameAds = true;
    public static bool IsShowNativeMore;
    public static bool IsUpGrade;
    public static bool PlayerIsSleep;
    public static bool IsInChristmas;

    static bool isFirstMore = true;
    // True the first time it is read in a run, false after.
    public static bool IsFirstMore
    {
        get
        {
            // Reading the property clears the flag, so the second and later reads in a run return
            // false.
            bool first = isFirstMore;
            isFirstMore = false;
            return first;
        }
    }
    #endregion
}
