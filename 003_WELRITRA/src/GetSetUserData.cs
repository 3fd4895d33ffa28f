/*
 * Uploads and downloads save games as PlayFab user data. An upload splits the save string into
 * chunks under keys save0, save1 and so on, and can add a screenshot key. A download requests
 * those keys plus a plain save key and joins the chunks back together. The joined save goes to the
 * first of three targets: the last clicked import/export button, the save file manager's download
 * button, or downloadedGame plus any leaderboard panel for the requested player. onGetData then
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

public class GetSetUserData : MonoBehaviour
{
	public delegate void OnGetData();

	/// <summary>
	/// Set in Awake, so the last instance to wake is the one other scripts reach.
	/// </summary>
	public static GetSetUserData instance;

	private float cooldown = 10f;

	private float timeGetUserData;

	private float timeSetUserData;

	private bool isGettingData;

	private bool isSettingData;

	/// <summary>
	/// At 290000 characters per chunk, 8 chunks hold up to 2,320,000 characters, and chunks past
	/// the eighth are not uploaded.
	/// </summary>
	private int maxSaveCountOnPlayFab = 8;

	private string requestedPlayFabId;

	/// <summary>
	/// Other scripts set these before calling GetUserData to pick where the next download is
	/// imported, and each is cleared after one use.
	/// </summary>
	[Header("Auto assigned at runtime - Do not touch")]
	public ImportExportButton lastClickedImportExportButton;

	public bool addNextDownloadedSaveToLocalSavedGamesList;

	public OnGetData onGetData;

	public Game downloadedGame { get; private set; }

	private void Awake()
	{
		instance = this;
	}

	public void GetUserData(string playFabId)
	{
		if (!LoginPlayFab.isLoggedIn)
		{
			MessageScript.instance.DisplayMessageWithKey("Log in to download from the cloud.", "", "", 2f);
			return;
		}
		// Asks for every chunk key whether or not it exists; missing keys are absent from
		// result.Data, which AttemptToGetFullSavestring relies on.
		List<string> list = new List<string> { "save", "screenshot" };
		for (int i = 0; i < maxSaveCountOnPlayFab; i++)
		{
			list.Add("save" + i);
		}
		PlayFabClientAPI.GetUserData(new GetUserDataRequest
		{
			Keys = list,
			PlayFabId = playFabId
		}, delegate(GetUserDataResult result)
		{
			// Remembered so that OnGetSuccess can match leaderboard panels against the player
			// whose data came back.
			requestedPlayFabId = playFabId;
			OnGetSuccess(result);
		}, OnGetError);
		isGettingData = true;
		MessageScript.instance.DisplayMessageWithKey("Downloading save...", "", "", 2f);
	}

	/// <summary>
	/// Joins save0, save1 and so on in order and stops at the first missing key. For example, save0
	/// and save1 present with save2 absent gives save0 + save1. Only when save0 is missing does it
	/// fall back to the plain save key, and it returns an empty string when neither exists.
	/// </summary>
	private string AttemptToGetFullSavestring(GetUserDataResult result)
	{
		bool flag = false;
		string text = "";
		for (int i = 0; i < maxSaveCountOnPlayFab; i++)
		{
			if (!result.Data.ContainsKey("save" + i))
			{
				break;
			}
			text += result.Data["save" + i].Value;
			flag = true;
		}
		if (!flag)
		{
			if (result.Data.ContainsKey("save"))
			{
				return result.Data["save"].Value;
			}
			return "";
		}
		return text;
	}

	private void OnGetSuccess(GetUserDataResult result)
	{
		string text = AttemptToGetFullSavestring(result);
		// On an empty string it returns before clearing isGettingData and before invoking
		// onGetData.
		if (text == "")
		{
			print("Player has no save game on PlayFab account, or the PlayerData(Title) is set to private permission");
			return;
		}
		if (lastClickedImportExportButton != null)
		{
			Debug.LogError("NOT NULL");
			lastClickedImportExportButton.TryToImportString(text, isJson: true);
			lastClickedImportExportButton = null;
		}
		else if (addNextDownloadedSaveToLocalSavedGamesList)
		{
			CanvasGlobal.instance.savefileManager.downloadButton.TryToImportString(text, isJson: true);
			addNextDownloadedSaveToLocalSavedGamesList = false;
		}
		else
		{
			// Only this branch parses the JSON itself; the other two pass the raw text to an
			// import button.
			Game game2 = (downloadedGame = JsonUtility.FromJson<Game>(text));
			if (result.Data.ContainsKey("screenshot"))
			{
				string value = result.Data["screenshot"].Value;
				game2.screenshot = value;
			}
			if (PlayFabLeaderboard.instance != null)
			{
				LeaderboardPanel[] leaderboardPanels = PlayFabLeaderboard.instance.leaderboard.leaderboardPanels;
				foreach (LeaderboardPanel leaderboardPanel in leaderboardPanels)
				{
					if (requestedPlayFabId == leaderboardPanel.playFabId)
					{
						leaderboardPanel.SetPlayerGame(game2);
					}
				}
			}
		}
		isGettingData = false;
		onGetData?.Invoke();
	}

	public void SetUserData(string key, string value)
	{
		if (!LoginPlayFab.isLoggedInAndNotGuest)
		{
			MessageScript.instance.DisplayMessageWithKey("Log in to upload to the cloud.", "", "", 2f);
			return;
		}
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add(key, value);
		PlayFabClientAPI.UpdateUserData(new UpdateUserDataRequest
		{
			Data = dictionary,
			Permission = UserDataPermission.Public
		}, OnUpdateSuccess, OnUpdateError);
	}

	/// <summary>
	/// Yields chunks lazily. For example, a 700000-character string with size 290000 gives 290000,
	/// 290000 and 120000; an empty string gives nothing.
	/// </summary>
	private static IEnumerable<string> Split(string str, int maxChunkSize)
	{
		for (int i = 0; i < str.Length; i += maxChunkSize)
		{
			yield return str.Substring(i, Math.Min(maxChunkSize, str.Length - i));
		}
	}

	public void SetUserData(string savefileString, string savefileName, string screenshot)
	{
		if (!LoginPlayFab.isLoggedInAndNotGuest)
		{
			MessageScript.instance.DisplayMessageWithKey("Log in to upload to the cloud.", "", "", 2f);
			return;
		}
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		IEnumerable<string> enumerable = Split(savefileString, 290000);
		// Every chunk key is written; keys past the last chunk get null, which clears leftover
		// chunks from a longer earlier upload so a download stops at the right place.
		for (int i = 0; i < maxSaveCountOnPlayFab; i++)
		{
			if (i < enumerable.Count())
			{
				dictionary.Add("save" + i, enumerable.ElementAt(i));
			}
			else
			{
				dictionary.Add("save" + i, null);
			}
		}
		if (screenshot != "")
		{
			// A screenshot over 300000 characters is skipped with only a log line, and the save
			// still uploads.
			if (screenshot.Length <= 300000)
			{
				dictionary.Add("screenshot", screenshot);
			}
			else
			{
				print("Screenshot too big");
			}
		}
		PlayFabClientAPI.UpdateUserData(new UpdateUserDataRequest
		{
			Data = dictionary,
			Permission = UserDataPermission.Public
		}, OnUpdateSuccess, OnUpdateError);
		timeSetUserData = Time.time;
		PopupBox.instance.OpenPopup(20);
		// A non-empty save name is also sent as the player's display name through the
		// SetDisplayName component on this object.
		if (savefileName != "")
		{
			GetComponent<SetDisplayName>().SetAndSubmitDisplayName(savefileName);
		}
	}

	private void OnUpdateSuccess(UpdateUserDataResult result)
	{
		PopupBox.instance.OpenPopup(21);
		isSettingData = false;
	}

	private void OnGetError(PlayFabError error)
	{
		PopupBox.instance.OpenPopup(error.ErrorMessage + "\n" + error.GenerateErrorReport(), "Get Error", "Back", "", "", 1f, null, null);
		isGettingData = false;
	}

	private void OnUpdateError(PlayFabError error)
	{
		PopupBox.instance.OpenPopup(error.ErrorMessage + "\n" + error.GenerateErrorReport() + "\nSave file too big?", "Update Error", "Back", "", "", 1f, null, null);
		isSettingData = false;
	}
}
