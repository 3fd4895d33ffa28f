/*
 * When a PlayFab id is set, fetches that player's save at start and, once GetSetUserData calls
 * back, stores it as an encrypted import string and as JSON.
 */
using UnityEngine;

public class DownloadSavefile : MonoBehaviour
{
	public string playfabId;

	public string jsonString;

	public string importString;

	private void Start()
	{
		// An empty id skips the download.
		if (playfabId != "")
		{
			GetSetUserData.instance.onGetData = OnGetData;
			GetSetUserData.instance.GetUserData(playfabId);
		}
	}

	private void OnGetData()
	{
		Game downloadedGame = GetSetUserData.instance.downloadedGame;
		if (downloadedGame == null)
		{
			Debug.LogError("Game downloaded is null");
		}
		else
		{
			importString = SaveLoad.getSaveFileStringEncrypted(downloadedGame);
			jsonString = JsonUtility.ToJson(downloadedGame);
		}
	}
}
