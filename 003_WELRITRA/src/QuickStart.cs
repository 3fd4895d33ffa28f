/*
 * In the editor only, when gameData.autoStartMultiplayer is set, clicks through the multiplayer
 * start flow automatically. In the main menu it presses the multiplayer button, confirms a
 * randomly numbered player name, picks a private room and creates or joins a fixed room name. It
 * waits a frame between steps so that each new panel exists before it is searched for. In the
 * lobby it creates a new game instead.
 */
using System.Collections;
using NaughtyAttributes;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class QuickStart : MonoBehaviour
{
	[Expandable]
	public GameData gameData;

	private bool autoStartMultiplayer => gameData.autoStartMultiplayer && Application.isEditor;

	private IEnumerator Start()
	{
		// Waits until the end of the first frame so other objects have run Start before being
		// searched for.
		yield return new WaitForEndOfFrame();
		if (!autoStartMultiplayer)
		{
			yield break;
		}
		if (SceneManager.GetActiveScene().name == "MainMenuScene")
		{
			Object.FindObjectOfType<MultiplayerButton>().GetComponent<Button>().onClick.Invoke();
			yield return new WaitForEndOfFrame();
			// Integer Random.Range excludes the maximum, so the suffix is 0 to 99.
			MainMenu.instance.characterSelection.playerInputField.text = "WELRITRA" + Random.Range(0, 100);
			MainMenu.instance.characterSelection.ClickedConfirmButton();
			yield return new WaitForEndOfFrame();
			Object.FindObjectOfType<PublicOrPrivateRoomPopup>().privateRoomBtn.onClick.Invoke();
			yield return new WaitForEndOfFrame();
			Object.FindObjectOfType<CreateOrJoinRoomButton>().transform.parent.GetComponentInChildren<TMP_InputField>().text = "welritraRoom";
			Object.FindObjectOfType<CreateOrJoinRoomButton>().GetComponent<Button>().onClick.Invoke();
		}
		else if (SceneManager.GetActiveScene().name == "LobbyScene")
		{
			Lobby.instance.CreateNewGame();
		}
	}
}
