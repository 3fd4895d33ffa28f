/*
 * Runs the main menu scene. A singleton switches between the play, load and character-selection
 * states by turning the UI roots and the two virtual cameras on and off. On start it plays music,
 * spawns menu settlers and re-renders the reflection probe over the first few seconds. Update
 * handles the keyboard shortcuts, most of them only on the play screen, and a credits toggle swaps
 * the menu canvas for the credits canvas and its camera.
 */
using System.Collections;
using Photon.Pun;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    #region STATIC
    /// <summary>
    /// Set in Awake; the menu boats and the import buttons reach the menu through it.
    /// </summary>
    public static MainMenu instance;
    #endregion

    #region inspector
    public PlayButton playButton;
    public PersonSpawner personSpawner;
    public CharacterSelection characterSelection;
    public AccessorySelection accessorySelection;
    public TextToImage textToImage;
    public GameObject loadGameButtonsGroup;
    public GameObject menuUI, vcamMenu, vcamCharSelect;
    public Button multiplayerButton;
    public ReflectionProbe reflectionProbe;

    public Image[] knobs;
    #endregion

    private MainMenuState mainMenuState;
    private int loadGamePage;
    /// <summary>
    /// Written by a load-game button when an empty slot is used to start a new game.
    /// </summary>
    public int selectedSavefileSlotIndex;

    public bool isIntendingToPlayMultiplayer;

    #region Credits panel
    [Header("Credits")] public GameObject canvasMenu;
    public GameObject canvasCredits, creditsVcam;
    /// <summary>
    /// Derived from the credits canvas being active, so it stays in step with ToggleCredits.
    /// </summary>
    public bool inCredits => canvasCredits.activeSelf;
    #endregion

    void Awake()
    {
        instance = this;
        // The feature popup appears only in English builds whose game data has hasTwoPointZero.
        if (Game.IsEnglish && Main.instance.gameData.hasTwoPointZero)
        {
            PopupBox.instance.OpenPopup("This build has the following features unlocked:\nWizard Island + Mana + Spellbook<sprite name=Mana>\nVampires, Pizza<sprite name=Pizza>\nCosmetic Trader + Outfits\nNew Game PLUS + alternate ending<sprite name=Rocket_Part>\nAir Engine <sprite name=Hydrogen>", "2.0 Alpha");
        }
        
        // The menu needs a free, visible cursor, whatever state the previous scene left it in.
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
    }

    /// <summary>
    /// The Load state only hides the menu and character selection and leaves the cameras as they
    /// are.
    /// </summary>
    public void SetState(MainMenuState mainMenuState)
    {
        this.mainMenuState = mainMenuState;
        if (mainMenuState == MainMenuState.Play)
        {
            menuUI.SetActive(true);
            characterSelection.gameObject.SetActive(false);
            vcamMenu.SetActive(true);
            vcamCharSelect.SetActive(false);
        }
        else if (mainMenuState == MainMenuState.Load)
        {
            menuUI.SetActive(false);
            characterSelection.gameObject.SetActive(false);
        }
        else if (mainMenuState == MainMenuState.CharSelect)
        {
            menuUI.SetActive(false);
            characterSelection.gameObject.SetActive(true);
            vcamMenu.SetActive(false);
            vcamCharSelect.SetActive(true);
        }
    }

    // The idle adventure's menu calls.
    public void GoToCharacterSelect()
    {
        SetState(MainMenuState.CharSelect);
    }

    public void GoBackToMenu()
    {
        SetState(MainMenuState.Play);
    }

    /// <summary>
    /// 0 is the menu camera, 1 the character select camera.
    /// </summary>
    public void SetCamera(int index)
    {
        // Any index other than 0 or 1 turns both cameras off.
        vcamMenu.SetActive(index == 0);
        vcamCharSelect.SetActive(index == 1);
    }

    public void ClickedBackButton()
    {
        SetState(MainMenuState.Play);
    }

    public void RefreshLoadGameButtons()
    {
        
    }
    
    /// <summary>
    /// Unity runs a Start that returns IEnumerator as a coroutine, which allows the waits below.
    /// </summary>
    IEnumerator Start() {
        MusicPlayer.instance.PlayMusic(1);
        CanvasGlobal.instance.settingsPanel.JustChangedWaterReflections();
        personSpawner.spawnPerson(3);
        CanvasGlobal.instance.settingButton.SetActive(true);

        if (Game.isMobile())
        {
            PopupBox.instance.OpenPopup(
                "Mobile is highly experimental and will not be supported or updated moving forward.\nYou are strongly advised to play the <color=yellow>desktop version</color>.\n\nHavendock is designed to be played on desktop and does not deliver an optimal experience on mobile.\n\nTooltips may be displayed awkwardly and mouse controls/shortcut keys do not work.\n\nThus, play at your own risk.",
                "WARNING");
        }
        
        // Renders the reflection probe ten times at 0.3 s intervals, covering about the first
        // three seconds of the menu.
        for (int i = 0; i < 10; i++)
        {
            yield return new WaitForSeconds(.3f);
            reflectionProbe.RenderProbe();
        }
    }

    void Update()
	{
        // These shortcuts work only on the play screen, outside the credits, and while the
        // settings panel is closed.
        if (mainMenuState == MainMenuState.Play && !inCredits && !CanvasGlobal.instance.settingsPanel.isOpenAndActiveInHierarchy)
		{
            if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return))
            {
                playButton.button.onClick.Invoke();
            }
            // F2 opens the load panel only while the play button is visible.
            if (playButton.gameObject.activeInHierarchy && Input.GetKeyDown(KeyCode.F2))
            {
                CanvasGlobal.instance.savefileManager.OpenLoadPanel();
            }

            // Extra keys run only on the device whose unique identifier equals this literal.
            if (SystemInfo.deviceUniqueIdentifier == "DEVELOPER_DEVICE_ID")
            {
                if (Input.GetKeyDown(KeyCode.F9))
                {
                    // F9 loads the save named BigBase; F10 turns on game simulation and runs the
                    // GameSimulator, but only if a save with that name exists.
                    CanvasGlobal.instance.savefileManager.Load("BigBase");
                }
                // 2/26/13 - added since I'm debugging the simulate game feature
                if (Input.GetKeyDown(KeyCode.F10))
                {
                    foreach (Game savedGame in SaveLoad.savedGames)
                    {
                        if (savedGame.fileName == "BigBase")
                        {
                            Main.instance.gameData.SetSimulateGameToTrue();
                            FindObjectOfType<GameSimulator>().SimulateGame();
                            break;
                        }
                    }
                }
            }
        }

		// Ctrl+Shift+C works in any menu state.
		if (Input.GetKeyDown(KeyCode.C) && Game.isHoldingCtrl && Game.isHoldingShift)
		{
            // toggle white dot cursor

			if (FollowCursor.instance != null)
			{
                FollowCursor.instance.gameObject.SetActive(!FollowCursor.instance.gameObject.activeSelf);
                // temp solution/hack to force the white dot to stay for as long as the user wants,
                // overriding ForceHideWhiteDotCursorOnEpicGames and the Main hide cursor logic.
                SaveLoad.settings.ForceHideWhiteDotCursorOnEpicGames = !FollowCursor.instance.gameObject.activeSelf;
                SaveLoad.saveSettings();
            }
		}

        // Escape toggles the settings panel in any menu state.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            CanvasGlobal.instance.settingsPanel.Toggle();
        }
    }

	// 2/9/23 - not sure why the cursor is being hidden when it shouldn't be.
	private void OnApplicationFocus(bool hasFocus)
	{
		// Regaining focus always restores a visible, unlocked cursor.
		if (hasFocus)
		{
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
		}
	}

	// 6/12/23 - since the main menu camera no longer has a background panning, credits panel has a seperate camera for now, hd.
	public void ToggleCredits()
	{
		// Each object flips on its own, so they stay consistent only if they start as menu on and
		// credits and camera off.
		canvasMenu.SetActive(!canvasMenu.activeSelf);
		canvasCredits.SetActive(!canvasCredits.activeSelf);
		creditsVcam.SetActive(!creditsVcam.activeSelf);
	}
}
