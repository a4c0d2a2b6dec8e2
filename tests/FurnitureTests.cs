// The furniture picker, dress-up and skin cycling.
using UnityEngine;
using Xunit;

/// <summary>
/// Each test drives the scene by sending messages to UI paths with Tap. It then checks the result
/// through active flags, label texts, child names and PlayerPrefs keys, so the path constants below
/// must match the scene hierarchy name for name.
/// </summary>
public class FurnitureTests : GameTest
{
    /// <summary>
    /// Panels and Entry are built from Info, so renaming the FurnitureInfo root moves every path.
    /// Panels ends with a slash, so callers append a panel and button directly, as in Panels +
    /// "BedRoom".
    /// </summary>
    const string Hud = "UIRoot/HUD", Info = "UIRoot/FurnitureInfo", Panels = Info + "/Panel/ScenePanels/", Entry = Info + "/Panel/Info";
    /// <summary>
    /// Sends ButtonClick to a picker button given by its path below ScenePanels. For example,
    /// "BedRoom/FunitureButton(Bed)" becomes
    /// UIRoot/FurnitureInfo/Panel/ScenePanels/BedRoom/FunitureButton(Bed).
    /// </summary>
    static void Pick(string button) => Tap(Panels + button, "ButtonClick");
    /// <summary>
    /// Reads activeSelf, the object's own flag, not whether its parents are active, so a child of a
    /// hidden panel can still count as shown here.
    /// </summary>
    static bool Shown(string path) => Find(path).activeSelf;
    static string Text(string path) => Get<UILabel>(path).text;
    /// <summary>
    /// Names the i-th transform child, the first by default, which is how the tests see which model
    /// or accessory clone sits under a mount point.
    /// </summary>
    static string Child(string path, int i = 0) => Find(path).transform.GetChild(i).name;

    [Fact]
    public void BuyingABedTakesItsPriceSelectsItAndTheRoomStillShowsItAfterLoadingAgain()
    {
        // One hundred coins is exactly BedPink's price shown on the buy label, so a successful buy
        // leaves 0, as the assertion after ButtonBuy expects.
        PlayerPrefs.SetInt("GameCoins", 100);
        Load("GameScene");
        Tap(Hud, "OpenBedRoomScene");
        Tap(Hud, "ButtonDecoration");
        // Lets 0.1 s of frames run after the decoration tap before the panel flags are read.
        Wait(0.1f);
        Assert.True(Shown(Panels + "BedRoom") && !Shown(Panels + "Kitchen"));
        // The picker opens on BedWood, the bed in use, so one ButtonRight step reaches BedPink.
        Pick("BedRoom/FunitureButton(Bed)");
        Tap(Info, "ButtonRight");
        Assert.Equal(("BedPink", "100"), (Text(Entry + "/LabelName"), Text(Entry + "/ButtonBuy/Label")));
        // SpriteBg stays hidden while the coins cover the price; in the 50-coin test the same
        // entry shows it.
        Assert.False(Shown(Entry + "/ButtonBuy/SpriteBg"));
        Tap(Info, "ButtonBuy");
        Assert.Equal(0, PlayerPrefsKey.GetGameCoins());
        // A successful buy closes the info entry as well as taking the 100 coins.
        Assert.False(Shown(Entry));
        Tap(Info, "Buttonback");
        Assert.True(Shown(Hud + "/Game"));
        // Reloading the scene proves the purchase persisted: BedPink is shown in the room and the
        // default BedWood is hidden.
        Load("GameScene");
        Assert.True(Shown("RoomBed/Beds/BedPink") && !Shown("RoomBed/Beds/BedWood"));
    }

    [Fact]
    public void EntriesShowCurrentBoughtOrLockedBrowsingWrapsAndOkSelectsOnlyAnUnlockedOne()
    {
        // Marks BedPink as bought without spending coins, so its entry offers ButtonSelect instead
        // of a price.
        PlayerPrefs.SetInt("FurnitureBuy_BedPink", 1);
        Load("GameScene");
        Tap(Hud, "OpenBedRoomScene");
        Tap(Hud, "ButtonDecoration");
        Wait(0.1f);
        Pick("BedRoom/FunitureButton(Bed)");
        Assert.Equal("BedWood", Text(Entry + "/LabelName"));
        // BedWood, shown first, is the bed in use, so LabelCurrent is visible and no buy button is
        // offered.
        Assert.True(Shown(Entry + "/ButtonSelect") && Shown(Entry + "/LabelCurrent") && !Shown(Entry + "/ButtonBuy"));
        // Left from the first entry wraps to BedCastle, the locked entry that needs 5 on its lock
        // label and costs 300; the room previews it in place of BedWood.
        Tap(Info, "ButtonLeft");
        Assert.Equal(("BedCastle", "5", "300"), (Text(Entry + "/LabelName"), Text(Entry + "/ButtonLock/LabelNum"), Text(Entry + "/ButtonBuy/Label")));
        Assert.True(Shown(Entry + "/ButtonLock") && Shown(Entry + "/ButtonBuy/SpriteBg") && !Shown(Entry + "/ButtonSelect"));
        Assert.True(Shown("RoomBed/Beds/BedCastle") && !Shown("RoomBed/Beds/BedWood"));
        // ButtonOk on a locked entry selects nothing and leaves the entry open.
        Tap(Info, "ButtonOk");
        Assert.True(Shown(Entry));
        // Two right steps go BedCastle to BedWood (wrapping), then BedWood to BedPink, giving the
        // order BedWood, BedPink, ..., BedCastle.
        Tap(Info, "ButtonRight");
        Tap(Info, "ButtonRight");
        Assert.Equal("BedPink", Text(Entry + "/LabelName"));
        Assert.True(Shown(Entry + "/ButtonSelect") && !Shown(Entry + "/LabelCurrent") && !Shown(Entry + "/ButtonLock"));
        Tap(Info, "ButtonOk");
        // Selecting BedPink writes 1 to its FurnitureSelect key and 0 to BedWood's, so only one
        // bed is marked selected.
        Assert.Equal((1, 0), (PlayerPrefs.GetInt("FurnitureSelect_BedPink"), PlayerPrefs.GetInt("FurnitureSelect_BedWood")));
        Assert.True(Shown("RoomBed/Beds/BedPink") && !Shown(Entry));
        // Reopening the picker starts on the newly selected BedPink and marks it current.
        Pick("BedRoom/FunitureButton(Bed)");
        Assert.Equal("BedPink", Text(Entry + "/LabelName"));
        Assert.True(Shown(Entry + "/LabelCurrent"));
    }

    [Fact]
    public void TooFewCoinsOrALockedEntryOpensItsPanelAndBackEndsThePreviewWithThePetIdle()
    {
        // Fifty coins is half of BedPink's 100 price, so the buy must be refused.
        PlayerPrefs.SetInt("GameCoins", 50);
        Load("GameScene");
        Tap(Hud, "OpenBedRoomScene");
        Tap(Hud, "ButtonDecoration");
        Wait(0.1f);
        Pick("BedRoom/FunitureButton(Bed)");
        Tap(Info, "ButtonRight");
        Assert.True(Shown(Entry + "/ButtonBuy/SpriteBg"));
        Tap(Info, "ButtonBuy");
        // Only the not-enough-gold panel opens; the coins stay at 50 and BedPink's bought flag
        // stays 0.
        Assert.True(Shown(Info + "/Panel/PanelNotEnoughGold") && !Shown(Info + "/Panel/PanelNotUnlock"));
        Assert.Equal((50, 0), (PlayerPrefsKey.GetGameCoins(), PlayerPrefs.GetInt("FurnitureBuy_BedPink")));
        Tap(Info, "ButtonCloseNotEnoughGold");
        // One step right from BedPink reaches the locked BedCastle, whose buy opens the
        // not-unlocked panel instead.
        Tap(Info, "ButtonRight");
        Tap(Info, "ButtonBuy");
        Assert.True(Shown(Info + "/Panel/PanelNotUnlock") && !Shown(Info + "/Panel/PanelNotEnoughGold"));
        Assert.True(Shown("RoomBed/Beds/BedCastle"));
        // Back ends the preview: the selected BedWood returns, the previewed BedCastle hides, the
        // HUD comes back and the outdoor pet is Idle.
        Tap(Info, "Buttonback");
        Assert.True(Shown("RoomBed/Beds/BedWood") && !Shown("RoomBed/Beds/BedCastle") && Shown(Hud + "/Game"));
        Assert.Equal(RepeatStateMachine.AnimalsStates.Idle, Get<RepeatStateMachine>("RoomOutDoor/OutDoorPos/Pet").currentState);
    }

    [Fact]
    public void OutdoorBrowsesOnlyTheFirstHalfAndHidesTheCommonPanelWhileOpen()
    {
        Load("GameScene");
        Tap(Hud, "OpenOutDoorScene");
        Tap(Hud, "ButtonDecoration");
        Wait(0.1f);
        // The picker hides the outdoor Panel_Common while open, and Back shows it again.
        Assert.True(Shown(Panels + "OutDoor") && !Shown("UIRoot/OutDoor/Panel_Common"));
        Pick("OutDoor/FunitureButton(House)");
        // Left from the first house wraps to HouseCastle, and right from there returns to
        // HouseWood.
        Tap(Info, "ButtonLeft");
        Assert.Equal("HouseCastle", Text(Entry + "/LabelName"));
        Tap(Info, "ButtonRight");
        Assert.Equal("HouseWood", Text(Entry + "/LabelName"));
        Tap(Info, "Buttonback");
        Assert.True(Shown("UIRoot/OutDoor/Panel_Common"));
    }

    [Fact]
    public void APuppysBedroomOpensItsOwnPanelAndReopeningResetsTheSelectedButton()
    {
        // GameTest's constructor resets productName before each test, so this puppy name only
        // affects this test.
        Application.productName = "Example Puppy";
        Load("GameScene");
        Tap(Hud, "OpenBedRoomScene");
        Tap(Hud, "ButtonDecoration");
        Wait(0.1f);
        Assert.True(Shown(Panels + "BedRoomPuppy") && !Shown(Panels + "BedRoom"));
        Pick("BedRoomPuppy/FunitureButton(PuppyBed)");
        // The picked button's normal sprite becomes ButtonDownSelect, and reopening the picker
        // puts it back to ButtonDown.
        Assert.Equal("ButtonDownSelect", Get<UIButton>(Panels + "BedRoomPuppy/FunitureButton(PuppyBed)").normalSprite);
        Tap(Info, "Buttonback");
        Tap(Hud, "ButtonDecoration");
        Wait(0.1f);
        Assert.Equal("ButtonDown", Get<UIButton>(Panels + "BedRoomPuppy/FunitureButton(PuppyBed)").normalSprite);
    }

    [Fact]
    public void BackFromTheDressRoomOpensTheRoomItCameFrom()
    {
        Load("GameScene");
        Tap(Hud, "OpenKitchenScene");
        Tap(Hud, "ButtonDress");
        Wait(0.1f);
        // Dress mode swaps to the dress camera and panel and hides the HUD game panel.
        Assert.True(Shown(Panels + "DressRoom") && Shown("DressCamera") && !Shown(Hud + "/Game"));
        // Back returns to the kitchen camera and HUD, and the current room reads Kitchenroom, the
        // room the dress room was opened from.
        Tap(Info, "Buttonback");
        Wait(0.1f);
        Assert.True(Shown("KitchenCamera") && !Shown("DressCamera") && Shown(Hud + "/Game"));
        Assert.Equal(PlayerStateManager.Room.Kitchenroom, PlayerStateManager.instance.GetCurrentRoom());
    }

    [Fact]
    public void AChosenHatIsSavedAndWornByThePetModels()
    {
        // With 50 coins, buying the entry right of the first succeeds and saves PlayerHat as the
        // resource path Hat/Cap.
        PlayerPrefs.SetInt("GameCoins", 50);
        Load("GameScene");
        Tap(Hud, "ButtonDress");
        Wait(0.1f);
        Pick("DressRoom/FunitureButton(Hat)");
        Tap(Info, "ButtonRight");
        Tap(Info, "ButtonBuy");
        Assert.Equal("Hat/Cap", PlayerPrefs.GetString("PlayerHat"));
        // The dress model wears the hat as a clone named from that path plus "(Clone)", and after
        // a reload the outdoor Pet wears it under HatPoint.
        Assert.Equal("Hat/Cap(Clone)", Child("RoomDress/DressPos/DressPet0(Clone)/HatCollect"));
        Load("GameScene");
        Assert.Equal("Hat/Cap(Clone)", Child("RoomOutDoor/OutDoorPos/Pet/HatPoint"));
    }

    [Fact]
    public void EveryModelWearsTheSavedDressAndAnEmptyHatTakesTheHatOff()
    {
        // Every dress key is saved before the load, so the models must wear them as the scene
        // starts.
        PlayerPrefs.SetString("PlayerHat", "Hat/Cap");
        PlayerPrefs.SetString("PlayerGlasses", "Glasses/Star");
        PlayerPrefs.SetString("PlayerSkin", "Skin/Skin_2");
        PlayerPrefs.SetString("PlayerEye", "Eye/Blue");
        PlayerPrefs.SetString("PlayerSkinName", "BullDog");
        PlayerPrefs.SetInt("FurnitureSelect_Basset", 0);
        Load("GameScene");
        const string pet = "RoomOutDoor/OutDoorPos/OutDoorPet1(Clone)";
        // Under the BullDog breed the outdoor model is OutDoorPet1, and its accessory clones carry
        // a _BullDog suffix on the saved path.
        Assert.Equal(("Hat/Cap_BullDog(Clone)", "Glasses/Star_BullDog(Clone)"), (Child(pet + "/HatPoint"), Child(pet + "/GlassesPoint")));
        // The body material's name carries " (Instance)" while the dress model's eye material
        // keeps the bare path, so each assertion matches its own form.
        Assert.Equal("Skin/Skin_2 (Instance)", Get<SkinnedMeshRenderer>(pet + "/Body").sharedMaterial.name);
        Assert.Equal("Eye/Blue", Get<SkinnedMeshRenderer>("RoomDress/DressPos/DressPet1(Clone)/EyeCollect").sharedMaterial.name);
        Tap(Hud, "ButtonDress");
        Wait(0.1f);
        Pick("DressRoom/FunitureButton(Hat)");
        // ButtonOk on the first hat entry saves an empty PlayerHat. The "unset" default tells an
        // empty value apart from a missing key.
        Tap(Info, "ButtonOk");
        Assert.Equal("", PlayerPrefs.GetString("PlayerHat", "unset"));
        // Toggling the pet off and on makes it re-apply the saved dress, as the checks after each
        // call show.
        void Enable() { Find(pet).SetActive(false); Find(pet).SetActive(true); }
        Enable();
        Assert.Equal(0, Find(pet + "/HatPoint").transform.childCount);
        PlayerPrefs.SetString("PlayerHat", "Hat/Cap");
        // Glasses are emptied for one enable and then restored. The final check shows both mounts
        // again hold the BullDog clones first.
        PlayerPrefs.SetString("PlayerGlasses", "");
        Enable();
        PlayerPrefs.SetString("PlayerGlasses", "Glasses/Star");
        Enable();
        Assert.Equal(("Hat/Cap_BullDog(Clone)", "Glasses/Star_BullDog(Clone)"), (Child(pet + "/HatPoint"), Child(pet + "/GlassesPoint")));
    }

    [Fact]
    public void PreviewingABreedMarksItBackShowsTheSelectedOneAndBuyingItSwapsEveryRoomsModel()
    {
        // A hundred coins pays for the breed bought later in the test.
        PlayerPrefs.SetInt("GameCoins", 100);
        Load("GameScene");
        Tap(Hud, "ButtonDress");
        Wait(0.1f);
        Pick("DressRoom/FunitureButton(Skin)");
        Tap(Info, "ButtonRight");
        // Previewing a breed swaps DressPet0 for DressPet1 and adds a QuestionMark clone as the
        // second child. Its skin material's red channel is 0.
        Assert.Equal(("DressPet1(Clone)", "QuestionMark(Clone)"), (Child("RoomDress/DressPos"), Child("RoomDress/DressPos", 1)));
        Assert.Equal(0f, Get<SkinnedMeshRenderer>("RoomDress/DressPos/DressPet1(Clone)/SkinCollect").sharedMaterial.color.r);
        Tap(Info, "Buttonback");
        // Back restores DressPet0 as the only child of DressPos.
        Assert.Equal(("DressPet0(Clone)", 1), (Child("RoomDress/DressPos"), Find("RoomDress/DressPos").transform.childCount));
        Pick("DressRoom/FunitureButton(Hat)");
        Tap(Info, "ButtonRight");
        // The hat preview on the default model uses the plain Cap name with no breed suffix.
        Assert.Equal("Hat/Cap(Clone)", Child("RoomDress/DressPos/DressPet0(Clone)/HatCollect"));
        Tap(Hud, "ButtonDress");
        Wait(0.1f);
        Pick("DressRoom/FunitureButton(Skin)");
        Tap(Info, "ButtonRight");
        Tap(Info, "ButtonBuy");
        Wait(0.1f);
        // Buying saves the breed name BullDog.
        Assert.Equal("BullDog", PlayerPrefs.GetString("PlayerSkinName"));
        // Buying swaps the model in the outdoor, living and bed rooms to index 1.
        Assert.Equal(("OutDoorPet1(Clone)", "LivingPet1(Clone)", "BedPet1(Clone)"), (Child("RoomOutDoor/OutDoorPos"), Child("RoomLiving/LivingPos"), Child("RoomBed/BedPos")));
        Assert.Equal(1, Find("RoomDress/DressPos").transform.childCount);
        // The dress room keeps one model, with its skin material named Skin/BullDog.
        Assert.Equal("Skin/BullDog", Get<SkinnedMeshRenderer>("RoomDress/DressPos/DressPet1(Clone)/SkinCollect").sharedMaterial.name);
        Pick("DressRoom/FunitureButton(Hat)");
        Tap(Info, "ButtonRight");
        // After the swap, hat previews carry the _BullDog suffix.
        Assert.Equal("Hat/Cap_BullDog(Clone)", Child("RoomDress/DressPos/DressPet1(Clone)/HatCollect"));
    }

    [Fact]
    public void TheSavedBreedComesBackOnLoadAndEachBreedNameGetsItsModelOnce()
    {
        PlayerPrefs.SetString("PlayerSkinName", "Malamute");
        PlayerPrefs.SetInt("FurnitureSelect_Basset", 0);
        Load("GameScene");
        // The saved Malamute breed loads as model index 3.
        Assert.Equal("OutDoorPet3(Clone)", Child("RoomOutDoor/OutDoorPos"));
        Tap(Hud, "ButtonDress");
        Wait(0.1f);
        Pick("DressRoom/FunitureButton(Glasses)");
        Tap(Info, "ButtonRight");
        // Malamute's glasses preview also uses the _BullDog clone.
        Assert.Equal("Glasses/Sunglasses_BullDog(Clone)", Child("RoomDress/DressPos/DressPet3(Clone)/GlassesCollect"));
        var set = Get<PlayerChangeSet>("PlayerSet");
        var pet = Find("RoomOutDoor/OutDoorPos").transform.GetChild(0);
        // Asking for the breed already worn keeps the same transform instance, so no model is
        // rebuilt.
        set.ChangePlayerDogAll("Malamute", "");
        Assert.Same(pet, Find("RoomOutDoor/OutDoorPos").transform.GetChild(0));
        // Shihtzu Gray maps to index 9, and an unknown name falls back to index 0.
        set.ChangePlayerDogAll("Shihtzu Gray", "");
        Assert.Equal("OutDoorPet9(Clone)", Child("RoomOutDoor/OutDoorPos"));
        set.ChangePlayerDogAll("Unknown", "");
        Assert.Equal("OutDoorPet0(Clone)", Child("RoomOutDoor/OutDoorPos"));
    }

    [Fact]
    public void ABirdTakesTheModelOfTheHighestLevelReachedAndGrowsOnlyAtAThreshold()
    {
        Application.productName = "Example Bird";
        PlayerPrefs.SetInt("GameLevel", 4);
        PlayerPrefs.SetString("PlayerHat", "Hat/Cap");
        Load("GameScene");
        // At level 4 the bird's hat is the _Small variant.
        Assert.Equal("Hat/Cap_Small(Clone)", Child("RoomOutDoor/OutDoorPos/Pet/HatPoint"));
        PlayerPrefs.SetInt("GameLevel", 6);
        // UpGrade at level 6 leaves the original Pet in place, while UpGrade at level 5 swaps in
        // OutDoorPet1. Growth therefore happens at 5 and not at 6.
        Tap("PlayerSet", "UpGrade");
        Assert.Equal("Pet", Child("RoomOutDoor/OutDoorPos"));
        PlayerPrefs.SetInt("GameLevel", 5);
        Tap("PlayerSet", "UpGrade");
        Assert.Equal("OutDoorPet1(Clone)", Child("RoomOutDoor/OutDoorPos"));
        Tap(Hud, "ButtonDress");
        Wait(0.1f);
        Pick("DressRoom/FunitureButton(Hat)");
        Tap(Info, "ButtonRight");
        // The grown model's hat preview is the _Middle variant.
        Assert.Equal("Hat/Cap_Middle(Clone)", Child("RoomDress/DressPos/DressPet1(Clone)/HatCollect"));
        PlayerPrefs.SetInt("GameLevel", 12);
        // Loading at level 12 starts on model index 2.
        Load("GameScene");
        Assert.Equal("OutDoorPet2(Clone)", Child("RoomOutDoor/OutDoorPos"));
    }

    [Fact]
    public void SkinCyclingShowsTheNextSkinApplySavesItAndADragTurnsTheModel()
    {
        Load("GameScene");
        const string pet = "RoomDress/DressPos/DressPet0(Clone)";
        var dress = Get<PlayerDressUp>(pet);
        // ChangeDressRight shows the next skin, DressSpotted, without saving it. The saved index
        // stays 0 and the skin is not marked current.
        Tap(pet, "ChangeDressRight");
        Assert.Equal("DressSpotted", Get<SkinnedMeshRenderer>(pet + "/DressUpSkin").sharedMaterial.name);
        Assert.Equal((0, false, "Spotted"), (PlayerPrefsKey.GetPlayerCurrentDress(), dress.GetIsCurrentDress(), dress.GetDressName()));
        // ChangeDressSure saves index 1 and marks the skin current.
        Tap(pet, "ChangeDressSure");
        Assert.Equal((1, true), (PlayerPrefsKey.GetPlayerCurrentDress(), dress.GetIsCurrentDress()));
        // A 30-unit rightward drag turns the model to 330 degrees, that is 0 minus 30 wrapped into
        // 0 to 360. The check uses 2 decimal places.
        Input.AddTouch(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(30, 0) });
        Wait(0.01f);
        Assert.Equal(330f, Find(pet).transform.eulerAngles.y, 2);
    }

    [Fact]
    public void SkinCyclingStartsOnTheSavedSkinClampedAndWrapsBothWays()
    {
        // Nine is a saved skin index the model starts from as DressSnow.
        PlayerPrefs.SetInt("PlayerDress", 9);
        Load("GameScene");
        Wait(0.1f);
        const string pet = "RoomDress/DressPos/DressPet0(Clone)";
        Assert.Equal("DressSnow", Get<SkinnedMeshRenderer>(pet + "/DressUpSkin").sharedMaterial.name);
        // Right from DressSnow gives DressClassic, and left returns to DressSnow, so the two are
        // neighbours across the wrap.
        Tap(pet, "ChangeDressRight");
        Assert.Equal("DressClassic", Get<SkinnedMeshRenderer>(pet + "/DressUpSkin").sharedMaterial.name);
        Tap(pet, "ChangeDressLeft");
        Assert.Equal("DressSnow", Get<SkinnedMeshRenderer>(pet + "/DressUpSkin").sharedMaterial.name);
    }
}
