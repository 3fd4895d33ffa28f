// The start's building parts of the game scene (see README): the info panel a selected building opens, the building
// prefab's parts, the first island's deck cells, the object pool's prefabs, the build bar and the seeds.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneBuilders
{
    const int InfoPanelSlots = 4;

    /// <summary>The info panel's parts that openPanel, LateUpdate, RestPanel and BotsUI read.</summary>
    static void InfoPanelParts(SceneKit k, InfoPanel panel)
    {
        k.Slots(panel, "!onFirePanel", "bar", "inputProgressBar", "pipeUpIcon", "pipeDownIcon", "unreachableWarningIcon", "bodyText3Popup",
            "resetStorageInput", "resetStorageOutput", "botsUI", "seagullItemSlot", "colorPalette");
        k.Slots(panel.onFirePanel, "bar");
        panel.onFirePanel.seawaterBtn = k.Button("SeawaterBtn", panel.onFirePanel.gameObject);
        panel.onFirePanel.waterBtn = k.Button("WaterBtn", panel.onFirePanel.gameObject);
        panel.resetStorageRecipes = new[] { panel.resetStorageOutput };
        panel.storagePanelPrefab = StoragePanelPrefab();
        panel.botsUI.botButton = InfoPanelSlot(k, panel.botsUI.gameObject, "BotButton (0)");
        panel.botsUI.botButton2 = InfoPanelSlot(k, panel.botsUI.gameObject, "BotButton (1)");
        panel.botsUI.botButtonClickableItemSlot = panel.botsUI.botButton.GetComponent<ClickableItemSlot>();
        panel.botsUI.botButtonClickableItemSlot2 = panel.botsUI.botButton2.GetComponent<ClickableItemSlot>();
        k.Slots(panel.seagullItemSlot, "itemSlot");
        // The effectiveness bar (a launcher's charges, a building's rarity): its segments on a grid as wide as the bar.
        panel.effectivenessBarGridLayoutGroup = k.Add<GridLayoutGroup>(k.Ui("EffectivenessBar", panel.bodyText3Popup.gameObject));

        GameObject slots = k.Go("Slots", panel.gameObject);
        panel.inputItemSlots = new ItemSlot[InfoPanelSlots];
        panel.outputSlots = new ItemSlot[InfoPanelSlots];
        for (int i = 0; i < InfoPanelSlots; i++)
        {
            panel.inputItemSlots[i] = InfoPanelSlot(k, slots, "InputSlot (" + i + ")");
            panel.inputItemSlots[i].GetComponent<ClickableItemSlot>().isInput = true;
            panel.outputSlots[i] = InfoPanelSlot(k, slots, "OutputSlot (" + i + ")");
            panel.outputSlots[i].GetComponent<ClickableItemSlot>().isOutput = true;
        }
        panel.fuelSlot = InfoPanelSlot(k, slots, "FuelSlot (0)");
        panel.fuelSlot.GetComponent<ClickableItemSlot>().isFuel = true;

        // The buttons' shine, and the assign button's tooltip.
        k.Slots(panel, "upgradeButton", "upgradeButton2", "powerUpgradeButton", "goldifyButton", "assignButton");
        foreach (Component b in new Component[] { panel.upgradeButton, panel.upgradeButton2, panel.powerUpgradeButton, panel.goldifyButton,
            panel.droneKitButton, panel.addPipeButton })
        {
            k.Go("ShineMask*", b.gameObject);
            if (b is Button) k.Add<PopupScript>(b.gameObject);
        }
        k.Add<PopupScript>(panel.assignButton.gameObject);
        // The buttons the panel's own code does not wire: the scene wires them to the panel's clicks.
        k.Slots(panel, "interactButton", "resetRecipeButton", "priorityButton", "moveButton", "deleteButton");
        panel.interactButton.onClick.AddListener(panel.Interact);
        panel.assignButton.onClick.AddListener(panel.ClickedAssignCharacterButton);
        panel.resetRecipeButton.onClick.AddListener(panel.ClickedResetRecipeButton);
        panel.priorityButton.onClick.AddListener(panel.ClickedPriorityButton);
        k.Add<Button>(panel.moveButton).onClick.AddListener(panel.ClickedMoveButton);
        k.Add<Button>(panel.deleteButton).onClick.AddListener(panel.ClickedDeleteButton);
        k.Slots(panel.droneKitButton, "button", "popupScript");
        k.Slots(panel.addPipeButton, "button", "popupScript");
        // The landing pad's look buttons (a pad has one look), shown while a pad is selected.
        panel.padTypeButtons = k.Go("PadTypeButtons", panel.gameObject);
        k.Add<TabButtons>(panel.padTypeButtons);
        PadTypeButton padType = k.New<PadTypeButton>("PadTypeButton (0)", panel.padTypeButtons);
        padType.button = k.Add<Button>(padType.gameObject);
        k.Add<TabButton>(padType.gameObject);
    }

    /// <summary>An item slot of the info panel, clickable, with its tooltip and the "settlers coming" icon.</summary>
    static ItemSlot InfoPanelSlot(SceneKit k, GameObject parent, string name)
    {
        GameObject go = k.Go(name, parent);
        ItemSlot slot = k.Add<ItemSlot>(go);
        slot.button = k.Add<Button>(go);
        slot.popupScript = k.Add<PopupScript>(go);
        k.Add<ClickableItemSlot>(go);
        k.Slots(slot, "icon", "countText", "personText", "personPopupScript");
        return slot;
    }

    static StoragePanel storagePanel;

    /// <summary>The storage panel the info panel instantiates beside itself.</summary>
    static StoragePanel StoragePanelPrefab()
    {
        if (storagePanel != null) return storagePanel;
        var k = new SceneKit(isPrefab: true);
        storagePanel = k.Add<StoragePanel>(k.Root("StoragePanel"));
        k.Slots(storagePanel, "itemBtnGroup", "enterAmount");
        k.Wake();
        return storagePanel;
    }

    static GameObject[] upgradeFx;

    /// <summary>
    /// What every building prefab holds beside its script: the clickable model tagged "Building", the spots
    /// where a settler stands and deposits, the rarity of its outputs, the component of its own type, and its bubble.
    /// </summary>
    static void BuildingParts(SceneKit k, BuildingScript bs)
    {
        bs.buildingObj.gameObject.tag = "Building";
        k.New<StandHere>("StandHere (0)", bs.gameObject);
        k.New<DepositHere>("DepositHere (0)", bs.gameObject);
        k.Add<RarityEntity>(bs.gameObject);
        // The model bounces and the upgrade effects (green, red, path 1, path 2, big) spawn on an upgrade.
        k.Add<Animator>(bs.buildingObj.gameObject);
        upgradeFx = upgradeFx ?? System.Array.ConvertAll(new[] { "Green", "Red", "Path1", "Path2", "Big" }, n => GameObject.CreatePrefab("UpgradeFx_" + n));
        bs.buildingUpgradeVisuals.upgradeFxPrefabs = upgradeFx;
        // (The human cannon's and the landing pad's classes are named without the type's underscore.)
        BuildingType type = bs.data.buildingType;
        string ownName = type == BuildingType.Human_Cannon || type == BuildingType.Landing_Pad ? type.ToString().Replace("_", "") : type.ToString();
        System.Type own = bs.data.isDeck ? typeof(Deck) : typeof(Main).Assembly.GetType(ownName);
        // (The School that opens a school's panel is one object of the scene, not a part of each school.)
        Component c = own != null && own.IsSubclassOf(typeof(MonoBehaviour)) && own != typeof(School) ? k.Add(bs.gameObject, own) : null;
        if (c is Sprinkler sprinkler) sprinkler.rotateScript = k.New<RotateScript>("Sprinkler", bs.buildingObj.gameObject);
        if (c is Distiller distiller) distiller.activatableObj = new[] { k.Go("Water", bs.buildingObj.gameObject) };
        // The cannon flies the player in its projectile; a pad has one look (its model and icon); a teleporter links others by its link prefab.
        if (c is HumanCannon cannon) (cannon.prefab, cannon.bs) = (ParabolaProjectilePrefab(), bs);
        if (c is LandingPad pad) (pad.visualObjects, pad.landingPadSprites) = (new[] { k.Go("Pad (0)", bs.buildingObj.gameObject) }, new[] { (Sprite)SceneKit.NewArt(typeof(Sprite), "LandingPad0") });
        if (c is Teleporter teleporter) teleporter.oml_prefab = TeleporterLinkPrefab();
        // A building that can have a pipe holds it, inactive until the pipe is added.
        if (bs.data.canAddPipe) bs.pipe = k.New<Pipe>("Pipe", bs.gameObject, active: false);
        // The bubble (its image and the icon in it) a farm shows while it waits for its seeds.
        bs.bubble = k.New<Image>("Bubble", bs.gameObject, active: false).gameObject;
        bs.bubbleIcon = k.New<Image>("BubbleIcon", bs.bubble);
    }

    static ParabolaProjectile parabolaProjectile;
    static TeleporterOffMeshLink teleporterLink;

    /// <summary>The projectile a human cannon launches the player in.</summary>
    static ParabolaProjectile ParabolaProjectilePrefab() => parabolaProjectile = parabolaProjectile ?? OnePartPrefab<ParabolaProjectile>("HumanCannonProjectile");

    /// <summary>The off-mesh link a home teleporter makes to each teleporter on another island.</summary>
    static TeleporterOffMeshLink TeleporterLinkPrefab() => teleporterLink = teleporterLink ?? OnePartPrefab<TeleporterOffMeshLink>("TeleporterOffMeshLink");

    /// <summary>A prefab of one script, its slots filled.</summary>
    static T OnePartPrefab<T>(string name) where T : Component
    {
        var k = new SceneKit(isPrefab: true);
        T part = k.Add<T>(k.Root(name));
        k.Wake();
        return part;
    }

    static HumanCannonUI humanCannonUi;

    /// <summary>The human cannon's panel: a row for each landing pad, with its launch, view and look buttons.</summary>
    static HumanCannonUI HumanCannonUiPrefab()
    {
        if (humanCannonUi != null) return humanCannonUi;
        var k = new SceneKit(isPrefab: true);
        humanCannonUi = k.Add<HumanCannonUI>(k.Root("HumanCannonUI"));
        k.Slots(humanCannonUi, "btnGroup", "noLandingPadWarningText", "countText");
        GameObject row = k.Root("LandingPadButton");
        LandingPadButton b = k.Add<LandingPadButton>(row);
        k.Slots(b, "text", "costText", "button", "launchButton", "viewPadButton", "prevPadButton", "nextPadButton", "landingPadIcon");
        b.doubleClick = k.Add<DoubleClick>(b.button.gameObject);
        humanCannonUi.landingPadButtonPrefab = row;
        k.Wake();
        return humanCannonUi;
    }

    static readonly Vector3[] deckCells = { new Vector3(1, 0, 0), new Vector3(-1, 0, 0) };

    /// <summary>The first island's deck-level cells, on either side of where the player stands.</summary>
    static void DeckCells(SceneKit k, BuildingManager bm)
    {
        for (int i = 0; i < deckCells.Length; i++) k.New<GridButton>("Grid (" + (i + 1) + ")", bm.gridGroups).transform.position = deckCells[i];
    }

    /// <summary>
    /// The decks the first island holds on its deck-level cells, each registered by itself as the scene's decks
    /// are (after the Toolbox, which makes the game when the scene is played on its own).
    /// </summary>
    static void IslandDecks(SceneKit k)
    {
        GameObject island = k.Root("Island");
        foreach (Vector3 cell in deckCells)
        {
            Deck deck = k.New<Deck>("Deck", island);
            deck.transform.position = cell;
            // The deck's plank, on the layer the walk-by-click and the jetpack's ground look for.
            deck.gameObject.layer = LayerMask.NameToLayer("Deck");
            BoxCollider plank = k.Add<BoxCollider>(deck.gameObject);
            plank.center = new Vector3(0, -0.05f, 0);
            plank.size = new Vector3(1, 0.1f, 1);
            k.Add<AddToWorldDecksInAwake>(deck.gameObject).assignGridBtn = true;
        }
    }

    static GameObject[] poolPrefabs;
    /// <summary>The debris the trash spawners pool, in the order of their probabilities: fish, big fish, planks, crate.</summary>
    public static Trash[] trashPrefabs;

    /// <summary>The object pool's prefabs (found by name): the item that flies to the inventory, and the debris.</summary>
    static GameObject floatingText;

    static GameObject[] PoolPrefabs()
    {
        if (poolPrefabs != null) return poolPrefabs;
        var k = new SceneKit(isPrefab: true);
        GameObject fly = k.Root("FlyToInventory");
        k.Add<RectTransform>(fly);
        k.Slots(k.Add<FlyToInventory>(fly), "icon");
        // The floating text the pool shows ("Too far", "+20 wood"), with its label.
        floatingText = k.Root("FloatingText");
        k.New<TMPro.TextMeshProUGUI>("Text", floatingText);
        var list = new List<GameObject> { fly };
        var trash = new List<Trash>();
        foreach (var (name, type) in new[] { ("Fish", TrashType.Fish), ("FishBig", TrashType.BigFish), ("Planks", TrashType.Planks), ("Crate", TrashType.Crate) })
        {
            GameObject go = k.Root(name);
            go.layer = LayerMask.NameToLayer("ClickableDebris");
            k.Add<Rigidbody>(go);
            k.Add<cakeslice.Outline>(go);
            Trash t = k.Add<Trash>(go);
            t.trashType = type;
            t.meshCollider = k.Add<BoxCollider>(go);
            trash.Add(t);
            list.Add(go);
        }
        k.Wake();
        trashPrefabs = trash.ToArray();
        return poolPrefabs = list.ToArray();
    }

    // The build bar: a tab for each list BuildingButtons.GetButtonOrder holds (0 to MARINE_LIFE_TAB), then Tools; as many
    // building buttons as the longest list (the special tab 5: 26 with every festival and achievement building).
    const int BuildingButtonCount = 26, ToolCount = 4;

    /// <summary>The build bar with its tab buttons and its building buttons, each wired to its click.</summary>
    static BuildingButtons BuildBar(SceneKit k, GameObject canvas)
    {
        BuildingButtons bar = k.New<BuildingButtons>("BuildingButtons", canvas);
        int tabs = BuildingButtons.MARINE_LIFE_TAB + 2;
        GameObject tabsGroup = k.Go("Tabs", bar.gameObject);
        bar.sprites = new Sprite[tabs];
        for (int i = 0; i < tabs; i++)
        {
            bar.sprites[i] = (Sprite)SceneKit.NewArt(typeof(Sprite), "Tab" + i);
            BaseButton tab = k.Add<BaseButton>(k.Go("BaseButton (" + i + ")", tabsGroup));
            tab.alwaysShown = i == tabs - 1;
            tab.image = k.Add<Button>(tab.gameObject).image;
            k.Add<PopupScript>(tab.gameObject);
            tab.shortcutKeyText = k.New<TMPro.TextMeshProUGUI>("Text", k.Go("Shortcut", tab.gameObject));
        }
        bar.tabButtons = bar.GetComponentsInChildren<BaseButton>(true);
        bar.toolsSprites = new Sprite[ToolCount];
        for (int i = 0; i < ToolCount; i++) bar.toolsSprites[i] = (Sprite)SceneKit.NewArt(typeof(Sprite), "Tool" + i);

        bar.buildingButtonsGroup = k.Go("BuildingButtonsGroup", bar.gameObject);
        k.Add<Animator>(bar.buildingButtonsGroup);
        bar.buildingButtons = new BuildingButton[BuildingButtonCount];
        for (int i = 0; i < BuildingButtonCount; i++)
        {
            BuildingButton b = bar.buildingButtons[i] = k.Add<BuildingButton>(k.Go("BuildingButton (" + i + ")", bar.buildingButtonsGroup, active: false));
            b.button = k.Add<Button>(b.gameObject);
            b.image = b.button.image;
            b.button.onClick.AddListener(b.ClickedButton);
            b.popupScript = k.Add<PopupScript>(b.gameObject);
            b.shortcutKeyText = k.New<TMPro.TextMeshProUGUI>("Text", k.Go("Shortcut", b.gameObject));
        }
        return bar;
    }

    static List<SeedData> seeds;

    /// <summary>A seed asset points at itself, and has its icon and the crop model a farm grows from it.</summary>
    static void Seed(SeedData seed)
    {
        seed.data = seed;
        SceneKit.Art(seed).prefab = GameObject.CreatePrefab(seed.name);
    }
}
