// The start's scenes: the root objects of each scene on the way into a new game, made with the game's own classes (see README).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// What the engine's scene files would hold: SceneManager.LoadScene calls Build with the scene's
/// name. Tests build their scenes through the same calls.
/// </summary>
public static partial class SceneBuilders
{
    public static readonly List<string> BuildSettings = new List<string>
    {
        Scenes.MAINMENU_SCENE, Scenes.CUTSCENE, Scenes.LOADING_SCENE, Scenes.GAME_SCENE, "CaveScene", "BuildPlayerBaseScene",
        "BeyondTheSeaScene", "RocketCinematic", "ToBeContinuedScene", "CharSelectScene", "BoathouseScene"
    };

    static GameData gameData;
    static List<ItemData> items;
    static List<BuildingData> buildings;
    static List<ResearchData> research;
    static List<TraderData> traders;
    static List<BoatData> boats;
    static EnterPlayModeData enterPlayModeData;
    static GameObject[] oneTimePrefabs;

    /// <summary>Plays the engine's part: the build's scene list, and a builder for each scene.</summary>
    public static void Install()
    {
        SceneManager.scenesInBuildSettings = BuildSettings;
        SceneManager.sceneBuilder = Build;
        if (gameData == null)
        {
            gameData = SceneKit.Load<GameData>("GameData");
            enterPlayModeData = SceneKit.Load<EnterPlayModeData>("EnterPlayModeData");
            SceneKit.Art(SceneKit.Load<PlayerSkinData>("PlayerSkinData"), 12);
            items = SceneKit.LoadAll<ItemData>("Items");
            buildings = SceneKit.LoadAll<BuildingData>("Buildings");
            research = SceneKit.LoadAll<ResearchData>("Research");
            SceneKit.LoadAll<RecipeData>("Recipes").ForEach(r => r.recipeData = r);
            seeds = SceneKit.LoadAll<SeedData>("Seeds");
            seeds.Sort((a, b) => a.seedType.CompareTo(b.seedType));
            traders = SceneKit.LoadAll<TraderData>("Traders");
            boats = SceneKit.LoadAll<BoatData>("Boats");
            SceneKit.LinkAll();
            // Each building and research asset points at itself (BuildingData.data, ResearchData.researchData).
            buildings.ForEach(b => b.data = b);
            research.ForEach(r => r.researchData = r);
            seeds.ForEach(Seed);
            items.ForEach(i => SceneKit.Art(i));
            research.ForEach(r => SceneKit.Art(r));
            foreach (BuildingData b in buildings) SceneKit.Art(b).prefab = BuildingPrefab(b);
            foreach (TraderData t in traders) SceneKit.Art(t).prefab = TraderBoatPrefab(t);
            oneTimePrefabs = new[] { CanvasGlobalPrefab(), AudioPrefab(), ManagersPrefab() };
        }
    }

    public static void Build(string name)
    {
        switch (name)
        {
            case Scenes.MAINMENU_SCENE: MainMenuScene(); break;
            case Scenes.CUTSCENE: CutsceneScene(); break;
            case Scenes.LOADING_SCENE: LoadingScene(); break;
            case Scenes.GAME_SCENE: GameScene(); break;
            case "CaveScene": CaveScene(); break;
            case "BuildPlayerBaseScene": BuildPlayerBaseScene(); break;
            case "BeyondTheSeaScene": BeyondTheSeaScene(); break;
            case "RocketCinematic": RocketCinematicScene(); break;
            case "ToBeContinuedScene": ToBeContinuedScene(); break;
            case "CharSelectScene": CharSelectScene(); break;
            case "BoathouseScene": BoathouseScene(); break;
            default: Debug.LogError("The start has no scene named " + name); break;
        }
    }

    // ---- one-time prefabs (Main spawns them once and keeps them across scenes) ----

    static GameObject CanvasGlobalPrefab()
    {
        var k = new SceneKit(isPrefab: true);
        GameObject root = k.Root("CanvasGlobal");
        k.Add<Canvas>(root);
        CanvasGlobal cg = k.Add<CanvasGlobal>(root);
        k.New<CanvasManager>("CanvasManager", root);
        SettingsPanel settings = k.New<SettingsPanel>("SettingsPanel", root, active: false);
        settings.initializeSettings = k.New<InitializeSettings>("InitializeSettings", settings.gameObject);
        settings.uiScaleSlider = k.New<Slider>("UiScaleSlider", settings.initializeSettings.gameObject);
        k.Add<SettingSlider>(settings.uiScaleSlider.gameObject).settingType = SettingType.UiScale;
        SavefileManager files = k.New<SavefileManager>("SavefileManager", root, active: false);
        files.savefileBtnPrefab = SavefileButtonPrefab();
        SavePanel(k, files);
        k.New<SaveIcon>("SaveIcon", root);
        PopupBox popup = k.New<PopupBox>("PopupBox", root);
        popup.popupGroup = k.Go("Popup", popup.gameObject, active: false);
        GameObject buttons = k.Go("Buttons", popup.gameObject);
        k.Add<Animator>(buttons);
        popup.button0 = k.Button("Button0", buttons);
        popup.button1 = k.Button("Button1", buttons);
        popup.button2 = k.Button("Button2", buttons);
        cg.dialog = k.Go("Dialog", root, active: false);
        k.Add<Dialog>(cg.dialog);
        k.New<Letterbox>("Letterbox", root);
        k.Add<MessageScript>(k.New<CanvasGroup>("MessageScript", root).gameObject);
        GlobalUi(k, root, cg);
        SettingsControls(k, settings, cg.shortcutKeysManager);
        OnlineAccount(k, root);
        k.Wake();
        return root;
    }

    /// <summary>A character's model: the character with its rig and avatar models, on the given object.</summary>
    static Character CharacterModel(SceneKit k, GameObject root, bool isMale, bool isPlayer)
    {
        k.Add<Animator>(root);
        k.Add<Rigidbody>(root);
        Character c = k.Add<Character>(root);
        c.isMale = isMale;
        c.isPlayer = isPlayer;
        k.Own(c, "accessoryManager", "carryItem", "traitEffects", "aiCharacterControl", "capsuleCollider");
        c.capsuleCollider.center = new Vector3(0, 1, 0); // upright, as Human.StopPassingOut puts it
        // The trigger that keeps the character in trigger zones while it can't move (disableMovement turns it on).
        k.Own(c, "triggerCollider");
        c.triggerCollider.center = c.capsuleCollider.center;
        c.triggerCollider.isTrigger = true;
        c.triggerCollider.enabled = false;
        root.tag = isPlayer ? "Player" : "Character";
        RigController rig = c.rig = k.Add<RigController>(root);
        int n = System.Enum.GetValues(typeof(AvatarType)).Length - 1;
        rig.avatars = new Avatar[n];
        rig.characterObjs = new GameObject[n];
        rig.weapons = new Weapons[n];
        rig.headAccessories = new HeadAccessories[n];
        rig.itemBoxes = new ItemBox[n];
        for (int i = 0; i < n; i++)
        {
            rig.characterObjs[i] = k.Go(((AvatarType)i).ToString(), root);
            rig.headAccessories[i] = k.Add<HeadAccessories>(rig.characterObjs[i]);
            rig.weapons[i] = k.Add<Weapons>(rig.characterObjs[i]);
            rig.itemBoxes[i] = k.New<ItemBox>("ItemBox", rig.characterObjs[i], active: false);
        }
        // The pirate models a fishing-village settler wears (10 and 6 are the default man and woman).
        for (int i = 0; i < 11; i++) k.Go("Pirate (" + i + ")", rig.characterObjs[(int)AvatarType.SyntyPirate]);
        c.accessoryManager.headAccessories = rig.headAccessories[isMale ? 0 : 1];
        c.weapons = rig.weapons[isMale ? 0 : 1];
        rig.polyperfect = k.Go("Models", rig.characterObjs[(int)AvatarType.PolyperfectAvatar]).transform;
        // The models a settler's look picks from (7 and 59 are the default man and woman), and a skin for each colour.
        for (int i = 0; i < 60; i++) k.New<SkinnedMeshRenderer>("Model (" + i + ")", rig.polyperfect.gameObject);
        rig.skinColorMats = rig.skinColorMatsMale = rig.skinColorMatsFemale = new Material[5];
        for (int i = 0; i < 5; i++) rig.skinColorMats[i] = new Material((Shader)null);
        c.chatBubble = k.New<ChatBubble>("ChatBubble", root, active: false);
        k.Add<Animator>(c.chatBubble.gameObject);
        c.chatIcon = c.chatBubble.icon = k.New<Image>("ChatIcon", c.chatBubble.gameObject);
        c.chatBubble.emoticons = new Sprite[26];
        for (int i = 0; i < 26; i++) c.chatBubble.emoticons[i] = (Sprite)SceneKit.NewArt(typeof(Sprite), "Emoticon" + i);
        return c;
    }

    /// <summary>
    /// A character as the spawners instantiate it: the character with its rig and avatar models, and
    /// for the player its skin, traits and controls.
    /// </summary>
    static GameObject CharacterPrefab(string name, bool isMale, bool isPlayer)
    {
        var k = new SceneKit(isPrefab: true);
        GameObject root = k.Root(name);
        Character c = CharacterModel(k, root, isMale, isPlayer);
        RigController rig = c.rig;
        c.characterType = CharacterType.Human;
        k.Add<Human>(root);
        k.Own(c, "equipEffects");
        if (isPlayer)
        {
            c.photonView = k.Add<Photon.Pun.PhotonView>(root);
            PlayerScript ps = k.Add<PlayerScript>(root);
            ps.character = c;
            ps.jetpack = k.Add<Jetpack>(root);
            // What the jetpack's Reset gives it: the player's body and animator, and the decks as its ground.
            k.Own(ps.jetpack, "rb", "animator");
            ps.jetpack.groundLayerMask = 1 << LayerMask.NameToLayer("Deck");
            k.Add<PlayerManager>(root).playerScript = ps;
            k.Add<LocalPlayer>(root).ps = ps;
            k.Own(c, "speaker");
            // The player walks with the keys (user control) or by clicks (the agent), on its own object.
            k.Own(c, "agent", "thirdPersonUserControl", "thirdPersonCharacter");
            c.playerSkin = k.New<PlayerSkin>("Skin", rig.characterObjs[isMale ? 0 : 1]);
            c.playerSkin.isMale = isMale;
            c.playerSkin.skin = k.New<SkinnedMeshRenderer>("Body", c.playerSkin.gameObject);
            c.playerSkin.skin.sharedMaterials = new[] { new Material((Shader)null), new Material((Shader)null) };
            k.New<Light>("Light", root);
            // The balloon the fly button floats the player up with, hidden until it shows.
            k.Slots(k.Add<FloatDown>(root), "!balloon");
            PlayerAnimals(k, c, ps);
            c.monster = PlayerFighter(k, ps);
        }
        else
        {
            k.Add<Person>(root);
            k.Add<Wanderer>(root).canWander = false; // the settler's AI has it wander when idle
            k.Add<Learner>(root);
            k.Add<Human>(root);
            k.Own(c, "agent", "agentAi", "speaker", "doJobs", "equipEffects");
            k.Slots(c, "charCanvas");
            k.Add<LoseHungerThirstHappiness>(root).canDie = true;
        }
        k.Wake();
        return root;
    }

    /// <summary>A building as BuildingManager.Build instantiates it: the script, its model and its collider.</summary>
    static GameObject BuildingPrefab(BuildingData data)
    {
        var k = new SceneKit(isPrefab: true);
        GameObject root = k.Root(data.name);
        BuildingScript bs = BuildingObject(k, root, data);
        // A net catches the debris that floats into its trigger.
        if (data.buildingType == BuildingType.Basic_Net) k.Add<BoxCollider>(k.New<Net>("Net", root).gameObject).isTrigger = true;
        AnimalHome(k, bs);
        k.Wake();
        bs.waitingSpot = null; // only a bar has a spot where drinkers wait
        return root;
    }

    /// <summary>A building's script on its object, with its model and collider and the parts every building holds.</summary>
    static BuildingScript BuildingObject(SceneKit k, GameObject root, BuildingData data)
    {
        BuildingScript bs = k.Add<BuildingScript>(root);
        bs.data = data;
        k.Slots(bs, "buildingObj", "buildingUpgradeVisuals");
        k.Add<BoxCollider>(bs.buildingObj.gameObject);
        k.Add<PopupScript>(root);
        k.New<BuildingStatusIcon>("StatusIcon", root);
        BuildingParts(k, bs);
        return bs;
    }

    /// <summary>An inventory's item slots (the inventory fills an item's data through its slots).</summary>
    static void ItemSlots(SceneKit k, Inventory inventory)
    {
        inventory.hasUI = true;
        for (int i = 0; i < Inventory.numItemSlots; i++) k.New<ItemSlot>("ItemSlot (" + i + ")", inventory.gameObject);
    }

    /// <summary>A trader's boat as BoatManager instantiates it: the boat, its trader and the trader's stock.</summary>
    static Boat TraderBoatPrefab(TraderData data)
    {
        var k = new SceneKit(isPrefab: true);
        Boat boat = k.Add<Boat>(k.Root(data.name + "Boat"));
        boat.boatType = Boat.BoatType.Trader;
        boat.trader = k.Add<Trader>(boat.gameObject);
        boat.trader.traderData = data;
        boat.trader.inventory = k.Add<Inventory>(boat.gameObject);
        boat.trader.inventory.itemDatas = items.ToArray();
        ItemSlots(k, boat.trader.inventory);
        k.Wake();
        return boat;
    }

    /// <summary>A row of the trade panel, as the panel clones it for each item.</summary>
    static GameObject TradeRowPrefab()
    {
        var k = new SceneKit(isPrefab: true);
        GameObject root = k.Root("TradeRow (0)");
        k.Add<Image>(root);
        k.Add<TradeRow>(root);
        k.Add<PopupScript>(root);
        k.Wake();
        return root;
    }

    static readonly Dictionary<CharacterType, Parrot> parrots = new Dictionary<CharacterType, Parrot>();

    /// <summary>A bird (or drone, fish, wisp) as its manager spawns it.</summary>
    static Parrot ParrotPrefab(CharacterType kind)
    {
        if (parrots.TryGetValue(kind, out Parrot p)) return p;
        var k = new SceneKit(isPrefab: true);
        p = k.Add<Parrot>(k.Root(kind.ToString()));
        p.characterType = kind;
        BirdParts(k, p);
        return parrots[kind] = p;
    }

    static ResearchPanel researchPanel;

    /// <summary>The research panel as its container instantiates it: a button for each research entry, and the search field.</summary>
    static ResearchPanel ResearchPanelPrefab()
    {
        if (researchPanel != null) return researchPanel;
        var k = new SceneKit(isPrefab: true);
        GameObject root = k.Root("ResearchPanel");
        researchPanel = k.Add<ResearchPanel>(root);
        k.Add<DisplayCosts>(root);
        k.Slots(researchPanel, "researchBar", "startReseachButton", "helpButton");
        k.Add<PopupScript>(researchPanel.startReseachButton.gameObject);
        k.Add<PopupScript>(researchPanel.helpButton.gameObject);
        researchPanel.researchButtons = research.ConvertAll(r =>
        {
            ResearchButton rb = k.New<ResearchButton>(r.name, root);
            k.Add<RectTransform>(rb.gameObject);
            k.Own(rb, "canvasGroup");
            rb.data = r;
            return rb;
        }).ToArray();
        SearchResearch search = k.New<SearchResearch>("SearchResearch", root);
        search.rm = researchPanel;
        search.inputField = k.New<TMPro.TMP_InputField>("InputField", search.gameObject);
        k.Wake();
        return researchPanel;
    }

    /// <summary>A save file's button in the save/load panel.</summary>
    static GameObject SavefileButtonPrefab()
    {
        var k = new SceneKit(isPrefab: true);
        GameObject root = k.Root("SavefileButton");
        k.Add<Button>(root);
        k.Own(k.Add<SavefileButton>(root), "doubleClick");
        k.Wake();
        return root;
    }

    static GameObject AudioPrefab()
    {
        var k = new SceneKit(isPrefab: true);
        GameObject root = k.Root("Audio");
        k.Add<AudioSource>(root);
        k.Add<MusicPlayer>(root);
        AudioPlayer player = k.Add<AudioPlayer>(root);
        player.audioClips = new AudioClip[64];
        for (int i = 0; i < player.audioClips.Length; i++) player.audioClips[i] = new AudioClip { name = "Sound" + i };
        Voices(k, root);
        k.Wake();
        return root;
    }

    /// <summary>The trait manager and the string table loaders of every table.</summary>
    static GameObject ManagersPrefab()
    {
        var k = new SceneKit(isPrefab: true);
        GameObject root = k.Root("Managers");
        k.Add<TraitManager>(root).statDatas = SceneKit.LoadAll<StatData>("Stats").ToArray();
        foreach (System.Type t in typeof(Main).Assembly.GetTypes())
            if (!t.IsAbstract && t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(LoadLocalizedStrings<>))
                k.Add(root, t);
        k.Wake();
        return root;
    }

    // ---- scenes ----

    static Camera mainCamera;

    static Main AddMain(SceneKit k)
    {
        Main main = k.Add<Main>(k.Root("Main"));
        main.gameData = gameData;
        main.enterPlayModeData = enterPlayModeData;
        main.oneTimePrefabs = oneTimePrefabs;
        k.Add<UnityEngine.EventSystems.EventSystem>(k.Root("EventSystem"));
        GameObject cam = k.Root("Main Camera");
        cam.tag = "MainCamera";
        mainCamera = k.Add<Camera>(cam);
        return main;
    }

    static GameObject malePerson, femalePerson;

    /// <summary>A person spawner with the settler prefabs it makes people from.</summary>
    static PersonSpawner PersonSpawner(SceneKit k, GameObject parent)
    {
        PersonSpawner spawner = k.New<PersonSpawner>("PersonSpawner", parent);
        if (malePerson == null)
        {
            malePerson = CharacterPrefab("Male", true, false);
            femalePerson = CharacterPrefab("Female", false, false);
        }
        spawner.malePrefab = malePerson;
        spawner.femalePrefab = femalePerson;
        return spawner;
    }

    static void MainMenuScene()
    {
        var k = new SceneKit();
        AddMain(k);
        GameObject canvas = k.Root("Canvas");
        k.Add<Canvas>(canvas);
        MainMenu menu = k.Add<MainMenu>(k.Root("MainMenu"));
        menu.playButton = k.New<PlayButton>("PlayButton", canvas);
        menu.playButton.button = k.Add<Button>(menu.playButton.gameObject);
        menu.canvasCredits = k.Go("CanvasCredits", canvas, active: false);

        CharacterSelection cs = menu.characterSelection = CharacterSelectionUi(k, canvas, false);
        // The name field keeps the typed name in PlayerPrefs, where the confirm step reads it.
        k.Add<Com.LormeNex.MyGame.PlayerNameInputField>(cs.playerInputField.gameObject);

        menu.personSpawner = PersonSpawner(k, menu.gameObject);

        ContinueLatestSaveButton cont = k.New<ContinueLatestSaveButton>("ContinueLatestSaveButton", canvas);
        cont.button = k.Add<Button>(cont.gameObject);
        MenuAccountButtons(k, canvas);
        MultiplayerMenu(k, menu, canvas);
        k.Wake();
    }

    /// <summary>The character selection panel: name, outfit, colours, and the sandbox settings.</summary>
    static CharacterSelection CharacterSelectionUi(SceneKit k, GameObject canvas, bool active)
    {
        CharacterSelection cs = k.New<CharacterSelection>("CharacterSelection", canvas, active);
        k.Slots(cs, "playerInputField", "sandboxUI", "outfitSelection", "colorButtonsSkin", "colorButtonsCloth", "colorButtonsEye",
            "colorButtonsMouth", "colorButtonsHairColor", "colorButtonsHairType");
        k.Slots(cs.sandboxUI, "tabButtons");
        k.Add<TabButton>(k.Button("Tab0", cs.sandboxUI.tabButtons.gameObject).gameObject);
        return cs;
    }

    static GameObject playerMale, playerFemale;

    static void PlayerPrefabs()
    {
        if (playerMale != null) return;
        playerMale = CharacterPrefab("PlayerMale", true, true);
        playerFemale = CharacterPrefab("PlayerFemale", false, true);
    }

    /// <summary>What every scene with the player holds first: Main, the player's prefabs, and the UI canvas.</summary>
    static GameObject PlayerScene(SceneKit k)
    {
        AddMain(k);
        PlayerPrefabs();
        GameObject canvas = k.Root("Canvas");
        k.Add<Canvas>(canvas);
        return canvas;
    }

    /// <summary>
    /// The selection script with its hint popup: a click reaches what stands on the Default layer (buildings' models,
    /// settlers) and the floating debris, through the main camera; the lines it draws to the debris under the mouse
    /// (green within reach, red beyond).
    /// </summary>
    static void Selection(SceneKit k, SelectObjectScript select)
    {
        k.Add<PopupScript>(select.gameObject);
        select.layerMasks = 1 | 1 << LayerMask.NameToLayer("ClickableDebris");
        select.mainCamera = mainCamera;
        k.Slots(k.Add<DrawLine>(k.Root("DrawLine")), "greenLine", "redLine", "blueLine");
    }

    static void CutsceneScene()
    {
        var k = new SceneKit();
        GameObject canvas = PlayerScene(k);
        Cutscene cutscene = k.Add<Cutscene>(k.Root("Cutscene"));
        k.Add<AudioSource>(cutscene.gameObject);
        cutscene.playerMalePrefab = playerMale;
        cutscene.playerFemalePrefab = playerFemale;
        cutscene.text = k.Add<AnimatedTextTMP>(k.New<TMPro.TextMeshProUGUI>("Subtitle", canvas).gameObject);
        cutscene.sun = k.New<MoveScript>("Sun", cutscene.gameObject);
        cutscene.sun.enabled = false;
        const int shots = 7;
        cutscene.playerPos = new Transform[shots];
        cutscene.vcams = new Cinemachine.CinemachineVirtualCamera[shots];
        cutscene.audioClips = new AudioClip[shots];
        for (int i = 0; i < shots; i++)
        {
            cutscene.playerPos[i] = k.Go("PlayerPos" + i, cutscene.gameObject).transform;
            cutscene.vcams[i] = k.New<Cinemachine.CinemachineVirtualCamera>("Vcam" + i, cutscene.gameObject);
        }
        k.Wake();
    }

    static void LoadingScene()
    {
        var k = new SceneKit();
        LoadingScene loading = k.Add<LoadingScene>(k.Root("LoadingScene"));
        loading.sceneToLoad.ScenePath = "Assets/Scenes/" + Scenes.GAME_SCENE + ".unity";
        k.Wake();
    }

    static void GameScene()
    {
        var k = new SceneKit();
        GameObject canvas = PlayerScene(k);

        // The grid cells are collected in BuildingManager.Awake, before Toolbox.Awake builds on them.
        BuildingManager bm = k.Add<BuildingManager>(k.Root("BuildingManager"));
        bm.buildingDatas = buildings.ToArray();
        k.Slots(bm, "buildMode", "gridGroups");
        k.Own(bm, "buildingListCache");
        k.New<GridButton>("Grid (0)", bm.gridGroups).transform.position = Game.positionOfFirstOrePatch;
        DeckCells(k, bm);
        // A free seabed cell beside it (underwater cells need no deck).
        GridButton seabed = k.New<GridButton>("Grid (3)", bm.gridGroups);
        seabed.transform.position = Game.positionOfFirstOrePatch + Vector3.right;
        seabed.requiresDeck = false;
        // And one more beside that (a building that feeds or takes from the first).
        GridButton seabed2 = k.New<GridButton>("Grid (4)", bm.gridGroups);
        seabed2.transform.position = Game.positionOfFirstOrePatch + 2 * Vector3.right;
        seabed2.requiresDeck = false;
        k.Slots(bm.buildMode, "wireframeBoxRed", "wireframeBoxGreen");
        k.Go("Arrow", bm.buildMode.wireframeBoxRed.gameObject);
        k.Go("Arrow", bm.buildMode.wireframeBoxGreen.gameObject);

        Toolbox tb = k.Add<Toolbox>(k.Root("Toolbox"));
        IslandDecks(k);
        tb.buildingManager = bm;
        tb.camera = mainCamera;
        k.Add<cakeslice.OutlineEffect>(mainCamera.gameObject);
        k.Slots(tb, "objectPool", "uiManager", "inventory", "islandManager", "buffManager", "notificationManager", "speakManager",
            "researchManager", "resourceManager", "jobManager", "!boatyard", "storyObjects", "photonManager", "!infoPanel", "air",
            "landingPadManager", "birdManager", "fairfrozen", "navMeshManager", "navMeshManagerUnderwater", "characterManager",
            "underwater", "houseManager", "sun", "snowManager", "dayNightManager", "selectObjectScript",
            "placeObjects", "inputFieldManager", "objectivesManager", "seedPanelContainer", "buildPierButton", "vcamsGroup",
            "buildingPriorities", "aiManager", "buildingInteriors");
        tb.objectPool.prefab = PoolPrefabs();
        tb.objectPool.textPrefab = floatingText;
        tb.seedPanelContainer.seedDatas = seeds.ToArray();
        tb.inventory.isSingleton = true;
        tb.inventory.itemDatas = items.ToArray();
        ItemSlots(k, tb.inventory);
        tb.inventoryBonuses = k.Add<InventoryBonuses>(tb.inventory.gameObject);
        tb.researchManager.datas = research.ToArray();
        k.Slots(tb.researchManager, "researchNotification");
        k.Add<PopupScript>(k.Slots(tb.researchManager.researchNotification, "!notification0"));
        tb.researchPanelContainer = k.New<ResearchPanelContainer>("ResearchPanelContainer", canvas);
        tb.researchPanelContainer.researchPanelPrefab = ResearchPanelPrefab();
        tb.photonManager.playerMalePrefab = playerMale;
        tb.photonManager.playerFemalePrefab = playerFemale;
        // Where new settlers arrive, and the prefabs they are made from.
        tb.characterManager.personSpawner = PersonSpawner(k, tb.characterManager.gameObject);
        k.Slots(tb.buffManager, "runeManager", "buffDisplay");
        k.Slots(tb.underwater, "botManager");
        k.Slots(tb.dayNightManager, "rainParticleSystemComponent");
        k.Slots(tb.placeObjects, "!cafeCanvas");
        Selection(k, tb.selectObjectScript);
        k.Add<Button>(tb.buildPierButton.gameObject);
        k.Add<DoveManager>(k.Root("DoveManager"));
        k.Add<MultiplayerEvents>(k.Root("MultiplayerEvents"));
        var birdManagers = new List<ParrotManager>();
        foreach (var (type, kind) in new[] { (typeof(ParrotManager), CharacterType.Parrot), (typeof(DroneManager), CharacterType.Drone), (typeof(SeagullManager), CharacterType.Seagull),
            (typeof(ClownfishManager), CharacterType.Clownfish), (typeof(KewiManager), CharacterType.Kewi), (typeof(WispManager), CharacterType.Wisp) })
        {
            var pm = (ParrotManager)k.Add(k.Go(type.Name, tb.birdManager.gameObject), type);
            pm.prefabToSpawn = ParrotPrefab(kind);
            birdManagers.Add(pm);
        }
        tb.birdManager.parrotManagers = birdManagers.ToArray();

        // World: sun, cameras, the air engine, the player's boat and the story objects.
        tb.sun.name = "Sun";
        k.Add<Light>(tb.sun.gameObject);
        // The animator stand-in plays no clip, so no clip event ends the day: with it off the Sun counts the day itself.
        k.Add<Animator>(tb.sun.gameObject).enabled = false;
        // (Up to camera 21, the one deselectEverything resets.)
        for (int i = 0; i < 22; i++) k.New<Cinemachine.CinemachineVirtualCamera>("Vcam" + i, tb.vcamsGroup.gameObject);
        // The camera orbits the player (the objectives measure its yaw).
        tb.mouseOrbitImproved = k.Add<MouseOrbitImproved>(mainCamera.gameObject);
        tb.mouseOrbitImproved.profile = ScriptableObject.CreateInstance<UnityEngine.Rendering.PostProcessing.PostProcessProfile>();
        tb.air.airBuildings = tb.air.airGridGroup = tb.air.transform;
        // The air base sits under the object whose animator plays its sink animation.
        tb.air.transform.SetParent(k.Add<Animator>(k.Go("AirBase", tb.gameObject)).transform, false);
        // The air engine: a building that stands on the air base from the start (registered, not saved), on a cell of its
        // own where Air.Awake puts the base (y 20); its uplift keeps the base up. Its top pipe and smoke show the load.
        tb.air.airEngineBuilding = BuildingObject(k, k.Go("airEngineBuilding", tb.air.gameObject), buildings.Find(b => b.buildingType == BuildingType.Air_Engine));
        k.Add<BuiltByDefault>(tb.air.airEngineBuilding.gameObject).skipInitialize = false;
        k.New<GridButton>("Grid (air engine)", bm.gridGroups).transform.position = new Vector3(0, 20, 0);
        k.Slots(tb.air, "airEngineBuildingTopPipe", "!smokeFx");
        // The air engine's ending group, which the end cinematic shows.
        k.Slots(tb, "!airGroup");
        tb.playerBoat = k.New<PlayerBoat>("PlayerBoat", k.Go("Boats", k.Root("World")));
        // Its controls, mover and body stand on the boat itself, as its click-to-move control does.
        k.Own(tb.playerBoat, "aiCharacterControl", "thirdPersonCharacter", "thirdPersonUserControl", "rb");
        // The click-to-move hitbox: wide, at sea level, on the layer a click-to-move click looks for.
        GameObject seaHitbox = k.Slots(tb.playerBoat, "hitboxForMouseClicksToMoveBoat");
        seaHitbox.layer = LayerMask.NameToLayer("Deck");
        BoxCollider sea = k.Add<BoxCollider>(seaHitbox);
        sea.size = new Vector3(500, 0.1f, 500);
        sea.center = new Vector3(0, -0.05f, 0);
        k.Slots(tb.playerBoat, "rotateScript", "boatMeshGroup");
        tb.playerBoat.defaultStandHere = k.New<StandHere>("StandHere", k.Go("Boat (0)", tb.playerBoat.boatMeshGroup.gameObject));
        k.Add<Animator>(k.Slots(tb.playerBoat.aiCharacterControl, "target"));
        // Islands: what boarding and leaving the player's boat (a rowboat) touches, and the docks of home and the moon island.
        k.Slots(tb, "!endCinematic");
        tb.boatyard.datas = boats.ToArray();
        MainBasePropGroup(k, k.Slots(k.Add<PropGroupManager>(k.Root("PropGroupManager")), "!mainBasePropGroup"));
        k.Add<UIController>(k.Root("UIController"));
        k.Slots(tb.uiManager, "condominiumUIContainer");
        AnimalsScene(k, tb, canvas, k.Add<RabbitManager>(k.Root("RabbitManager")));
        FestivalsScene(k, tb, canvas);
        k.Add<OffMeshLinkManager>(k.Root("OffMeshLinkManager"));
        k.Slots(tb, "houseCanvas");
        foreach (IslandType island in new[] { IslandType.DefaultBase, IslandType.Bird_Island, IslandType.Moon_Bunny_Island })
        {
            Dock dock = k.New<Dock>("Dock (" + (int)island + ")", tb.islandManager.gameObject);
            dock.islandType = island;
            k.Slots(dock, "boatPos");
            dock.interactButtons = new[] { k.Button("InteractButton", dock.gameObject) };
            // The dock's trigger zone (the dock's extent) shows its button while the player stands on the dock (where a new game starts).
            k.Add<OnTriggerEnterActivateObject>(dock.gameObject).objsToActivate = new[] { dock.interactButtons[0].gameObject };
            k.Add<BoxCollider>(dock.gameObject).isTrigger = true;
            dock.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
        }
        k.Slots(tb.storyObjects, "!boatyard");
        // Trade: the trader boats' manager with its pier, the traders, and the trade panel.
        k.Slots(tb, "boatManager", "traderManager", "!tradePanel");
        tb.boatManager.boatSpeedMult = 1;
        k.Slots(tb.boatManager, "spawnPointTrader", "dockPointTrader", "destinationPointTrader");
        SettlerPier(k, tb.boatManager);
        tb.traderManager.traderDatas = traders.ToArray();
        k.Add<Button>(k.Slots(tb.traderManager, "!traderArrivingButton"));
        tb.tradePanel.tradeRowPrefab = TradeRowPrefab();
        k.Slots(tb.tradePanel, "buyPanelScrollRectContent", "sellPanelScrollRectContent");
        SettlerIcons(k.Add<GetSettlerIcon>(k.Add<SpriteCache>(k.Root("SpriteCache")).gameObject));
        k.Add<GrantOutfits>(k.Root("GrantOutfits"));
        k.Add<FarmSprinklerManager>(k.Root("FarmSprinklerManager"));

        // UI: chat and log, info panel, resource bars, objectives, settlement stats, building buttons.
        tb.inputFieldManager.canvases = new[] { canvas.GetComponent<Canvas>(), null };
        k.Slots(tb.uiManager, "chat", "logbook", "stopFlyingBirdButton");
        ChatUi(k, tb.uiManager.chat);
        LogEntry log = k.New<LogEntry>("LogEntry", k.Slots(tb.uiManager.logbook, "logGroup"));
        int kinds = System.Enum.GetValues(typeof(Chat.MessageType)).Length;
        log.sprites = new Sprite[kinds];
        log.messageBgColors = new Color[kinds];
        k.Add<Button>(k.Slots(tb.uiManager, "timeButton"));

        k.Slots(tb.infoPanel, "buildingOptions", "droneKitButton", "addPipeButton");
        InfoPanelParts(k, tb.infoPanel);
        k.Slots(tb.infoPanel.buildingOptions, "sliderPopupScript");
        k.Add<RestPanel>(k.Button("RestPanel", k.Go("RestPanels", tb.infoPanel.gameObject)).gameObject);
        tb.infoPanel.buildingOptions.defaultBools = new List<bool>();
        for (int i = 0; i < 6; i++)
        {
            GameObject option = k.Go("Option (" + i + ")", tb.infoPanel.buildingOptions.gameObject);
            k.Add<Toggle>(option);
            k.Add<PopupScript>(option);
            k.Add<BuildingOption>(option);
            tb.infoPanel.buildingOptions.defaultBools.Add(true);
        }

        GameObject resources = k.Go("Resources", tb.resourceManager.gameObject);
        tb.resourceManager.resources = resources.transform;
        foreach (ResourceType r in System.Enum.GetValues(typeof(ResourceType)))
            if (r != ResourceType.None) k.Slots(k.New<ResourceBar>("Resource (" + (int)r + ")", resources), "barScript", "popupScript");

        k.Slots(tb.objectivesManager, "objectivesOverviewPanel");
        k.Slots(k.New<ObjectivesPanel>("ObjectivesPanel", tb.objectivesManager.objectivesOverviewPanel), "popupScript");

        SettlementStats stats = k.New<SettlementStats>("SettlementStats", canvas);
        k.Slots(stats, "foodGraph", "waterGraph", "boozeGraph");
        foreach (Window_Graph graph in new[] { stats.foodGraph, stats.waterGraph, stats.boozeGraph }) k.Slots(graph, "!expandedView");
        // The wizard island's canvas (after the Toolbox, which makes a game opened without one), its spellbook and
        // finder closed; it hides itself without the island.
        GameObject wizardCanvas = k.Root("WizardCanvas");
        k.Add<Canvas>(wizardCanvas);
        k.Slots(k.Add<WizardCanvas>(wizardCanvas), "spellbookContainer", "!wizardFinderPanel", "!secondBigManaBar");
        stats.settlementFoodWaterIndicators = new SettlementFoodWaterIndicator[3];
        for (int i = 0; i < 3; i++) stats.settlementFoodWaterIndicators[i] = k.New<SettlementFoodWaterIndicator>("Indicator (" + i + ")", stats.gameObject);

        bm.buildingButtons = BuildBar(k, canvas);
        k.Slots(tb, "itemDropper");
        tb.itemDropper.storagePanelPrefab = StoragePanelPrefab();

        UnderwaterUI underwaterUI = k.Slots(tb.underwater, "underwaterUI").GetComponent<UnderwaterUI>();
        k.New<TMPro.TextMeshProUGUI>("Text", k.Slots(underwaterUI, "lowPowerWarningSign"));
        GameUi(k, tb, canvas);
        Achievements(k, tb, canvas);
        Guidance(k, tb, canvas);
        SettlerParts(k, tb, canvas);
        Missions(k, canvas);
        ExploringParts(k, tb, canvas);
        Battleship(k, tb);
        Rocket(k, tb, canvas);
        PlayerWorld(k, tb);
        BoathouseParts(k, tb, canvas);
        // Each cell is a flat button in the world: a click on it in build mode builds there.
        foreach (GridButton cell in bm.gridGroups.GetComponentsInChildren<GridButton>(true))
        {
            BoxCollider face = k.Add<BoxCollider>(cell.gameObject);
            face.size = new Vector3(1, 0.01f, 1);
            k.Add<Button>(cell.gameObject).onClick.AddListener(cell.ClickedButton);
        }
        k.Wake();
        // The character panels' readout of a settler's AI state is a developer's text the scene leaves empty.
        foreach (CharPanel panel in Object.FindObjectsOfType<CharPanel>(true)) panel.debugText2 = null;
        // The air UI's selected island is assigned at run time, by a click on an island.
        AirUI.instance.selectedIsland = null;
    }
}
