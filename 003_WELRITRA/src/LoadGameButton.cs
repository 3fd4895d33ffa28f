/*
 * One save slot row in the load menu. initialize is called with the main menu and does its
 * one-time setup first: it reads the slot index from the object's name and gives it to the four
 * import/export buttons. On every call it then looks up the slot's Game (the autosave for -1) and
 * fills in the summary text, popup title, body and screenshot, or shows an empty "Start new game"
 * slot. ClickedLoadButton first leaves any Photon room or connection, then loads the save into the
 * game scene or, for an empty slot, goes to character selection. Deleting needs three presses.
 */
using NaughtyAttributes;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadGameButton : MonoBehaviour
{
	public ImportExportButton importButton, exportButton, uploadButton, downloadButton;
	public PopupScript popupScript;
    public Image savefileIcon;
	public TMP_Text text;
    public TMP_Text versionText;
    public TMP_Text allyCountText;
    public TMP_Text leftText;
	public TMP_Text deleteText;
    public Image[] stars;
    [HideInInspector] public int index;
    /// <summary>
    /// -1 marks the autosave row.
    /// </summary>
    public bool isAutosaveSlot => index == -1;
    public bool savefileExists { get; private set; }

    private MainMenu mainMenu;
	/// <summary>
	/// Counts down the delete confirmation presses; resetDeleteText sets it back to 3.
	/// </summary>
	private int timesLeftToPress;
	private Game game;
    private bool initialized;
    private Vector4 defaultMargin;

    public void initialize(MainMenu mainMenu)
    {
        // Guarded so refreshes don't capture defaultMargin again after an empty slot has zeroed
        // the margin.
        if (!initialized)
		{
        initialized = true;
        this.mainMenu = mainMenu;
        // The index comes from the GameObject's name through Toolbox.getIndex.
        exportButton.index = index = Toolbox.getIndex(name);
        importButton.index = index;
        uploadButton.index = index;
        downloadButton.index = index;

        defaultMargin = text.margin;
		}

		// Cleared first so a slot whose save was deleted does not keep showing it.
		game = null;

		// 2024-09-29 consolidate the time cost of searching for whether the slot already has a savefile loaded here.
		foreach (Game game in SaveLoad.savedGames)
		{
			if (game.saveFileSlotIndex == index)
			{
				this.game = game;
				break;
			}
		}
		// The autosave row always uses the autosave, whatever the search found.
		if (index == -1)
		{
			this.game = SaveLoad.autosave;
		}
        // Inside this block the unqualified game is the field again, because the loop variable's
        // scope has ended.
        if (this.game != null)
        {
	        int buildngCount = game.buildingSaveDatas.Length;
	        int peopleCount = game.characterSaveDatas.Length;
	        int totalResearchLevels = game.totalResearchLevels;
	        // Example: 12 buildings, 5 people, 30 research levels and 72.4% happiness become
	        // coloured "12, 5, 30, 72%" with their sprites; F0 rounds happiness to a whole number.
	        text.text = "<color=orange>" + buildngCount + "</color> <sprite name=House>, " + "<color=#00ffff>" + peopleCount +
	                    "</color><sprite name=People>, " + "<color=#ff55ff>" + totalResearchLevels + "</color><sprite name=Research>, <color=yellow>" + game.avgHappiness.ToString("F0") + "%</color> <sprite name=Happiness>";
	        // The save date is shown as day/month/year without zero padding, under the current
	        // day.
	        leftText.text = "Day " + game.currentDay + "\n" + "<size=18><color=#cccccc>" + game.dateLastSaved.Day + "/" + game.dateLastSaved.Month + "/" + game.dateLastSaved.Year + "</color></size>";
            versionText.text = game.GetVersion();
	        // An empty save name gives the title "Multiplayer".
	        if (game.savefileName != "")
	        {
		        popupScript.title = game.savefileName;
	        }
	        else
	        {
		        popupScript.title = "Multiplayer";
	        }

            // Playtime seconds are truncated to an int before formatting; for example 3725.9
            // becomes 3725 s, that is 1 h 2 m 5 s.
            popupScript.body = buildngCount + " Structures | " + peopleCount + " Settlers | " + totalResearchLevels + " Researches | "+ game.avgHappiness.ToString("F0") + "% Town Happiness" +"\nPlaytime: " + Game.FormatTimeSpanToString(new System.TimeSpan(0,0,(int)game.totalPlaytime), false);
		        if (game.screenshot != null && game.screenshot != "")
		        {
			        popupScript.sprite = TextToImage.ConvertStringToSprite(game.screenshot);
		        }
		        if (index == -1)
		        {
			        text.text = "Autosave\n" + text.text;
		        }
        }

        // An empty autosave row is hidden entirely. Other empty slots show "Start new game", get a
        // zero margin and no icon, and have their popup cleared.
        if (game == null)
        {
            if (index == -1)
            {
                gameObject.SetActive(false);
            }
            text.text = "Start new game";
            leftText.text =  "";
            text.margin = new Vector4( 0, 0,0,0);
            savefileExists = false;
            leftText.text = versionText.text = popupScript.title = popupScript.body = "";
            popupScript.sprite = null;

            savefileIcon.gameObject.SetActive(false);
        }
        else
        {
            savefileExists = true;
            text.margin = defaultMargin;

            savefileIcon.gameObject.SetActive(true);
        }
        // This also cancels any delete presses already counted.
        resetDeleteText();
    }

    public void OnPointerEnter()
    {
    }

    public void OnPointerExit() { }

    public void ClickedLoadButton()
    {
        // The autosave cannot be loaded directly. Confirming the popup calls the paired export
        // button, which for slot -1 copies the autosave's save string.
        if (index == -1)
        {
            // load autosave, but require user to duplicate to empty slot first
            PopupBox.instance.OpenPopup("Duplicate the autosave to an empty slot below and load it?", "Cannot load autosave directly.", "Yes", "Cancel", "", 1f);
            PopupBox.instance.button0.onClick.AddListener(delegate
            {
                exportButton.ClickedButton();
            });
            return;
        }

        // Leaving a room or disconnecting is only started here, so the method stops with a wait
        // message; a later click goes on once neither holds.
        if (PhotonNetwork.InRoom)
        {
            PhotonNetwork.LeaveRoom();
            MessageScript.instance.DisplayMessageWithKey("Error. Please wait");
            return;
        }

        if (PhotonNetwork.IsConnected)
        {
            PhotonNetwork.Disconnect();
            MessageScript.instance.DisplayMessageWithKey("Error. Please wait");
            return;
        }
        // Offline mode is set before a save loads or a new game starts.
        PhotonNetwork.OfflineMode = true;
        if (PhotonNetwork.IsConnected)
        {
            PhotonNetwork.Disconnect();
        }

        if (savefileExists)
        {
            // The slot index is written onto the game before SaveLoad.setCurrentGame runs and the
            // scene loads.
            Game.current = game;
            Game.current.saveFileSlotIndex = index;
            SaveLoad.setCurrentGame();
            SceneManager.LoadScene(Scenes.getGameScene());
        }
        else
        {
            PlayButton.GoToCharacterSelection();
            // Records which slot the new game was started from.
            mainMenu.selectedSavefileSlotIndex = index;
        }
    }


	/// <summary>
	/// Three presses are needed: the first two show "Press 2 more times" and then "Press 1 more
	/// times", and the third reaches 0 and deletes. The autosave goes through DeleteAutosave; any
	/// other save is removed from the list and its slot file, and then the menu is refreshed.
	/// </summary>
	public void clickedDeleteSave()
	{
		if (game == null)
		{
			MessageScript.instance.displayMessageDirectly("Error: Unable to delete something that doesn't exist");
			return;
		}
		timesLeftToPress--;
		if (timesLeftToPress > 0)
		{
			deleteText.text = "Press " + timesLeftToPress + " more times\nto confirm";
			return;
		}
		if (index == -1)
		{
			SaveLoad.DeleteAutosave();
		}
		else
        {
	        SaveLoad.savedGames.Remove(game);
	        SaveLoad.deleteSaveFile(game.saveFileSlotIndex);
            game = null;
        }
        mainMenu.RefreshLoadGameButtons();
		MessageScript.instance.displayMessageDirectly("Game deleted");
		resetDeleteText();
	}

    private void resetDeleteText()
    {
        timesLeftToPress = 3;
        deleteText.text = "Delete";
    }

    [Button]
    private void PrintBSD()
    {
        var s = "";
        var i = 0;
        foreach (var buildingSaveData in Game.current.buildingSaveDatas)
        {
            s +=  buildingSaveData.buildingType + ":" + buildingSaveData.xPos + "," + buildingSaveData.yPosition + "," + buildingSaveData.zPos + "\n";
            i++;
        }
        print(s);
    }

    [ContextMenu("Editor Import Json")]
    private void ImportJson()
    {
        importButton.TryToImportString(GUIUtility.systemCopyBuffer, true);
    }
}
