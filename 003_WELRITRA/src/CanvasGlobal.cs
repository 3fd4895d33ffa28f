using UnityEngine;

/// <summary>
/// This is to improve start to initialize after main scene load. The start order will be quite different compared to initialize all in main scene.
/// On the background of MainMenu you will have to load building 
/// </summary>
public class CanvasGlobal : MonoBehaviour
{
    public static CanvasGlobal instance;
    public CanvasManager canvasManager;
    public SettingsPanel settingsPanel;
    public SaveGame saveGame;
    public SavefileManager savefileManager;
    public ShortcutKeysManager shortcutKeysManager;
    public ShowFPS fpsCounterWELRITRA;
    public PopupBox popupBox;
    public Canvas canvas;
    public GameObject dialog;
    public GameObject settingButton;
    public GameObject screenBlocker;
    public Letterbox letterbox;
    public EscPanel escPanel;
    public TransitionsPlus.TransitionAnimator transition;

    public void TransitionToScene(string sceneName)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);
    }

    public void TransitionToMainMenu()
    {
        TransitionToScene(Scenes.MAINMENU_SCENE);
    }

    public void TransitionToAscendScene()
    {
        TransitionToScene(Scenes.ASCEND_SCENE);
    }

    public void TransitionToLoadingOrGameScene()
    {
        TransitionToScene(Scenes.getGameScene());
    }

    public void BlockAllMouseClicks()
    {
        screenBlocker.SetActive(true);
    }

    public void UnblockAllMouseClicks()
    {
        screenBlocker.SetActive(false);
    }

    private void Awake()
    {
        // Sets the static references and sets up the canvas manager and dialog in Awake so other
        // scripts can use them from their own Start.
        instance = this;
        PopupBox.instance = popupBox;
        canvasManager.Initialize();
        dialog.GetComponent<Dialog>().Initialize();
    }

    private void Start()
    {
        // The settings panel is set up in Start, after every Awake has run.
        settingsPanel.Initialize();
    }
}
