// The start's panels for managing settlers (see README): the settler panel, the work priorities, the school.
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.UI;

public static partial class SceneBuilders
{
    /// <summary>The settler panel, the priorities panel's container and the school of the game scene.</summary>
    static void ManageSettlers(SceneKit k, Toolbox tb, GameObject canvas)
    {
        CharacterManager cm = tb.characterManager;
        k.Slots(cm, "!charPanel", "settlerPrioritiesContainer");
        CharPanelParts(k, cm.charPanel, 6);
        cm.charPanel.talkDialogs = new LocalizedString[6];
        for (int i = 0; i < 6; i++) cm.charPanel.talkDialogs[i] = new LocalizedString("Dialog", "talk" + i);
        cm.settlerPrioritiesContainer.settlerPrioritiesPrefab = SettlerPrioritiesPrefab();
        if (tb.seedPanelContainer.prefab == null) tb.seedPanelContainer.prefab = SeedPanelPrefab();
        tb.uiManager.settlerPrioritiesOverviewPrefab = PrioritiesOverviewPrefab();

        // The school panel opens under the canvas named "Canvas~".
        k.Add<Canvas>(k.Root("Canvas~"));
        School school = k.New<School>("School", canvas);
        school.uiPrefab = SchoolPanelPrefab();
    }

    /// <summary>The priorities panel: a button per building that a settler can be kept from.</summary>
    static SettlerPriorities SettlerPrioritiesPrefab()
    {
        var k = new SceneKit(isPrefab: true);
        SettlerPriorities p = k.Add<SettlerPriorities>(k.Root("SettlerPriorities"));
        p.btnGroup = k.Go("Buttons", p.gameObject).transform;
        foreach (BuildingData b in buildings)
        {
            ExcludeBuildingPriorityButton btn = k.Add<ExcludeBuildingPriorityButton>(k.Button("Exclude (" + b.name + ")", p.btnGroup.gameObject).gameObject);
            btn.image = btn.GetComponent<Image>();
            k.Slots(btn, "popupScript");
        }
        k.Wake();
        return p;
    }

    /// <summary>
    /// The school's panel: a row per settler who can learn (its trait icons and add-trait button), the traits to
    /// choose from, the learn buttons, the costs and the progress bar.
    /// </summary>
    /// <summary>
    /// The overview of every settler's priorities: a row per settler (its traits, buttons and a box per building) and
    /// a column icon per building; both are cloned from their first child.
    /// </summary>
    static SettlerPrioritiesOverview PrioritiesOverviewPrefab()
    {
        var k = new SceneKit(isPrefab: true);
        SettlerPrioritiesOverview spo = k.Add<SettlerPrioritiesOverview>(k.Root("SettlerPrioritiesOverview"));
        spo.panelsGroup = k.Go("Panels", spo.gameObject).transform;
        SettlerPrioritiesOverviewPanel row = k.New<SettlerPrioritiesOverviewPanel>("SettlerPanel (0)", spo.panelsGroup.gameObject);
        row.trait0 = TraitIconOf(k, row.gameObject, "Trait0");
        row.trait1 = TraitIconOf(k, row.gameObject, "Trait1");
        row.boxGroup = k.Go("Boxes", row.gameObject).transform;
        foreach (BuildingData b in buildings) k.New<SPOBox>("Box (" + b.name + ")", row.boxGroup.gameObject);
        spo.buildingIconsGroup = k.Go("BuildingIcons", spo.gameObject).transform;
        BuildingIcon icon = k.Add<BuildingIcon>(k.Button("BuildingIcon (0)", spo.buildingIconsGroup.gameObject).gameObject);
        k.Slots(icon, "popupScript");
        k.Wake();
        return spo;
    }

    static SchoolPanel SchoolPanelPrefab()
    {
        var k = new SceneKit(isPrefab: true);
        SchoolPanel panel = k.Add<SchoolPanel>(k.Root("SchoolPanel"));
        k.Add<DisplayCosts>(panel.gameObject);
        k.Slots(panel, "schoolCharacterPanelsScript", "bar", "!traitInfoPanel");
        panel.displayCosts = panel.GetComponent<DisplayCosts>();
        panel.schoolCharacterPanelsScript.schoolCharacterPanelsGroup = panel.schoolCharacterPanelsScript.transform;
        panel.schoolCharacterPanelsScript.schoolCharacterPanelPrefab = SchoolRowPrefab();
        panel.newTraitsGroup = k.Go("NewTraits", panel.traitInfoPanel).transform;
        TraitIconOf(k, panel.newTraitsGroup.gameObject, "TraitIcon (0)");
        k.Wake();
        return panel;
    }

    /// <summary>A settler's row in the school's panel.</summary>
    static GameObject SchoolRowPrefab()
    {
        var k = new SceneKit(isPrefab: true);
        GameObject root = k.Root("SchoolCharacterPanel (0)");
        SchoolCharacterPanel row = k.Add<SchoolCharacterPanel>(root);
        row.button = k.Add<Button>(root);
        row.tabButton = k.Add<TabButton>(root);
        row.traitIcons = new TraitIcon[5];
        for (int i = 0; i < row.traitIcons.Length; i++) row.traitIcons[i] = TraitIconOf(k, root, "TraitIcon (" + i + ")");
        k.Add<PopupScript>(k.Slots(row, "assignedBuildingIcon"));
        k.Wake();
        return root;
    }

    /// <summary>A trait's icon: a button with its image, tooltip and level text.</summary>
    static TraitIcon TraitIconOf(SceneKit k, GameObject parent, string name)
    {
        TraitIcon icon = k.Add<TraitIcon>(k.Button(name, parent).gameObject);
        icon.button = icon.GetComponent<Button>();
        icon.image = icon.GetComponent<Image>();
        icon.popup = k.Add<PopupScript>(icon.gameObject);
        k.Slots(icon, "traitLevelText", "!fromEquipmentIndicator");
        return icon;
    }

    /// <summary>
    /// The panel of item buttons its container instantiates (seeds, recipes, food, gifts): nine buttons, and the
    /// items a settler or a creature takes as a gift (the meals).
    /// </summary>
    static SeedPanel SeedPanelPrefab()
    {
        var k = new SceneKit(isPrefab: true);
        GameObject root = k.Root("SeedPanel");
        SeedPanel panel = k.Add<SeedPanel>(root);
        panel.rectTransform = k.Add<RectTransform>(root);
        panel.seedButtonsGroup = k.Go("SeedButtons", root).transform;
        for (int i = 0; i < 9; i++)
        {
            SeedButton b = k.New<SeedButton>("SeedButton (" + i + ")", panel.seedButtonsGroup.gameObject);
            b.button = k.Add<Button>(b.gameObject);
            k.Slots(b, "popupScript", "showRecipeTooltip");
        }
        var gifts = items.FindAll(i => i.itemType == ItemType.Meal);
        panel.giftDatas = gifts.ToArray();
        // A creature takes the same gifts; the last slot is its favourite food, which the panel puts there as it opens.
        gifts.Add(null);
        panel.creatureGiftDatas = gifts.ToArray();
        k.Wake();
        return panel;
    }
}
