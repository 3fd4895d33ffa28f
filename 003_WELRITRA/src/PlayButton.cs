/*
 * Sets up a main-menu play button. In the demo, or when it is flagged as a new-game button, a
 * click always goes to character selection. Otherwise a click goes there only when there are no
 * save files, and opens the load panel when there are. The label depends on whether any saved
 * games exist.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.UI;

public class PlayButton : MonoBehaviour
{
	public Button button;

	public TMP_Text text;

	public LocalizedString newGameString;

	public LocalizedString newLoadGameString;

	public bool isCreateNewGameButton;

	private void Start()
	{
		if (isCreateNewGameButton || DemoManager.isDemo)
		{
			GetComponent<Button>().onClick.AddListener(GoToCharacterSelection);
		}
		else
		{
			GetComponent<Button>().onClick.AddListener(ClickedBtn);
		}
		UpdateText();
	}

	public void UpdateText()
	{
		// The label is optional; with no text assigned, only the click behaviour applies.
		if (text != null)
		{
			if (SaveLoad.savedGames.Count == 0)
			{
				text.text = newGameString.GetLocalizedString();
			}
			else
			{
				text.text = newLoadGameString.GetLocalizedString();
			}
		}
	}

	private void ClickedBtn()
	{
		// Clears the multiplayer intent before either branch runs.
		MainMenu.instance.isIntendingToPlayMultiplayer = false;
		if (SaveLoad.HasNoSavefiles)
		{
			GoToCharacterSelection();
		}
		else
		{
			CanvasGlobal.instance.savefileManager.OpenLoadPanel();
		}
	}

	public static void GoToCharacterSelection()
	{
		MainMenu.instance.selectedSavefileSlotIndex = 9999;
		MainMenu.instance.SetState(MainMenuState.CharSelect);
	}
}
