// The walk scene "WalkScene" as its scene file holds it: the walk UI, the player, the car, the wheel ride, the balls, the pitch, the fade and the camera.
using UnityEngine;
using UnityEngine.AI;
using SickscoreGames.HUDNavigationSystem;

/// <summary>
/// Build calls the helpers below in a set order: BuildPlayer comes before the camera rig, which
/// reads the player's transform and position, and BuildSoccerBall comes before BuildPitch, which
/// gives that ball to each AI player.
/// </summary>
public static class WalkScene
{
    /// <summary>
    /// Roots: UIRoot (UIWalkScene, InputSystem, its panels and buttons), Ground, Water, Player,
    /// Car, FerrisWheel, BasketBall, BasketCourt (Hoop and its parts), SoccerBall, SoccerField
    /// (SoccerControl and its AI players), FadeIn, CameraRig (Follow) and PhoneOrientChanger.
    /// The ads manager is the one kept from the first scene.
    /// </summary>
    public static void Build()
    {
        // The ground the player stands on: a solid box on the default layer, its top at y = 0.
        Make.With<BoxCollider>("Ground", null, b => { b.center = new Vector3(0, -0.5f, 0); b.size = new Vector3(400, 1, 400); });

        // The lake: a trigger on the Water layer; its surface is at y = 0.
        var water = Make.Object("Water");
        water.tag = "Water";
        water.layer = 4;
        water.transform.position = new Vector3(0, 0, -40);
        // The box is centred 1 below the object and is 2 tall, so it spans y = -2 to 0 and ends at
        // the surface; at 30 by 30 around (0, 0, -40) it covers x -15 to 15 and z -55 to -25.
        Make.Add<BoxCollider>(water, b => { b.isTrigger = true; b.center = new Vector3(0, -1, 0); b.size = new Vector3(30, 2, 30); });

        var player = BuildPlayer();
        BuildUI();
        BuildCar();
        BuildWheel();
        BuildBasketball();
        // The soccer ball is kept so BuildPitch can make it each AI player's target and ball.
        var soccerBall = BuildSoccerBall();
        BuildPitch(soccerBall);

        // The fade overlay: the scene opens from black, and it stays for the pitch, which fades
        // to black over 2 s (the move onto the pitch happens then) and back over 2 s.
        Make.With<FadeIn>("FadeIn", null, f =>
        {
            f.IsAutoStart = true;
            f.AutoDestroy = false;
            f.FadeInTime = 2f;
            f.Duration = 2f;
        });

        // The camera rig follows the player while its marker renderer is on.
        var rig = Make.Object("CameraRig");
        var marker = Make.Add<MeshRenderer>(rig);
        Make.Add<Follow>(rig, f =>
        {
            f.Target = player.transform;
            f.rend = marker;
            f.Offset = new Vector3(0, 4, -7);
        });
        // The player is never moved from the origin, so the rig starts at (0, 4, -7), the same
        // place Follow keeps it at through Offset, and so the first frame does not jump.
        rig.transform.position = player.transform.position + new Vector3(0, 4, -7);
        // As a child at local zero, the camera takes the rig's position and moves with it.
        Make.Object("MainCamera", rig);

        Make.With<PhoneOrientChanger>("PhoneOrientChanger", null, p => p._OrientationTarget = ScreenOrientation.LandscapeLeft);
    }

    /// <summary>
    /// Returns the player root so Build can hand its transform to the camera rig.
    /// </summary>
    static GameObject BuildPlayer()
    {
        var player = Make.Object("Player");
        player.tag = "Player";
        Make.Add<Rigidbody>(player);
        // Centre 0.5 and height 1 put the capsule from y = 0 to 1, so the player's feet are at its
        // transform's origin.
        Make.Add<CapsuleCollider>(player, c => { c.center = new Vector3(0, 0.5f, 0); c.radius = 0.3f; c.height = 1; });
        var audio = Make.Add<AudioSource>(player);

        var model = Make.Object("Model", player);
        // The Animator sits on the Model child, not the root; PlayerMove gets it through
        // playerAnimator.
        var animator = Make.Add<Animator>(model);
        Make.Add<SkinnedMeshRenderer>(Make.Object("Body", model), r => r.sharedMaterial = Make.Material("PetSkin"));
        Make.Add<MeshRenderer>(Make.Object("Eyes", model), r => r.sharedMaterial = Make.Material("PetEyes"));

        var basketPos = Make.Object("BasketBallPos", player);
        // The holding points are local to the player: the basketball is carried 1.2 up and 0.4
        // ahead, and the soccer ball 0.2 up and 0.6 ahead, near the feet.
        basketPos.transform.localPosition = new Vector3(0, 1.2f, 0.4f);
        var soccerPos = Make.Object("SoccerBallPos", player);
        soccerPos.transform.localPosition = new Vector3(0, 0.2f, 0.6f);

        // Both dust effects start inactive.
        var dust = Make.Object("DustJump", player, false);
        Make.Add<ParticleSystem>(dust);
        var dust2 = Make.Object("DustDoubleJump", player, false);
        Make.Add<ParticleSystem>(dust2);

        Make.Add<PlayerMove>(player, m =>
        {
            m.playerAnimator = animator;
            m.BasketBallPos = basketPos.transform;
            m.SoccerBallPos = soccerPos.transform;
            m.DustJump = dust;
            m.DustDoubleJump = dust2;
            m.AudioSet = audio;
            m.JumpClip = Make.Clip("Jump", 0.5f);
            m.AttackClip = Make.Clip("Attack", 0.5f);
            m.floatHeight = 2;
            m.bounceDamp = 0.05f;
            m.buoyancyCentreOffset = new Vector3(0, 0.3f, 0);
            // Unity's serializer gives the serializable field its defaults.
            m.GroundedData = new DetermineGround();
        });
        return player;
    }

    /// <summary>
    /// Every panel and context button is created under UIRoot; UIWalkScene gets them through its
    /// fields.
    /// </summary>
    static void BuildUI()
    {
        var root = Make.Object("UIRoot");
        var audio = Make.Add<AudioSource>(root);
        // InputSystem keeps the player's old parent while the player sits in a car, so one
        // instance serves the car.
        Make.Add<InputSystem>(root);

        Make.Button("PauseButton", root);
        // The pause and ads panels start hidden, each with its own buttons inside.
        var pause = Make.Object("PausePanel", root, false);
        Make.Button("ResumeButton", pause);
        Make.Button("ExitButton", pause);

        var ads = Make.Object("AdsPanel", root, false);
        Make.Label("Label", ads, "Watch a video to unlock?");
        Make.Button("WatchButton", ads);
        Make.Button("CloseButton", ads);

        Make.Add<UIWalkScene>(root, u =>
        {
            u.PausePanel = pause;
            u.AdsPanel = ads;
            // The context buttons are made inside the setup, so they are reached only through
            // these fields; each one starts hidden.
            u.CarButton = Make.Button("CarButton", root, false);
            u.GetOffButton = Make.Button("GetOffButton", root, false);
            u.WhellButton = Make.Button("WhellButton", root, false);
            u.ExitWhellButton = Make.Button("ExitWhellButton", root, false);
            u.PickButton = Make.Button("PickButton", root, false);
            u.ThrowButton = Make.Button("ThrowButton", root, false);
            u.ExitSoccerButton = Make.Button("ExitSoccerButton", root, false);
            u.AudioSet = audio;
            u.ClickClip = Make.Clip("Click", 0.2f);
        });
    }

    static void BuildCar()
    {
        var car = Make.Object("Car");
        car.transform.position = new Vector3(10, 0, 0);
        // Around the car at (10, 0, 0), the trigger spans x 8 to 12, y 0 to 2 and z -2.5 to 2.5.
        Make.Add<BoxCollider>(car, b => { b.isTrigger = true; b.center = new Vector3(0, 1, 0); b.size = new Vector3(4, 2, 5); });
        Make.Add<MeshRenderer>(Make.Object("Body", car), r => r.sharedMaterial = Make.Material("Car"));
        var seat = Make.Object("Seat", car);
        // InputSystem.EnterCar parents the player to this seat at local zero, so the player sits
        // 0.5 above the car's origin.
        seat.transform.localPosition = new Vector3(0, 0.5f, 0);
        var exit = Make.Object("ExitPos", car);
        // At local x = -2.5 the exit point lies just outside the trigger's left edge (-2), and
        // GetOffCar puts the player there.
        exit.transform.localPosition = new Vector3(-2.5f, 0, 0);
        Make.Add<VehicleController>(car, v => { v.SeatPos = seat.transform; v.ExitPos = exit.transform; });
    }

    static void BuildWheel()
    {
        var ride = Make.Object("FerrisWheel");
        ride.transform.position = new Vector3(-20, 0, 0);
        // The entry trigger spans local z -4 to -2, in front of the wheel, and ExitPos at z = -4
        // lies on its far edge.
        Make.Add<BoxCollider>(ride, b => { b.isTrigger = true; b.center = new Vector3(0, 1, -3); b.size = new Vector3(4, 2, 2); });
        var wheel = Make.Object("Wheel", ride);
        wheel.transform.localPosition = new Vector3(0, 8, 0);
        Make.Add<MeshRenderer>(wheel, r => r.sharedMaterial = Make.Material("Wheel"));
        var seat = Make.Object("Seat", wheel);
        // The seat is a child of the wheel 7 below its hub at height 8, so at rest it sits 1 above
        // the ground and it moves with any turn of the wheel transform.
        seat.transform.localPosition = new Vector3(0, -7, 0);
        var exit = Make.Object("ExitPos", ride);
        exit.transform.localPosition = new Vector3(0, 0, -4);
        Make.Add<ThemeEnterControl>(ride, t => { t.Wheel = wheel.transform; t.SeatPos = seat.transform; t.ExitPos = exit.transform; });
    }

    /// <summary>A ball the player picks up: BallControl with its body, colliders, animator, inner ball, marker and highlight.</summary>
    static BallControl Ball(string name, BallControl.BallType type, Vector3 position)
    {
        var ball = Make.Object(name);
        ball.transform.position = position;
        var rigid = Make.Add<Rigidbody>(ball);
        // The sphere (radius 0.15) and the box (0.3 a side) have the same extent.
        var sphere = Make.Add<SphereCollider>(ball, c => c.radius = 0.15f);
        var box = Make.Add<BoxCollider>(ball, b => b.size = new Vector3(0.3f, 0.3f, 0.3f));
        // The ball's Animator starts disabled.
        var ani = Make.Add<Animator>(ball, a => a.enabled = false);
        var nav = Make.Add<HUDNavigationElement>(ball);
        var child = Make.Object("Ball", ball);
        Make.Add<MeshRenderer>(child, r => r.sharedMaterial = Make.Material(name));
        var effect = Make.Object("Effect", ball);
        Make.Add<ParticleSystem>(effect);
        return Make.Add<BallControl>(ball, b =>
        {
            b.CurrentType = type;
            b.Rigid = rigid;
            b.Col = sphere;
            b.BoxCol = box;
            b.Ani = ani;
            b.ChildBall = child.transform;
            b.NavEle = nav;
            b.Effect = effect;
            b.ThrowClip = Make.Clip(name + "Throw", 0.3f);
            b.EffectClip = Make.Clip(name + "Effect", 0.5f);
        });
    }

    static void BuildBasketball()
    {
        // At y = 0.15 the ball rests on the ground, and (3, 0.15, 15) lies on the court floor,
        // which spans x -7.5 to 7.5 and z 12.5 to 27.5 around the court at (0, 0, 20).
        var ball = Ball("BasketBall", BallControl.BallType.Basket, new Vector3(3, 0.15f, 15));
        ball.ImpactRingClip = Make.Clip("ImpactRing", 0.3f);
        ball.ImpactFloorClip = Make.Clip("ImpactFloor", 0.3f);
        ball.ImpactSheetClip = Make.Clip("ImpactSheet", 0.3f);
        ball.ImpactPoleClip = Make.Clip("ImpactPole", 0.3f);
        ball.ImpactNetClip = Make.Clip("ImpactNet", 0.3f);

        // The court: its floor and the hoop's parts, named as BallControl tells them apart.
        var court = Make.Object("BasketCourt");
        court.transform.position = new Vector3(0, 0, 20);
        // The floor is 0.1 thick and centred at -0.05, so its top is level with the Ground at y =
        // 0.
        Part("Floor", court, new Vector3(0, -0.05f, 0), new Vector3(15, 0.1f, 15));
        Part("pole", court, new Vector3(0, 1.5f, 5.5f), new Vector3(0.2f, 3, 0.2f));
        Part("backboard", court, new Vector3(0, 3.2f, 5.3f), new Vector3(1.8f, 1.1f, 0.1f));
        Part("ring", court, new Vector3(0, 3, 4.9f), new Vector3(0.5f, 0.05f, 0.5f));
        Part("net", court, new Vector3(0, 2.8f, 4.9f), new Vector3(0.45f, 0.4f, 0.45f));

        // The hoop's scoring trigger, inside the ring, with its effect and sound.
        var hoop = Make.Object("Hoop", court);
        // The trigger sits 0.05 under the ring at y = 3 and is 0.4 wide inside the ring's 0.5, so
        // a ball must drop through the ring to reach it.
        hoop.transform.localPosition = new Vector3(0, 2.95f, 4.9f);
        Make.Add<BoxCollider>(hoop, b => { b.isTrigger = true; b.size = new Vector3(0.4f, 0.1f, 0.4f); });
        var effect = Make.Object("Effect", hoop);
        var par = Make.Add<ParticleSystem>(effect);
        Make.Add<BallEnterEffect>(hoop, e => { e.Par = par; e.EnterClip = Make.Clip("Score", 1); });
    }

    /// <summary>
    /// Each part gets only a solid BoxCollider at its own local position, with no renderer.
    /// </summary>
    static void Part(string name, GameObject parent, Vector3 localPosition, Vector3 size)
    {
        var go = Make.Object(name, parent);
        go.transform.localPosition = localPosition;
        Make.Add<BoxCollider>(go, b => b.size = size);
    }

    /// <summary>
    /// (40, 0.15, 0) is the centre of the pitch at (40, 0, 0), with the ball resting on the ground.
    /// </summary>
    static BallControl BuildSoccerBall() => Ball("SoccerBall", BallControl.BallType.Soccer, new Vector3(40, 0.15f, 0));

    static void BuildPitch(BallControl soccerBall)
    {
        var field = Make.Object("SoccerField");
        field.transform.position = new Vector3(40, 0, 0);
        // The pitch's entry trigger at its edge.
        Make.Add<BoxCollider>(field, b => { b.isTrigger = true; b.center = new Vector3(0, 1, -14); b.size = new Vector3(4, 2, 2); });
        var exitPos = Make.Object("PlayerExitPos", field);
        exitPos.transform.localPosition = new Vector3(0, 0, -17);
        // The exit point at z = -17 lies just past the entry trigger, and its 180° turn faces the
        // player away from the pitch.
        exitPos.transform.localRotation = Quaternion.Euler(0, 180, 0);
        var playerPos = Make.Object("PlayerPos", field);
        playerPos.transform.localPosition = new Vector3(0, 0, -6);

        var particle = Make.Object("Particle", field);
        var parti = Make.Add<ParticleSystem>(particle);
        var effect1 = Make.Object("Effect1", field);
        Make.Add<ParticleSystem>(effect1);
        var effect2 = Make.Object("Effect2", field);
        Make.Add<ParticleSystem>(effect2);

        // The AI players stand still (script and animator off) until the player is on the pitch.
        var team = Make.Object("AIPlayers", field);
        var ais = new SoccerAI[2];
        var anis = new Animator[2];
        for (int i = 0; i < ais.Length; i++)
        {
            var idle = Make.Object("IdlePos" + (i + 1), field);
            // For i = 0 and 1 the idle points are at local z 3 and 8, world (40, 0, 3) and (40, 0,
            // 8).
            idle.transform.localPosition = new Vector3(0, 0, 3 + 5 * i);
            var ai = Make.Object("AI" + (i + 1), team);
            ai.transform.position = idle.transform.position;
            // The 180° turn faces each AI player toward the side the player comes in from.
            ai.transform.localRotation = Quaternion.Euler(0, 180, 0);
            var agent = Make.Add<NavMeshAgent>(ai);
            var ani = Make.Add<Animator>(ai, a => a.enabled = false);
            Make.Add<SkinnedMeshRenderer>(Make.Object("Body", ai), r => r.sharedMaterial = Make.Material("Kit"));
            // ais and anis are filled at the same index, so SoccerControl's AIPlayers[i] and
            // PlayerAnis[i] belong to the same AI player.
            anis[i] = ani;
            ais[i] = Make.Add<SoccerAI>(ai, s =>
            {
                s.IdlePos = idle.transform;
                s.TargetPos = soccerBall.transform;
                s.BallSet = soccerBall;
                s.Agent = agent;
                s.Ani = ani;
                s.enabled = false;
            });
        }

        Make.Add<SoccerControl>(field, s =>
        {
            s.PlayerExitPos = exitPos.transform;
            s.PlayerPos = playerPos.transform;
            s.AIPlayers = ais;
            s.PlayerAnis = anis;
            s.Parti = parti;
            s.Effect1 = effect1;
            s.Effect2 = effect2;
            s.EffectClip = Make.Clip("SoccerEffect", 0.5f);
        });
    }
}
