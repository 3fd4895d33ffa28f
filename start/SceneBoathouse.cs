// The start's scenes, the boathouse: the props the prop placer builds, the game scene's wheel and house props, and
// what BoathouseScene holds for the boat base and its expedition (see README).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneBuilders
{
    static PlaceableObject[] props;
    static GameObject propButtonPrefab;

    /// <summary>
    /// The props, indexed by their type: a chair (0) and a table (1) and the cannon (PropID.BasicCannon), each paid in
    /// wood, and a plain prop of no category (offered by no button) at every other type.
    /// </summary>
    static PlaceableObject[] Props()
    {
        if (props != null) return props;
        var k = new SceneKit(isPrefab: true);
        var list = new PlaceableObject[(int)PropID.BasicCannon + 1];
        int n = 0;
        foreach (var (name, type) in new[] { ("Chair", 0), ("Table", 1), ("Deck_Cannon", (int)PropID.BasicCannon) })
        {
            PlaceableObject p = k.Add<PlaceableObject>(k.Root(name));
            p.type = type;
            k.Slots(p, "meshGroup", "!additionalHelpToPlaceFloorsBesideWallsEasily", "!bubble", "bubbleIcon");
            // The box the overlap check measures, against the other props' colliders (the default layer), not the floor's.
            p.boxCollider = k.Add<BoxCollider>(p.meshGroup.gameObject);
            p.layerMask = 1 << LayerMask.NameToLayer("Default");
            p.foodMaker = k.Add<FoodMaker>(p.gameObject);
            // What the move button drags over the deck.
            p.dragObject = k.Add<DragObject>(p.gameObject);
            p.dragObject.floor = 1 << LayerMask.NameToLayer("Deck");
            // The cost as the prefab's inspector holds it (the asset's item, not looked up in an inventory).
            var cost = (CostData)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(CostData));
            cost.itemData = items.Find(i => i.itemType == ItemType.Wood);
            cost.amount = 5 * ++n;
            cost.success = 100;
            typeof(PlaceableObject).GetField("cost", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(p, new[] { cost });
            list[type] = p;
        }
        // The cannon's block entity shoots the enemies (its data's target category) with the gunpowder the boat carries,
        // turning its mesh toward them.
        PlaceableObject cannon = list[(int)PropID.BasicCannon];
        cannon.blockEntity = k.Add<BlockEntity>(cannon.gameObject);
        cannon.blockEntity.data = AirEntity("CannonBlock");
        ShootEntity gun = k.Add<ShootEntity>(cannon.gameObject);
        gun.self = cannon.blockEntity;
        gun.ammoType = ItemType.Gunpowder;
        gun.objToRotate = cannon.meshGroup;
        k.Slots(gun, "!rangeCircle");
        for (int i = 0; i < list.Length; i++)
        {
            if (list[i] != null) continue;
            list[i] = GameObject.CreatePrefab(((PropID)i).ToString()).AddComponent<PlaceableObject>();
            list[i].type = i;
            list[i].category = FurnitureCategory.None;
        }
        k.Wake();
        var bk = new SceneKit(isPrefab: true);
        propButtonPrefab = bk.Root("PropButton");
        bk.Add<Button>(propButtonPrefab);
        bk.Slots(bk.Add<PropButton>(propButtonPrefab), "nameText", "costText", "comfortText", "shortcutKeyText", "popupScript", "icon", "costIcon", "productIcon");
        bk.Wake();
        return props = list;
    }

    /// <summary>The prop placer's canvas: its prop buttons (one group a category) and the build instructions.</summary>
    static void CafeCanvasParts(SceneKit k, PlaceObjects placer)
    {
        placer.prefabs = Props();
        CafeCanvas cc = placer.cafeCanvas;
        k.Slots(cc, "bottomGroup", "!buildInstructions", "!interactObjButtons", "propButtonManager", "personPopupScript");
        PropButtonGroup group = k.New<PropButtonGroup>("PropButtonGroup", cc.propButtonManager.gameObject);
        group.content = cc.bottomGroup;
        group.prefab = propButtonPrefab;
        // The selected prop's info panel, beside its rotate/delete/move/upgrade buttons (shown with the selection),
        // its recipe in a tooltip that stays in the panel.
        cc.propInfoPanel = k.New<PropInfoPanel>("PropInfoPanel", cc.interactObjButtons);
        k.Slots(cc.propInfoPanel, "assignSettlerBtnGroup");
        RecipeTooltip recipe = cc.propInfoPanel.recipeTooltip = k.New<RecipeTooltip>("RecipeTooltip", cc.propInfoPanel.gameObject);
        recipe.isInstance = recipe.followMouse = false;
        recipe.popup = k.Ui("RPopup", recipe.gameObject);
        foreach (InteractObjectButton.BtnType type in System.Enum.GetValues(typeof(InteractObjectButton.BtnType)))
        {
            InteractObjectButton b = k.New<InteractObjectButton>(type + "Btn", cc.interactObjButtons);
            b.btnType = type;
            k.Slots(b, "popupScript", "shortcutKeyText");
            b.shortcutKeyText.text = new[] { "R", "Delete", "T", "" }[(int)type];
            if (type == InteractObjectButton.BtnType.Upgrade) cc.propInfoPanel.upgradeBtnPopupScript = b.popupScript;
        }
    }

    /// <summary>The game scene's wheel outside the boathouse, the boathouse with its boat, and its house props.</summary>
    static void BoathouseParts(SceneKit k, Toolbox tb, GameObject canvas)
    {
        WheelEndTurnButton wheel = k.Add<WheelEndTurnButton>(k.Button("WheelButton", canvas).gameObject);
        wheel.button = wheel.GetComponent<Button>();
        // The boathouse beside the island (shown where the build has one), with the boat a save from the boathouse lands on.
        GameObject boathouse = k.Root("Boathouse");
        boathouse.transform.position = new Vector3(0, 0, -4);
        k.Add<ActivateBoathouseObjInGameScene>(k.Root("ActivateBoathouseObj")).boathouseObj = boathouse;
        tb.visualBoatEntity = k.Go("VisualBoatEntity", boathouse).transform;
        CafeCanvasParts(k, tb.placeObjects);
    }
}

public static partial class SceneBuilders
{
    /// <summary>
    /// BoathouseScene: the boat base with its managers, the player spawned on the boat, the prop placer and its props
    /// group, the expedition's boat, map and fishing minigame, and the way back.
    /// </summary>
    static void BoathouseScene()
    {
        var k = new SceneKit();
        GameObject canvas = PlayerScene(k);
        RotateScript dock = k.Add<RotateScript>(k.Root("DockPivot*"));
        dock.enabled = false;
        k.Add<ObjectPool>(k.Root("ObjectPool")).prefab = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(PoolPrefabs(), CombatPrefabs()));
        // The tower-defence side the boat's hull joins as a target, with the enemies a combat spawns at points around
        // the boat, within their reach of it.
        TD td = k.Add<TD>(k.Root("TD"));
        k.Slots(td, "airEntityManager", "hpBarManager", "enemyManager");
        td.hpBarManager.hpBarPrefabAlly = combatPrefabs[0];
        td.hpBarManager.hpBarPrefabEnemy = combatPrefabs[1];
        td.enemyManager.enemyPrefabs = new[] { EnemyPrefab() };
        k.Slots(td.enemyManager, "spawnPointsGroup");
        for (int i = 0; i < 4; i++)
            k.Go("SpawnPoint (" + i + ")", td.enemyManager.spawnPointsGroup.gameObject).transform.position = Quaternion.Euler(0, 90 * i, 0) * new Vector3(0, 1, 6);

        Boathouse bh = k.Add<Boathouse>(k.Root("Boathouse"));
        bh.dockPivot = dock.gameObject;
        k.Slots(bh, "uiManager", "photonManager", "lootManager", "rogueBoat", "rogueMap", "rogueUpgrades", "mainInventory",
            "cafeManager", "placeObjects", "cafeCanvas", "objectivesManager", "characterManager", "houseManager", "saveLoadExpedition",
            "visualBoatEntity", "fountain", "invisibleWallGroup");
        bh.photonView = k.Add<Photon.Pun.PhotonView>(bh.gameObject);
        bh.mouseOrbitImproved = k.Add<MouseOrbitImproved>(mainCamera.gameObject);
        bh.mouseOrbitImproved.profile = ScriptableObject.CreateInstance<UnityEngine.Rendering.PostProcessing.PostProcessProfile>();
        IdleRotateAnimationScript idle = k.Add<IdleRotateAnimationScript>(bh.visualBoatEntity.gameObject);
        idle.rotateY = new AnimationCurve();
        idle.rotateZ = new AnimationCurve();
        bh.rogueBoat.currentEncounter = new Encounter(EncounterType.None);
        bh.cafeManager.cafeNpcPrefab = CafeNpcPrefab();
        bh.rogueBoat.inventory = k.New<Inventory>("BoatInventory", bh.rogueBoat.gameObject);
        foreach (Inventory inv in new[] { bh.mainInventory, bh.rogueBoat.inventory })
        {
            inv.itemDatas = items.ToArray();
            ItemSlots(k, inv);
        }
        k.Slots(bh.rogueBoat, "fishingMinigame");
        // The scenery that drifts past while the boat travels, with the tourists' and the treasure's islands, shown when
        // the boat heads for them.
        bh.rogueBoat.worldObjectSpawner = k.Add<WorldObjectSpawner>(k.Root("WorldObjectSpawner"));
        bh.rogueBoat.touristIsland = k.New<RogueIsland>("TouristIsland", bh.rogueBoat.worldObjectSpawner.gameObject, active: false);
        bh.rogueBoat.treasureIsland = k.New<RogueIsland>("TreasureIsland", bh.rogueBoat.worldObjectSpawner.gameObject, active: false);
        bh.rogueBoat.touristIsland.transform.position = bh.rogueBoat.treasureIsland.transform.position = new Vector3(15, 0, 0);
        // The boat's hull: the entity the pirates shoot at, refilled on each expedition.
        k.Add<BuildingEntity>(bh.rogueBoat.gameObject);
        bh.rogueBoat.blockEntity = k.Add<BlockEntity>(bh.rogueBoat.gameObject);
        bh.rogueBoat.blockEntity.data = AirEntity("BoathouseBlock");
        // When the hull runs out: the cinematic, which ends the expedition (crazy mode, which never does, is the film's
        // only), with the boat's own lighthouse cannon (a prop not saved, never deleted) that shatters in it.
        k.Add<BoathouseDestroyedCinematic>(k.Root("BoathouseDestroyedCinematic")).isCrazyMode = false;
        k.Add<Cinemachine.CinemachineImpulseSource>(mainCamera.gameObject);
        LighthouseCannon lighthouse = k.New<LighthouseCannon>("LighthouseCannon", bh.visualBoatEntity.gameObject);
        PlaceableObject lighthouseProp = lighthouse.placeableObject = k.Add<PlaceableObject>(lighthouse.gameObject);
        lighthouseProp.type = (int)PropID.LighthouseCannon;
        lighthouseProp.allowSaving = false;
        k.Slots(lighthouseProp, "meshGroup", "!additionalHelpToPlaceFloorsBesideWallsEasily", "!bubble", "bubbleIcon");
        lighthouseProp.foodMaker = k.Add<FoodMaker>(lighthouse.gameObject);
        lighthouse.shatterPrefab = GameObject.CreatePrefab("Shatters");
        k.Slots(k.Slots(bh.uiManager, "selectDestinationPanel").GetComponent<SelectDestinationPanel>(), "setWorldToScreenPosition");
        FishingMinigame fishing = bh.rogueBoat.fishingMinigame;
        k.Slots(fishing, "fishGroup");
        for (int i = 0; i < 2; i++) k.Go("FishSpawn (" + i + ")", fishing.fishGroup.gameObject).transform.localPosition = new Vector3(2 * i - 1, 0, 3);
        fishing.fishPrefabs = new[] { FishPrefab() };
        k.Slots(bh.objectivesManager, "objectivesOverviewPanel");
        k.Slots(k.New<ObjectivesPanel>("ObjectivesPanel", bh.objectivesManager.objectivesOverviewPanel), "popupScript");

        // The props group the placer builds into, saved with the boathouse's furniture.
        PlaceObjects placer = bh.placeObjects;
        placer.cafeCanvas = bh.cafeCanvas;
        CafeCanvasParts(k, placer);
        PropGroup group = k.New<PropGroup>("PropGroup", bh.gameObject);
        k.Add<Unity.AI.Navigation.NavMeshSurface>(group.gameObject);
        group.saveLoadProps = k.Add<SaveLoadProps>(group.gameObject);
        placer.propGroup = group;
        // The boat's deck, the floor the placer's ray puts props on (the layer the player walks on).
        GameObject floor = k.Go("Floor", bh.gameObject);
        floor.layer = LayerMask.NameToLayer("Deck");
        BoxCollider deck = k.Add<BoxCollider>(floor);
        deck.size = new Vector3(20, 1, 20);
        deck.center = new Vector3(0, -0.5f, 0);
        placer.floorLayerMask = 1 << floor.layer;

        // The player, spawned on the boat.
        SpawnPlayer spawn = k.Add<SpawnPlayer>(k.Root("SpawnPlayer"));
        spawn.playerMalePrefab = playerMale;
        spawn.playerFemalePrefab = playerFemale;
        // The camera orbits the spawned player, looking down on the deck as the game scene's camera does.
        AssignPlayerToFollow follow = k.Add<AssignPlayerToFollow>(k.Root("Vcam0"));
        follow.vcam0 = k.Add<Cinemachine.CinemachineVirtualCamera>(follow.gameObject);
        follow.mouseOrbitImproved = bh.mouseOrbitImproved;
        spawn.vcam0 = follow;
        mainCamera.transform.rotation = Quaternion.Euler(30, 45, 0);

        // A mouse click on a fish within the player's reach starts the fishing minigame.
        Selection(k, k.Add<SelectObjectScript>(k.Root("SelectObjectScript")));

        // The chat, where the boat's news is shown.
        ChatUi(k, k.New<Chat>("Chat", canvas));

        // The expedition's map: a button for each of the map's encounters.
        RogueMapUIContainer map = k.New<RogueMapUIContainer>("RogueMapUIContainer", canvas);
        bh.uiManager.rogueMapUiContainer = map;
        map.prefab = RogueMapPrefab();
        FishingMinigameUIContainer minigame = k.New<FishingMinigameUIContainer>("FishingMinigameUIContainer", canvas);
        bh.uiManager.fishingMinigameUiContainer = minigame;
        minigame.prefab = FishingMinigamePrefab();
        k.Add<WheelEndTurnButton>(k.Button("WheelButton", canvas).gameObject).button = canvas.transform.Find("WheelButton").GetComponent<Button>();
        // The way back: dialog 120, whose yes saves and loads the game scene (as the cave's exit does).
        Button exit = k.Button("ExitBoathouseButton", canvas);
        DisplayDialog toGameScene = k.Add<DisplayDialog>(exit.gameObject);
        toGameScene.dialogIndex = 120;
        toGameScene.button = exit;
        k.Wake();
    }

    static List<WELRITRA.AirEntityData> airEntities;

    /// <summary>The data of the boat's hull, the cannon and the enemies (Data/AirEntities).</summary>
    static WELRITRA.AirEntityData AirEntity(string name)
    {
        if (airEntities == null) airEntities = SceneKit.LoadAll<WELRITRA.AirEntityData>("AirEntities");
        return airEntities.Find(a => a.name == name);
    }

    static GameObject[] combatPrefabs;

    /// <summary>What combat takes from the pool: the hp bars of allies and enemies, the cannonball, the explosions.</summary>
    static GameObject[] CombatPrefabs()
    {
        if (combatPrefabs != null) return combatPrefabs;
        var k = new SceneKit(isPrefab: true);
        var list = new List<GameObject>();
        foreach (string name in new[] { "HPBarAlly", "HPBarEnemy" })
        {
            GameObject bar = k.Root(name);
            k.Slots(k.Add<BarScript>(bar), "barImage", "text");
            list.Add(bar);
        }
        GameObject ball = k.Root("CannonballBH");
        k.Add<Bullet>(ball);
        list.Add(ball);
        foreach (string name in new[] { "SmallExplosion", "LiquidExplosionWaterClear", "BigExplosion" }) list.Add(k.Root(name));
        k.Wake();
        foreach (string name in new[] { "CannonBlock", "Creature" }) AirEntity(name).bulletPrefab = ball;
        return combatPrefabs = list.ToArray();
    }

    static EnemyEntity enemyPrefab;

    /// <summary>The enemy of the boat's combat: it shoots the boat and its cannons (its data's target category).</summary>
    static EnemyEntity EnemyPrefab()
    {
        if (enemyPrefab != null) return enemyPrefab;
        var k = new SceneKit(isPrefab: true);
        enemyPrefab = k.Add<EnemyEntity>(k.Root("Creature"));
        enemyPrefab.data = AirEntity("Creature");
        k.Add<ShootEntity>(enemyPrefab.gameObject).self = enemyPrefab;
        k.Wake();
        // Its target is picked at run time (a hidden slot the prefab leaves empty).
        enemyPrefab.target = null;
        return enemyPrefab;
    }

    static CafeNPC cafeNpc;

    /// <summary>A visitor of the boathouse's cafe, as the cafe manager spawns them.</summary>
    static CafeNPC CafeNpcPrefab()
    {
        if (cafeNpc != null) return cafeNpc;
        var k = new SceneKit(isPrefab: true);
        GameObject root = k.Root("CafeNPC");
        k.Add<UnityEngine.AI.NavMeshAgent>(root);
        k.Add<Animator>(root);
        cafeNpc = k.Add<CafeNPC>(root);
        k.Own(cafeNpc, "wanderer");
        k.Wake();
        return cafeNpc;
    }

    static GameObject fishPrefab;

    /// <summary>A fish of the fishing minigame: debris the player clicks to fish it (the selection script's boathouse debris).</summary>
    static GameObject FishPrefab()
    {
        if (fishPrefab != null) return fishPrefab;
        var k = new SceneKit(isPrefab: true);
        fishPrefab = k.Root("FishBH");
        fishPrefab.layer = LayerMask.NameToLayer("ClickableDebris");
        fishPrefab.tag = "BoathouseDebris";
        k.Add<BoxCollider>(fishPrefab);
        k.Add<Photon.Pun.PhotonView>(fishPrefab);
        k.Add<cakeslice.Outline>(fishPrefab);
        k.Add<ClickableDebris>(fishPrefab).trashType = TrashType.Fish;
        k.Wake();
        return fishPrefab;
    }

    static FishingMinigameUI fishingMinigamePrefab;

    /// <summary>The fishing minigame: a line sweeps the bar, a click inside the safe zone counts (a circle each).</summary>
    static FishingMinigameUI FishingMinigamePrefab()
    {
        if (fishingMinigamePrefab != null) return fishingMinigamePrefab;
        var k = new SceneKit(isPrefab: true);
        FishingMinigameUI ui = k.Add<FishingMinigameUI>(k.Root("FishingMinigameUI"));
        k.Slots(ui, "bgRect", "safeRect", "line", "rewardIcon", "circleGroup");
        k.Add<Image>(ui.bgRect.gameObject);
        ui.bgRect.sizeDelta = new Vector2(600, 40);
        ui.safeRect.sizeDelta = new Vector2(120, 40);
        ui.line.sizeDelta = new Vector2(8, 40);
        for (int i = 0; i < 5; i++) k.Go("Circle (" + i + ")", ui.circleGroup.gameObject);
        k.Wake();
        return fishingMinigamePrefab = ui;
    }

    static RogueMapUI rogueMapPrefab;

    static RogueMapUI RogueMapPrefab()
    {
        if (rogueMapPrefab != null) return rogueMapPrefab;
        var k = new SceneKit(isPrefab: true);
        RogueMapUI ui = k.Add<RogueMapUI>(k.Root("RogueMapUI"));
        k.Slots(ui, "mapButtonGroup", "fuelPanel", "foodPanel");
        k.Add<PopupScript>(ui.fuelPanel.gameObject);
        k.Add<PopupScript>(ui.foodPanel.gameObject);
        // The map's seven places (as RogueMap lays out its encounters), each leading on to the next ones.
        var buttons = new RogueMapButton[7];
        for (int i = 0; i < 7; i++)
        {
            buttons[i] = k.New<RogueMapButton>("RogueMapButton (" + i + ")", ui.mapButtonGroup.gameObject);
            k.Slots(buttons[i], "button", "icon");
            buttons[i].sprites = new Sprite[System.Enum.GetValues(typeof(EncounterType)).Length];
            for (int j = 0; j < buttons[i].sprites.Length; j++) buttons[i].sprites[j] = (Sprite)SceneKit.NewArt(typeof(Sprite), "Encounter" + j);
        }
        int[][] next = { new[] { 1, 2 }, new[] { 3 }, new[] { 3, 4 }, new[] { 5 }, new[] { 5 }, new[] { 6 }, new[] { 0 } };
        for (int i = 0; i < 7; i++) buttons[i].connectedBtns = System.Array.ConvertAll(next[i], j => buttons[j]);
        k.Wake();
        return rogueMapPrefab = ui;
    }
}
