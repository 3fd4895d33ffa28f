/*
 * Sends game stats as PlayFab player statistics and changes the title display name. After a name
 * request ends, it reports back to the ChangeDisplayNameButton in the scene, if one exists. It
 * calls SetNameText on success and FailedToUpdateNameCallback on error, which releases that
 * button's isChangingName flag.
 */
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

public class PlayFabSubmitScore : MonoBehaviour
{
	/// <summary>
	/// Assigned in Start rather than Awake, so it is still null for callers that run before this
	/// object's Start.
	/// </summary>
	public static PlayFabSubmitScore instance;

	private void Start()
	{
		instance = this;
	}

	/// <summary>
	/// Five statistics are always sent. DayBuiltAirEngine is added only when Game.current says the
	/// air engine was built. The outcome is only logged.
	/// </summary>
	public void SubmitUserStats(Game g)
	{
		List<StatisticUpdate> list = new List<StatisticUpdate>();
		list.Add(new StatisticUpdate
		{
			StatisticName = "SettlerCount",
			Value = g.humanCount
		});
		list.Add(new StatisticUpdate
		{
			StatisticName = "BuildingCount",
			Value = g.buildingSaveDatas.Length
		});
		list.Add(new StatisticUpdate
		{
			StatisticName = "BotCount",
			Value = g.botCount
		});
		list.Add(new StatisticUpdate
		{
			StatisticName = "TotalResearchLevels",
			Value = g.totalResearchLevels
		});
		list.Add(new StatisticUpdate
		{
			StatisticName = "InventoryTradeValue",
			Value = g.inventoryTotalTradeValue
		});
		if (Game.current.hasBuiltAirengine)
		{
			list.Add(new StatisticUpdate
			{
				StatisticName = "DayBuiltAirEngine",
				Value = g.dayBuiltAirEngine
			});
		}
		PlayFabClientAPI.UpdatePlayerStatistics(new UpdatePlayerStatisticsRequest
		{
			Statistics = list
		}, delegate
		{
			print("Data submitted");
		}, delegate(PlayFabError error)
		{
			Debug.Log(error.GenerateErrorReport());
		});
	}

	public void SetAndSubmitDisplayName(string name)
	{
		// Guests and logged-out players send no request, so neither callback runs.
		if (LoginPlayFab.isLoggedInAndNotGuest)
		{
			UpdateUserTitleDisplayNameRequest request = new UpdateUserTitleDisplayNameRequest
			{
				DisplayName = name
			};
			PlayFabClientAPI.UpdateUserTitleDisplayName(request, OnDisplayName, OnErrorDisplayName);
		}
	}

	private void OnDisplayName(UpdateUserTitleDisplayNameResult result)
	{
		PopupBox.instance.OpenPopup("Name changed successfully!", "", "Okay", "", "", 1f, null, null);
		ChangeDisplayNameButton changeDisplayNameButton = Object.FindObjectOfType<ChangeDisplayNameButton>();
		if (changeDisplayNameButton != null)
		{
			changeDisplayNameButton.SetNameText();
		}
	}

	private void OnErrorDisplayName(PlayFabError error)
	{
		Debug.Log(error.GenerateErrorReport());
		// The two known failures get readable messages; any other error shows its details and
		// message with the error code as the title.
		if (error.Error == PlayFabErrorCode.NameNotAvailable)
		{
			PopupBox.instance.OpenPopup("This name is already taken.", "Error", "Okay", "", "", 1f, null, null);
		}
		else if (error.Error == PlayFabErrorCode.InvalidParams)
		{
			PopupBox.instance.OpenPopup("The name is too long or contains special characters.", "Error", "Okay", "", "", 1f, null, null);
		}
		else
		{
			PopupBox.instance.OpenPopup(error.ErrorDetails?.ToString() + "\n" + error.ErrorMessage, error.Error.ToString(), "Okay", "", "", 1f, null, null);
		}
		ChangeDisplayNameButton changeDisplayNameButton = Object.FindObjectOfType<ChangeDisplayNameButton>();
		if (changeDisplayNameButton != null)
		{
			changeDisplayNameButton.FailedToUpdateNameCallback();
		}
	}
}
