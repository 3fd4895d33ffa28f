/*
 * Reads PlayFab title data once, after the first login, to decide whether the game may run. It
 * waits for the main menu scene, where it subscribes to LoginPlayFab.onLogin. On login, WebGL
 * builds request canRun and other builds request isBetaPeriodOver. A canRun of 0, or an
 * isBetaPeriodOver of 1, shows a blocking screen and mutes audio. Failed requests are retried up
 * to nine times.
 */
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class TitleData : MonoBehaviour
{
	public GameObject loadingScreen;

	public GameObject temporarilyDownScreen;

	public GameObject betaIsOverScreen;

	[Header("Read Only")]
	public string canRun = "";

	public string isBetaPeriodOver = "";

	private int timesFailedToGetTitleData;

	private bool hasGottenTitleDataAlready;

	private bool hasSubscribedToOnLoginCallback;

	private void Awake()
	{
		SceneManager.activeSceneChanged += OnChangedActiveScene;
	}

	private void OnChangedActiveScene(Scene current, Scene next)
	{
		// Unsubscribes after the first main menu, so the handler is attached to only one
		// LoginPlayFab.
		if (Scenes.isMainMenu && !hasSubscribedToOnLoginCallback)
		{
			Object.FindObjectOfType<LoginPlayFab>().onLogin += GetTitleData;
			hasSubscribedToOnLoginCallback = true;
			SceneManager.activeSceneChanged -= OnChangedActiveScene;
		}
	}

	public void GetTitleData()
	{
		// Only a success callback sets this flag, so onLogin events after a success send no
		// further request.
		if (!hasGottenTitleDataAlready)
		{
			if (Game.isWebGL())
			{
				PlayFabClientAPI.GetTitleData(new GetTitleDataRequest
				{
					Keys = new List<string> { "canRun" }
				}, OnGetTitleData, OnGetTitleDataError);
			}
			else
			{
				PlayFabClientAPI.GetTitleData(new GetTitleDataRequest
				{
					Keys = new List<string> { "isBetaPeriodOver" }
				}, OnGetTitleData2, OnGetTitleDataError);
			}
		}
	}

	private void OnGetTitleData(GetTitleDataResult response)
	{
		if (response.Data.ContainsKey("canRun"))
		{
			canRun = response.Data["canRun"];
		}
		if (Game.isWebGL() && canRun == "0")
		{
			temporarilyDownScreen.SetActive(value: true);
			AudioListener.volume = 0f;
		}
		if ((bool)loadingScreen)
		{
			loadingScreen.SetActive(false);
		}
		hasGottenTitleDataAlready = true;
	}

	private void ShowBetaOverScreenAndPreventGameFromRunning()
	{
		print("ShowBetaOverScreenAndPreventGameFromRunning:" + Scenes.isGameScene);
		if ((bool)betaIsOverScreen)
		{
			betaIsOverScreen.SetActive(value: true);
		}
		else
		{
			// With no screen assigned, the application quits instead.
			Application.Quit();
		}
		AudioListener.volume = 0f;
	}

	private void OnGetTitleData2(GetTitleDataResult response)
	{
		if (response.Data.ContainsKey("isBetaPeriodOver"))
		{
			isBetaPeriodOver = response.Data["isBetaPeriodOver"];
		}
		// Steam demo builds ignore this flag.
		if (!Main.instance.gameData.isSteamDemo && isBetaPeriodOver == "1")
		{
			ShowBetaOverScreenAndPreventGameFromRunning();
		}
		if ((bool)loadingScreen)
		{
			loadingScreen.SetActive(false);
		}
		hasGottenTitleDataAlready = true;
	}

	private void OnGetTitleDataError(PlayFabError response)
	{
		timesFailedToGetTitleData++;
		// For example, the tenth failure in a row stops the retries after ten requests in all, and
		// the loading screen stays on.
		if (timesFailedToGetTitleData < 10)
		{
			GetTitleData();
		}
	}
}
