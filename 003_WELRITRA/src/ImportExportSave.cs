/*
 * One component drives four save buttons, chosen by buttonType. Import reads a save string from
 * the clipboard, Export copies the selected save's encrypted string to it, and Upload and Download
 * hand off to the cloud account code. Imports go through TryToImportString, which decodes the
 * string and picks a usable file name. It then writes at once through ImportFile, or, if the name
 * clashes with a loaded save, waits for the player to confirm. ImportFile keeps the disk file and
 * SaveLoad.savedGames in step and refreshes the savefile list.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ImportExportSave : MonoBehaviour
{
    public ImportOrExportType buttonType;

    public enum ImportOrExportType { Import, Export, Upload, Download };

    /// <summary>
    /// Reads and writes the system clipboard through Unity's copy buffer.
    /// </summary>
    public string clipBoard
    {
        get
        {
            return GUIUtility.systemCopyBuffer; ;
        }
        set
        {
            GUIUtility.systemCopyBuffer = value;
        }
    }

    private void Start()
    {
        GetComponent<Button>().onClick.AddListener(() => ClickedButton());
    }

    /// <summary>
    /// s can be encrypted save OR json string
    /// </summary>
    /// <param name="s"></param>
    public void TryToImportString(string s, bool isJson = false)
    {
        Game g = null;
        // A JSON string is turned into a game and then re-encrypted, so the disk file is written
        // in encrypted form on both paths.
        if (isJson)
        {
            g = SaveLoad.TryToImportGameFromJsonString(s);
            s = SaveLoad.getSaveFileStringEncrypted(g);
        }
        else
        {
            g = SaveLoad.GetGameFromString(s);
        }

        if (g != null)
        {
            string fileName = g.fileName;
            // An empty name, or one already used by a file on disk, is replaced with "CloudSave"
            // for JSON or "ImportedSave" otherwise; if that name also exists, a number from 0 to
            // 999 is appended, e.g. ImportedSave417.
            if (fileName == null || fileName == "" || ReadWriteTextFile.CheckIfSaveFileExists(fileName))
            {
                if (isJson)
                {
                    fileName = "CloudSave";
                }
                else
                {
                    fileName = "ImportedSave";
                }
                if (ReadWriteTextFile.CheckIfSaveFileExists(fileName))
                {
                    fileName += UnityEngine.Random.Range(0, 1000).ToString();
                }
            }
            g.fileName = fileName;

            //is there a savefile with that name already?
            bool alreadyExists = false;
            // Apart from the disk check above, the loaded list is compared ignoring case, so an
            // import named "farm" clashes with a loaded "Farm".
            foreach (Game sg in SaveLoad.savedGames)
            {
                if (sg == null)
                    print("Game null");
                if (sg.fileName == null)
                    print("Game.fileName null");
                if (sg.fileName != null && sg.fileName.ToLower() == fileName.ToLower())
                {
                    alreadyExists = true;

                    PopupBox.instance.OpenPopup(8, new string[] { fileName }, null, null);

                    // On a name clash nothing is written until the popup's first button is
                    // pressed. That then writes the imported string and replaces the existing
                    // game's entry with the imported game.
                    PopupBox.instance.button0.onClick.AddListener
                        (() =>
                        {
                            ImportFile(g, fileName, s); //overwriting
                        }
                        );
                }
            }

            if (!alreadyExists)
            {
                ImportFile(g, fileName, s);
            }
        }
        else
        {
            PopupBox.instance.OpenPopup(46);
        }
    }

    /// <summary>
    /// SP only
    /// </summary>
    /// <param name="game"></param>
    /// <param name="fileName"></param>
    /// <param name="s"></param>
    void ImportFile(Game game, string fileName, string s)
    {
        // The encrypted string is written under the chosen name before the in-memory list changes.
        ReadWriteTextFile.WriteString(fileName, s);

        //remove any games of the were the same file name, then add new game
        for (int i = SaveLoad.savedGames.Count - 1; i >= 0; i--)
        {
            // Walking the list backwards lets RemoveAt drop entries without skipping the next one;
            // unlike the clash check, this match is exact and case-sensitive.
            if (SaveLoad.savedGames[i].fileName == fileName)
            {
                SaveLoad.savedGames.RemoveAt(i);
            }
        }

        SaveLoad.savedGames.Add(game);
        CanvasGlobal.instance.savefileManager.UpdateUI();


        MessageScript.instance.DisplayMessageWithKey("Save file successfully imported");

        if (Scenes.isMainMenu)
            MainMenu.instance.playButton.UpdateText();
    }

    public void ClickedButton()
    {
        if (buttonType == ImportOrExportType.Import)
        {
            // Import is refused on WebGL builds with a message, before the clipboard is read.
            if (Game.isWebGL())
            {
                MessageScript.instance.displayMessageDirectly("Import does not work on web.\nTry the desktop version.");
                return;
            }
            TryToImportString(clipBoard, false);
        }
        else if (buttonType == ImportOrExportType.Export)
        {
            // The game comes from whichever savefile button is selected in the manager; with none
            // selected a prompt is shown instead.
            Game g = CanvasGlobal.instance.savefileManager.selectedSavefileButton?.game;
            if (g == null)
            {
                MessageScript.instance.DisplayMessageWithKey("Select a savefile to export first");
            }
            else
            {
                string s = SaveLoad.getSaveFileStringEncrypted(g);
                MessageScript.instance.DisplayMessageWithKey("Save file string successfully copied to clipboard");
                // On WebGL the copy goes through the CopyToClipboardButton on this object instead
                // of the copy buffer; the success message is shown before either copy.
                if (Game.isWebGL())
                {
                    var copyToClipBtn = GetComponent<CopyToClipboardButton>();
                    copyToClipBtn.stringToCopy = s;
                    copyToClipBtn.CopyText();
                }
                else
                    clipBoard = s;
            }
        }
        else if (buttonType == ImportOrExportType.Upload)
        {
            ImportExportButton.UploadGameToCloud(CanvasGlobal.instance.savefileManager.selectedSavefileButton?.game);
        }
        else if (buttonType == ImportOrExportType.Download)
        {
            // The GetSetUserData flag is raised before the user data request is sent; guests and
            // logged-out players get the sign-in panel instead.
            if (LoginPlayFab.isLoggedInAndNotGuest)
            {
                GetSetUserData.instance.addNextDownloadedSaveToLocalSavedGamesList = true;
                GetSetUserData.instance.GetUserData(LoginPlayFab.playfabId);
            }
            else
            {
                FindObjectOfType<LoginPlayFab>().signInPanel.OpenSignInPanel();
            }
        }
    }

    #region Editor

    /// <summary>
    /// Inspector button that imports a JSON save from the clipboard, so the JSON path and the
    /// "CloudSave" fallback name are used.
    /// </summary>
    [NaughtyAttributes. Button]
    void EditorImportJsonAsGame()
    {
        TryToImportString(clipBoard, true);
    }

    #endregion
}
