// The home scene "GameScene" built in code: its roots, cameras, rooms, pet and NGUI screens, wired as the scene file would wire them.
using UnityEngine;
using UnityEngine.EventSystems;

public static partial class GameScene
{
    /// <summary>The Christmas version of the game (PET_CHRISTMAS=1): its outdoor room holds the Christmas set.</summary>
    public static bool Christmas;

    /// <summary>What one part of the scene hands to the others while it is built.</summary>
    class Parts
    {
        public PlayerAniController.PlayerType PetType;
        // Cameras and the room picker.
        public GameObject OutDoorCamera, LivingCamera, KitchenCamera, BedCamera1, BedCamera2, DressCamera, BathCamera, SelectCamera, SelectPanel;
        // Rooms: the pets' places, the pets, the furniture parents and the room helpers.
        public Transform OutDoorPos, LivingPos, KitchenPos, BedPos, DressPos, BathPos, PetIdlePos, SoundPoint, PrologueStart;
        public PlayerAniController OutDoorPet, LivingPet;
        public GameObject Ball;
        public SkinnedMeshRenderer BedPetBody;
        public Animator BedPetAnimator;
        public PlayerDressPoint DressPoint;
        public GameObject Beds, PuppyBeds, Fridges, Sofas, Houses, Tubs;
        public MouseZoon Mouse;
        public AimBoxing Aim;
        public CanDragPlayer Drag;
        public BathRoomControl Bath;
        public AimClick Click;
        public MoveItemRabbitBall RabbitBall;
        // The furniture and dress reaction collections.
        public ReactionCollection Bed, PuppyBed, Fridge, Sofa, House, Tub, Hat, Glasses, Skin, Eye;
        // Screens.
        public UIHUD Hud;
        public UIOutDoor OutDoorUI;
        public ReactionSystem.PLayerReactionCollection SleepReaction;
    }

    public static void Build()
    {
        // The pet kind is set before any builder runs, because the room, model and tree builders
        // read PetType to pick hat and glasses suffixes and the outdoor behaviour.
        var p = new Parts { PetType = PetTypeOfProduct() };

        // The loading scene's ads manager is kept, so this second one destroys itself in Awake.
        Make.With<MobileAdsManager>("MobileAdsManager", null);
        // Passing null as the parent puts these managers at the scene root.
        Make.With<EventSystem>("EventSystem", null);
        Make.With<PlayerStateManager>("PlayerStateManager", null);
        // The AudioSource is added before SoundsManager, so both components sit on the same
        // object.
        var sounds = Make.Object("SoundsManager");
        Make.Add<AudioSource>(sounds);
        Make.Add<SoundsManager>(sounds, s =>
        {
            s.ButtonClip = Make.Clip("ButtonClick", 0.2f);
            s.BuyFoodClip = Make.Clip("BuyFood", 0.5f);
        });
        var more = Make.Object("MoreAppsHandler");
        // The more-apps button is created as a child of the handler's own object.
        Make.Add<MoreAppsHandler>(more, m => m.Button = Make.Button("ButtonMore", more));

        // The order matters. BuildCameras fills the camera and picker fields that the HUD copies.
        // BuildRooms fills the bed pet, the outdoor and living pets and RabbitBall, which the
        // screens read. The upgrade screen reads the reaction collections. BuildPlayerChangeSet
        // needs SleepReaction and OutDoorUI from BuildScreens.
        BuildCameras(p);
        BuildRooms(p);
        BuildReactions(p);
        BuildScreens(p);
        BuildPlayerChangeSet(p);
    }

    /// <summary>The pet kind of the build: the last word of the product name.</summary>
    static PlayerAniController.PlayerType PetTypeOfProduct()
    {
        // The product name is matched by its last space-separated word, and the match is
        // case-sensitive: "My Pet Puppy" gives Puppy. A name with no space, or an empty name, is
        // matched whole, and anything unknown falls to Dog.
        string[] words = Application.productName.Split(' ');
        switch (words[words.Length - 1])
        {
            case "Bird": return PlayerAniController.PlayerType.Bird;
            case "Unicorn": return PlayerAniController.PlayerType.Unicorn;
            case "Puppy": return PlayerAniController.PlayerType.Puppy;
            default: return PlayerAniController.PlayerType.Dog;
        }
    }

    /// <summary>The cameras UIHUD switches; the select camera holds the room picker.</summary>
    static void BuildCameras(Parts p)
    {
        // Every room camera gets the false flag, but SelectCamera does not, which matches the HUD
        // starting in select mode. The (Transform)null cast picks the overload that takes a parent
        // Transform.
        p.OutDoorCamera = Make.Object("OutDoorCamera", (Transform)null, false);
        p.LivingCamera = Make.Object("LivingRoomCamera", (Transform)null, false);
        p.KitchenCamera = Make.Object("KitchenCamera", (Transform)null, false);
        p.BedCamera1 = Make.Object("BedRoomCamera1", (Transform)null, false);
        p.BedCamera2 = Make.Object("BedRoomCamera2", (Transform)null, false);
        p.DressCamera = Make.Object("DressCamera", (Transform)null, false);
        p.BathCamera = Make.Object("BathCamera", (Transform)null, false);
        p.SelectCamera = Make.Object("SelectCamera");

        // The picker: one tile per room, each with the Animator its "Play" trigger starts.
        var select = Make.Object("Select", p.SelectCamera);
        Make.Add<UISelect>(select);
        // The order of the names sets each tile's place in the grid. The names are copied into the
        // objects' names, so UISelect and the On Click events find the tiles by these strings.
        string[] rooms = { "Walk", "Out", "Living", "Kitchen", "Bath", "Bed", "Dress" };
        for (int i = 0; i < rooms.Length; i++)
        {
            var tile = Make.Object(rooms[i], select);
            // The index is laid out on a four-column grid. i % 4 gives x values of -4.5, -1.5, 1.5
            // and 4.5. Indices 0 to 3 sit on the top row (y 1.5) and 4 to 6 on the bottom row. For
            // example, "Bath" (i = 4) lands at (-4.5, -1.5).
            tile.transform.localPosition = new Vector3((i % 4 - 1.5f) * 3, i < 4 ? 1.5f : -1.5f, 0);
            Make.Add<Animator>(tile);
        }
        // The HUD takes this object as its select_panel.
        p.SelectPanel = select;
    }

    /// <summary>"UIRoot" and the NGUI screens under it.</summary>
    static void BuildScreens(Parts p)
    {
        var ui = Make.Object("UIRoot");
        // BuildHud must come first, since the lines after it write into p.Hud.
        BuildHud(p, ui);
        p.Hud.FoodShop = BuildFoodShop(ui);
        BuildFurnitureInfo(p, ui);
        p.Hud.panellevel = BuildPanelLevel(ui);
        p.Hud.UpGrade = BuildUpgrade(p, ui);
        p.Hud.LoadName = BuildLoadName(ui);
        // The outdoor screen links the hit-ball reaction to p.RabbitBall, so BuildRooms must
        // already have run.
        BuildOutDoorScreen(p, ui);
        BuildLivingScreen(p, ui);
        var dress = Make.Object("DressUp", ui);
        Make.Add<UIDressUp>(dress);
        // The dress screen has only its common panel of left, right and confirm buttons.
        var dressCommon = Make.Object("Panel_Common", dress, false);
        Make.Button("ButtonLeft", dressCommon);
        Make.Button("ButtonRight", dressCommon);
        Make.Button("ButtonSure", dressCommon);
        BuildMoreGames(ui);
    }

    static void BuildHud(Parts p, GameObject ui)
    {
        var go = Make.Object("HUD", ui);
        // ScreenShotControl shares the HUD object. Its panel is attached further down, once that
        // panel exists.
        var shot = Make.Add<ScreenShotControl>(go);
        // Starting in select mode means the room picker shows first.
        var hud = Make.Add<UIHUD>(go, h => h.IsSelectMode = true);
        p.Hud = hud;

        var game = Make.Object("Game", go);
        hud._game_obj = game;
        var status = Make.Object("StatusBar", game);
        hud.pro_current = status;
        hud.labelcoin = Make.Label("LabelCoin", status, "0");
        hud.labelDeco = Make.Label("LabelDeco", status);
        hud.current_level = Make.Label("LabelLevel", status, "1");
        hud.pro_currentExp = Make.Sprite("ExpBar", status, "ExpBar");
        // The experience bar's fill tween is created disabled, so the HUD plays it when experience
        // changes.
        Tween<TweenFill>(hud.pro_currentExp.gameObject);
        Make.Button("ButtonLevel", status);

        var shop = Make.Button("ButtonShop", game);
        Make.Sprite("Sprite", shop, "IconShop");
        Make.Sprite("SpriteFront", shop);
        // The shop button is stored twice: as a Transform in button_shop and as a GameObject in
        // _buttonshop.
        hud.button_shop = shop.transform;
        hud._buttonshop = shop;

        // Each need button returns its Transform, and the HUD reaches the bars and label under it
        // by their child names.
        hud.button_outdoor = NeedButton("ButtonOutDoor", game);
        hud.button_indoor = NeedButton("ButtonInDoor", game);
        hud.button_bathroom = NeedButton("ButtonBathRoom", game);
        hud.button_kitchenroom = NeedButton("ButtonKitchen", game);
        hud.button_bedroom = NeedButton("ButtonBedRoom", game);

        var panelShop = Make.Object("PanelShop", game, false);
        Make.Button("ButtonFood", panelShop);
        Make.Button("ButtonDecoration", panelShop);
        Make.Button("ButtonDress", panelShop);
        hud._panelshop = panelShop;

        hud._panelfoodcount = Make.Object("PanelFoodCount", game, false);
        Make.Label("Label", hud._panelfoodcount);

        // The sleep button's On Click reacts the pet's sleep collection.
        var sleep = Make.Button("ButtonSleep", game, false);
        // The reaction is a ScriptableObject made at runtime. It points at the bedroom pet's body
        // and Animator, so BuildRooms must have set BedPetBody and BedPetAnimator first, or both
        // are null.
        var sleepReaction = ScriptableObject.CreateInstance<PlayerSleepReaction>();
        sleepReaction.name = "PlayerSleep";
        sleepReaction.skinnedmeshrender = p.BedPetBody;
        sleepReaction.PlayerAni = p.BedPetAnimator;
        // The collection sits on the sleep button and holds this one reaction. It is kept in Parts
        // so PlayerChangeSet can rewire it when the model changes.
        p.SleepReaction = Make.Add<ReactionSystem.PLayerReactionCollection>(sleep, r => r.reactions = new Reaction[] { sleepReaction });
        hud._buttonsleep = sleep;
        hud._buttonsleepAds = Make.Button("ButtonSleepAds", game, false);
        hud._buttonsnapsleepfood = Make.Button("ButtonSnapSleepFood", game, false);

        Make.Button("ButtonSelect", game);
        Make.Button("ButtonSmallGames", game);
        Make.Button("ButtonWalk", game);
        Make.Button("ButtonAds", game);

        hud.AdsPanel = Make.Object("AdsPanel", go, false);
        Make.Button("ButtonWatch", hud.AdsPanel);
        Make.Button("ButtonClose", hud.AdsPanel);

        shot.ScreenShotPanel = Make.Object("ScreenShotPanel", go, false);
        Make.Button("ButtonClose", shot.ScreenShotPanel);

        // More apps: the app buttons ("App0".. whose On Click passes the number) and the download panel.
        var moreApp = Make.Object("MoreAppPanel2", go, false);
        var moreAppScript = Make.Add<UIMoreApp>(moreApp);
        // Three app buttons, App0 to App2, are made, and each passes its number to UIMoreApp.
        for (int i = 0; i < 3; i++) Make.Button("App" + i, moreApp);
        Make.Button("ButtonClose", moreApp);
        var download = Make.Object("DownLoadPanel", moreApp, false);
        // The lambda fills the download component's name label, icon and poster, all as children
        // of the download panel itself.
        moreAppScript.DownLoad = Make.Add<UIMoreDownLoad>(download, d =>
        {
            d.DownLoadPanel = download;
            d.GameName = Make.Label("LabelName", download);
            d.GameIcon = Make.Sprite("SpriteIcon", download);
            d.GamePoster = Make.With<UITexture>("TexturePoster", download);
        });
        Make.Button("ButtonDownLoad", download);
        Make.Button("ButtonClose", download);
        hud.MoreAppPanel2 = moreApp;
        hud.DownLoadPanel = download;

        // These fields are copied from Parts, so BuildCameras must run before BuildScreens.
        hud.select_panel = p.SelectPanel;
        hud.select_camera = p.SelectCamera;
        hud.outdoor_camera = p.OutDoorCamera;
        hud.livingroom_camera = p.LivingCamera;
        hud.kitchen_camera = p.KitchenCamera;
        hud.bedroom_camera1 = p.BedCamera1;
        hud.bedroom_camera2 = p.BedCamera2;
        hud.dress_camera = p.DressCamera;
        hud.bath_camera = p.BathCamera;
    }

    /// <summary>A room's need button: icon, warning background, the two bars and the percentage label.</summary>
    static Transform NeedButton(string name, GameObject parent)
    {
        var button = Make.Button(name, parent);
        Make.Sprite("SpriteFront", button);
        // The warning background is created with the false flag, like the hidden panels, so it
        // appears only when a need runs low.
        Make.Sprite("SpriteProgressBg", button, "ProgressWarning", false);
        Tween<TweenFill>(Make.Sprite("SpriteProgress", button, "Progress").gameObject);
        // Two fill tweens are used, one for the front bar and one for the back bar, so the two can
        // move separately.
        Tween<TweenFill>(Make.Sprite("SpriteProgress1", button, "ProgressBack").gameObject);
        // The percentage label fades from alpha 1 to 0 when played, and starts with empty text.
        Tween<TweenAlpha>(Make.Label("CurrentValue", button, "", false).gameObject, t => { t.from = 1; t.to = 0; });
        return button.transform;
    }

    /// <summary>An NGUI tween, disabled until a script plays it (as tweens sit in a scene).</summary>
    static T Tween<T>(GameObject go, System.Action<T> setup = null) where T : UITweener =>
        Make.Add<T>(go, t => { t.enabled = false; setup?.Invoke(t); });

    static UIPanelLevel BuildPanelLevel(GameObject ui)
    {
        var go = Make.Object("PanelLevel", ui, false);
        // The level panel is told its own object through _game_obj.
        var level = Make.Add<UIPanelLevel>(go, l => l._game_obj = go);
        level.current_level = Make.Label("LabelLevel", go);
        level.current_size = Make.Label("LabelSize", go);
        // The name panel slides from its place to PanelTopMove's.
        var top = Make.Object("PanelTop", go);
        // The tween is created disabled, lasts 0.3 seconds, and moves PanelTop to PanelTopMove's
        // place.
        Tween<TweenPosition>(top, t => t.duration = 0.3f);
        level.panel_top = top.transform;
        level.input_text = Make.Label("LabelName", top);
        Make.Button("ButtonName", top);
        var move = Make.Object("PanelTopMove", go);
        // The slide target sits 200 units below the panel's origin.
        move.transform.localPosition = new Vector3(0, -200, 0);
        level.panel_top_move = move.transform;

        var scroll = Make.Object("ScrollView", go);
        var grid = Make.Object("Grid", scroll);
        Make.Add<UICenterOnChild>(grid);
        level.scrollview = scroll;
        // The array length and the loop bound are both 25 and must stay equal. buttonlevel[i]
        // holds the button for level i + 1.
        level.buttonlevel = new GameObject[25];
        for (int i = 0; i < 25; i++)
        {
            var button = Make.Button("Level" + (i + 1), grid);
            // The buttons are spaced 120 units apart along x for the centring grid. For example, i
            // = 24 gives "Level25" at x 2880 with the label "25".
            button.transform.localPosition = new Vector3(i * 120, 0, 0);
            Make.Sprite("Sprite", button, "LevelLockMark");
            Make.Label("Label", button, (i + 1).ToString());
            level.buttonlevel[i] = button;
        }
        level.buttonhide = Make.Button("ButtonHide", go, false);
        Make.Button("ButtonClose", go);
        return level;
    }

    static UIUpgrade BuildUpgrade(Parts p, GameObject ui)
    {
        var go = Make.Object("UpGrade", ui, false);
        var audio = Make.Add<AudioSource>(go);
        // The reaction arrays read p.Bed, p.Sofa, p.Fridge, p.Hat, p.Glasses, p.Skin and p.Eye, so
        // those collections must already be set. An unset one would be stored as null.
        var up = Make.Add<UIUpgrade>(go, u =>
        {
            u._game_obj = go;
            u._replaceFurniturereaction_bedroom = new[] { p.Bed };
            u._replaceFurniturereaction_livingroom = new[] { p.Sofa };
            u._replaceFurniturereaction_kitchenroom = new[] { p.Fridge };
            u._replaceFurniturereaction_dressroom = new[] { p.Hat, p.Glasses, p.Skin, p.Eye };
            // The level-up clip plays through the AudioSource added to this same object.
            u._audiosource = audio;
            u._audioclip = Make.Clip("LevelUp", 2);
        });
        // unlocked[i] is the row named Row(i + 1). There are four rows, and each has an icon, a
        // scene button and a label.
        up.unlocked = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            var row = Make.Object("Row" + (i + 1), go);
            Make.Sprite("SpriteIcon", row);
            Make.Button("ButtonScene", row);
            Make.Label("Label", row);
            up.unlocked[i] = row;
        }
        up.BGDown = Make.With<UI2DSprite>("BGDown", go).gameObject;
        up._currentLevel = Make.Label("LabelLevel", go);
        up._currentLevelReward = Make.Label("LabelReward", go);
        up._currentlock = Make.Label("LabelLock", go);
        Make.Button("ButtonClose", go);
        return up;
    }

    static UIPanelLoadName BuildLoadName(GameObject ui)
    {
        // Active so Awake sets the instance; its panel shows on the first launch.
        var go = Make.Object("LoadName", ui);
        var loadName = Make.Add<UIPanelLoadName>(go);
        // The inner panel carries the false flag and is what the script shows and hides, while its
        // parent stays active.
        var panel = Make.Object("Panel", go, false);
        loadName._game_obj = panel;
        loadName.input_text = Make.Label("Label", Make.Object("Input", panel));
        Make.Button("ButtonSure", panel);
        return loadName;
    }

    static void BuildOutDoorScreen(Parts p, GameObject ui)
    {
        var go = Make.Object("OutDoor", ui);
        // playerSet is the outdoor pet controller from BuildRooms, which must run before this.
        var outdoor = Make.Add<UIOutDoor>(go, o => o.playerSet = p.OutDoorPet);
        p.OutDoorUI = outdoor;
        var common = Make.Object("Panel_Common", go, false);

        // Action buttons "Action1".."Action5" (On Click: ClickPlayerAni with the number); 4 is unlocked by a video.
        var actions = new GameObject[5];
        // actions[i] is the button named "Action(i + 1)".
        for (int i = 0; i < 5; i++) actions[i] = Make.Button("Action" + (i + 1), common);
        // actions[3] is "Action4", the video-locked action. It alone carries the ads icon and the
        // red point.
        outdoor.AdsIcon = Make.Sprite("AdsIcon", actions[3], "AdsIcon").gameObject;
        outdoor.ButtonPoint = Make.Sprite("ButtonPoint", actions[3], "RedPoint").gameObject;
        var rate = Make.Button("ButtonRate", common);
        Make.Button("ButtonSmallGames", common);
        Make.Button("ButtonMoreApp0", common);

        // The ball button, unlocked by a video; in the Christmas version the fire button stands in its place.
        var unlock = Make.Object("UnlockPanel", go, false);
        Make.Button("ButtonWatch", unlock);
        Make.Button("ButtonCancel", unlock);
        outdoor.UnlockPanel = unlock;
        var ballSet = Make.Object("BallSet", common);
        var ballButton = Make.Button("ButtonBall", ballSet);
        // The fire button is created hidden under the same BallSet as the ball button, and
        // CanShowButton is given both.
        var fire = Make.Button("ButtonFire", ballSet, false);
        Make.Add<CanShowButton>(ballSet, c =>
        {
            c.Button = ballButton;
            c.ButtonPoint = Make.Sprite("ButtonPoint", ballButton, "RedPoint").gameObject;
            c.UpgradeLight = Make.Sprite("UpgradeLight", ballButton, "Light", false).gameObject;
            c.UnLockPanel = unlock;
            c.ButtonFire = fire;
        });

        // The hit-ball action: its button, the round's progress, and the reward panels.
        var hitSet = Make.Object("HitBallSet", common);
        var hitButton = Make.Button("ButtonHitBall", hitSet);
        var panelProgress = Make.Object("PanelProgress", hitSet, false);
        var progress = Make.With<UITexture>("Progress", panelProgress, null, false);
        var rewardProgress = Make.Sprite("RewardProgress", panelProgress, "RewardBar");
        var effect = Make.Object("PanelEffect", hitSet, false);
        var reward = Make.Object("PanelReward", hitSet, false);
        var coinNumber = Make.Label("CoinNumber", reward);
        Make.Button("ButtonWatch", reward);
        Make.Button("ButtonCancel", reward);
        var hit = Make.Add<CanShowReaction>(hitSet, c =>
        {
            c.Button = hitButton;
            c.ButtonPoint = Make.Sprite("ButtonPoint", hitButton, "RedPoint").gameObject;
            c.UpgradeLight = Make.Sprite("UpgradeLight", hitButton, "Light", false).gameObject;
            // Index 6 is the ball button (hidden in Christmas), index 8 the fire button (hidden out of it).
            c.Buttons = new[] { actions[0], actions[1], actions[2], actions[3], actions[4], rate, ballButton, hitButton, fire };
            c.Progress = progress.gameObject;
            c.ProgressTex = progress;
            c.PanelProgress = panelProgress;
            c.RewardProgress = rewardProgress;
            c.SmallGray = Make.Sprite("SmallGray", panelProgress, "Gray", false).gameObject;
            c.BigGray = Make.Sprite("BigGray", panelProgress, "Gray", false).gameObject;
            c.PanelEffect = effect;
            c.PanelReward = reward;
            c.CoinNumber = coinNumber;
            c.RewardAudio = Make.Clip("Reward", 1);
        });
        // The hit-ball item built in the outdoor room gets this reaction here, since the reaction
        // exists only once the screen is built.
        p.RabbitBall.ShowReaction = hit;

        // The rate and exit panels carry the false flag, like the other hidden panels.
        outdoor.RatePanel = Make.Object("RatePanel", go, false);
        Make.Button("ButtonRate", outdoor.RatePanel);
        Make.Button("ButtonShare", outdoor.RatePanel);
        Make.Button("ButtonClose", outdoor.RatePanel);
        outdoor.ExitPanel = Make.Object("ExitPanel", go, false);
        Make.Button("ButtonExit", outdoor.ExitPanel);
        Make.Button("ButtonCancel", outdoor.ExitPanel);
    }

    static void BuildLivingScreen(Parts p, GameObject ui)
    {
        var go = Make.Object("LivingRoom", ui);
        Make.Add<UILivingRoom>(go, l => l.playerSet = p.LivingPet);
        var common = Make.Object("Panel_Common", go, false);
        // The living room makes only Action1 to Action3, against the five outdoors.
        for (int i = 0; i < 3; i++) Make.Button("Action" + (i + 1), common);
        Make.Button("ButtonRate", common);
    }

    static void BuildMoreGames(GameObject ui)
    {
        // The native promo window, up when the home opens (no banner under it until it closes).
        var go = Make.Object("MoreGames", ui);
        Make.Add<UIMoreGames>(go, m =>
        {
            m.MorePanel = new GameObject[3];
            // The three promo panels are Panel0 to Panel2, and each is active.
            for (int i = 0; i < 3; i++) m.MorePanel[i] = Make.Object("Panel" + i, go);
            m.ClickButton = Make.Button("ButtonClick", go);
            m.CloseButton = Make.Button("ButtonClose", go);
        });
    }
}
