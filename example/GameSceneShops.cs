// The home scene's shops: the food shop with its 3D food display, the furniture picker and the furniture and dress reactions.
using UnityEngine;
using Supermarket;

public static partial class GameScene
{
    static readonly string[] FoodCategories = { "Syrup", "Bread", "Fruit", "Vegetables", "Juice", "Hamburgers", "Can" };

    /// <summary>The food shop screen ("UIRoot/FoodShop", inactive until opened) and the 3D food display ("FoodDisplay").</summary>
    static UIFoodShop BuildFoodShop(GameObject ui)
    {
        var go = Make.Object("FoodShop", ui, false);
        var shop = Make.Add<UIFoodShop>(go, s => s._game_obj = go);

        // The 3D display: page 0 the three syrups (special food), pages 1..6 food to buy, and the cart.
        var display = Make.Object("FoodDisplay", (Transform)null, false);
        shop.foodgameobj = display;
        shop.foodlist = new GameObject[7];
        shop.foodsyrupobj = Make.Object("SyrupList", display);
        shop.foodlist[0] = Make.Object("Page0", shop.foodsyrupobj, false);
        // Syrups are bought with their buy button (Food.ButtonBuy), not by a tap.
        var syrups = new[] { ("SyrupRecoverAll", 100), ("SyrupEnergy", 80), ("SyrupHungry", 60) };
        for (int i = 0; i < syrups.Length; i++)
            FoodItem(syrups[i].Item1, shop.foodlist[0], i, syrups[i].Item2, f => f.IsSpecialFood = true);
        shop.foodlistobj = Make.Object("FoodList", display);
        var pages = new (string name, int coin)[][]
        {
            new[] { ("Croissant", 10), ("Toast", 15), ("Donut", 20) },
            new[] { ("Apple", 10), ("Banana", 12), ("Watermelon", 30) },
            new[] { ("Carrot", 15), ("Corn", 20), ("Pumpkin", 35) },
            new[] { ("OrangeJuice", 20), ("MilkShake", 30) },
            new[] { ("Burger", 40), ("CheeseBurger", 55) },
            new[] { ("CannedFish", 45), ("CannedMeat", 60) },
        };
        for (int page = 1; page < 7; page++)
        {
            var pageGo = Make.Object("Page" + page, shop.foodlistobj, false);
            shop.foodlist[page] = pageGo;
            var items = pages[page - 1];
            for (int i = 0; i < items.Length; i++)
                FoodItem(items[i].name, pageGo, i, items[i].coin, null);
        }
        // One free food: earned by a rewarded ad while the ad mark shows.
        shop.foodlist[1].transform.Find("Donut").GetComponent<Food>().IsFreeFood = true;
        shop.cart = Make.Object("Cart", display);
        shop.cart.transform.localPosition = new Vector3(0, -1.5f, 0);

        // The shop page: category buttons (their labels named "1".."7", On Click: ButtonFood with
        // the label) each with its level lock.
        var panelShop = Make.Object("PanelShop", go, false);
        shop.panelshop = panelShop;
        var bg = Make.Object("FoodShopBg", Make.Object("Panel", panelShop));
        bg.transform.localPosition = new Vector3(-600, 0, 0);
        shop.buttonshop_list = new GameObject[7];
        for (int i = 0; i < 7; i++)
        {
            var button = Make.Button("Category" + (i + 1), bg);
            Make.Label((i + 1).ToString(), button, FoodCategories[i]);
            shop.buttonshop_list[i] = Make.Button("Lock", button, false);
        }
        Make.Button("ButtonExit", panelShop);

        // The food page: title, food list (with the ad mark), syrup counters, lock panel, paging.
        var panelFood = Make.Object("PanelFood", go, false);
        shop.panelfooddown = panelFood;
        shop._panelfoodlabel = Make.Label("LabelTitle", panelFood);
        shop.panelfoodlist = Make.Object("PanelFoodList", panelFood);
        shop.AdsFoodPoint = Make.Sprite("AdsFoodPoint", shop.panelfoodlist, "AdsIcon", false).gameObject;
        var syrupPanel = Make.Object("PanelSyrup", panelFood, false);
        shop.panelfoodsyrup = syrupPanel;
        shop.specialfoodA = Make.Label("Label", Make.Object("CountRecoverAll", syrupPanel), "0");
        shop.specialfoodB = Make.Label("Label", Make.Object("CountEnergy", syrupPanel), "0");
        shop.specialfoodC = Make.Label("Label", Make.Object("CountHungry", syrupPanel), "0");
        shop.panellock = Make.Object("PanelLock", panelFood, false);
        Make.Label("Label", shop.panellock);
        Make.Button("ButtonLeft", panelFood);
        Make.Button("ButtonRight", panelFood);
        Make.Button("ButtonExit", panelFood);
        return shop;
    }

    static Food FoodItem(string name, GameObject page, int index, int coin, System.Action<Food> setup)
    {
        var go = Make.Object(name, page);
        go.transform.localPosition = new Vector3((index - 1) * 1.5f, 0, 0);
        return Make.Add<Food>(go, f => { f.Coin = coin; setup?.Invoke(f); });
    }

    /// <summary>The furniture picker ("UIRoot/FurnitureInfo", active so Awake sets the instance; its panel inactive).</summary>
    static void BuildFurnitureInfo(Parts p, GameObject ui)
    {
        var go = Make.Object("FurnitureInfo", ui);
        var info = Make.Add<UIFurnitureInfo>(go);
        var panel = Make.Object("Panel", go, false);
        info._game_obj = panel;
        Make.Button("ButtonBack", panel);

        // One panel of furniture buttons per room, in UIFurnitureInfo's order.
        var scenes = Make.Object("ScenePanels", panel);
        info.scenebuttonpanel = new[]
        {
            ScenePanel("BedRoom", scenes, ("Bed", p.Bed)),
            ScenePanel("BedRoomPuppy", scenes, ("PuppyBed", p.PuppyBed)),
            ScenePanel("Kitchen", scenes, ("Fridge", p.Fridge)),
            ScenePanel("LivingRoom", scenes, ("Sofa", p.Sofa)),
            ScenePanel("OutDoor", scenes, ("House", p.House)),
            // A dog game's skins are whole breeds, so it has no eye choice (the breed swap keeps no eye slot).
            p.PetType == PlayerAniController.PlayerType.Dog
                ? ScenePanel("DressRoom", scenes, ("Hat", p.Hat), ("Glasses", p.Glasses), ("Skin", p.Skin))
                : ScenePanel("DressRoom", scenes, ("Hat", p.Hat), ("Glasses", p.Glasses), ("Skin", p.Skin), ("Eye", p.Eye)),
            ScenePanel("BathRoom", scenes, ("Tub", p.Tub)),
        };

        var infoPanel = Make.Object("Info", panel, false);
        info.panelfurniture = infoPanel;
        info.label_name = Make.Label("LabelName", infoPanel);
        info.label_current = Make.Label("LabelCurrent", infoPanel, "Current", false).gameObject;
        info.buttonbuy = Make.Button("ButtonBuy", infoPanel, false);
        Make.Label("Label", info.buttonbuy);
        Make.Sprite("SpriteBg", info.buttonbuy, "NotEnough", false);
        info.buttonselect = Make.Button("ButtonSelect", infoPanel, false);
        info.buttonlock = Make.Button("ButtonLock", infoPanel, false);
        Make.Label("LabelNum", info.buttonlock);
        Make.Button("ButtonLeft", infoPanel);
        Make.Button("ButtonRight", infoPanel);

        info.panelgoldnotenough = Make.Object("PanelNotEnoughGold", panel, false);
        Make.Button("ButtonClose", info.panelgoldnotenough);
        info.panelgoldnotunlock = Make.Object("PanelNotUnlock", panel, false);
        Make.Button("ButtonClose", info.panelgoldnotunlock);
    }

    /// <summary>A room's panel of furniture buttons "FunitureButton(Kind)", each reacting its collection.</summary>
    static GameObject ScenePanel(string name, GameObject parent, params (string kind, ReactionCollection collection)[] buttons)
    {
        var panel = Make.Object(name, parent, false);
        for (int i = 0; i < buttons.Length; i++)
        {
            var button = Make.Button("FunitureButton(" + buttons[i].kind + ")", panel);
            button.transform.localPosition = new Vector3(0, -i * 100, 0);
            Make.Sprite("Icon", button, "Icon" + buttons[i].kind);
            var collection = buttons[i].collection;
            Make.Add<UIFurnitureButton>(button, b => b.replacefurniture = collection);
        }
        return panel;
    }

    /// <summary>
    /// The reaction collections ("Reactions/Bed", ..., "Reactions/Eye"), each with one
    /// ReplacFurnitureReaction asset: room furniture shows a child of its parent in the room, the
    /// dress ones dress the dress-room pet.
    /// </summary>
    static void BuildReactions(Parts p)
    {
        var root = Make.Object("Reactions");
        p.Bed = Collection("Bed", root, Furniture("IconBed", "ButtonBedRoom", p.Beds, false,
            Entry("BedWood", 0, 1, "", true), Entry("BedPink", 100, 1), Entry("BedCastle", 300, 5)));
        p.PuppyBed = Collection("PuppyBed", root, Furniture("IconPuppyBed", "ButtonBedRoom", p.PuppyBeds, false,
            Entry("PuppyBedBasket", 0, 1, "", true), Entry("PuppyBedCushion", 80, 1), Entry("PuppyBedHouse", 250, 5)));
        p.Fridge = Collection("Fridge", root, Furniture("IconFridge", "ButtonKitchen", p.Fridges, false,
            Entry("FridgeWhite", 0, 1, "", true), Entry("FridgeRed", 90, 1), Entry("FridgeGold", 350, 9)));
        p.Sofa = Collection("Sofa", root, Furniture("IconSofa", "ButtonLivingRoom", p.Sofas, false,
            Entry("SofaGray", 0, 1, "", true), Entry("SofaBlue", 120, 1), Entry("SofaKing", 400, 5)));
        // Outdoor: only the first half is browsed; the second half are the yard versions.
        p.House = Collection("House", root, Furniture("IconHouse", "ButtonOutDoor", p.Houses, true,
            Entry("HouseWood", 0, 1, "", true), Entry("HouseBrick", 150, 1), Entry("HouseCastle", 500, 9),
            Entry("HouseWoodYard", 0, 1), Entry("HouseBrickYard", 150, 1), Entry("HouseCastleYard", 500, 9)));
        p.Tub = Collection("Tub", root, Furniture("IconTub", "ButtonBathRoom", p.Tubs, false,
            Entry("TubWhite", 0, 1, "", true), Entry("TubDuck", 70, 1), Entry("TubGold", 300, 14)));

        p.Hat = Collection("Hat", root, Furniture("Hat", "ButtonDressRoom", p.DressPoint.HatCollect, false,
            Entry("NoHat", 0, 1, "", true), Entry("Cap", 50, 1, "Hat/Cap"), Entry("Crown", 150, 5, "Hat/Crown")));
        ((ReplacFurnitureReaction)p.Hat.reactions[0]).AddHat = HatSuffix(p, 0); // the scene's own model is id 0 (a bird's "_Small")
        p.Glasses = Collection("Glasses", root, Furniture("Glasses", "ButtonDressRoom", p.DressPoint.GlassesCollect, false,
            Entry("NoGlasses", 0, 1, "", true), Entry("Sunglasses", 60, 1, "Glasses/Sunglasses"), Entry("StarGlasses", 120, 9, "Glasses/Star")));
        // A dog game's skins are breeds (names as PlayerChangeSet.GetPlayerId knows them); the first
        // starts selected, so Back after a preview shows it again on the dress pet.
        p.Skin = p.PetType == PlayerAniController.PlayerType.Dog
            ? Collection("Skin", root, Furniture("Skin", "ButtonDressRoom", p.DressPoint.SkinCollect, false,
                Entry("Basset", 0, 1, "Skin/Basset", true), Entry("BullDog", 100, 1, "Skin/BullDog"), Entry("Cocker", 200, 5, "Skin/Cocker")))
            : Collection("Skin", root, Furniture("Skin", "ButtonDressRoom", p.DressPoint.SkinCollect, false,
                Entry("Skin1", 0, 1, "Skin/Skin_1"), Entry("Skin2", 100, 1, "Skin/Skin_2"), Entry("Skin3", 200, 5, "Skin/Skin_3")));
        p.Eye = Collection("Eye", root, Furniture("Eye", "ButtonDressRoom", p.DressPoint.EyeCollect, false,
            Entry("EyeBlack", 0, 1, "Eye/Black", true), Entry("EyeBlue", 60, 1, "Eye/Blue"), Entry("EyeStar", 150, 5, "Eye/Star")));
    }

    static FurnitureData Entry(string name, int price, int unlockLevel, string material = "", bool selected = false) =>
        new FurnitureData
        {
            furniture_name = name,
            furniture_price = price,
            furniture_unlocklevel = unlockLevel,
            furniture_material = material,
            furniture_is_slelect = selected,
        };

    static ReplacFurnitureReaction Furniture(string typeName, string sceneName, GameObject parent, bool outdoor, params FurnitureData[] entries)
    {
        var reaction = ScriptableObject.CreateInstance<ReplacFurnitureReaction>();
        reaction.name = "Replace" + typeName;
        reaction.furnituretypename = typeName;
        reaction.furniturescenename = sceneName;
        reaction.replacefurnitureparent = new[] { parent };
        reaction.is_outdoor = outdoor;
        reaction.furnituredatas = entries;
        return reaction;
    }

    static ReactionCollection Collection(string name, GameObject parent, Reaction reaction) =>
        Make.With<ReactionCollection>(name, parent, c => c.reactions = new[] { reaction });

    /// <summary>A furniture parent in a room: one model per entry, named after it.</summary>
    static GameObject FurnitureParent(string name, GameObject room, Vector3 at, params string[] models)
    {
        var parent = Make.Object(name, room);
        parent.transform.localPosition = at;
        foreach (var model in models) Make.Add<MeshRenderer>(Make.Object(model, parent));
        return parent;
    }
}
