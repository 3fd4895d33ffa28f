// The start's parts of the save panel and the online account (see README): what the global canvas and the main
// menu hold for saving, moving saves, signing in and the leaderboards.
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneBuilders
{
    /// <summary>The save panel's buttons: save (with its label), new game, moving saves, sorting, and the lost saves' slots.</summary>
    static void SavePanel(SceneKit k, SavefileManager files)
    {
        files.saveButton = k.Button("SaveButton", files.gameObject);
        files.playButton = k.Add<PlayButton>(k.Button("PlayButton", files.gameObject).gameObject);
        files.playButton.isCreateNewGameButton = true;
        files.playButton.text = files.playButton.GetComponentInChildren<TMPro.TextMeshProUGUI>();
        files.importButton = MoveSaveButton(k, files, ImportExportSave.ImportOrExportType.Import);
        files.exportButton = MoveSaveButton(k, files, ImportExportSave.ImportOrExportType.Export);
        files.uploadButton = MoveSaveButton(k, files, ImportExportSave.ImportOrExportType.Upload);
        files.downloadButton = MoveSaveButton(k, files, ImportExportSave.ImportOrExportType.Download);
        foreach (SortSavefiles.FileSortType type in new[] { SortSavefiles.FileSortType.Alphabetically, SortSavefiles.FileSortType.Date })
        {
            SortSavefiles sort = k.Add<SortSavefiles>(k.Button("Sort" + type + "Button", files.gameObject).gameObject);
            sort.fileSortType = type;
            sort.sfm = files;
            sort.button = sort.GetComponent<Button>();
            k.Slots(sort, "triangle");
        }
        // "Lost your save?" opens the slots of the saves older versions kept in PlayerPrefs.
        PlayerPrefSaveSlots lost = k.New<PlayerPrefSaveSlots>("PlayerPrefSaveSlots", files.transform.parent.gameObject);
        k.Slots(lost, "!panel");
        for (int i = 0; i < 3; i++)
            k.Slots(k.New<PlayerPrefSaveSlot>("PlayerPrefSaveSlot (" + i + ")", lost.panel), "text", "exportStringBtn");
    }

    static ImportExportSave MoveSaveButton(SceneKit k, SavefileManager files, ImportExportSave.ImportOrExportType type)
    {
        ImportExportSave b = k.Add<ImportExportSave>(k.Button(type + "Button", files.gameObject).gameObject);
        b.buttonType = type;
        return b;
    }

    /// <summary>
    /// The PlayFab account on the global canvas: the login with its guest login at start, the remote flags,
    /// the score and save uploads, and the sign-in panel with its name change.
    /// </summary>
    static void OnlineAccount(SceneKit k, GameObject canvas)
    {
        GameObject playFab = k.Go("PlayFab", canvas);
        LoginPlayFab login = k.Add<LoginPlayFab>(playFab);
        // The guest account LoginPlayFab knows by its e-mail.
        k.Add<AutoLoginAtStart>(playFab).email = "guest@guest.com";
        k.Add<TitleData>(playFab);
        k.Add<PlayFabSubmitScore>(playFab);
        k.Add<GetSetUserData>(playFab);
        k.Add<SetDisplayName>(playFab);
        login.loadingScreen = k.Ui("LoadingScreen", canvas, active: false);
        SignInPanel panel = login.signInPanel = k.New<SignInPanel>("SignInPanel", canvas);
        panel.loginPlayfab = login;
        panel.popup = k.Ui("Popup", panel.gameObject, active: false);
        panel.emailInputField = k.New<TMPro.TMP_InputField>("EmailInputField", panel.popup);
        panel.passwordInputField = k.New<TMPro.TMP_InputField>("PasswordInputField", panel.popup);
        panel.signInButton = k.Button("SignInButton", panel.popup);
        panel.signUpButton = k.Button("SignUpButton", panel.popup);
        ChangeDisplayNameButton rename = k.Add<ChangeDisplayNameButton>(k.Button("ChangeDisplayNameButton", panel.popup).gameObject);
        rename.nameInputField = k.New<TMPro.TMP_InputField>("NameInputField", panel.popup);
    }

    static GameObject leaderboardPrefab;

    /// <summary>The main menu's login and leaderboard buttons.</summary>
    static void MenuAccountButtons(SceneKit k, GameObject canvas)
    {
        k.Add<LoginButton>(k.Button("LoginButton", canvas).gameObject);
        if (leaderboardPrefab == null) leaderboardPrefab = LeaderboardPrefab();
        k.Add<LeaderboardButton>(k.Button("LeaderboardButton", canvas).gameObject).leaderboardPrefab = leaderboardPrefab;
    }

    /// <summary>
    /// The leaderboard as its button instantiates it: the top ten panels and the player's own, the login
    /// prompt, and a button for each stat PlayFabSubmitScore sends.
    /// </summary>
    static GameObject LeaderboardPrefab()
    {
        var k = new SceneKit(isPrefab: true);
        GameObject root = k.Root("Leaderboard");
        Leaderboard board = k.Add<Leaderboard>(root);
        k.Add<PlayFabLeaderboard>(root);
        k.Slots(board, "leaderboardPanelGroup", "loadingAnimation", "displayLeaderboardButtonGroup");
        board.loginText = k.New<TMPro.TextMeshProUGUI>("LoginText", k.Ui("LoginPrompt", root, active: false));
        for (int i = 0; i < 10; i++) LeaderboardPanel(k, "LeaderboardPanel (" + i + ")", board.leaderboardPanelGroup);
        board.playerRankPanel = LeaderboardPanel(k, "PlayerRankPanel", root);
        board.playerRankPanel.isLocalPlayer = true;
        foreach (string stat in new[] { "SettlerCount", "BuildingCount", "BotCount", "TotalResearchLevels", "InventoryTradeValue", "DayBuiltAirEngine" })
            k.Add<DisplayLeaderboardButton>(k.Button(stat, board.displayLeaderboardButtonGroup).gameObject).statName = stat;
        k.Wake();
        return root;
    }

    static LeaderboardPanel LeaderboardPanel(SceneKit k, string name, GameObject parent)
    {
        LeaderboardPanel panel = k.New<LeaderboardPanel>(name, parent);
        k.Slots(panel, "popupScript", "thumbnailPopupScript");
        return panel;
    }

    /// <summary>
    /// The time-lapse of a save (SavefileManager's time-lapse button): the replay with its building manager,
    /// whose data the replay finds by the building type's number, the sun it speeds up, its summary text, and
    /// the character manager that walks the save's people in.
    /// </summary>
    static void BuildPlayerBaseScene()
    {
        var k = new SceneKit();
        AddMain(k);
        GameObject canvas = k.Root("Canvas");
        k.Add<Canvas>(canvas);
        BuildingManager bm = k.Add<BuildingManager>(k.Root("BuildingManager"));
        bm.buildingDatas = new BuildingData[System.Enum.GetValues(typeof(BuildingType)).Length];
        foreach (BuildingData data in buildings) bm.buildingDatas[(int)data.buildingType] = data;
        k.Own(bm, "buildingListCache");
        BuildPlayerBase replay = k.Add<BuildPlayerBase>(k.Root("BuildPlayerBase"));
        replay.bm = bm;
        replay.sun = k.Add<Animator>(k.Root("Sun"));
        replay.text = k.New<TMPro.TextMeshProUGUI>("Text", canvas);
        k.Add<AnimatedTextTMP>(replay.text.gameObject);
        replay.seedPanelContainer = k.New<SeedPanelContainer>("SeedPanelContainer", canvas);
        replay.underwaterGroup = k.Go("UnderwaterGroup", replay.gameObject, active: false);
        CharacterManager characters = k.Add<CharacterManager>(k.Root("CharacterManager"));
        // Only its spawning is used: its Start counts the game's beds and pets, which the replay has not.
        characters.enabled = false;
        characters.personSpawner = PersonSpawner(k, characters.gameObject);
        k.Wake();
    }
}
