// The level panel and the name, the level-up reward, the pet's face, its behaviour tasks and the prologue walk.
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime.Tasks.Movement;
using CrazyMinnow.SALSA;
using GoogleMobileAds.Api;
using Xunit;
using State = RepeatStateMachine.AnimalsStates;

public class PetTests : GameTest
{
    /// <summary>
    /// Grid is a prefix that takes a level number, so Grid + 6 ends in "/Grid/Level6".
    /// </summary>
    const string Hud = "UIRoot/HUD", Pet = "RoomOutDoor/OutDoorPos/Pet", Level = "UIRoot/PanelLevel", Grid = Level + "/ScrollView/Grid/Level", Up = "UIRoot/UpGrade";
    static string Text(string path) => Get<UILabel>(path).text;
    static string Face() => Get<RandomEyes3D>(Pet).ShownShape;
    /// <summary>
    /// Returns the body texture name, for example "Textures/Skin_1/Sad".
    /// </summary>
    static string Skin() => Get<SkinnedMeshRenderer>(Pet + "/Body").sharedMaterial.mainTexture.name;
    static Animator Ani() => Get<Animator>(Pet);
    /// <summary>
    /// Gives the labels of the active rows among Row1..Row4 in order and skips hidden rows, so a
    /// level with two unlocks yields two entries.
    /// </summary>
    static string[] Rows() => new[] { 1, 2, 3, 4 }.Where(i => Find(Up + "/Row" + i).activeSelf).Select(i => Text(Up + "/Row" + i + "/Label")).ToArray();

    [Fact]
    public void LevelPanelShowsTheNameLocksTheButtonsAboveTheLevelAndSlidesTheTopPanel()
    {
        // At level 6, button 5 is unlocked, 6 is selected and 7 is locked with its lock sprite
        // shown, and the grid centres on button 6.
        PlayerPrefs.SetInt("GameLevel", 6);
        PlayerPrefs.SetString("PetName", "Rex");
        Load("GameScene");
        // The banner is shown first, so the test can check that opening the panel hides it and
        // closing brings it back.
        MobileAdsManager.Instance.ShowBannerAds(TextAnchor.UpperCenter);
        Tap(Hud, "ButtonLevelShow");
        Assert.False(BannerView.IsShowingAt(AdPosition.Top));
        Assert.Equal("Rex", Text(Level + "/PanelTop/LabelName"));
        Assert.Equal(new[] { "LevelUnLock", "LevelSelect", "LevelLock" }, new[] { 5, 6, 7 }.Select(i => Get<UIButton>(Grid + i).normalSprite));
        Assert.Equal(new[] { false, false, true }, new[] { 5, 6, 7 }.Select(i => Find(Grid + i + "/Sprite").activeSelf));
        Assert.Same(Find(Grid + 6), Get<UICenterOnChild>(Level + "/ScrollView/Grid").centeredObject);
        // After ShowMiddlePanle, the top panel slides to y = -200 within 0.4 s. Reopening the
        // level panel puts it back at zero.
        Tap(Level, "ShowMiddlePanle");
        Wait(0.4f);
        Assert.Equal(("6", "Child"), (Text(Level + "/LabelLevel"), Text(Level + "/LabelSize")));
        Assert.Equal(new Vector3(0, -200, 0), Find(Level + "/PanelTop").transform.localPosition);
        Tap(Level, "ClosePanelLevel");
        Assert.False(Find(Level).activeSelf);
        Tap(Hud, "ButtonLevelShow");
        Wait(0.4f);
        Assert.Equal(Vector3.zero, Find(Level + "/PanelTop").transform.localPosition);
        Tap(Level, "ClosePanelLevel");
        Assert.True(BannerView.IsShowingAt(AdPosition.Top));
    }

    [Fact]
    public void SizeBandsChangeAfterLevelsOneTenAndEighteenAndTheListCentresFromLevelFive()
    {
        // At level 4 nothing is centred. At level 5 the open panel still centres nothing; only
        // after closing and reopening does it centre on button 5.
        PlayerPrefs.SetInt("GameLevel", 4);
        Load("GameScene");
        Tap(Hud, "ButtonLevelShow");
        var center = Get<UICenterOnChild>(Level + "/ScrollView/Grid");
        Assert.Null(center.centeredObject);
        // The band edges are 1 Baby, 2 to 10 Child, 11 to 18 Big Child and 19 or more Adult.
        // HideMiddlePanel refreshes the label from the saved level.
        foreach (var (level, band) in new[] { (1, "Baby"), (2, "Child"), (10, "Child"), (11, "Big Child"), (18, "Big Child"), (19, "Adult") })
        {
            PlayerPrefs.SetInt("GameLevel", level);
            Tap(Level, "HideMiddlePanel");
            Assert.Equal(band, Text(Level + "/LabelSize"));
        }
        PlayerPrefs.SetInt("GameLevel", 5);
        Tap(Hud, "ButtonLevelShow");
        Assert.Null(center.centeredObject);
        Tap(Level, "ClosePanelLevel");
        Tap(Hud, "ButtonLevelShow");
        Assert.Same(Find(Grid + 5), center.centeredObject);
    }

    [Fact]
    public void NamePanelShowsOnTheFirstLaunchOnlyAndSavesTheTypedName()
    {
        // On first launch SureName saves the name and closes the panel. Two taps on
        // ShowMiddlePanle reopen it for renaming through InputTextEnd, and a later load no longer
        // shows it.
        Load("GameScene");
        Assert.True(Find("UIRoot/LoadName/Panel").activeInHierarchy);
        Tap(Hud, "ButtonLevelShow");
        Get<UILabel>("UIRoot/LoadName/Panel/Input/Label").text = "Rex";
        Tap("UIRoot/LoadName", "SureName");
        Assert.False(Find("UIRoot/LoadName").activeSelf);
        Assert.Equal(("Rex", "Rex"), (PlayerPrefs.GetString("PetName"), Text(Level + "/PanelTop/LabelName")));
        Tap(Level, "ShowMiddlePanle");
        Tap(Level, "ShowMiddlePanle");
        Assert.True(Find("UIRoot/LoadName/Panel").activeInHierarchy);
        Get<UILabel>("UIRoot/LoadName/Panel/Input/Label").text = "Max";
        Tap("UIRoot/LoadName", "InputTextEnd");
        Assert.Equal(("Max", "Max"), (PlayerPrefs.GetString("PetName"), Text(Level + "/PanelTop/LabelName")));
        Load("GameScene");
        Assert.False(Find("UIRoot/LoadName/Panel").activeSelf);
    }

    [Fact]
    public void LevelUpPaysTheRewardOnceListsTheUnlocksAndStopsThePetForThreeSeconds()
    {
        PlayerPrefs.SetInt("GameLevel", 5);
        Load("GameScene");
        // With IsUpGrade set, two OnStateEnter calls must pay the level-5 reward of 250 coins
        // once, not twice.
        PlayerPrefsKey.IsUpGrade = true;
        Tap(Pet, "OnStateEnter");
        Tap(Pet, "OnStateEnter");
        Assert.Equal(250, PlayerPrefsKey.GetGameCoins());
        Assert.Equal(("5", "+250", "UnLocked"), (Text(Up + "/LabelLevel"), Text(Up + "/LabelReward"), Text(Up + "/LabelLock")));
        // Level 5 lists three unlocks. The third row carries a hat icon and a dress-room button,
        // and the lower background grows to 465.
        Assert.Equal(new[] { "BedCastle", "SofaKing", "Crown" }, Rows());
        Assert.Equal(("Hat", "ButtonDressRoom"), (Get<UISprite>(Up + "/Row3/SpriteIcon").spriteName, Get<UISprite>(Up + "/Row3/ButtonScene").spriteName));
        Assert.Equal(465, Get<UI2DSprite>(Up + "/BGDown").height);
        var repeat = Get<RepeatStateMachine>(Pet);
        // The pet stays in Stop for three seconds: it is still Stop at 2.9 s and Idle by 3.1 s.
        Wait(2.9f);
        Assert.Equal(State.Stop, repeat.currentState);
        Wait(0.2f);
        Assert.Equal(State.Idle, repeat.currentState);
    }

    [Fact]
    public void PreviewPaysNothingShowsTheRewardTheLevelUpPaysAndCloseBringsBackBannerAndMoreApps()
    {
        PlayerPrefs.SetInt("GameLevel", 9);
        Load("GameScene");
        // The kitchen opens first, so the test can check that closing the preview brings back the
        // more-apps button and the banner.
        Tap(Hud, "OpenKitchenScene");
        Tap(Hud, "ButtonLevelShow");
        // Level 1 has nothing to preview. Level 10 is above the saved level 9, so it shows Locked
        // with no rows and no lower background.
        Tap(Level, "ButtonShowLevelInfo", Grid + "1/Label");
        Assert.False(Find(Up).activeSelf);
        Tap(Level, "ButtonShowLevelInfo", Grid + "10/Label");
        Assert.Equal(("Locked", 0), (Text(Up + "/LabelLock"), Rows().Length));
        Assert.False(Find(Up + "/BGDown").activeSelf);
        Tap(Level, "ButtonShowLevelInfo", Grid + "9/Label");
        // Previewing level 9 pays nothing. With two rows the lower background is 370 high, against
        // 465 for three rows.
        Assert.Equal((0, "UnLocked", 370), (PlayerPrefsKey.GetGameCoins(), Text(Up + "/LabelLock"), Get<UI2DSprite>(Up + "/BGDown").height));
        Assert.Equal(new[] { "FridgeGold", "StarGlasses" }, Rows());
        Assert.False(Find("MoreAppsHandler/ButtonMore").activeSelf);
        string preview = Text(Up + "/LabelReward");
        Tap(Up, "ButtonClose");
        Assert.True(Find("MoreAppsHandler/ButtonMore").activeSelf);
        Assert.True(BannerView.IsShowingAt(AdPosition.Top));
        // The real level-up at 9 pays the same +450 that the preview showed.
        PlayerPrefsKey.IsUpGrade = true;
        Tap(Pet, "OnStateEnter");
        Assert.Equal(("+450", "+450", 450), (preview, Text(Up + "/LabelReward"), PlayerPrefsKey.GetGameCoins()));
    }

    [Fact]
    public void FaceSmilesOrIsSadByTheNeedsAndATimedFaceReturnsToTheMood()
    {
        Load("GameScene");
        Assert.Equal(("Smile", "Textures/Skin_1/Common"), (Face(), Skin()));
        // Timed faces override the mood. Setting sleep to 30 switches to Sad at once, even during
        // the 2 s angry face. A later 1 s happy face falls back to Sad when it ends.
        Get<PlayerExpressControl>(Pet).AngryExpress(2);
        Get<PlayerExpressCat>(Pet + "/Body").ShriekExpress(2);
        Assert.Equal(("Angry", "Textures/Skin_1/Scared"), (Face(), Skin()));
        PlayerPrefsKey.SetStateSleepData(30);
        Assert.Equal(("Sad", "Textures/Skin_1/Sad"), (Face(), Skin()));
        Get<PlayerExpressControl>(Pet).HappyExpress(1);
        Wait(1.1f);
        Assert.Equal(("Sad", "Textures/Skin_1/Sad"), (Face(), Skin()));
    }

    [Fact]
    public void AnyNeedAtThirtyOrBelowMakesThePetSad()
    {
        Load("GameScene");
        // The threshold is inclusive: 31 keeps Smile and 30 turns Sad. Each need is set back to
        // 100 before the next one is lowered.
        foreach (var (key, value, face, skin) in new[] { ("StateHunger", 31f, "Smile", "Common"), ("StateHunger", 30f, "Sad", "Sad"),
            ("StateHunger", 100f, "Smile", "Common"), ("StateHappy", 30f, "Sad", "Sad"), ("StateHappy", 100f, "Smile", "Common"), ("StateSleep", 30f, "Sad", "Sad") })
        {
            PlayerPrefs.SetFloat(key, value);
            // Saving sleep again with its own value makes the face refresh after the raw
            // PlayerPrefs write.
            PlayerPrefsKey.SetStateSleepData(PlayerPrefsKey.GetStateSleepData());
            Assert.Equal((face, "Textures/Skin_1/" + skin), (Face(), Skin()));
        }
    }

    [Fact]
    public void IdleFaceEveryTenSecondsForThreeAndTheLatestTimedFaceDecidesWhenTheMoodReturns()
    {
        Load("GameScene");
        // After 10 s idle the face clears to None for 3 s, then Smile returns.
        Wait(10);
        Assert.Equal("None", Face());
        Wait(3);
        Assert.Equal("Smile", Face());
        // The later 3 s devious face replaces the 1 s happy one: it still shows at 2 s, and Smile
        // is back at 3.1 s.
        Get<PlayerExpressControl>(Pet).HappyExpress(1);
        Get<PlayerExpressControl>(Pet).DeviousExpress(3);
        Wait(2);
        Assert.Equal("Devious", Face());
        Wait(1.1f);
        Assert.Equal("Smile", Face());
    }

    [Fact]
    public void ListenCallTwoHandsTheFaceToRandomShapesUntilAMoveTouchOrOtherListenCall()
    {
        Load("GameScene");
        var pet = Get<PlayerAniController>(Pet);
        // Listen call 2 starts random shapes, and the -1 touch and move calls must not end it.
        // Each of the three actions does end it.
        foreach (System.Action end in new System.Action[] { () => pet.OnTouchCall(0), () => pet.OnMoveComplete(1), () => pet.OnListenCall(1) })
        {
            pet.OnListenCall(2);
            pet.OnTouchCall(-1);
            pet.OnMoveComplete(-1);
            // After 14 s, None with CustomShapeRandom true shows that random mode is still
            // running.
            Wait(14);
            Assert.Equal(("None", true), (Face(), Get<RandomEyes3D>(Pet).CustomShapeRandom));
            end();
            Assert.Equal(("Smile", false), (Face(), Get<RandomEyes3D>(Pet).CustomShapeRandom));
        }
    }

    [Fact]
    public void CatFacesComeFromTheSavedSkinAndNothingChangesAsleepWithNoSkinSaved()
    {
        PlayerPrefs.SetString("PlayerSkin", "Skin/Skin_2");
        Load("GameScene");
        Assert.Equal("Textures/Skin_2/Common", Skin());
        // The living-room pet's body has no texture here.
        Assert.Null(Get<SkinnedMeshRenderer>("RoomLiving/LivingPos/Pet/Body").sharedMaterial.mainTexture);
        PlayerPrefs.DeleteKey("PlayerSkin");
        // With the key deleted and the pet asleep, an angry cat face must leave the Skin_2 texture
        // unchanged.
        PlayerPrefsKey.PlayerIsSleep = true;
        Get<PlayerExpressCat>(Pet + "/Body").AngryExpress(1);
        Assert.Equal("Textures/Skin_2/Common", Skin());
    }

    [Fact]
    public void Seek2ChasesTheBallWhereverItRollsPunchesItAndGoesIdle()
    {
        Load("GameScene");
        var ball = Find("RoomOutDoor/Ball").transform;
        var repeat = Get<RepeatStateMachine>(Pet);
        // Enabling the tree starts the seek: the pet runs while the repeat machine is in Stop. It
        // must follow the ball when it is moved mid-chase, then punch right and go Idle.
        Get<BehaviorTree>(Pet).EnableBehavior();
        Wait(0.2f);
        Assert.Equal((true, State.Stop), (Ani().GetBool("Run"), repeat.currentState));
        ball.position = new Vector3(-3, 0, 4);
        Wait(2);
        Assert.True(Vector3.Distance(ball.position, Find(Pet).transform.position) < 0.1f);
        Assert.Equal((true, false, State.Idle), (Ani().GetBool("PunchR"), Ani().GetBool("Run"), repeat.currentState));
    }

    [Fact]
    public void ThePetsTreeChasesTheBallWalksOffUnhappyAtRandomAndChasesAgainAfterwards()
    {
        Load("GameScene");
        var ball = Find("RoomOutDoor/Ball").transform;
        var pet = Find(Pet).transform;
        Get<BehaviorTree>(Pet).EnableBehavior();
        Wait(1);
        Assert.True(Ani().GetBool("PunchR"));
        // Polls up to 30 s for UnHappy, which shows near the sound point (-4, 0, 3), then up to 10
        // s for the chase to reach the ball again.
        for (int i = 0; i < 60 && !Ani().GetBool("UnHappy"); i++) Wait(0.5f);
        Assert.True(Vector3.Distance(new Vector3(-4, 0, 3), pet.position) < 0.35f);
        for (int i = 0; i < 300 && Vector3.Distance(ball.position, pet.position) > 0.1f; i++) Wait(1 / 30f);
        Assert.True(Vector3.Distance(ball.position, pet.position) <= 0.1f);
    }

    [Fact]
    public void UseLaserWalksTrotsOrRunsByStrengthToThePetsBall()
    {
        Load("GameScene");
        var tree = Get<BehaviorTree>(Pet);
        tree.EnableBehavior();
        foreach (var (strength, gait, speed) in new[] { (30f, "Walk", 1f), (31f, "Trot", 2f), (60f, "Trot", 2f), (61f, "Run", 4f) })
        {
            // Each case swaps in a fresh UseLaser root. Strength 30 or less walks at speed 1, up
            // to 60 trots at 2, and above 60 runs at 4. Single checks that exactly one gait flag
            // is set.
            tree.rootTask = new UseLaser { targetTransform = new SharedTransform(), targetPosition = Vector3.zero, Strength = strength };
            Wait(0.1f);
            Assert.Equal((gait, speed), (new[] { "Walk", "Trot", "Run" }.Single(Ani().GetBool), Get<NavMeshAgent>(Pet).speed));
        }
        Wait(2);
        Assert.True(Vector3.Distance(Find("RoomOutDoor/Ball").transform.position, Find(Pet).transform.position) < 0.1f);
        Assert.False(Ani().GetBool("Run"));
    }

    [Fact]
    public void StateActionStartsOnlyFromIdleAndEndsByTimeAHighValueOrLeavingItsState()
    {
        Load("GameScene");
        var value = new SharedFloat { Value = 10 };
        var tree = Get<BehaviorTree>(Pet);
        // A value of 10 is low enough to start the action, and MaxAniTime 2 clears the bool after
        // about 2 s in Sleep.
        tree.rootTask = new PlayerStateAction { StateVariable = value, IsBoolParater = true, paramaterName = "Sleep", MaxAniTime = 2 };
        tree.EnableBehavior();
        Wait(0.1f);
        Ani().Play("Sleep");
        Wait(1.5f);
        Assert.True(Ani().GetBool("Sleep"));
        Wait(1);
        Assert.False(Ani().GetBool("Sleep"));
        // Raising the value to 31, or leaving Sleep for Eat, must clear the bool within 0.3 s.
        // Each pass first returns to Idle, because the action starts only from there.
        foreach (System.Action end in new System.Action[] { () => value.Value = 31, () => Ani().Play("Eat") })
        {
            value.Value = 10;
            Ani().Play("Idle");
            Wait(0.04f);
            Assert.True(Ani().GetBool("Sleep"));
            Ani().Play("Sleep");
            end();
            Wait(0.3f);
            Assert.False(Ani().GetBool("Sleep"));
        }
    }

    [Fact]
    public void UnHappyRunsToTheSoundPointPlaysUnHappyAndComesBackButNotFromABusyState()
    {
        Load("GameScene");
        var pet = Find(Pet).transform;
        var repeat = Get<RepeatStateMachine>(Pet);
        var tree = Get<BehaviorTree>(Pet);
        tree.rootTask = new PlayerUnHappy();
        // From Eat the task must not move the pet. Once Idle, the pet runs to the sound point and
        // plays UnHappy under Stop, then returns to the origin and switches to PlayAction within 3
        // s.
        Ani().Play("Eat");
        tree.EnableBehavior();
        Wait(0.5f);
        Assert.Equal((Vector3.zero, false), (pet.position, Ani().GetBool("Run")));
        Ani().Play("Idle");
        Wait(1.5f);
        Assert.True(Vector3.Distance(new Vector3(-4, 0, 3), pet.position) < 0.35f);
        Assert.Equal((true, false, State.Stop), (Ani().GetBool("UnHappy"), Ani().GetBool("Run"), repeat.currentState));
        for (int i = 0; i < 90 && repeat.currentState != State.PlayAction; i++) Wait(1 / 30f);
        Assert.Equal((State.PlayAction, Vector3.zero), (repeat.currentState, pet.position));
    }

    [Fact]
    public void TimeControlSucceedsOneTimeInProbability()
    {
        // Probability 1 succeeds. Probability 3 succeeds about a third of the time, near 100 of
        // 300 runs, and 60..140 allows for random spread.
        Assert.Equal(TaskStatus.Success, new TimeControl { Probability = 1 }.OnUpdate());
        Assert.InRange(Enumerable.Range(0, 300).Count(_ => new TimeControl { Probability = 3 }.OnUpdate() == TaskStatus.Success), 60, 140);
    }

    [Fact]
    public void PrologueWalksFromTheStartIgnoringRepeatsThenIdlesInPlaceAndStartsTheBehaviour()
    {
        Load("GameScene");
        var pet = Find(Pet).transform;
        var tree = Get<BehaviorTree>(Pet);
        var seek = tree.rootTask;
        // Clearing the root lets the walk be checked without the seek moving the pet.
        tree.rootTask = null;
        // The first -1 move call puts the pet at local (-6, 0, -4). A second call halfway must
        // neither restart the walk nor move the pet.
        Tap(Pet, "OnMoveComplete", "-1");
        Assert.Equal(new Vector3(-6, 0, -4), pet.localPosition);
        Wait(5);
        var halfway = pet.position;
        Tap(Pet, "OnMoveComplete", "-1");
        Assert.NotEqual(new Vector3(-6, 0, -4), halfway);
        Assert.Equal(halfway, pet.position);
        // By about 10.2 s the walk ends at the origin with identity rotation and EnterIdle set.
        // Restoring the root then restarts the seek.
        Wait(5.2f);
        Assert.Equal((Vector3.zero, Quaternion.identity, true), (pet.position, pet.rotation, Ani().GetBool("EnterIdle")));
        tree.rootTask = seek;
        Wait(2);
        Assert.True(Ani().GetBool("PunchR"));
    }

    [Fact]
    public void UnicornPrologueFlagIsOnFromEnableToTheWalksEndAndDisablingStopsTheWalk()
    {
        Load("GameScene");
        var pet = Find(Pet).transform;
        var walk = Get<MoveUnicornPrologue>(Pet);
        // Disabling and re-enabling with the unicorn type sets Prologue at once. Disabling
        // mid-walk freezes the pet and leaves the flag on. Re-enabling and restarting lets the
        // walk finish, which clears Prologue without setting EnterIdle.
        Get<PlayerAniController>(Pet).CurrentPlayerType = PlayerAniController.PlayerType.Unicorn;
        walk.enabled = false;
        walk.enabled = true;
        Assert.True(Ani().GetBool("Prologue"));
        Tap(Pet, "OnMoveComplete", "-1");
        Wait(3);
        walk.enabled = false;
        var stopped = pet.position;
        Wait(8);
        Assert.Equal((stopped, true), (pet.position, Ani().GetBool("Prologue")));
        walk.enabled = true;
        Tap(Pet, "OnMoveComplete", "-1");
        Wait(10.2f);
        Assert.Equal((false, false), (Ani().GetBool("Prologue"), Ani().GetBool("EnterIdle")));
    }
}
