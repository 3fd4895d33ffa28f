// The start's shared UI parts (see README): the dialog and its voices, the letterbox, the fades, the voice manager,
// the menu panel, the research-complete panel, and the riot and wizard managers of the game scene.
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneBuilders
{
    /// <summary>What the global canvas holds beside its panels: the dialog's text and voices, the letterbox's text, the fades.</summary>
    static void GlobalUi(SceneKit k, GameObject root, CanvasGlobal cg)
    {
        Dialog dialog = cg.dialog.GetComponent<Dialog>();
        k.Slots(dialog, "dialogVoices", "text");
        k.Add<AnimatedTextTMP>(dialog.text.gameObject);
        Letterbox letterbox = root.GetComponentInChildren<Letterbox>(true);
        letterbox.animatedText = k.Add<AnimatedTextTMP>(k.New<TMPro.TextMeshProUGUI>("Text", letterbox.gameObject).gameObject);
        FadeBlackscreen fade = k.New<FadeBlackscreen>("FadeBlackscreen", root);
        fade.image = k.New<Image>("Image", fade.gameObject, active: false);
        k.New<SaveAndGoToEnding>("SaveAndGoToEnding", root);
        // The hover tooltip (a building's hints under the mouse, slots' tooltips): its panel, texts, bars and costs.
        Popup tip = k.New<Popup>("Popup", root);
        tip.canvas = root.GetComponent<Canvas>();
        tip.popup = k.Ui("PopupPanel", tip.gameObject);
        tip.rectTransform = tip.popup.GetComponent<RectTransform>();
        tip.bgPanel = k.Add<Image>(tip.popup);
        tip.contentSizeFitter = k.Add<ContentSizeFitter>(tip.popup);
        k.Slots(tip, "titleText", "text", "image", "imageSizeRect", "bar0", "bar1", "bodyText2", "bodyText3", "displayCosts");
        CostSlots(k, tip.displayCosts, 4);
        // The menu panel hooks its close button to the shortcut keys panel, a closed panel of the canvas.
        if (cg.shortcutKeysManager == null) cg.shortcutKeysManager = k.New<ShortcutKeysManager>("ShortcutKeysManager", root, active: false);
    }

    /// <summary>The voice manager with its sources (one per pitch) and a plain clip per mood, gender and weather.</summary>
    static void Voices(SceneKit k, GameObject root)
    {
        VoiceManager vm = k.New<VoiceManager>("VoiceManager", root);
        vm.audioSources = new[] { k.New<AudioSource>("Low", vm.gameObject), k.New<AudioSource>("Mid", vm.gameObject), k.New<AudioSource>("High", vm.gameObject) };
        vm.hunger = Clips("Hunger");
        vm.thirst = Clips("Thirst");
        vm.sad = Clips("Sad");
        vm.sleeping = Clips("Sleeping");
        vm.sleepy = Clips("Sleepy");
        vm.injured = Clips("Injured");
        vm.rain = Clips("RainHunger", "RainThirst", "RainSad", "RainSleep", "RainInjured");
        vm.idle = Clips("Idle");
        vm.robots = Clips("Robot");
        vm.robotsLowPower = Clips("RobotLowPower");
        vm.traderVoices0 = vm.traderVoices1 = vm.traderVoices2 = vm.traderVoices3 = Clips("Trader0", "Trader1", "Trader2");
    }

    /// <summary>A male and a female plain clip for each name.</summary>
    static AudioClip[] Clips(params string[] names)
    {
        var clips = new AudioClip[names.Length * 2];
        for (int i = 0; i < clips.Length; i++) clips[i] = new AudioClip { name = names[i / 2] + (i % 2 == 0 ? "M" : "F"), length = 1 };
        return clips;
    }

    /// <summary>The game scene's menu panel, camera speech bubble, research-complete panel, and riot and wizard managers.</summary>
    static void GameUi(SceneKit k, Toolbox tb, GameObject canvas)
    {
        tb.menuPanelContainer = k.New<MenuPanelContainer>("MenuPanelContainer", canvas);
        tb.menuPanelContainer.parentContainer = tb.menuPanelContainer.transform;
        tb.menuPanelContainer.uiPrefab = MenuPanelPrefab();
        tb.speechBubbles = new[] { k.Go("SpeechBubble", tb.gameObject, active: false) };
        k.Slots(tb.researchManager, "researchCompletePanel");
        tb.researchManager.researchCompletePanel.prefab = ResearchCompletePrefab();
        // The wizard island's manager sleeps without the island's DLC.
        k.Slots(tb, "riotManager", "!wizardManager");
        k.Slots(tb.uiManager, "!renameSettlerPanel");
        ManageSettlers(k, tb, canvas);
    }

    static MenuPanel menuPanel;

    /// <summary>The menu panel its container instantiates: its tabs (the last one becomes the settings panel), the player's panel, the characters panel and the building priority list.</summary>
    static MenuPanel MenuPanelPrefab()
    {
        if (menuPanel != null) return menuPanel;
        var k = new SceneKit(isPrefab: true);
        GameObject root = k.Root("MenuPanel");
        root.AddComponent<RectTransform>();
        menuPanel = k.Add<MenuPanel>(root);
        menuPanel.tabs = new GameObject[12];
        for (int i = 0; i < menuPanel.tabs.Length; i++) menuPanel.tabs[i] = k.Ui("Tab (" + i + ")", root, active: false);
        menuPanel.charPanel = k.Add<CharPanel>(menuPanel.tabs[0]);
        menuPanel.charPanel.isMenuPanel = true;
        CharPanelParts(k, menuPanel.charPanel, 3);
        menuPanel.statsText = k.Add<StatsText>(menuPanel.tabs[2]);
        menuPanel.charactersPanel = CharactersPanelParts(k, k.Add<CharactersPanel>(menuPanel.tabs[MenuPanel.CHARACTERS_PANEL_TAB]));
        BuildingPrioritiesPanel priorities = k.Add<BuildingPrioritiesPanel>(menuPanel.tabs[(int)MenuType.PriorityList]);
        priorities.btnGroup = k.Ui("BtnGroup", priorities.gameObject).transform;
        // A priority button for each building's data (the list holds a building at most once); the ones the list leaves over hide themselves.
        foreach (BuildingData b in buildings) k.Slots(k.New<PriorityButton>("PriorityButton", priorities.btnGroup.gameObject), "text");
        priorities.resetToDefaultBtn = k.Button("ResetToDefaultButton", priorities.gameObject);
        priorities.lockedPanel = k.Ui("LockedPanel", priorities.gameObject);
        k.New<TMPro.TextMeshProUGUI>("Text", priorities.lockedPanel);
        priorities.researchXToUnlock = new UnityEngine.Localization.LocalizedString("UI", "Research {0} to unlock");
        k.Wake();
        return menuPanel;
    }

    /// <summary>The research-complete panel: its title texts and the icons of what the research unlocked.</summary>
    static GameObject ResearchCompletePrefab()
    {
        var k = new SceneKit(isPrefab: true);
        GameObject root = k.Root("ResearchCompletePanel");
        k.New<TMPro.TextMeshProUGUI>("ResearchCompleteText", root);
        k.New<TMPro.TextMeshProUGUI>("ResearchNameText", root);
        GameObject icons = k.Go("UnlockedIcons", root);
        for (int i = 0; i < 4; i++) k.Slots(k.New<BuildingIcon>("BuildingIcon (" + i + ")", icons), "popupScript");
        k.Wake();
        return root;
    }

    /// <summary>A character's panel: its trait icon row, its stat bars and its speed tooltip.</summary>
    static void CharPanelParts(SceneKit k, CharPanel panel, int bars)
    {
        panel.traitIconsGroup = k.Go("TraitIcons", panel.gameObject).transform;
        TraitIcon trait = TraitIconOf(k, panel.traitIconsGroup.gameObject, "TraitIcon (0)");
        k.Add<OpenEquipWindowButton>(trait.gameObject).button = trait.button;
        GameObject statBars = k.Go("StatBars", panel.gameObject);
        for (int i = 0; i < bars; i++) k.Slots(k.Slots(k.New<StatBar>("StatBar (" + i + ")", statBars), "popupScript", "bar").GetComponent<BarScript>(), "flashingImg");
        k.Slots(panel, "movementSpdPopup");
    }

    /// <summary>
    /// The characters panel: a tab button per kind of character, the sort buttons, and its scroll view's pool of rows.
    /// </summary>
    static CharactersPanel CharactersPanelParts(SceneKit k, CharactersPanel panel)
    {
        GameObject tabs = k.Go("CharTypeButtons", panel.gameObject);
        k.Add<TabButtons>(tabs);
        foreach (CharacterType type in new[] { CharacterType.Human, CharacterType.Bot, CharacterType.DeadSettler })
        {
            Button b = k.Button("Tab" + (int)type, tabs);
            SelectCharTypeBtn tab = k.Add<SelectCharTypeBtn>(b.gameObject);
            tab.characterType = type;
            tab.button = b;
            tab.tabButton = k.Add<TabButton>(b.gameObject);
        }
        panel.sortButtonsGroup = k.Go("SortButtons", panel.gameObject);
        panel.sortButtons = new SortButton[5];
        for (int i = 0; i < panel.sortButtons.Length; i++) panel.sortButtons[i] = k.Add<SortButton>(k.Button("SortButton (" + i + ")", panel.sortButtonsGroup).gameObject);
        k.Slots(panel, "scrollViewWELRITRA");
        k.Slots(panel.scrollViewWELRITRA, "scrollBar", "content");
        panel.characterButtonsGroup = panel.scrollViewWELRITRA.content;
        for (int i = 0; i <= panel.scrollViewWELRITRA.elementsPerPage; i++)
        {
            CharacterButton row = k.New<CharacterButton>("CharacterButton (" + i + ")", panel.characterButtonsGroup.gameObject);
            k.Add<Button>(row.gameObject);
            row.image = row.GetComponent<Image>();
            k.Slots(row, "buildingIconPopupScript", "addEquipButton", "addKewiTraitButton");
            k.Own(row.addEquipButton, "button");
            k.Own(row.addKewiTraitButton, "button");
        }
        return panel;
    }

    /// <summary>The settlers' portraits: one plain icon named after each model of the settler prefabs.</summary>
    static void SettlerIcons(GetSettlerIcon icons)
    {
        var sprites = new System.Collections.Generic.List<Sprite>();
        foreach (GameObject person in new[] { malePerson, femalePerson })
            foreach (Transform model in person.GetComponent<RigController>().polyperfect)
                sprites.Add((Sprite)SceneKit.NewArt(typeof(Sprite), model.name + "_Icon"));
        icons.sprites = sprites.ToArray();
        var pirates = new System.Collections.Generic.List<Sprite>();
        foreach (Transform model in malePerson.GetComponent<RigController>().characterObjs[(int)AvatarType.SyntyPirate].transform)
            pirates.Add((Sprite)SceneKit.NewArt(typeof(Sprite), model.name));
        icons.syntySprites = pirates.ToArray();
    }
}
