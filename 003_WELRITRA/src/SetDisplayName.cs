/*
 * Submits a display name for a non-guest logged-in player with no feedback: success does nothing
 * and failure is only logged. GetSetUserData uses it after a save upload.
 */
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

public class SetDisplayName : MonoBehaviour
{
	public void SetAndSubmitDisplayName(string name)
	{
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
	}

	private void OnErrorDisplayName(PlayFabError error)
	{
		Debug.Log(error.GenerateErrorReport());
	}
}
