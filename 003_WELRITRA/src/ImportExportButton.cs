/*
 * Drives one save slot's button, with the action chosen by buttonType and the slot chosen by
 * index, where -1 means the autosave. Import reads a save string from the system clipboard, or
 * from the ImportManager paste panel on web or when that manager asks for it; the panel then calls
 * back into TryToImportString. Export encodes the slot's Game, puts it on the clipboard and can
 * also append it to a text file. Upload and Download go through the PlayFab login and user data
 * helpers and open the sign-in panel when the player is not logged in.
 */
using System.IO;
using UnityEngine;
using NaughtyAttributes;
using TMPro;
using UnityEngine.UI;

public class ImportExportButton : MonoBehaviour
{
    public enum ImportOrExportType { Import, Export, Transfer, Upload, Download }
    public ImportOrExportType buttonType;

    public int index;

    public bool justImportedASavefile;


    /// <summary>
    /// Reads and writes go straight to the operating system clipboard through
    /// GUIUtility.systemCopyBuffer.
    /// </summary>
    public string clipBoard {
        get { return GUIUtility.systemCopyBuffer; }
        set { GUIUtility.systemCopyBuffer = value;}
    }

    void Start() {
        GetComponent<Button>().onClick.AddListener(() => ClickedButton());
        // The label is the enum name, so an Export button reads "Export".
        GetComponentInChildren<TextMeshProUGUI>().text = buttonType.ToString();
    }

    /// <summary>
    /// Hands the string and this button's slot index to SaveLoad. On success it sets the flag and
    /// refreshes the main menu's load buttons so the slot can show the new save. isJson is true
    /// only for the editor paths that paste raw JSON.
    /// </summary>
    public void TryToImportString(string s, bool isJson = false)
    {
        if (SaveLoad.importGameFromEncryptedStringMarmo(s, index, isJson))
        {
            MessageScript.instance.displayMessage("Save file successfully imported", 2f, false);
            justImportedASavefile = true;
            MainMenu.instance.RefreshLoadGameButtons();
        }
        else
        {
            MessageScript.instance.DisplayMessageWithKey("Import unsuccessful");
        }
    }

    public void ClickedButton()
    {
        if (buttonType == ImportOrExportType.Import)
        {
            // Web builds, or alwaysUseImportWindow, use the paste panel instead of reading the
            // clipboard directly; allowImportsOnWeb decides whether that panel may open.
            if (Game.isWebGL() || ImportManager.instance.alwaysUseImportWindow)
            {
                if (ImportManager.instance.allowImportsOnWeb)
                {
                    ImportManager.instance.Open(this);
                }
                else
                {
                    MessageScript.instance.displayMessageDirectly("Import does not work on web.\nTry the desktop version.");
                }
            }
            else
            {
                TryToImportString(clipBoard);
            }
        }        
        else if (buttonType == ImportOrExportType.Export)
        {
		    bool hasSucess = false;
		    string saveFileStringEncrypted = "";
            Game gameToExport = null;
            if (index == -1)
            {
                gameToExport = SaveLoad.autosave;
                if (gameToExport != null)
                {
                    saveFileStringEncrypted = SaveLoad.getSaveFileStringEncrypted(gameToExport);
                    hasSucess = true;
                    MessageScript.instance.displayMessageDirectly("Save file string successfully copied to clipboard");
                }
            }
            else
            {
                gameToExport = GetGameToExport();
                if (gameToExport != null)
                {
                    saveFileStringEncrypted = SaveLoad.getSaveFileStringEncrypted(gameToExport);
                    hasSucess = true;
                    MessageScript.instance.displayMessageDirectly("Save file string successfully copied to clipboard");
                }
            }
		    // hasSucess is true only when a Game was found for this slot.
		    if (!hasSucess)
		    {
			    MessageScript.instance.displayMessageDirectly("There is no save file to export");
		    }
            else
            {
                // On WebGL the CopyToClipboardButton on the same object does the copy, and the
                // return skips both the clipboard property and the file write.
                if (Game.isWebGL()){
                    CopyToClipboardButton c = GetComponent<CopyToClipboardButton>();
                    c.stringToCopy = saveFileStringEncrypted;
                    c.CopyText();
                    return;
                }
                clipBoard = saveFileStringEncrypted;

                if (ImportManager.instance.saveTxtFile)
                {
                    print(Application.dataPath);
                    print(Application.persistentDataPath);
                    // Example: slot 2 with 45 buildings and 7 characters writes to
                    // "save2_v<version>_045b_007c_.txt" under Application.dataPath. The writer
                    // opens in append mode, so repeated exports add lines to the same file.
                    StreamWriter outputFile = new StreamWriter(Application.dataPath + string.Format("/save{0}_v{1}_{2}b_{3}c_.txt", index, gameToExport.GetVersion(), gameToExport.buildingSaveDatas.Length.ToString("D3"), gameToExport.characterSaveDatas.Length.ToString("D3")), true);
                    outputFile.WriteLine(saveFileStringEncrypted);
                    outputFile.Close();
                }
            }
        }
        else if (buttonType == ImportOrExportType.Upload)
        {
            UploadGameToCloud(GetGameToExport());
        }
        else if (buttonType == ImportOrExportType.Download)
        {
            // Stores this button on GetSetUserData so the fetched data can be routed back to this
            // slot, then requests it by the player's PlayFab id.
            if (LoginPlayFab.isLoggedInAndNotGuest)
            {
                GetSetUserData.instance.lastClickedImportExportButton = this;
                GetSetUserData.instance.GetUserData(LoginPlayFab.playfabId);
            }
            else
            {
                FindObjectOfType<LoginPlayFab>().signInPanel.OpenSignInPanel();
            }
        }
	}

    [Button]
    private void EditorImportJsonAsGame()
    {
        TryToImportString(clipBoard, true);
    }

    /// <summary>
    /// Static so it can be called with any Game. A null game, or a player who is not logged in,
    /// gets a message or the sign-in panel (the panel only on the main menu), and nothing is
    /// uploaded. Otherwise it opens popup 24, and the upload runs only when that popup's first
    /// button is clicked.
    /// </summary>
    public static void UploadGameToCloud(Game g)
    {
        if (g == null)
        {
            MessageScript.instance.DisplayMessageWithKey("No save file to upload.");
            return;
        }

        if (!LoginPlayFab.isLoggedInAndNotGuest)
        {
            if (Scenes.isMainMenu)
            {
                FindObjectOfType<LoginPlayFab>().signInPanel.OpenSignInPanel();
            }
            else
            {
                MessageScript.instance.DisplayMessageWithKey("Log in to upload savefiles.");
            }
            
            return;
        }

        PopupBox.instance.OpenPopup(24);
        PopupBox.instance.button0.onClick.AddListener(() =>
        {
            // don't bother with saving if you aren't playing the game.
            if (Scenes.isGameScene)
            {
                SaveGame.DoSaveOperations();
            }

            // The JSON is built from a clone with its stored screenshot emptied, and a fresh
            // 480x270 capture is sent beside it instead.
            Game copy = g.Clone();
            copy.screenshot = ""; // 10/18/24 - make each save file upload screenshot so the website can display screenshots of each save file and the player can see their level/stats of each save
            string json = JsonUtility.ToJson(copy);
            string screenShotString = TextToImage.CaptureScreenshotString(480, 270);
            GetSetUserData.instance.SetUserData(json, copy.savefileName, screenShotString);
            // Stats are submitted from the original game, not the clone.
            PlayFabSubmitScore.instance.SubmitUserStats(g);
        });
        
    }

    /// <summary>
    /// Returns the autosave for -1, otherwise the first saved game whose slot index matches, or
    /// null when the slot is empty.
    /// </summary>
    private Game GetGameToExport()
    {
        if (index == -1)
        {
            return SaveLoad.autosave;
        }
        foreach (Game savedGame in SaveLoad.savedGames)
        {
            if (savedGame.saveFileSlotIndex == index)
            {
                return savedGame;
            }
        }
        return null;
    }
}
