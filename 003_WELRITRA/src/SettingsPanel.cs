/*
 * Drives the settings menu panel. Initialize wires the nested settings, the full-screen and
 * resolution controls, and the save, load and cloud buttons. OnEnable shows or hides controls
 * according to the current scene and Photon offline mode, and reports a gameplay stop to the
 * CrazyGames SDK; OnDisable reports the restart. SettingToggle calls JustChangedQuality and
 * JustChangedWaterReflections, which apply engine settings and notify scene objects through the
 * onQualityChanged and onWaterReflectionsChanged delegates. Leaving a scene runs
 * CleanUpGameSceneObjects, which reparents the panel to CanvasGlobal and invokes the quit
 * delegates before the main menu loads.
 */
using System.Collections;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using Photon.Pun;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using CrazyGames;
using UnityEngine.Rendering.PostProcessing;

public class SettingsPanel : MonoBehaviour
{
    /// <summary>
    /// These are parameterless callback types. The fields declared with them below hold multicast
    /// chains, so several subscribers can attach with +=.
    /// </summary>
    public delegate void MyDelegate();
    public delegate void OnQualityChanged();
    public delegate void OnWaterReflectionsChanged();


    public InitializeSettings initializeSettings;
    public GameData gameData;
    public MusicSFXSlider musicSlider;
    public MusicSFXSlider soundSlider;
    public Slider uiColorSlider;
    public Slider uiScaleSlider;
    public Slider cameraSensitivitySlider;
    public TMP_Dropdown resolutionDropdown;
    public Toggle fullScreenToggle;
    public Toggle toggleHighQuality;
    public Toggle skyAndCloudsToggle;
    public Toggle toggleShadows;
    public GameObject postProcessPC;
    public GameObject postProcessMobile;
    public GameObject lowQualityWater;
    public GameObject highQualityWater;
    public GameObject reflectionProbe;
    public Button exitToMenuButton;
    public Button quitToDesktopButton;
    public GameObject respawnButton;
    public GameObject debugButton;
    public Button quickSaveButton;
    public Button saveButton;
    public Button loadButton;
    public Button saveToCloudButton;
    public Button closeButton;
    public Text quitToMenuText;
    public Light sun;

    /// <summary>
    /// Invoked by CleanUpGameSceneObjects outside the main menu; lobbyQuitDelegate runs before
    /// gameSceneQuitDelegate.
    /// </summary>
    public MyDelegate gameSceneQuitDelegate;
    public MyDelegate lobbyQuitDelegate;

    /// <summary>
    /// Root whose child Setting components ResetThisPageToggleAndSliders resets.
    /// </summary>
    public GameObject activeTab;
    public OnQualityChanged onQualityChanged;
    public OnWaterReflectionsChanged onWaterReflectionsChanged;

    /// <summary>
    /// Also checks CanvasGlobal, because the panel's own activeSelf stays true while the canvas or
    /// its component is switched off.
    /// </summary>
    public bool isOpenAndActiveInHierarchy
    {
        get
        {
            return gameObject.activeInHierarchy && CanvasGlobal.instance.enabled
                && CanvasGlobal.instance.gameObject.activeInHierarchy;
        }
    }

    // Called when added to a new GameObject in the Editor
    private void Reset()
    {
        // Requires a direct child named SliderMusic that carries a MusicSFXSlider.
        musicSlider = transform.Find("SliderMusic").GetComponent<MusicSFXSlider>();
    }

    public void ResetMusicAndSoundsToDefault()
    {
        // The default GetComponentsInChildren overload skips inactive objects, so sliders on
        // hidden tabs are not reset here.
        foreach (MusicSFXSlider slider in GetComponentsInChildren<MusicSFXSlider>())
        {
            slider.slider.value = 1f;
        }
    }

    public void ResetThisPageToggleAndSliders()
    {
        print("TODO: setACtiveTab as it is currently always null");
        foreach (Setting setting in activeTab.GetComponentsInChildren<Setting>())
        {
            setting.ResetToDefault();
        }
    }

    /// <summary>
    /// Flipping activeSelf triggers OnEnable or OnDisable below.
    /// </summary>
    public void Toggle()
    {
        gameObject.SetActive(!gameObject.activeSelf);
    }

    public void Initialize()
    {
        initializeSettings.Initialize();
        fullScreenToggle.isOn = Screen.fullScreen;
        // On WebGL the full-screen toggle and the resolution dropdown are hidden, because the
        // player cannot use them there.
        fullScreenToggle.gameObject.SetActive(!Game.isWebGL());
        resolutionDropdown.gameObject.SetActive(!Game.isWebGL());
        // Once moved under CanvasGlobal, the two post-process objects keep their active state no
        // matter how this panel's hierarchy is switched.
        postProcessPC.transform.SetParent(CanvasGlobal.instance.transform);
        postProcessMobile.transform.SetParent(CanvasGlobal.instance.transform);
        // Clearing the listeners first means that repeated Initialize calls leave a single
        // cloud-save listener.
        saveToCloudButton.onClick.RemoveAllListeners();
        saveToCloudButton.onClick.AddListener(() => ClickedSaveToCloudBtn());

        // Quick save and the save panel are wired only when saves are stored as files; the load
        // button is wired in every case.
        if (SaveLoad.saveGameAsFiles)
        {
            quickSaveButton.onClick.AddListener(() =>
            {
                // The Steam demo writes its quicksave under a separate name from the full game.
                if (Main.instance.gameData.isSteamDemo)
                {
                    CanvasGlobal.instance.savefileManager.ActuallySave("_quicksaveDemo");
                }
                else
                {
                    CanvasGlobal.instance.savefileManager.ActuallySave("_quicksave");
                }
            });

            saveButton.onClick.AddListener(CanvasGlobal.instance.savefileManager.OpenSavePanel);
        }
        loadButton.onClick.AddListener(CanvasGlobal.instance.savefileManager.OpenLoadPanel);
    }

    private void Start()
    {
        exitToMenuButton.onClick.AddListener(TryToExitToMenu);
    }

    void ClickedSaveToCloudBtn()
    {
        // Uploads only for a logged-in, non-guest account. Any other user gets the sign-in panel
        // of the first LoginPlayFab found.
        if (LoginPlayFab.isLoggedInAndNotGuest)
        {
            ImportExportButton.UploadGameToCloud(Game.current);
        }
        else
        {
            FindObjectOfType<LoginPlayFab>().signInPanel.OpenSignInPanel();
        }
    }

    public void updateQualityFromGameSceneToolbox()
    {
        // Finds the scene's reflection probe and sun by name again, then reapplies quality so the
        // new scene matches the current toggles.
        reflectionProbe = GameObject.Find("Reflection Probe");
        sun = GameObject.Find("Sun").GetComponent<Light>();
        JustChangedQuality();
    }
    public void JustChangedQuality()
    {
        // Does nothing outside play mode.
        if (Application.isPlaying)
        {
            // Exactly one of the PC and mobile post-processing objects is active at a time.
            postProcessPC.SetActive(toggleHighQuality.isOn);
            postProcessMobile.SetActive(!toggleHighQuality.isOn);

            if (reflectionProbe != null)
                reflectionProbe.SetActive(toggleHighQuality.isOn);
            // Shadows are set after SetQualityLevel because changing the level can overwrite
            // QualitySettings.shadows.
            QualitySettings.SetQualityLevel(toggleHighQuality.isOn ? 5 : 2);
            QualitySettings.shadows = toggleShadows.isOn ? ShadowQuality.All : ShadowQuality.Disable;
            onQualityChanged?.Invoke();
        }
    }

    public void JustChangedWaterReflections()
    {
        onWaterReflectionsChanged?.Invoke();
    }

    void OnEnable()
    {
        // Opening settings force-closes the shortcut keys panel.
        if (CanvasGlobal.instance.shortcutKeysManager.isOpen)
        {
            CanvasGlobal.instance.shortcutKeysManager.ForceClose();
        }
        // Example: in the game scene the respawn, debug, quick-save, save, cloud and colour
        // controls are shown and close is hidden. Load appears only in offline mode. In the main
        // menu, exit-to-menu and quit-to-desktop are hidden.
        bool isGameOrCaveOrBoathouse = Scenes.isGameScene || Scenes.isCaveScene || Scenes.isBoathouseScene;
        respawnButton.SetActive(Scenes.isGameScene || Scenes.isCaveScene);
        debugButton.SetActive(Scenes.isGameScene || Scenes.isCaveScene);
        closeButton.gameObject.SetActive(!Scenes.isGameScene);
        quickSaveButton.gameObject.SetActive(isGameOrCaveOrBoathouse);
        saveButton.gameObject.SetActive(isGameOrCaveOrBoathouse);
        loadButton.gameObject.SetActive((isGameOrCaveOrBoathouse || Scenes.isCharSelectScene) && PhotonNetwork.OfflineMode);
        saveToCloudButton.gameObject.SetActive(Scenes.isGameScene);
        uiColorSlider.gameObject.SetActive(Scenes.isGameScene);
        exitToMenuButton.gameObject.SetActive(!Scenes.isMainMenu && PhotonNetwork.OfflineMode);
        quitToDesktopButton.gameObject.SetActive(!Scenes.isMainMenu && !Scenes.isBuildPlayerBase);

        if (AdButton.CanShowAds)
        {
            CrazyEvents.Instance.GameplayStop();
        }
    }

    private void OnDisable()
    {
        // Gameplay restarts only where a Toolbox exists.
        if (AdButton.CanShowAds && Toolbox.instance != null)
        {
            CrazyEvents.Instance.GameplayStart();
        }
    }

    public void justToggledIsFullScreen()
    {
        // Applies the toggle's value to Screen.fullScreen.
        Screen.fullScreen = fullScreenToggle.isOn;
    }

    public void toggleDeveloperMode()
    {
        // Flips developer mode on the current game and shows the new state as a message.
        Game.current.developerMode = !Game.current.developerMode;
        MessageScript.instance.displayMessageDirectly("Developer Mode " + (Game.current.developerMode ? "ON" : "OFF"));
    }

    public void CleanUpGameSceneObjects()
    {
        // Hides this panel. In the game scene, if the menu panel container is open, its close and
        // tab buttons are hidden too.
        gameObject.SetActive(false);
        if (Toolbox.instance != null)
        {
            if (Scenes.IsGameScene && Toolbox.instance.menuPanelContainer.isOpen)
            {
                if (Toolbox.instance.menuPanelContainer.menuPanel.closeButton != null)
                    Toolbox.instance.menuPanelContainer.menuPanel.closeButton.SetActive(false);
                if (Toolbox.instance.menuPanelContainer.menuPanel.tabButtons != null)
                    Toolbox.instance.menuPanelContainer.menuPanel.tabButtons.SetActive(false);
            }
        }

        // SetParent keeps world scale by default, which can leave a local scale other than one, so
        // the scale is reset after reparenting.
        if (!Scenes.isMainMenu)
        {
            CanvasGlobal.instance.settingsPanel.transform.SetParent(CanvasGlobal.instance.transform);
            CanvasGlobal.instance.settingsPanel.transform.localScale = Vector3.one;

            lobbyQuitDelegate?.Invoke();
            gameSceneQuitDelegate?.Invoke();
        }
    }
    public void TryToExitToMenu()
    {
        // In the game scene the player must confirm in a popup, whose first button runs the
        // cleanup and loads the menu. In the main menu the close button is clicked instead. Any
        // other scene loads the menu straight away, without cleanup.
        if (Scenes.isGameScene)
        {
            PopupBox.instance.OpenPopup(PopupText.BackToMainMenu, null, null, null, BtnOptions.Yes);
            PopupBox.instance.button0.onClick.AddListener(() => CleanUpGameSceneObjsAndExitToMenu());
        }
        else if (Scenes.isMainMenu)
        {
            closeButton.onClick.Invoke();
        }
        else
        {
            SceneManager.LoadScene("MainMenuScene");
        }
    }

    public void CleanUpGameSceneObjsAndExitToMenu()
    {
        CleanUpGameSceneObjects();
        print("Quit to Menu");
        SceneManager.LoadScene("MainMenuScene");
    }

    public void QuitToDesktop()
    {
        print("Quit to Desktop");
        // Application.Quit has no effect inside the Editor.
        Application.Quit();
    }

    private IEnumerator quitAfterTwoFrames()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        Application.Quit();
    }
}
