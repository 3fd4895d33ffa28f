/*
 * A pause panel whose open state is simply whether its GameObject is active. Start wires its
 * buttons once and hides save and load in builds without the savefile-manager flag. It also
 * subscribes to scene unloads, so any unloaded scene closes the panel. Leaving for the menu from
 * the game scene asks first, then saves, autosaves and hides the panel before loading.
 */
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EscPanel : MonoBehaviour
{
	public Button resumeButton;
	public Button quickSaveButton;
	public Button saveButton;
	public Button loadButton;
	public Button settingsButton;
	public Button debugButton;
	public Button backToMenuButton;
	public Button respawnButton;
	public Button dieButton;
	public Button restartNewGameButton;

	public bool isOpen => gameObject.activeSelf;

	void Start()
	{
		resumeButton.onClick.AddListener(() => gameObject.SetActive(false));
		settingsButton.onClick.AddListener(() => { CanvasGlobal.instance.settingsPanel.Toggle(); });
		backToMenuButton.onClick.AddListener(() => { TryToExitToMenu(); });
		respawnButton.onClick.AddListener(() => { });
		restartNewGameButton.onClick.AddListener(() => { });
		dieButton.onClick.AddListener(() =>
		{
			Toggle();
		});

		if (!Application.isEditor && !Main.instance.gameData.hasSavefileManagerInBuild)
		{
			saveButton.gameObject.SetActive(false);
			loadButton.gameObject.SetActive(false);
		}

		quickSaveButton.onClick.AddListener(() => { SaveGame.DoSaveOperations(); SaveLoad.Save(); });
		saveButton.onClick.AddListener(CanvasGlobal.instance.savefileManager.OpenSavePanel);
		loadButton.onClick.AddListener(CanvasGlobal.instance.savefileManager.OpenLoadPanel);

		// This one has to be alive longer than the game scene, so it doesn't get killed if it was a child of game script.
		SceneManager.sceneUnloaded += OnSceneUnloaded;
	}

	void OnSceneUnloaded(Scene scene)
	{
		// The static event can outlive this component, and Unity's overloaded comparison makes
		// this check false once the component is destroyed.
		if (this != null)
		{
			gameObject?.SetActive(false);
		}
	}

	public void TryToExitToMenu()
	{
		if (Scenes.isGameScene)
		{
			PopupBox.instance.OpenPopup(10);
			// The save-and-leave steps are attached to the popup's first button, so they run only
			// when the player picks it.
			PopupBox.instance.button0.onClick.AddListener(() =>
			{
				SaveGame.DoSaveOperations();
				SaveLoad.Autosave();
				CleanUpGameSceneObjects();
				SceneManager.LoadScene("MainMenuScene");
			});
		}
		else
		{
			SceneManager.LoadScene("MainMenuScene");
		}
	}
	public void CleanUpGameSceneObjects()
	{
		gameObject.SetActive(false);
	}
	public void Toggle()
	{
		gameObject.SetActive(!gameObject.activeSelf);
	}
}
