// The start's game scene, its missions and endings part: the scavenging tent's raid panel, the rocket, and the ending scenes (see README).
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneBuilders
{
    static RaidUI raidUI;

    /// <summary>The raid panel's container, which the scavenging tent opens when selected, and the manager that
    /// rebuilds a loaded tent's mission.</summary>
    static void Missions(SceneKit k, GameObject canvas)
    {
        k.New<RaidUIContainer>("RaidUIContainer", canvas).uiPrefab = RaidUIPrefab();
        k.Add<RaidManager>(k.Root("RaidManager"));
    }

    /// <summary>The raid panel: a button for each mission, the mission's rewards and costs, and the start button.</summary>
    static RaidUI RaidUIPrefab()
    {
        if (raidUI != null) return raidUI;
        var k = new SceneKit(isPrefab: true);
        RaidUI ui = raidUI = k.Add<RaidUI>(k.Root("RaidUI"));
        k.Slots(ui, "missionPanel", "displayRewards", "displayCosts", "startMissionBtn", "assignCharactersBtn");
        ui.displayRewards.isReward = true;
        CostSlots(k, ui.displayRewards, 4);
        CostSlots(k, ui.displayCosts, 2);
        ui.scavengingPostData = buildings.Find(b => b.buildingType == BuildingType.Scavenging_Tent);
        GameObject missions = k.Go("Missions", ui.gameObject);
        for (int i = 0; i < 5; i++) k.Add<MissionButton>(k.Button("MissionButton (" + i + ")", missions).gameObject);
        k.Wake();
        return ui;
    }

    /// <summary>The item slots a cost display fills, each with its icon, count and tooltip.</summary>
    static void CostSlots(SceneKit k, DisplayCosts display, int count)
    {
        for (int i = 0; i < count; i++)
            k.Slots(k.New<ItemSlot>("ItemSlot (" + i + ")", display.gameObject), "button", "icon", "countText", "popupScript");
    }

    static RocketPanel rocketPanel;

    /// <summary>The rocket: the island it stands on, and the panel that takes its part and launches it.</summary>
    static void Rocket(SceneKit k, Toolbox tb, GameObject canvas)
    {
        AstroIsland astro = k.Add<AstroIsland>(k.Root("AstroIsland"));
        k.Slots(astro, "onTriggerEnterSetIsland3", "rocketGrid", "aquaman");
        astro.onTriggerEnterSetIsland3.island = IslandType.Astro_Island;
        astro.rocketGrid.position = new Vector3(-20, 2, 70);
        // The island's cells: where the destroyed antenna stands (AstroIsland.Start builds it) and where the rocket is built.
        foreach (Vector3 cell in new[] { new Vector3(-17, 2, 68), astro.rocketGrid.position })
        {
            GridButton grid = k.New<GridButton>("Grid (" + (200 + (int)cell.x) + ")", tb.buildingManager.gridGroups);
            grid.transform.position = cell;
            grid.island = (int)IslandType.Astro_Island;
            grid.requiresDeck = false;
        }
        k.Add<MeshRenderer>(astro.onTriggerEnterSetIsland3.gameObject);
        // The zone over the island that makes whoever walks onto it one of its islanders.
        astro.onTriggerEnterSetIsland3.transform.position = new Vector3(-18.5f, 2, 69);
        BoxCollider zone = k.Add<BoxCollider>(astro.onTriggerEnterSetIsland3.gameObject);
        zone.isTrigger = true;
        zone.size = new Vector3(8, 4, 8);
        zone.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
        tb.uiManager.rocketPanelContainer = k.New<RocketPanelContainer>("RocketPanelContainer", canvas);
        tb.uiManager.rocketPanelContainer.prefab = RocketPanelPrefab();
    }

    /// <summary>The rocket panel: the part's slot, the launch button, and the launch choices.</summary>
    static RocketPanel RocketPanelPrefab()
    {
        if (rocketPanel != null) return rocketPanel;
        var k = new SceneKit(isPrefab: true);
        RocketPanel panel = rocketPanel = k.Add<RocketPanel>(k.Root("RocketPanel"));
        k.Slots(panel, "launchPanel", "launchBtn", "launchBtn1", "launchBtn2", "assignSettlersBtn", "cheatAddRocketPartBtn", "lockedAnimator");
        RocketPartButton part = k.New<RocketPartButton>("RocketPartButton (0)", panel.gameObject);
        part.rocketPanel = panel;
        part.itemData = items.Find(i => i.itemType == ItemType.RocketPart);
        k.Slots(part, "button", "popupScript");
        k.Wake();
        return panel;
    }

    // ---- the ending scenes ----

    /// <summary>The first ending: the cutscene beyond the sea, with its lights, music and photo mode.</summary>
    static void BeyondTheSeaScene()
    {
        var k = new SceneKit();
        AddMain(k);
        GameObject canvas = k.Root("Canvas");
        BeyondTheSea scene = k.Add<BeyondTheSea>(k.Root("BeyondTheSea"));
        scene.canvas = k.Add<Canvas>(canvas);
        scene.photoModePrefab = PhotoModePrefab();
        k.Own(scene, "timeline", "bgm");
        k.Wake();
    }

    /// <summary>The rocket's launch, after which New Game+ (or the to-be-continued scene) follows.</summary>
    static void RocketCinematicScene()
    {
        var k = new SceneKit();
        AddMain(k);
        k.Add<RocketCinematic>(k.Root("RocketCinematic"));
        k.Wake();
    }

    /// <summary>The to-be-continued card and its button back to the game.</summary>
    static void ToBeContinuedScene()
    {
        var k = new SceneKit();
        AddMain(k);
        GameObject canvas = k.Root("Canvas");
        k.Add<Canvas>(canvas);
        ToBeContinuedScene scene = k.Add<ToBeContinuedScene>(k.Root("ToBeContinuedScene"));
        scene.loadGameSceneBtn = k.Button("LoadGameSceneButton", canvas);
        scene.toBeContinuedText = k.Add<AnimatedTextTMP>(k.New<TMPro.TextMeshProUGUI>("ToBeContinuedText", canvas).gameObject);
        scene.newGamePlusUpdateText = k.Add<AnimatedTextTMP>(k.New<TMPro.TextMeshProUGUI>("NewGamePlusUpdateText", canvas).gameObject);
        k.Wake();
    }

    /// <summary>New Game+: the character selection, the traits carried over, and the settlers who came on the rocket.</summary>
    static void CharSelectScene()
    {
        var k = new SceneKit();
        GameObject canvas = PlayerScene(k);
        // The characters' manager only spawns the rocket's settlers here: it sleeps (no Start, no Update).
        CharacterManager cm = k.Add<CharacterManager>(k.Root("CharacterManager"));
        cm.enabled = false;
        cm.personSpawner = k.New<PersonSpawner>("PersonSpawner", cm.gameObject);
        cm.personSpawner.malePrefab = malePerson;
        cm.personSpawner.femalePrefab = femalePerson;
        CharSelectScene scene = k.Add<CharSelectScene>(k.Root("CharSelectScene"));
        scene.characterSelection = CharacterSelectionUi(k, canvas, true);
        scene.traitGroup = k.Go("Traits", canvas).transform;
        scene.traitIconPrefab = TraitIconPrefab();
        k.Wake();
    }

    static GameObject traitIcon;

    static GameObject TraitIconPrefab()
    {
        if (traitIcon != null) return traitIcon;
        var k = new SceneKit(isPrefab: true);
        traitIcon = k.Root("TraitIcon");
        k.Slots(k.Add<TraitIcon>(traitIcon), "popup");
        k.Wake();
        return traitIcon;
    }
}
