// The walk scene (walking, car, wheel ride, basketball, soccer, pause, camera and fade).
using InControl;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class WalkTests : GameTest
{
    const string Ui = "UIRoot";
    /// <summary>
    /// Every stick value and button press below goes to the active InControl device.
    /// </summary>
    static InputDevice Pad => InputManager.ActiveDevice;
    static Transform Player => Object.FindObjectOfType<PlayerMove>().transform;
    static Animator Ani => Get<Animator>("Player/Model");
    static Vector3 Velocity => Get<Rigidbody>("Player").velocity;
    /// <summary>
    /// Name of the clip last played by the AudioSource at path, UIRoot by default, or null if none.
    /// </summary>
    static string Sound(string path = Ui) => Get<AudioSource>(path).lastPlayed?.name;
    static bool On(string path) => Find(path).activeSelf;
    static void Frame() => Wait(1 / 30f);
    // The walk as the game reaches it: after the first scene, whose ads manager it keeps.
    static void Open() { Load("Loading"); Load("WalkScene"); }
    /// <summary>
    /// Fakes the player walking into the named object's trigger.
    /// </summary>
    static void Near(string thing) => Host.Call(thing, "OnTriggerEnter", "Player");
    static void Pick(string ball) { Near(ball); Tap(Ui, "PickBall"); }

    [Fact]
    public void TheStickMovesThePlayerAlongItsFacingAndTurnsItAndNoInputStopsIt()
    {
        Open();
        // Stick (1, 1) gives forward speed 10 and MoveSpeed 1 rather than √2, and its x of 1 turns
        // yaw by 100/30 ≈ 3.33 degrees in one 1/30 s frame, that is 100 degrees a second.
        Pad.LeftStick.Set(1, 1);
        Frame();
        Assert.Equal(10f, Velocity.z, 3);
        Assert.Equal(1f, Ani.GetFloat("MoveSpeed"));
        Assert.Equal(100 / 30f, Player.eulerAngles.y, 3);
        // Half forward with no turn gives speed 5 along the turned facing, so x = 5·sin(3.33°) and
        // yaw stays put.
        Pad.LeftStick.Set(0, 0.5f);
        Frame();
        Assert.Equal(5 * Mathf.Sin(100 / 30f * Mathf.Deg2Rad), Velocity.x, 3);
        Assert.Equal(0.5f, Ani.GetFloat("MoveSpeed"));
        // The next frame without a new stick value brings velocity and MoveSpeed to 0 and keeps
        // the heading.
        Frame();
        Assert.Equal((0f, 0f, 0f), (Velocity.x, Velocity.z, Ani.GetFloat("MoveSpeed")));
        Assert.Equal(100 / 30f, Player.eulerAngles.y, 3);
    }

    [Fact]
    public void AJumpNeedsGroundFallsThroughJumpDownAndLandsOnTheGroundCheckOnlyAfterAFifthOfASecond()
    {
        Open();
        var move = Get<PlayerMove>("Player");
        // At height 3 the ground check fails, so the jump press is ignored.
        Player.position = new Vector3(0, 3, 0);
        Frame();
        Pad.Action1.Press();
        Frame();
        Assert.False(move.IsJump || Ani.GetBool("Grounded"));
        Player.position = Vector3.zero;
        Frame();
        // On the ground the press starts a jump at speed 4.5 with the Jump sound.
        Pad.Action1.Press();
        Frame();
        Assert.True(move.IsJump && Ani.GetBool("Jump"));
        Assert.Equal(("Jump", 4.5f), (Sound("Player"), move.velocityCurrent));
        // At 0.1 s the player is at ground height yet still jumping, because landing waits for a
        // fifth of a second.
        Wait(0.1f);
        Assert.True(move.IsJump);
        // Kept off the ground for 0.3 s the player enters JumpDown without landing, and one
        // grounded frame then lands it.
        Player.position = new Vector3(0, 3, 0);
        Wait(0.3f);
        Assert.True(Ani.GetBool("JumpDown") && !Ani.GetBool("Land"));
        Player.position = Vector3.zero;
        Frame();
        Assert.True(!move.IsJump && Ani.GetBool("Land") && Ani.GetBool("Grounded"));
    }

    [Fact]
    public void TheTwoAttacksPlayUnlessAnAttackStateRuns()
    {
        Open();
        // While the Attack state plays, neither attack press sets its flag or plays a sound.
        Ani.Play("Attack");
        Pad.Action2.Press();
        Pad.Action3.Press();
        Frame();
        Assert.False(Ani.GetBool("Attack") || Ani.GetBool("AttackDown"));
        Assert.Null(Sound("Player"));
        // From Idle the two presses, one per frame, set Attack and AttackDown and play the Attack
        // sound.
        Ani.Play("Idle");
        Pad.Action2.Press();
        Frame();
        Pad.Action3.Press();
        Frame();
        Assert.True(Ani.GetBool("Attack") && Ani.GetBool("AttackDown"));
        Assert.Equal("Attack", Sound("Player"));
    }

    [Fact]
    public void InWaterThePlayerSwimsAtAFifthFloatsUpAndJumpsByImpulse()
    {
        Open();
        Player.position = new Vector3(0, 1, -40);
        // In water forward speed is a fifth of 10, that is 2, and the player rises.
        Host.Call("Player", "OnTriggerEnter", "Water");
        Pad.LeftStick.Set(0, 1);
        Frame();
        Assert.Equal(2f, Velocity.z, 3);
        Assert.True(Velocity.y > 0 && Ani.GetBool("InWater"));
        // A jump in water adds an impulse that takes vertical speed above 50 in one frame.
        Pad.Action1.Press();
        Frame();
        Assert.True(Velocity.y > 50 && Ani.GetBool("Jump"));
        Host.Call("Player", "OnTriggerExit", "Water");
        Pad.LeftStick.Set(0, 1);
        Frame();
        Assert.Equal((10f, false), (Velocity.z, Ani.GetBool("InWater")));
    }

    [Fact]
    public void AJumpingPlayerAgainstSomethingIsNotPushedIntoIt()
    {
        Open();
        // On the ground, contact with the pole doesn't block walking; once jumping, forward speed
        // against it is 0, and after the contact ends it is 10 again.
        Host.Call("Player", "OnCollisionStay", "BasketCourt/pole");
        Pad.LeftStick.Set(0, 1);
        Frame();
        Assert.Equal(10f, Velocity.z, 3);
        Pad.Action1.Press();
        Frame();
        Pad.LeftStick.Set(0, 1);
        Frame();
        Assert.Equal(0f, Velocity.z);
        Host.Call("Player", "OnCollisionExit", "BasketCourt/pole");
        Pad.LeftStick.Set(0, 1);
        Frame();
        Assert.Equal(10f, Velocity.z, 3);
    }

    [Fact]
    public void EnteringTheCarSeatsAndHidesThePlayerTheStickDrivesAndGettingOffGivesControlsBack()
    {
        Open();
        var body = Get<SkinnedMeshRenderer>("Player/Model/Body");
        Near("Car");
        Assert.True(On(Ui + "/CarButton"));
        // Entering seats the player under Car/Seat, turns off touch controls and hides the body
        // mesh.
        Tap(Ui, "EnterCar");
        Assert.Equal(Find("Car/Seat").transform, Player.parent);
        Assert.False(TouchManager.ControlsEnabled || body.enabled);
        Assert.True(On(Ui + "/GetOffButton") && !On(Ui + "/CarButton"));
        // The stick now drives the car, which reaches z = 1/3 after one frame.
        Pad.LeftStick.Set(0, 1);
        Frame();
        Assert.Equal(1 / 3f, Find("Car").transform.position.z, 3);
        // Getting off plays Click, unparents the player at Car/ExitPos and restores controls and
        // the body.
        Tap(Ui, "GetOffCar");
        Assert.Equal("Click", Sound());
        Assert.Null(Player.parent);
        Assert.Equal(Find("Car/ExitPos").transform.position, Player.position);
        Assert.True(TouchManager.ControlsEnabled && body.enabled);
        Assert.False(Get<PlayerMove>("Player").IsInCar || On(Ui + "/GetOffButton"));
    }

    [Fact]
    public void TheRidesIgnoreThePlayerInTheCarWaterGetsItOffWithoutTheClickAndLeavingTheCarWithdrawsIt()
    {
        Open();
        Near("Car");
        Tap(Ui, "EnterCar");
        // Triggers reached through the seated player are ignored: no wheel button appears and the
        // field's Effect1 stays on.
        Host.Call("FerrisWheel", "OnTriggerEnter", "Car/Seat/Player");
        Host.Call("SoccerField", "OnTriggerEnter", "Car/Seat/Player");
        Assert.False(On(Ui + "/WhellButton") || !On("SoccerField/Effect1"));
        // Clearing the last clip lets the null check below show that water makes no click.
        Get<AudioSource>(Ui).lastPlayed = null;
        // Water puts the player out at ExitPos with controls back, as getting off would.
        Host.Call("Car", "OnTriggerEnter", "Water");
        Assert.Equal(Find("Car/ExitPos").transform.position, Player.position);
        Assert.True(TouchManager.ControlsEnabled);
        Assert.Null(Sound());
        // Once the player has left the car's trigger, EnterCar neither seats it nor shows the car
        // button.
        Host.Call("Car", "OnTriggerExit", "Player");
        Tap(Ui, "EnterCar");
        Assert.False(On(Ui + "/CarButton") || Get<PlayerMove>("Player").IsInCar);
    }

    [Fact]
    public void TheFirstWheelRideWaitsForAFinishedVideoThenSavesItAndTurnsUntilTheExit()
    {
        Open();
        Near("FerrisWheel");
        // With no saved ride an ad panel appears first and the player is not seated yet.
        Tap(Ui, "EnterWheel");
        Assert.True(On(Ui + "/AdsPanel"));
        Assert.Null(Player.parent);
        Tap(Ui, "WatchAds");
        // One second after the video ActionWheel is 1, the player rides the seat and the wheel has
        // turned about 20 degrees.
        Wait(1);
        Assert.Equal(1, PlayerPrefs.GetInt("ActionWheel"));
        Assert.Equal(Find("FerrisWheel/Wheel/Seat").transform, Player.parent);
        Assert.InRange(Find("FerrisWheel/Wheel").transform.eulerAngles.z, 19f, 21f);
        Assert.True(On(Ui + "/ExitWhellButton") && !On(Ui + "/WhellButton") && !On(Ui + "/AdsPanel"));
        Tap(Ui, "GetOffWheel");
        Assert.Equal(Find("FerrisWheel/ExitPos").transform.position, Player.position);
        Assert.True(TouchManager.ControlsEnabled && !On(Ui + "/ExitWhellButton"));
    }

    [Fact]
    public void TheWheelStartsAtOnceWithNoAdReadyOrOnceSavedAndAClosedPanelOrSkippedVideoStartsNothing()
    {
        // With no ad ready the ride starts at once but ActionWheel stays 0, so the next entry asks
        // again.
        Host.Ads("none");
        Open();
        Near("FerrisWheel");
        Tap(Ui, "EnterWheel");
        Assert.Equal((true, 0), (On(Ui + "/ExitWhellButton"), PlayerPrefs.GetInt("ActionWheel")));
        Tap(Ui, "GetOffWheel");
        Host.Ads("skip");
        Tap(Ui, "EnterWheel");
        // Closing the panel starts nothing; a skipped video keeps the panel up, saves nothing and
        // leaves the player unseated.
        Tap(Ui, "HideAdsPanel");
        Assert.False(On(Ui + "/AdsPanel"));
        Tap(Ui, "EnterWheel");
        Tap(Ui, "WatchAds");
        Assert.True(On(Ui + "/AdsPanel"));
        Assert.Equal((0, null), (PlayerPrefs.GetInt("ActionWheel"), Player.parent));
        PlayerPrefs.SetInt("ActionWheel", 1);
        Tap(Ui, "EnterWheel");
        Assert.Equal(Find("FerrisWheel/Wheel/Seat").transform, Player.parent);
    }

    [Fact]
    public void TheBallsHaveTheirOwnAdGates()
    {
        // ActionBasket = 1 lets the basketball be picked at once, while the soccer ball still asks
        // for a video.
        PlayerPrefs.SetInt("ActionBasket", 1);
        Open();
        Transform basket = Find("BasketBall").transform, soccer = Find("SoccerBall").transform;
        Pick("BasketBall");
        Assert.Equal(Player, basket.parent);
        Assert.True(On(Ui + "/ThrowButton") && !On(Ui + "/AdsPanel"));
        Tap(Ui, "ThrowBall");
        Pick("SoccerBall");
        Assert.True(On(Ui + "/AdsPanel"));
        Assert.Null(soccer.parent);
        Tap(Ui, "WatchAds");
        // One frame after the video ActionSoccer is saved and the ball is parented to the player.
        Wait(1 / 30f);
        Assert.Equal((1, Player), (PlayerPrefs.GetInt("ActionSoccer"), soccer.parent));
    }

    [Fact]
    public void ThePickedBasketballIsThrownForwardAndUpAndScoresThroughTheHoop()
    {
        Open();
        var ball = Get<Rigidbody>("BasketBall");
        // The wait passes the court's first two silent seconds, so the BasketBallEffect sound can
        // play on approach.
        Wait(2);
        Near("BasketBall");
        Assert.True(On(Ui + "/PickButton") && !On("BasketBall/Effect"));
        Assert.Equal("BasketBallEffect", Sound());
        // The first pick shows the ad panel; watching it saves ActionBasket and hands the ball to
        // the player.
        Tap(Ui, "PickBall");
        Tap(Ui, "WatchAds");
        Wait(1 / 30f);
        Assert.Equal((1, Player), (PlayerPrefs.GetInt("ActionBasket"), ball.transform.parent));
        // The throw frees the ball from kinematics with velocity up and forward, and the hoop
        // trigger then plays its effect and Score.
        Tap(Ui, "ThrowBall");
        Assert.True(ball.velocity.y > 0 && ball.velocity.z > 0 && !ball.isKinematic);
        Assert.Equal("BasketBallThrow", Sound());
        Host.Call("BasketCourt/Hoop", "OnTriggerEnter", "BasketBall");
        Assert.True(Get<ParticleSystem>("BasketCourt/Hoop/Effect").isPlaying);
        Assert.Equal("Score", Sound());
    }

    [Fact]
    public void AThrowScoresOnceAtMostOnceASecondAndNotAfterLandingAndTheCourtIsSilentForTwoSeconds()
    {
        PlayerPrefs.SetInt("ActionBasket", 1);
        Open();
        const string hoop = "BasketCourt/Hoop";
        // Within the first two seconds even a ring hit plays nothing.
        Host.Call("BasketBall", "OnCollisionEnter", "BasketCourt/ring");
        Assert.Null(Sound());
        Wait(2.1f);
        Pick("BasketBall");
        Tap(Ui, "ThrowBall");
        Host.Call(hoop, "OnTriggerEnter", "BasketBall");
        Assert.Equal("Score", Sound());
        // A new throw under a second after a score doesn't score, leaving BasketBallThrow as the
        // last sound; 1.1 s later the same throw does.
        Pick("BasketBall");
        Tap(Ui, "ThrowBall");
        Host.Call(hoop, "OnTriggerEnter", "BasketBall");
        Assert.Equal("BasketBallThrow", Sound());
        Wait(1.1f);
        Host.Call(hoop, "OnTriggerEnter", "BasketBall");
        Assert.Equal("Score", Sound());
        // After the ring hit, a hoop entry 1.1 s later plays nothing and ImpactRing stays the last
        // sound.
        Host.Call("BasketBall", "OnCollisionEnter", "BasketCourt/ring");
        Wait(1.1f);
        Host.Call(hoop, "OnTriggerEnter", "BasketBall");
        Assert.Equal("ImpactRing", Sound());
        Pick("BasketBall");
        Tap(Ui, "ThrowBall");
        // A floor hit ends the throw (IsThrow false) and re-enables the collider, and the hoop
        // then no longer scores.
        Host.Call("BasketBall", "OnCollisionEnter", "BasketCourt/Floor");
        Assert.Equal(("ImpactFloor", false, true), (Sound(), Get<BallControl>("BasketBall").IsThrow, Get<BoxCollider>("BasketBall").enabled));
        Wait(1.1f);
        Host.Call(hoop, "OnTriggerEnter", "BasketBall");
        Assert.Equal("ImpactFloor", Sound());
    }

    [Fact]
    public void EnteringThePitchFadesMovesThePlayerOnAndStartsTheTeamAndExitingThrowsTheBallAndMovesItOff()
    {
        PlayerPrefs.SetInt("ActionSoccer", 1);
        Open();
        var ball = Find("SoccerBall").transform;
        // Entering the field turns controls off; the fade is half way at 1 s, the player moves to
        // PlayerPos once the screen is almost dark at about 2 s, and the AI team and controls
        // start at about 4 s.
        Near("SoccerField");
        Assert.False(TouchManager.ControlsEnabled || On("SoccerField/Effect1"));
        Wait(1);
        Assert.Equal(0.5f, GUI.LastColor.a, 1);
        Assert.Equal(Vector3.zero, Player.position);
        Wait(1.1f);
        Assert.True(GUI.LastColor.a > 0.9f);
        Assert.Equal(Find("SoccerField/PlayerPos").transform.position, Player.position);
        Assert.False(Get<SoccerAI>("SoccerField/AIPlayers/AI1").enabled);
        Wait(2);
        Assert.True(Get<SoccerAI>("SoccerField/AIPlayers/AI1").enabled && On(Ui + "/ExitSoccerButton") && TouchManager.ControlsEnabled);
        Pick("SoccerBall");
        Assert.Equal(Player, ball.parent);
        // Exit takes controls away and releases the ball at once; about 4 s later the player
        // stands at PlayerExitPos and the team is stopped.
        Tap("SoccerField", "ExitSoccer");
        Assert.False(On(Ui + "/ExitSoccerButton") || TouchManager.ControlsEnabled);
        Assert.Null(ball.parent);
        Wait(4.1f);
        Assert.Equal(Find("SoccerField/PlayerExitPos").transform.position, Player.position);
        Assert.False(Get<SoccerAI>("SoccerField/AIPlayers/AI1").enabled);
    }

    [Fact]
    public void TheSoccerAIChasesANearBallKicksItAlongItsFacingAndWalksBackWhenItIsFar()
    {
        Open();
        // 4.1 s after entering only AI1 chases the near ball while AI2 idles.
        Near("SoccerField");
        Wait(4.1f);
        var ai = Get<SoccerAI>("SoccerField/AIPlayers/AI1");
        Assert.Equal((SoccerAI.AIState.MoveToBall, SoccerAI.AIState.Idle), (ai.CurrentState, Get<SoccerAI>("SoccerField/AIPlayers/AI2").CurrentState));
        Wait(1);
        // Within a second AI1 kicks, sending the ball along its own forward to within 0.01.
        Assert.True(ai.Ani.GetBool("KickBall"));
        Assert.InRange(Vector3.Distance(Get<Rigidbody>("SoccerBall").velocity.normalized, ai.transform.forward), 0f, 0.01f);
        // A ball far off at (40, 0, -20) sends AI1 back, and within a second it idles within 2
        // units of IdlePos.
        Find("SoccerBall").transform.position = new Vector3(40, 0, -20);
        Frame();
        Assert.Equal(SoccerAI.AIState.MoveBack, ai.CurrentState);
        Wait(1);
        Assert.Equal(SoccerAI.AIState.Idle, ai.CurrentState);
        Assert.True(Vector3.Distance(ai.transform.position, ai.IdlePos.position) <= 2);
    }

    [Fact]
    public void PauseStopsTimeAndControlsResumeRestoresThemAndExitGoesHome()
    {
        Open();
        // Pause freezes Time.time, turns controls off and shows the panel; resume restores
        // timeScale 1 and controls.
        Tap(Ui, "PauseGame");
        float time = Time.time;
        Wait(1);
        Assert.Equal((time, false, true), (Time.time, TouchManager.ControlsEnabled, On(Ui + "/PausePanel")));
        Tap(Ui, "ResumeGame");
        Assert.Equal((1f, true, false), (Time.timeScale, TouchManager.ControlsEnabled, On(Ui + "/PausePanel")));
        Tap(Ui, "PauseGame");
        // Exiting from pause reaches GameScene within 0.5 s, and a fresh walk starts with controls
        // on.
        Tap(Ui, "ExitGame");
        Wait(0.5f);
        Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
        Load("WalkScene");
        Assert.True(TouchManager.ControlsEnabled);
    }

    [Fact]
    public void ResumingInTheCarKeepsControlsOffAndOneExitInThreeShowsAnInterstitial()
    {
        Open();
        Near("Car");
        Tap(Ui, "EnterCar");
        Tap(Ui, "PauseGame");
        Tap(Ui, "ResumeGame");
        Assert.False(TouchManager.ControlsEnabled);
        int shown = 0;
        // Each exit is judged by comparing the interstitial before and after it; 600 exits at one
        // in three give about 200, allowed from 160 to 240.
        for (int i = 0; i < 600; i++)
        {
            var ad = Interstitial();
            Tap(Ui, "ExitGame");
            if (ad != Interstitial()) shown++;
        }
        Assert.InRange(shown, 160, 240);
    }

    [Fact]
    public void TheScreenTurnsLandscapeUntilTheWalkEndsTheSceneOpensFromBlackAndTheCameraFollowsWhileVisible()
    {
        Open();
        // Open turns the screen landscape and starts dark: alpha above 0.9, about 0.5 at 1 s and 0
        // by 2.1 s.
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
        Assert.True(GUI.LastColor.a > 0.9f);
        Wait(1);
        Assert.Equal(0.5f, GUI.LastColor.a, 1);
        Wait(1.1f);
        Assert.Equal(0f, GUI.LastColor.a);
        // The player at (5, 0, 5) puts the rig at (5, 4, -2), an offset of (0, 4, -7).
        Player.position = new Vector3(5, 0, 5);
        Frame();
        Assert.Equal(new Vector3(5, 4, -2), Find("CameraRig").transform.position);
        // With the rig's renderer off the camera stops following and stays put.
        Get<MeshRenderer>("CameraRig").enabled = false;
        Player.position = Vector3.zero;
        Frame();
        Assert.Equal(new Vector3(5, 4, -2), Find("CameraRig").transform.position);
        Load("Games");
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
    }
}
