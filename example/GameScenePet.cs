// The home scene's 3D rooms and the pet: each room's own pet model, furniture and helpers, the model prefabs and PlayerChangeSet.
using UnityEngine;
using UnityEngine.AI;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime.Tasks.Movement;
using CrazyMinnow.SALSA;
using DG.Tweening;
using RootMotion.FinalIK;

public static partial class GameScene
{
    /// <summary>
    /// This is the number of model ids, and so of prefabs per room. The suffix arrays below hold
    /// exactly this many entries, indexed by id 0 to 9.
    /// </summary>
    const int ModelCount = 10;

    // Hat and glasses suffixes of the models by id: a dog's breeds (as PlayerChangeSet sets them
    // on the reactions), a bird's sizes.
    static readonly string[] DogHat = { "", "_BullDog", "_Cocker", "_Malamute", "_Shihtzu", "_Third", "_Third", "_Third", "_Third", "" };
    /// <summary>
    /// The glasses differ from the hats at ids 3 and 4, which reuse the "_BullDog" and "_Cocker"
    /// glasses.
    /// </summary>
    static readonly string[] DogGlasses = { "", "_BullDog", "_Cocker", "_BullDog", "_Cocker", "_Third", "_Third", "_Third", "_Third", "" };
    /// <summary>
    /// Only bird ids 0 and 1 get a suffix ("_Small", "_Middle"); the rest get "".
    /// </summary>
    static readonly string[] BirdHat = { "_Small", "_Middle", "", "", "", "", "", "", "", "" };

    /// <summary>
    /// For example, a Dog with id 1 gives "_BullDog" and a Bird with id 1 gives "_Middle". Unicorn
    /// and Puppy always get "". For a Dog or Bird, an id outside 0 to 9 throws
    /// IndexOutOfRangeException.
    /// </summary>
    static string HatSuffix(Parts p, int id) =>
        p.PetType == PlayerAniController.PlayerType.Dog ? DogHat[id] : p.PetType == PlayerAniController.PlayerType.Bird ? BirdHat[id] : "";

    /// <summary>
    /// Only a Dog has glasses suffixes; every other kind gets "".
    /// </summary>
    static string GlassesSuffix(Parts p, int id) => p.PetType == PlayerAniController.PlayerType.Dog ? DogGlasses[id] : "";

    static void BuildRooms(Parts p)
    {
        // The outdoor room is built first, because it sets PetIdlePos, Ball, SoundPoint,
        // PrologueStart and RabbitBall, which the outdoor model, the tree and the outdoor screen
        // use.
        BuildOutDoorRoom(p);

        var living = Room("RoomLiving", 100);
        p.LivingPos = Make.Object("LivingPos", living).transform;
        // Each pet built in the scene uses the suffixes for id 0. The other ids appear only in
        // PlayerChangeSet's prefabs.
        p.LivingPet = LivingModel(p, Make.Object("Pet", p.LivingPos), HatSuffix(p, 0), GlassesSuffix(p, 0));
        p.Sofas = FurnitureParent("Sofas", living, new Vector3(0, 0, 3), "SofaGray", "SofaBlue", "SofaKing");

        var kitchen = Room("RoomKitchen", 200);
        p.KitchenPos = Make.Object("KitchenPos", kitchen).transform;
        var kitchenPet = Make.Object("Pet", p.KitchenPos);
        // KitchenModel must run before the MouseZoon and AimBoxing setups below, because they
        // fetch its Animator, AimIK and PunchPin.
        KitchenModel(kitchenPet, HatSuffix(p, 0), GlassesSuffix(p, 0));
        p.Fridges = FurnitureParent("Fridges", kitchen, new Vector3(3, 0, 3), "FridgeWhite", "FridgeRed", "FridgeGold");
        var mouse = Make.Object("MouseZoon", kitchen);
        p.Mouse = Make.Add<MouseZoon>(mouse, m =>
        {
            m.PlayerAnimator = kitchenPet.GetComponent<Animator>();
            // Passing true includes inactive children, so the renderer named "Body" from Dressed
            // is found.
            m.playerRender = kitchenPet.GetComponentInChildren<SkinnedMeshRenderer>(true);
            m.AimIKSet = kitchenPet.GetComponent<AimIK>();
            m.Effect = Make.With<ParticleSystem>("Effect", mouse);
        });
        p.Aim = Make.With<AimBoxing>("AimBoxing", kitchen, a =>
        {
            a.aimIK = kitchenPet.GetComponent<AimIK>();
            // transform.Find looks up the "PunchPin" child by name and returns null if
            // KitchenModel names it differently.
            a.pin = kitchenPet.transform.Find("PunchPin");
        });

        var bed = Room("RoomBed", 300);
        p.BedPos = Make.Object("BedPos", bed).transform;
        var bedPet = Make.Object("Pet", p.BedPos);
        BedModel(bedPet, HatSuffix(p, 0), GlassesSuffix(p, 0));
        // These two are what the HUD's sleep reaction later points at.
        p.BedPetBody = bedPet.GetComponentInChildren<SkinnedMeshRenderer>(true);
        p.BedPetAnimator = bedPet.GetComponent<Animator>();
        p.Beds = FurnitureParent("Beds", bed, new Vector3(0, 0, 2), "BedWood", "BedPink", "BedCastle");

        // The puppy's bedroom (bedroom camera 2): its own beds.
        var puppyBed = Room("RoomBedPuppy", 400);
        // The puppy bedroom holds beds only, with no pet or place field.
        p.PuppyBeds = FurnitureParent("PuppyBeds", puppyBed, new Vector3(0, 0, 2), "PuppyBedBasket", "PuppyBedCushion", "PuppyBedHouse");

        var dress = Room("RoomDress", 500);
        p.DressPos = Make.Object("DressPos", dress).transform;
        p.DressPoint = DressModel(Make.Object("Pet", p.DressPos), HatSuffix(p, 0), GlassesSuffix(p, 0));

        var bath = Room("RoomBath", 600);
        p.BathPos = Make.Object("BathPos", bath).transform;
        var bathPet = Make.Object("Pet", p.BathPos);
        BathModel(p, bathPet, HatSuffix(p, 0), GlassesSuffix(p, 0));
        p.Tubs = FurnitureParent("Tubs", bath, new Vector3(0, 0, 2), "TubWhite", "TubDuck", "TubGold");
        // The three Find calls depend on the child names BathModel creates, and each returns null
        // if they change.
        p.Bath = Make.With<BathRoomControl>("BathControl", bath, b =>
        {
            b.PlayerTrans = bathPet.transform;
            b.StandPos = bathPet.transform.Find("Player_Pos");
            b.PeePos = bathPet.transform.Find("Player_Pee_Pos");
            b.MoveEndPos = bathPet.transform.Find("PlayerEndPos");
            b.PlayerAni = bathPet.GetComponent<Animator>();
            b.BathController = new RuntimeAnimatorController { name = "BathController" };
        });
        // A local copy of the bath control is made for the next lambda to capture, after p.Bath
        // has been assigned.
        var bathControl = p.Bath;
        p.Click = Make.With<AimClick>("ClickControl", bath, c =>
        {
            c.BathControl = bathControl;
            c.aimIK = bathPet.GetComponent<AimIK>();
            c.PlayerAniControl = bathPet.GetComponent<PlayerAniController>();
            c.pin = bathPet.transform.Find("PunchPin");
            // "PlayerAudio" is the AudioSource child from BathModel. If that child is missing,
            // Find returns null and GetComponent throws.
            c.AudioSet = bathPet.transform.Find("PlayerAudio").GetComponent<AudioSource>();
        });
    }

    static GameObject Room(string name, float x)
    {
        var room = Make.Object(name);
        // Rooms are set apart in world space along x, so each room camera sees its own room. For
        // example, RoomBath sits at x 600.
        room.transform.position = new Vector3(x, 0, 0);
        return room;
    }

    /// <summary>The outdoor room: the pet with its behaviour, ball, prologue path and face, and the outdoor things.</summary>
    static void BuildOutDoorRoom(Parts p)
    {
        var room = Room("RoomOutDoor", 0);
        p.PetIdlePos = Make.Object("PetIdlePos", room).transform;
        var soundPoint = Make.Object("SoundPoint", room);
        soundPoint.transform.localPosition = new Vector3(-4, 0, 3);
        // The ball the pet chases (ResetBall puts it back at this place).
        p.Ball = Make.Object("Ball", room);
        // This is also the place the ball returns to.
        p.Ball.transform.localPosition = new Vector3(3, 0, 2);
        Make.Add<SphereCollider>(p.Ball);
        var start = Make.Object("PrologueStart", room);
        start.transform.localPosition = new Vector3(-6, 0, -4);

        p.OutDoorPos = Make.Object("OutDoorPos", room).transform;
        p.SoundPoint = soundPoint.transform;
        p.PrologueStart = start.transform;
        var pet = Make.Object("Pet", p.OutDoorPos);
        // The pet is created under OutDoorPos after the idle place, sound point, ball and prologue
        // start, because OutDoorModel reads all four from Parts.
        p.OutDoorPet = OutDoorModel(p, pet, HatSuffix(p, 0), GlassesSuffix(p, 0));

        // OutDoorModel adds DragPlayerAni, so this lookup must come after it.
        p.Drag = Make.With<CanDragPlayer>("DragControl", room, d => d.DragPlayerSet = pet.GetComponent<DragPlayerAni>());
        // There are six houses: three plain ones and three with a yard.
        p.Houses = FurnitureParent("Houses", room, new Vector3(0, 0, 6),
            "HouseWood", "HouseBrick", "HouseCastle", "HouseWoodYard", "HouseBrickYard", "HouseCastleYard");

        // The hit-ball item (its reaction is set with the outdoor screen).
        var rabbitBall = Make.Object("RabbitBall", room);
        rabbitBall.transform.localPosition = new Vector3(2, 0, -2);
        Make.Add<SphereCollider>(rabbitBall);
        p.RabbitBall = Make.Add<MoveItemRabbitBall>(rabbitBall);

        // The reward box: shown once a rewarded ad is ready; tapping it opens the HUD's ads panel.
        var boxPoint = Make.Object("RewardBoxPoint", room);
        boxPoint.transform.localPosition = new Vector3(-2, 0, 3);
        var box = Make.Object("RewardBox", boxPoint);
        // The collider lets the box take taps.
        Make.Add<BoxCollider>(box);
        var childBox = Make.Object("Box", box, false);
        Make.Add<Animator>(childBox);
        // The animated Box child starts with the false flag, and AdsVideo is given it as ChildBox.
        Make.Add<AdsVideo>(box, a =>
        {
            a.IsLoad = true;
            a.ChildBox = childBox;
        });

        // The Christmas version's set: it turns Christmas mode on and holds the fireworks.
        if (Christmas)
        {
            var christmas = Make.Object("ChristmasSet", room);
            Make.Add<ChristmasSet>(christmas, c => c.FireWork = Make.With<ParticleSystem>("FireWork", christmas));
        }

        // Doors out of the home: the games house and the walk gate.
        var games = Make.Object("GameHouse", room);
        games.transform.localPosition = new Vector3(6, 0, 5);
        Make.Add<BoxCollider>(games);
        // Each door loads the scene named here, and the name must match a scene in the build.
        Make.Add<ChangeScene>(games, c => c.SceneName = "Games");
        var walk = Make.Object("WalkGate", room);
        walk.transform.localPosition = new Vector3(-6, 0, 5);
        Make.Add<BoxCollider>(walk);
        Make.Add<ChangeScene>(walk, c => c.SceneName = "LoadingWalk");
    }

    // ---------- the pet models: each room's own model and the prefabs share these ----------

    /// <summary>The body (a SkinnedMeshRenderer child) and a PlayerDressControl wearing the saved hat, glasses, skin and eye.</summary>
    static PlayerDressControl Dressed(GameObject model, string addHat, string addGlasses, GameObject hat = null, GameObject glasses = null,
        SkinnedMeshRenderer body = null, SkinnedMeshRenderer eye = null)
    {
        // When the caller passes nothing, the default children Body, HatPoint and GlassesPoint are
        // created. Callers that pass their own objects, like DressModel, get none of these. The
        // eye renderer stays null unless passed.
        body = body ?? Make.With<SkinnedMeshRenderer>("Body", model);
        var hatPoint = hat ?? Make.Object("HatPoint", model);
        var glassesPoint = glasses ?? Make.Object("GlassesPoint", model);
        return Make.Add<PlayerDressControl>(model, d =>
        {
            d.HatPoint = hatPoint.transform;
            d.GlassesPoint = glassesPoint.transform;
            d.BodyRender = body;
            d.EyeRender = eye;
            // Empty arrays are given in place of wing and eye-mesh renderers.
            d.WingsRender = new SkinnedMeshRenderer[0];
            d.EyeMeshRender = new MeshRenderer[0];
            d.AddHat = addHat;
            d.AddGlasses = addGlasses;
        });
    }

    /// <summary>
    /// Outdoors: the animation hub (with the level-up state), its play state, voice and drag mark;
    /// the behaviour tree (enabled by the prologue walk), its agent and unhappy spot; the faces
    /// (SALSA shapes, and face textures on the body).
    /// </summary>
    static PlayerAniController OutDoorModel(Parts p, GameObject model, string addHat, string addGlasses)
    {
        // Dressed comes first, so the "Body" child exists for the lookup below.
        Dressed(model, addHat, addGlasses);
        var animator = Make.Add<Animator>(model);
        animator.behaviours.Add(ScriptableObject.CreateInstance<UpGradeBehavior>());
        var repeat = Make.Add<RepeatStateMachine>(model);
        var audio = Make.Add<AudioSource>(model);
        Make.Add<DragPlayerAni>(model);
        Make.Add<NavMeshAgent>(model);
        // The root task comes from PetTree, which reads p.Ball, so the ball must exist before the
        // first outdoor model is built.
        var tree = Make.Add<BehaviorTree>(model, t => t.rootTask = PetTree(p));
        var control = Make.Add<PlayerAniController>(model, c =>
        {
            c.CurrentPlayerType = p.PetType;
            c.playerAni = animator;
            c.PlayerTree = tree;
            c.repeatSet = repeat;
            c.PlayerPos = p.PetIdlePos;
            c.Ball = p.Ball;
            c.PlayerAudio = audio;
        });
        Make.Add<PlayerSoundControl>(model, s => s.SoundPos = p.SoundPoint);
        var eyes = Make.Add<RandomEyes3D>(model);
        Make.Add<PlayerExpressControl>(model, e =>
        {
            e.randomEyes3D = eyes;
            e.PlayerControl = control;
            e.AutoInit = true;
        });
        // This finds the "Body" child by name; Find returns null if Dressed names it differently.
        var body = model.transform.Find("Body").gameObject;
        Make.Add<PlayerExpressCat>(body, e =>
        {
            e.SkinRender = body.GetComponent<SkinnedMeshRenderer>();
            e.PlayerControl = control;
            e.AutoInit = true;
        });
        var path = Make.Add<DOTweenPath>(model, d =>
        {
            // The prologue path has three waypoints.
            d.wps.Add(new Vector3(-4, 0, -1));
            d.wps.Add(new Vector3(-1, 0, 2));
            d.wps.Add(new Vector3(1, 0, 0));
        });
        Make.Add<MoveUnicornPrologue>(model, m =>
        {
            m.playerControl = control;
            m.Path = path;
            m.StartPos = p.PrologueStart;
        });
        return control;
    }

    /// <summary>
    /// The outdoor pet's behaviour as the scene authors it: a Selector of Sequences, each gated at
    /// random by a TimeControl (the sleep action while the sleep need is 30 or below, the unhappy
    /// walk to the sound point, its Husky variant in a dog game, a walk to the ball), else the chase
    /// of the ball.
    /// </summary>
    static Task PetTree(Parts p)
    {
        // A Sequence fails when its TimeControl fails, so the Selector moves on to the next child.
        // The first child that succeeds ends the tick.
        Task Gated(int probability, Task task) => new Sequence { children = { new TimeControl { Probability = probability }, task } };
        return new Selector
        {
            children =
            {
                Gated(60, new PlayerStateAction
                {
                    StateVariable = new SharedFloat { Mapping = () => PlayerStateManager.instance.PlayerValueSleep },
                    IsBoolParater = true,
                    paramaterName = "Sleep",
                }),
                Gated(90, p.PetType == PlayerAniController.PlayerType.Dog ? new PlayerUnHappyHusky() : (Task)new PlayerUnHappy()),
                Gated(2, new UseLaser { targetTransform = new SharedTransform(), targetPosition = Vector3.zero, Strength = 20f }),
                new Seek2 { targetTransform = p.Ball.transform, targetPosition = Vector3.zero, Strength = 50f },
            },
        };
    }

    /// <summary>
    /// The living model has only dress, an Animator and a controller. The controller is returned
    /// for the living screen.
    /// </summary>
    static PlayerAniController LivingModel(Parts p, GameObject model, string addHat, string addGlasses)
    {
        Dressed(model, addHat, addGlasses);
        var animator = Make.Add<Animator>(model);
        return Make.Add<PlayerAniController>(model, c =>
        {
            c.CurrentPlayerType = p.PetType;
            c.playerAni = animator;
        });
    }

    static void KitchenModel(GameObject model, string addHat, string addGlasses)
    {
        Dressed(model, addHat, addGlasses);
        Make.Add<Animator>(model);
        Make.Add<AimIK>(model);
        // The "PunchPin" name and its offset of (0, 1, 1) are what AimBoxing finds by name.
        Make.Object("PunchPin", model).transform.localPosition = new Vector3(0, 1, 1);
    }

    static void BedModel(GameObject model, string addHat, string addGlasses)
    {
        // The bedroom model needs only dress and an Animator; its body and Animator feed the sleep
        // reaction.
        Dressed(model, addHat, addGlasses);
        Make.Add<Animator>(model);
    }

    /// <summary>The dress-room model: its dress points (skin and eye renderers), dress control, skin cycling (on its own renderer) and drag turning.</summary>
    static PlayerDressPoint DressModel(GameObject model, string addHat, string addGlasses)
    {
        var hat = Make.Object("HatCollect", model);
        var glasses = Make.Object("GlassesCollect", model);
        var skin = Make.With<SkinnedMeshRenderer>("SkinCollect", model);
        var eye = Make.With<SkinnedMeshRenderer>("EyeCollect", model);
        // The model's own collect objects go into Dressed, so SkinCollect becomes the body
        // renderer and EyeCollect the eye renderer.
        Dressed(model, addHat, addGlasses, hat, glasses, skin, eye);
        Make.Add<PlayerDressUp>(model, d =>
        {
            d._meshrender = Make.With<SkinnedMeshRenderer>("DressUpSkin", model);
            d._replace_dress_name = new[] { "Classic", "Spotted", "Golden", "Snow" };
            // The material array follows the length of the names (four), and entry i loads "Dress"
            // + name. For example, "Snow" becomes "DressSnow".
            d._replace_dress_material = new Material[d._replace_dress_name.Length];
            for (int i = 0; i < d._replace_dress_name.Length; i++) d._replace_dress_material[i] = Make.Material("Dress" + d._replace_dress_name[i]);
        });
        Make.Add<PlayerDressRotate>(model);
        return Make.Add<PlayerDressPoint>(model, d =>
        {
            d.HatCollect = hat;
            d.GlassesCollect = glasses;
            d.SkinCollect = skin.gameObject;
            d.EyeCollect = eye.gameObject;
        });
    }

    /// <summary>The bath model: its bath places, animation hub, aim and voice.</summary>
    static void BathModel(Parts p, GameObject model, string addHat, string addGlasses)
    {
        Dressed(model, addHat, addGlasses);
        var animator = Make.Add<Animator>(model);
        Make.Add<AimIK>(model);
        // Player_Pos, Player_Pee_Pos and PlayerEndPos are the names BathRoomControl finds. They
        // sit at the origin, one unit along x and two units back.
        Make.Object("Player_Pos", model);
        Make.Object("Player_Pee_Pos", model).transform.localPosition = new Vector3(1, 0, 0);
        Make.Object("PlayerEndPos", model).transform.localPosition = new Vector3(0, 0, -2);
        var audio = Make.With<AudioSource>("PlayerAudio", model);
        // "PunchPin" is the same name and offset as in the kitchen, read here by AimClick.
        Make.Object("PunchPin", model).transform.localPosition = new Vector3(0, 1, 1);
        Make.Add<PlayerAniController>(model, c =>
        {
            c.CurrentPlayerType = p.PetType;
            c.playerAni = animator;
            c.PlayerAudio = audio;
        });
    }

    /// <summary>"PlayerSet": PlayerChangeSet with the room places, the model prefabs by id and what it rewires.</summary>
    static void BuildPlayerChangeSet(Parts p)
    {
        // Each room gets ModelCount prefabs named room + "Pet" + id, such as "OutDoorPet0" to
        // "OutDoorPet9". Each one is built by the same builder the scene's pet uses.
        GameObject[] Prefabs(string room, System.Action<GameObject, int> build)
        {
            var prefabs = new GameObject[ModelCount];
            for (int i = 0; i < ModelCount; i++)
            {
                prefabs[i] = Make.Prefab(room + "Pet" + i);
                // The builder gets the id, so prefab i carries the suffixes of id i. For example,
                // a dog's "KitchenPet3" gets the hat "_Malamute" and the glasses "_BullDog".
                build(prefabs[i], i);
            }
            return prefabs;
        }

        // PlayerSet is created at the scene root and runs last, since it takes the screens'
        // outputs.
        Make.With<PlayerChangeSet>("PlayerSet", null, s =>
        {
            s.PlayerType = p.PetType;
            s.OutDoorPos = p.OutDoorPos;
            s.LivingPos = p.LivingPos;
            s.KitchenPos = p.KitchenPos;
            s.BedPos = p.BedPos;
            s.DressPos = p.DressPos;
            s.BathPos = p.BathPos;
            // Each outdoor prefab gets its own behaviour tree from PetTree, and every tree chases
            // the same ball and uses the same idle place.
            s.OutDoorPlayers = Prefabs("OutDoor", (m, i) => OutDoorModel(p, m, HatSuffix(p, i), GlassesSuffix(p, i)));
            s.LivingPlayers = Prefabs("Living", (m, i) => LivingModel(p, m, HatSuffix(p, i), GlassesSuffix(p, i)));
            s.KitchenPlayers = Prefabs("Kitchen", (m, i) => KitchenModel(m, HatSuffix(p, i), GlassesSuffix(p, i)));
            s.BedPlayers = Prefabs("Bed", (m, i) => BedModel(m, HatSuffix(p, i), GlassesSuffix(p, i)));
            s.DressPlayers = Prefabs("Dress", (m, i) => DressModel(m, HatSuffix(p, i), GlassesSuffix(p, i)));
            s.BathPlayers = Prefabs("Bath", (m, i) => BathModel(p, m, HatSuffix(p, i), GlassesSuffix(p, i)));
            s.ChangeLevel = new[] { 0, 5, 10 };
            s.QuestionMark = Make.Prefab("QuestionMark");
            // The sleep collection comes from BuildHud, and the outdoor screen from
            // BuildOutDoorScreen. Both are null if BuildScreens has not run first.
            s.SleepReaction = p.SleepReaction;
            s.UIOut = p.OutDoorUI;
            s.MouseSet = p.Mouse;
            s.AimSet = p.Aim;
            s.DragPlayer = p.Drag;
            s.BathControl = p.Bath;
            s.ClickControl = p.Click;
            s.HatReaction = p.Hat;
            s.GlassesReaction = p.Glasses;
            s.SkinReaction = p.Skin;
            s.EyeReaction = p.Eye;
        });
    }
}
