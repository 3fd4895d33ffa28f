/*
 * Drives the savefile panel, which lists SaveLoad.savedGames as pooled SavefileButtons and opens
 * in either load or save mode. Whether the save button is active is what tells the two modes
 * apart. Loading clones the chosen Game, makes it Game.current and loads the game scene, or hands
 * off to the Lobby when starting multiplayer. Saving runs SaveGame.DoSaveOperations, clones
 * Game.current, writes an encrypted text file plus JSON, then adds or replaces the list entry and
 * rebuilds the buttons with UpdateUI. selectedSavefileButton and isOverridingSavefile are shared
 * state read by the info panel, delete, keyboard navigation and the save path.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;

using Photon.Pun;
using ExitGames.Client.Photon;
using System;

public class SavefileManager : MonoBehaviour
{
    public Transform fileBtnGroup;
    public GameObject savefileBtnPrefab;

    public TextMeshProUGUI fileInfoText1, fileInfoText2, versionText, thumbnailText;
    private TextMeshProUGUI saveText;
    /// <summary>
    /// saveTxtFiles picks between text-file saving and PlayerPrefs slots in ActuallySave.
    /// loadTxtFiles picks how ActuallyDelete removes a save.
    /// </summary>
    public bool saveTxtFiles = true, loadTxtFiles = true;

    public Image thumbnail;
    public GameObject saveGrp, buttonGroupActivatedWhenSaveSelected;
    public Button saveButton, loadButton;
    public ImportExportSave importButton, exportButton, uploadButton, downloadButton;
    public PlayButton playButton;
    public Button timeLapseButton, deleteButton, viewSaveFilesButton, lostSaveButton;
    public TMP_InputField inputField;
    [Header("Auto assigned")]
    public SavefileButton selectedSavefileButton;
    /// <summary>
    /// Set by CheckIfOverridingSavefile through a case-insensitive name match. Save and
    /// ActuallySave read it, so it must be refreshed before either acts on it.
    /// </summary>
    private bool isOverridingSavefile;

    public List<SavefileButton> savefileButtons = new List<SavefileButton>();

    public bool isTyping
    {
        get
        {
            return gameObject.activeSelf && inputField.isFocused;
        }
    }
    /// <summary>
    /// The mode is read from the save button's active state, which OpenSavePanel and OpenLoadPanel
    /// set.
    /// </summary>
    public bool isSaving
    {
        get
        {
            return saveButton.gameObject.activeSelf;
        }
    }
    public bool isOpen
    {
        get
        {
            return gameObject.activeSelf;
        }
    }

    private string saveFilePath
    {
        get
        {
            return ReadWriteTextFile.saveFilePath;
        }
    }

    public void Open()
    {
        gameObject.SetActive(true);
    }
    /// <summary>
    /// Initialize sets hasInitialized before the check below, so UpdateUI runs on every enable. Any
    /// old selection is cleared first.
    /// </summary>
    private void OnEnable()
    {
        Initialize();
        playButton.gameObject.SetActive(Scenes.isMainMenu);
        timeLapseButton.gameObject.SetActive(Scenes.isMainMenu);

        Deselect();

        if (hasInitialized)
        {
            UpdateUI();
        }

        hasBeenOpenedBefore = true;
    }
    public void Close()
    {
        gameObject.SetActive(false);
    }
    private bool hasInitialized;
    /// <summary>
    /// Only flips the flag once; no other setup happens here.
    /// </summary>
    private void Initialize()
    {
        if (hasInitialized)
        {
            return;
        }
        hasInitialized = true;
    }
    /// <summary>
    /// Falls back to "File" plus the slot index when the name is empty. It then appends the slot
    /// index until the name is unused: slot 3 with "File3" taken gives "File33", then "File333".
    /// </summary>
    private string GenerateUniqueFileName(Game g)
    {
        string fileName = g.savefileName;
        if (fileName == null || fileName == "")
        {
            fileName = "File" + g.saveFileSlotIndex;
        }
        List<string> namesUsed = new List<string>();
        foreach (Game game in SaveLoad.savedGames)
        {
            namesUsed.Add(game.fileName);
        }

        while (namesUsed.Contains(fileName))
        {
            fileName += g.saveFileSlotIndex;
        }
        return fileName;
    }

    /// <summary>
    /// saveText is cached here, so OnInputFieldChanged depends on Start having run. Every input
    /// change rechecks for an overwrite.
    /// </summary>
    void Start()
    {
        Initialize();

        if (Game.isWebGL())
        {
            thumbnailText.text = "Previews are not available on web savefiles.";
        }

        loadButton.onClick.AddListener(() => { TryToLoadSelectedSavefile(); });
        saveButton.onClick.AddListener(() => { Save(); });
        timeLapseButton.onClick.AddListener(() => { GoToBuildPlayerBaseScene(); });
        deleteButton.onClick.AddListener(() => { Delete(); });
        lostSaveButton.onClick.AddListener(() => { ClickedLostYourSaveBtn(); });
        viewSaveFilesButton.onClick.AddListener(() => { ViewSaveFiles(); });
        inputField.onValueChanged.AddListener((string a) => { OnInputFieldChanged(); });

        saveText = saveButton.GetComponentInChildren<TextMeshProUGUI>();
    }

    /// <summary>
    /// Reset to false by both Open*Panel methods. When true, Load keeps the network state and goes
    /// through Lobby.GoToGameScene.
    /// </summary>
    public bool isStartingMultiplayer = false;
    /// <summary>
    /// Load mode: shows only the load button, hides the name group, and makes a double-click load.
    /// </summary>
    public void OpenLoadPanel()
    {
        isStartingMultiplayer = false;
        gameObject.SetActive(true);
        loadButton.gameObject.SetActive(true);
        saveButton.gameObject.SetActive(false);
        saveGrp.SetActive(false);

        foreach (SavefileButton sfb in savefileButtons)
        {
            sfb.doubleClick.onDoubleClick = TryToLoadSelectedSavefile;
        }
    }
    /// <summary>
    /// Save mode: shows the save button and name group, and makes a double-click save.
    /// </summary>
    public void OpenSavePanel()
    {
        isStartingMultiplayer = false;
        gameObject.SetActive(true);
        loadButton.gameObject.SetActive(false);
        saveButton.gameObject.SetActive(true);
        saveGrp.SetActive(true);
        foreach (SavefileButton sfb in savefileButtons)
        {
            sfb.doubleClick.onDoubleClick = Save;
        }
    }
    private void TryToLoadSelectedSavefile()
    {
        if (selectedSavefileButton == null)
        {
            MessageScript.instance.DisplayMessageWithKey("Select a savefile to load first.", "", "", 2f);
        }
        else
        {
            // True when IsOnThisVersionAndBelow returns false for the running major, version and
            // minor numbers. That case asks for confirmation with popup 57, which shows the save's
            // version and the app version.
            bool isOnEqualVersionOrBelow = !selectedSavefileButton.game.IsOnThisVersionAndBelow(Main.instance.majorVersion, Main.instance.version, Main.instance.minorVersion);
            bool experimentalSaveFileOnNonExperimental = false;

            if (selectedSavefileButton.game.isSteamExperimental && !Main.instance.gameData.IsSteamExperimental)
            {
                experimentalSaveFileOnNonExperimental = true;
            }

            // The version check takes priority over the experimental check. Every branch loads the
            // result of Clone() rather than the stored list entry, then closes the panel.
            if (isOnEqualVersionOrBelow)
            {
                PopupBox.instance.OpenPopup(57,
                    new string[] { selectedSavefileButton.game.GetVersion(), Application.version },
                    () => { this.Load(selectedSavefileButton.game.Clone()); this.Close(); },
                    null,
                    BtnOptions.No);
            }
            else if (experimentalSaveFileOnNonExperimental)
            {
                PopupBox.instance.OpenPopup(58,
                    null,
                    () => { Load(selectedSavefileButton.game.Clone()); Close(); },
                    null,
                    BtnOptions.No);
            }
            else
            {
                Load(selectedSavefileButton.game.Clone());
                Close();
            }
        }
    }
    /// <summary>
    /// Starts from the default DateTime, so the result is null for an empty list. Ties keep the
    /// earlier entry in list order.
    /// </summary>
    public static Game GetLatestSavefile()
    {
        DateTime latestSaveDateTime = new DateTime();
        Game latestSaveFile = null;
        foreach (Game savefile in SaveLoad.savedGames)
        {
            if (savefile.dateLastSaved > latestSaveDateTime)
            {
                latestSaveDateTime = savefile.dateLastSaved;
                latestSaveFile = savefile;
            }
        }
        return latestSaveFile;
    }
    /// <summary>
    /// Matches fileName exactly, case included, and loads a clone of the first match. Returns false
    /// if no entry has that name.
    /// </summary>
    public bool Load(string savefileName)
    {
        foreach (Game savefile in SaveLoad.savedGames)
        {
            if (savefile.fileName == savefileName)
            {
                Load(savefile.Clone());
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// In single player any open room is left and OfflineMode is forced before the game is set.
    /// Game.current is assigned and reinitialized before SaveLoad.setCurrentGame.
    /// </summary>
    public void Load(Game g)
    {
        MessageScript.instance.DisplayMessageWithKey("Loading...please wait", "", "", 2f);

        if (!isStartingMultiplayer)
        {
            if (PhotonNetwork.InRoom)
            {
                print("In Room, has to leave room first");
                PhotonNetwork.LeaveRoom(true);
                MessageScript.instance.DisplayMessageWithKey("Error. Please wait", "", "", 2f);
            }
            PhotonNetwork.OfflineMode = true;
        }

        Game.current = g;
        Game.current.Reinitialize();

        SaveLoad.setCurrentGame();
        if (isStartingMultiplayer)
        {
            Lobby.instance.GoToGameScene();
        }
        else
        {
            CanvasGlobal.instance.settingsPanel.CleanUpGameSceneObjects();
            print("Load:" + Game.current.fileName + ".hvd");
            SceneManager.LoadScene(Scenes.getGameScene());
        }
        MessageScript.instance.DisplayMessageWithKey("Loading...please wait", "", "", 2f);
    }

    /// <summary>
    /// An empty name is rejected. When the name matches an existing save, popup 15 confirms first.
    /// The delegate reads inputField.text when the button is clicked, not when the popup opens.
    /// </summary>
    private void Save()
    {
        if (inputField.text == "")
        {
            MessageScript.instance.DisplayMessageWithKey("Error: Enter a save file name first!", "", "", 3f);
            return;
        }
        if (isOverridingSavefile)
        {
            PopupBox.instance.OpenPopup(15, null, null, null);
            PopupBox.instance.button0.onClick.AddListener(delegate { this.ActuallySave(inputField.text); });
        }
        else
        {
            this.ActuallySave(inputField.text);
        }
    }
    public void ActuallySave(string savefileName)
    {
        try
        {
            MessageScript.instance.DisplayMessageWithKey("Saving...please wait", "", "", 2f);


            // A blank name falls back to the current game's guid, or to a new Guid when there is
            // no current game.
            if (string.IsNullOrEmpty(savefileName))
            {
                Debug.LogError("NULL or blank savefileName!\nSave the name as a GUID instead!");
                if (Game.current != null)
                {
                    savefileName = Game.current.guid;
                }
                else
                {
                    savefileName = Guid.NewGuid().ToString();
                }

            }

            bool success = false;
            if (saveTxtFiles)
            {
                // The overwrite check must run before the list update below, which uses it to
                // choose between adding and replacing.
                CheckIfOverridingSavefile(savefileName);
                SaveGame.DoSaveOperations();

                // The name is set before Clone so the saved copy carries it.
                Game.current.fileName = savefileName;

                Game g = Game.current.Clone();

                SaveLoad.setCurrentGame();
                // success reflects only the text-file write. The JSON copy is written whether or
                // not that write succeeded.
                success = ReadWriteTextFile.WriteString(savefileName, SaveLoad.getSaveFileStringEncrypted(g));

                JsonManager.SaveGameToJson(g);

                if (success)
                {
                    if (!isOverridingSavefile)
                    {
                        SaveLoad.savedGames.Add(g);
                    }
                    else
                    {
                        // Prefers the selected button. Otherwise it looks for a button whose
                        // fileName matches exactly. The list entry itself is matched
                        // case-insensitively, and only the first match is replaced.
                        SavefileButton sfbMatchingFile = selectedSavefileButton;
                        if (sfbMatchingFile == null)
                        {
                            foreach (var sfb in savefileButtons)
                            {
                                if (sfb.fileName == savefileName)
                                {
                                    sfbMatchingFile = sfb;
                                    break;
                                }
                            }
                        }

                        for (int x = 0; x < SaveLoad.savedGames.Count; x++)
                        {
                            if (SaveLoad.savedGames[x].fileName.ToLower() == savefileName.ToLower())
                            {
                                SaveLoad.savedGames[x] = g;
                                if (sfbMatchingFile != null)
                                {
                                    sfbMatchingFile.game = g;
                                }
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                // PlayerPrefs path: uses the first index from 0 to 998 with no "File"+i key. If
                // all 999 are taken, success stays false.
                for (int i = 0; i < 999; i++)
                {
                    if (!PlayerPrefs.HasKey("File" + i))
                    {
                        SaveLoad.AddGameSave(Game.current, i);
                        success = true;
                        break;
                    }
                }
            }

            if (success)
            {
                MessageScript.instance.DisplayMessageWithKey("Saved", " " + Game.current.fileName + "!", "", 2f);
                UpdateUI();
            }
            else
            {
                if (saveTxtFiles)
                {
                    MessageScript.instance.DisplayMessageWithKey("Failed to save.", "", "", 2f);
                }
                else
                {
                    MessageScript.instance.DisplayMessageWithKey("Failed to save.", "", "", 2f);
                }
            }

            // The field is cleared on success and on failure, but not when an exception is thrown.
            inputField.text = "";
        }
        catch (Exception e)
        {
            // Popup 54 shows the error text, and its second button opens the community link.
            PopupBox.instance.OpenPopup(54, new string[] { "\n" + e.Message + "\n" + e.StackTrace });
            PopupBox.instance.button1.onClick.AddListener(delegate { Application.OpenURL(OpenURL.GetDiscordOrQQurl); });
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// Does nothing without a selection. Otherwise it makes a clone of the selected save current
    /// and loads BuildPlayerBaseScene.
    /// </summary>
    private void GoToBuildPlayerBaseScene()
    {
        if (selectedSavefileButton != null)
        {
            Game.current = selectedSavefileButton.game.Clone();
            Close();
            SceneManager.LoadScene("BuildPlayerBaseScene");
        }
    }

    /// <summary>
    /// Deletion is only ever done through the confirmation popup 12, which shows the file name.
    /// </summary>
    private void Delete()
    {
        if (selectedSavefileButton == null)
        {
            MessageScript.instance.DisplayMessageWithKey("Select a savefile to delete first.", "", "", 2f);
        }
        else
        {
            PopupBox.instance.OpenPopup(12, new string[] { selectedSavefileButton.fileName });
            PopupBox.instance.button0.onClick.AddListener(delegate { this.ActuallyDelete(); });
        }
    }
    /// <summary>
    /// Removes the file by name or the PlayerPrefs slot by index, then the list entry by
    /// gameReference. It then clears the button, the field and the selection and rebuilds the
    /// buttons.
    /// </summary>
    private void ActuallyDelete()
    {
        if (loadTxtFiles)
        {
            ReadWriteTextFile.Delete(selectedSavefileButton.fileName);
        }
        else
        {
            SaveLoad.deleteSaveFile(selectedSavefileButton.game.saveFileSlotIndex);
        }
        SaveLoad.savedGames.Remove(selectedSavefileButton.gameReference);
        selectedSavefileButton.SetNullGame();
        inputField.text = "";

        Deselect();
        UpdateUI();
    }
    private void ClickedLostYourSaveBtn()
    {
        Close();

        PlayerPrefSaveSlots.instance.Open();
    }
    /// <summary>
    /// Forward slashes become backslashes and a trailing one is added, so "C:/a/b" becomes
    /// "C:\a\b\".
    /// </summary>
    private void ViewSaveFiles()
    {
        print(saveFilePath);
        string path = saveFilePath + "/";
        path = path.Replace(@"/", @"\");   // explorer doesn't like front slashes
        Application.OpenURL("file://" + path);
    }


    /// <summary>
    /// Any case-insensitive match sets the flag. Entries with a null fileName are skipped, and an
    /// empty list leaves it false.
    /// </summary>
    private void CheckIfOverridingSavefile(string savefileNameToSaveAs)
    {
        isOverridingSavefile = false;
        foreach (Game g in SaveLoad.savedGames)
        {
            if (g.fileName != null)
            {
                if (g.fileName.ToLower() == savefileNameToSaveAs.ToLower())
                {
                    isOverridingSavefile = true;
                }
            }
        }
    }

    /// <summary>
    /// Compares button names to the typed text, ignoring case. Null buttons are logged and skipped,
    /// and buttons with no game are skipped; returns null if nothing matches.
    /// </summary>
    private SavefileButton GetSavefileButtonWithThisFileName()
    {
        foreach (SavefileButton sfb in savefileButtons)
        {
            if (sfb == null)
            { 
                Debug.LogError("SFB is null!");
            }
            if (sfb != null)
            {
                if (sfb.game != null)
                {
                    if (sfb.fileName.ToLower() == inputField.text.ToLower())
                    {
                        return sfb;
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// On a match, the typed text is replaced with the stored name's exact casing without firing
    /// this handler again, and that button is selected. Typing "myfile" when "MyFile" exists shows
    /// "MyFile". With no match, the label returns to Save and the selection is cleared.
    /// </summary>
    public void OnInputFieldChanged()
    {
        CheckIfOverridingSavefile(inputField.text);

        if (isOverridingSavefile)
        {
            SavefileButton matchingSavefileButton = GetSavefileButtonWithThisFileName();
            if (matchingSavefileButton != null)
            {
                inputField.SetTextWithoutNotify(matchingSavefileButton.fileName);
                SelectSavefileBtn(matchingSavefileButton);
            }
        }

        if (isOverridingSavefile)
        {
            saveText.text = LoadGeneralStrings.GetKey("Overwrite savefile");
        }
        else
        {
            saveText.text = LoadGeneralStrings.GetKey("Save");
            Deselect();
        }
    }
    /// <summary>
    /// Clears every button, then gives one button per saved game in list order, creating buttons
    /// from the prefab only when the pool runs short. Buttons are reused, never destroyed. With 5
    /// buttons and 3 games, buttons 0 to 2 show games and 3 and 4 are hidden.
    /// </summary>
    public void UpdateUI()
    {
        foreach (SavefileButton u in savefileButtons)
        {
            u.SetNullGame();
        }

        int i = 0;
        foreach (Game g in SaveLoad.savedGames)
        {
            if (savefileButtons.Count <= i)
            {
                SavefileButton u = Instantiate(savefileBtnPrefab, fileBtnGroup).GetComponent<SavefileButton>();
                u.name = "SavefileButton (" + savefileButtons.Count.ToString() + ")";
                savefileButtons.Add(u);
            }
            SavefileButton s = savefileButtons[i];

            if (!s.gameObject.activeSelf)
            {
                s.gameObject.SetActive(true);
            }

            s.SetGame(g);
            i++;
        }

        i = 0;
        foreach (SavefileButton s in savefileButtons)
        {
            if (isSaving)
            {
                s.doubleClick.onDoubleClick = Save;
            }
            else
            {
                s.doubleClick.onDoubleClick = TryToLoadSelectedSavefile;
            }
            // index is the button's position in the pool, which Update uses to step the selection.
            s.index = i;
            i++;

            if (s.game == null)
            {
                s.gameObject.SetActive(false);
            }
        }
        // Refers to the same list as SaveLoad.savedGames, not a copy.
        savedGames = SaveLoad.savedGames;
    }

    public void Deselect()
    {
        if (selectedSavefileButton != null)
        {
            selectedSavefileButton.selectedImage.gameObject.SetActive(false);
        }
        selectedSavefileButton = null;
        fileInfoText1.text = fileInfoText2.text = versionText.text = "";
        thumbnailText.gameObject.SetActive(false);
        thumbnail.color = Color.black;
        buttonGroupActivatedWhenSaveSelected.SetActive(false);
    }

    /// <summary>
    /// In save mode, setting the field fires onValueChanged, so OnInputFieldChanged also runs and
    /// may select the matching button.
    /// </summary>
    public void ClickedSavefileBtn(SavefileButton sfb)
    {
        if (isSaving)
        {
            inputField.text = sfb.fileName;
        }
        SelectSavefileBtn(sfb);
    }

    /// <summary>
    /// Fills the info panel from the button's game; this expects sfb.game to be set. Playtime
    /// seconds are truncated to int before formatting.
    /// </summary>
    private void SelectSavefileBtn(SavefileButton sfb)
    {
        Game g = sfb.game;

        fileInfoText1.text = "<b><color=#00ffff>" + sfb.fileName + "</color></b> - <size=70%>" + g.savefileName
            + "</size>\n" + string.Format("<sprite name=House> {0} {1}", g.buildingSaveDatas.Length, LoadGeneralStrings.GetKey("Buildings"))
            + string.Format("\n<sprite name=People> {0}", g.humanCount)
            + string.Format(" | <sprite name=Baby_Seagull> {0}", g.babySeagulls)
            + string.Format(" | <sprite name=Bot> {0}", g.botCount)
            + string.Format(" | <sprite name=Kewi> {0}", g.kewiCount)
            + string.Format("\n<sprite name=Research> {0} {1}\n<sprite name=Happiness> {2}% {3}", g.totalResearchLevels, LoadGeneralStrings.GetKey("Researches"), g.avgHappiness.ToString("F0"), LoadGeneralStrings.GetKey("Happiness"))
            + "\n<sprite name=Bag> " + g.inventoryTotalItemCount.ToString("N0") + " " + LoadGeneralStrings.GetKey("Inventory")
            + "\n" + LoadMessageStrings.GetKey("Playtime") + ": " + Game.FormatTimeSpanToString(new TimeSpan(0, 0, (int)g.totalPlaytime), false)
            ;

        fileInfoText2.text = string.Format(LoadGeneralStrings.GetKey("Day"), g.currentDay.ToString() ?? "")
            + "\n<size=18><color=#cccccc>" + g.dateLastSaved.ToString() + "</color></size>";

        versionText.text = g.GetVersion();

        // A non-empty screenshot reuses the sprite already on the button; otherwise the black
        // thumbnail and the placeholder text are shown.
        if (g.screenshot != null && g.screenshot != "")
        {
            thumbnail.sprite = sfb.thumbnail.sprite;
            thumbnailText.gameObject.SetActive(false);
            thumbnail.color = Color.white;
        }
        else
        {
            thumbnailText.gameObject.SetActive(true);
            thumbnail.color = Color.black;
        }

        foreach (SavefileButton u in savefileButtons)
        {
            u.selectedImage.gameObject.SetActive(u == sfb);
        }

        selectedSavefileButton = sfb;
        buttonGroupActivatedWhenSaveSelected.SetActive(true);
    }

    void Update()
    {
        // UpdateUI puts games on buttons from index 0 onward, so buttons 0 to gameCount-1 hold
        // games and the arrow keys wrap within that range.
        int gameCount = savefileButtons.Count(b => b.game != null);
        if (gameCount > 0)
        {

            // With nothing selected, Up picks the first file and Down the last. With 3 files, Up
            // from index 0 goes to 2, and Down from 2 goes to 0.
            if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                if (selectedSavefileButton == null)
                {
                    SelectSavefileBtn(savefileButtons[0]);
                }
                else
                {
                    if (selectedSavefileButton.index - 1 < 0)
                    {
                        SelectSavefileBtn(savefileButtons[gameCount - 1]);
                    }
                    else
                    {
                        SelectSavefileBtn(savefileButtons[selectedSavefileButton.index - 1]);
                    }
                }
            }
            if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                if (selectedSavefileButton == null)
                {
                    SelectSavefileBtn(savefileButtons[gameCount - 1]);
                }
                else
                {
                    if (selectedSavefileButton.index + 1 >= gameCount)
                    {
                        SelectSavefileBtn(savefileButtons[0]);
                    }
                    else
                    {
                        SelectSavefileBtn(savefileButtons[selectedSavefileButton.index + 1]);
                    }
                }
            }
            // Enter runs the current double-click handler, which loads or saves depending on the
            // mode set by UpdateUI or the Open*Panel methods.
            if (Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return))
            {
                if (selectedSavefileButton != null)
                {
                    if (selectedSavefileButton.doubleClick.onDoubleClick != null)
                    {
                        selectedSavefileButton.doubleClick.onDoubleClick();
                    }
                }
            }
            // Goes through the delete button, so the confirmation popup still appears.
            if (Input.GetKeyDown(KeyCode.KeypadPeriod) || Input.GetKeyDown(KeyCode.Delete))
            {
                if (selectedSavefileButton != null)
                {
                    deleteButton.onClick.Invoke();
                }
            }
        }
    }
    [HideInInspector]
    public List<Game> savedGames;
    public bool hasBeenOpenedBefore;
}
