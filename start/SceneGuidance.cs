// The start's game scene, its guidance part: achievements, objectives, guidebook, notifications, journal, logbook, hints (see README).
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneBuilders
{
    static AchievementUI achievementUI;

    /// <summary>The achievement manager in the Toolbox's slot, the listener that grants, and the button that opens the list.</summary>
    static void Achievements(SceneKit k, Toolbox tb, GameObject canvas)
    {
        k.Slots(tb, "achievementManager");
        tb.achievementManager.achievementUIPrefab = AchievementUIPrefab();
        k.Add<GrantAchievements>(k.Root("GrantAchievements"));
        ToggleAchievementsButton toggle = k.New<ToggleAchievementsButton>("ToggleAchievementsButton", canvas);
        toggle.button = k.Add<Button>(toggle.gameObject);
    }

    /// <summary>The achievement list (one template button, cloned for each achievement) and the unlock popup.</summary>
    static AchievementUI AchievementUIPrefab()
    {
        if (achievementUI != null) return achievementUI;
        var k = new SceneKit(isPrefab: true);
        achievementUI = k.Add<AchievementUI>(k.Root("AchievementUI"));
        k.Slots(achievementUI, "achievementsUI", "achievementPanel", "bar");
        k.Own(achievementUI.achievementPanel, "animator", "audioSource");
        achievementUI.achievementButtonsGroup = k.Go("AchievementButtons", achievementUI.achievementsUI).transform;
        // The button's serialized achievement, as the engine gives a [Serializable] field that has no default constructor.
        AchievementButton template = k.New<AchievementButton>("AchievementButton (0)", achievementUI.achievementButtonsGroup.gameObject);
        template.achievement = (Achievement)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(Achievement));
        // Its own icon, sparkle and exclamation mark, which each clone copies.
        k.Slots(template, "icon", "!sparkleFX", "!exclamationIcon");
        achievementUI.icons = new Sprite[System.Enum.GetValues(typeof(AchievementType)).Length];
        for (int i = 0; i < achievementUI.icons.Length; i++) achievementUI.icons[i] = (Sprite)SceneKit.NewArt(typeof(Sprite), "Achievement" + i);
        k.Wake();
        return achievementUI;
    }
}

public static partial class SceneBuilders
{
    static GuidebookUI guidebookUI;
    static JournalPanel journal;

    /// <summary>
    /// The objectives' pinned slots and the panels of the other chains, the guidebook, the tip notifications,
    /// the journal, the logbook's entries and the tutorial hints.
    /// </summary>
    static void Guidance(SceneKit k, Toolbox tb, GameObject canvas)
    {
        ObjectivesManager om = tb.objectivesManager;
        GameObject overview = om.objectivesOverviewPanel;
        ObjectivePinButton(k, overview.GetComponentInChildren<ObjectivesPanel>(true));
        // Chains 6, 7 and 9 name the rogue boat's props, the traders by type and the wizards, which this scene does not hold yet.
        foreach (int i in new[] { 1, 2, 3, 4, 5, 8 }) ObjectivePanel(k, overview, "ObjectivesPanel (" + i + ")", false);
        om.pinnedObjectivesPanels = new ObjectivesPanel[3];
        GameObject pinned = k.Go("PinnedObjectives", om.gameObject);
        for (int i = 0; i < 3; i++) om.pinnedObjectivesPanels[i] = ObjectivePanel(k, pinned, "PinnedObjectivesPanel (" + i + ")", true);

        tb.guidebook = k.New<Guidebook>("Guidebook", canvas);
        tb.guidebook.parentContainer = canvas.transform;
        tb.guidebook.uiPrefab = GuidebookUIPrefab();

        tb.notificationManager.notificationPanels = new Notification[6];
        for (int i = 0; i < 6; i++)
        {
            Notification n = tb.notificationManager.notificationPanels[i] = k.New<Notification>("Notification (" + i + ")", tb.notificationManager.gameObject, active: false);
            k.Slots(n, "popupScript", "exclamationMark", "image", "closeButton", "inspectButton");
            Wire(n.image.onClick, n.ClickedNotification);
            Wire(n.closeButton.onClick, n.close);
            Wire(n.inspectButton.onClick, n.Inspect);
        }

        tb.uiManager.journalPanelContainer = k.New<JournalPanelContainer>("JournalPanelContainer", canvas);
        tb.uiManager.journalPanelContainer.prefab = JournalPrefab();
        k.Add<ToggleJournalButton>(k.Button("ToggleJournalButton", canvas).gameObject);
        JournalTab(tb.menuPanelContainer.uiPrefab);

        // The logbook keeps the last messages, one entry each.
        LogEntry log = tb.uiManager.logbook.GetComponentInChildren<LogEntry>(true);
        for (int i = 1; i < 20; i++)
        {
            LogEntry e = k.New<LogEntry>("LogEntry (" + i + ")", log.transform.parent.gameObject);
            e.sprites = log.sprites;
            e.messageBgColors = log.messageBgColors;
        }

        k.Add<Tutorial>(k.Root("Tutorial"));
        k.Add<HintsManager>(k.Root("HintsManager"));
        // The game scene's camera starts at the yaw the objectives measure its orbit from.
        mainCamera.transform.rotation = Quaternion.Euler(30, 45, 0);
    }

    static ObjectivesPanel ObjectivePanel(SceneKit k, GameObject parent, string name, bool pinned)
    {
        ObjectivesPanel p = k.New<ObjectivesPanel>(name, parent);
        typeof(ObjectivesPanel).GetField("isPinnedPanelObject", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(p, pinned);
        k.Slots(p, "popupScript");
        ObjectivePinButton(k, p);
        return p;
    }

    /// <summary>The pin button's tooltip, which pinning and unpinning rewrite.</summary>
    static void ObjectivePinButton(SceneKit k, ObjectivesPanel p) => k.Add<PopupScript>(k.Slots(p, "pinButton"));

    /// <summary>The guidebook: a button for each page with a text, the guide and wiki tabs, and a wiki entry for each item.</summary>
    static GuidebookUI GuidebookUIPrefab()
    {
        if (guidebookUI != null) return guidebookUI;
        var k = new SceneKit(isPrefab: true);
        GuidebookUI ui = guidebookUI = k.Add<GuidebookUI>(k.Root("GuidebookUI"));
        k.Slots(ui, "guideButtons", "tabButtons", "wikia");
        ui.videos = new UnityEngine.Video.VideoClip[32];
        for (int i = 0; i < 14; i++)
        {
            GuidebookButton b = k.New<GuidebookButton>("GuidebookButton (" + i + ")", ui.guideButtons.gameObject);
            k.Add<Button>(b.gameObject);
            k.Add<PopupScript>(b.gameObject);
        }
        ui.tabButtons.tabs = new[] { k.Go("GuideTab", ui.gameObject), k.Go("WikiTab", ui.gameObject) };
        for (int i = 0; i < 2; i++) k.Add<TabButton>(k.Button("TabButton (" + i + ")", ui.tabButtons.gameObject).gameObject);
        ui.wikia.guidebook = ui;
        k.Slots(ui.wikia, "wikiButtonsGroup", "scrollRect");
        ui.wikia.scrollRect.verticalScrollbar = k.New<Scrollbar>("Scrollbar", ui.wikia.scrollRect.gameObject);
        foreach (ItemData item in items)
        {
            WikiButton wb = k.New<WikiButton>("WikiButton (" + (int)item.itemType + ")", ui.wikia.wikiButtonsGroup.gameObject);
            k.Add<Button>(wb.gameObject);
        }
        k.Wake();
        return ui;
    }

    /// <summary>The journal: its first page holds the count of the pages, each page one entry.</summary>
    static JournalPanel JournalPrefab()
    {
        if (journal != null) return journal;
        var k = new SceneKit(isPrefab: true);
        journal = k.Add<JournalPanel>(k.Root("JournalPanel (0)"));
        JournalPages(k, journal.gameObject, 1);
        k.Wake();
        return journal;
    }

    /// <summary>The journal's pages (entries 0 to 26, from the first given) and the manager that counts them.</summary>
    static void JournalPages(SceneKit k, GameObject parent, int first)
    {
        k.Add<JournalManager>(parent);
        for (int i = first; i < 27; i++) k.New<JournalPanel>("JournalPanel (" + i + ")", parent);
    }

    /// <summary>The journal tab of the menu panel (the journal key opens tab 1).</summary>
    static void JournalTab(MenuPanel menu)
    {
        if (menu.tabs[1].GetComponent<JournalManager>() != null) return;
        var k = new SceneKit(isPrefab: true);
        JournalPages(k, menu.tabs[1], 0);
        k.Wake();
    }
}
