/*
 * A pause-menu debug button whose action is chosen by a number read from its GameObject name.
 * OnEnable sets whether the button is available, and a click runs that number's action, then
 * toggles the owning EscPanel. RestartCurrentAscension is static, so other code can call it too.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DebugButton : MonoBehaviour
{
	public EscPanel escPanel;
	public Button button;
	int index;
	void Reset()
	{
		escPanel = GetComponentInParent<EscPanel>();
		button = GetComponent<Button>();
	}
	void Start()
	{
		index = Toolbox.GetIndex(name);
		button.onClick.AddListener(ClickedButton);
	}
	void OnEnable()
	{
		// OnEnable runs before Start on the first enable, so the index is also read here. Index 3
		// deactivates itself outside the editor.
		index = Toolbox.GetIndex(name);
		if (index == 1)
		{
			button.interactable = Game.current.distance >= 200f;
		}
		else if (index == 3)
		{
			gameObject.SetActive(Application.isEditor);
		}
	}
	void ClickedButton()
	{
		//Resetting
		if (index == 0)
		{
			Game.current.SetDistance(0f);
			if (Game.current.darkness < 0)
			{
				Game.current.darkness = 0;
			}

		}
		//AutoWin
		else if (index == 1)
		{
			Turtle.instance.InstaKill();
		}
		//Fresh Start
		else if (index == 2)
		{
			RestartCurrentAscension();
		}
		//Win new game +
		else if (index == 3)
		{
			PopupBox.instance.OpenPopup(12, new[] { Game.current.fileName + ".st" }, () =>
			{
				SaveLoad.CreateNewGame(9999);
				if (Application.isEditor)
					SceneManager.LoadScene("GameScene");
				else
					SceneManager.LoadScene("MainMenuScene");
			}, null, BtnOptions.YesNo);
		}


		escPanel.Toggle();
	}

	public static void RestartCurrentAscension()
	{
		if(Scenes.isGameScene)
			SaveGame.DoSaveOperations(false);
		SaveLoad.Autosave();
		Game.current.activeChallenge = null;
		// This is lowered before cloning, so the copy passed to Ascend carries the reduced count.
		Game.current.ascensions--;
		Game currentCopy = Game.current.Clone();
		Game.current = new Game();
		Game.current.Ascend(currentCopy);
		ImportScene.gameToLoad = Game.current;
		SceneManager.LoadScene("ImportScene");
	}
}
