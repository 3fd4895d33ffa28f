/*
 * Every frame this sets Unity's global Time.timeScale. It uses 0 when offline with the UI fully
 * shown and one of the listed panels open, or when an ad is running. Otherwise the held developer
 * key picks the fast or slow speed, or the default applies, times finalSpeedMult. In game scenes
 * fixedDeltaTime is scaled to match, and OnDestroy puts both values back.
 */
using UnityEngine;
using Photon.Pun;

public class TimeScaleShortcutKey : MonoBehaviour
{
	public float defaultSpeed = 1;
	public KeyCode fastShortcut = KeyCode.Space;
	public float fastSpeed = 8;
	public KeyCode slowShortcut = KeyCode.LeftAlt;
	public float slowSpeed = 0.1f;
	private float defaultFixedDeltaTime;
	public float finalSpeedMult = 1;
	public bool requireDeveloperMode = true;
	public bool pauseGameIfPanelsOpen = true;

	private void Start()
	{
		// Stored only for the sanity check below.
		defaultFixedDeltaTime = Time.fixedDeltaTime;

		if (defaultFixedDeltaTime != 0.02f)
		{
			Debug.LogError("defaultFixedDeltaTime should be 0.02 but it is:" + defaultFixedDeltaTime);
		}
	}

	private void Update()
	{
		bool isOffline = PhotonNetwork.OfflineMode;
		bool pausedByPanel = false;

		if (BuffManager.instance)
		{
			// Overwrites the inspector value every frame whenever a BuffManager exists.
			defaultSpeed = BuffManager.instance.timeSpeed;
		}

		if (isOffline && pauseGameIfPanelsOpen && Toolbox.instance.uiManager.canvasGroup.alpha >= 1 && Toolbox.instance.canvas.enabled)
		{
			if (AirUI.instance != null && AirUI.instance.selectUpgradePanel.activeSelf)
			{
				Time.timeScale = 0;
				pausedByPanel = true;
			}
			else if (Toolbox.instance.guidebook != null && Toolbox.instance.guidebook.isOpen || Toolbox.instance.menuPanelContainer.isOpen || Toolbox.instance.tradePanel.isOpen || (Toolbox.instance.settlerPrioritiesOverview != null && Toolbox.instance.settlerPrioritiesOverview.isOpen) || (BattleshipManager.instance != null && BattleshipManager.instance.hasUiOpen) || WizardCanvas.isWizardPanelOpen || UIManager.instance.logbook.isOpen || Toolbox.instance.objectivesManager.isObjectivesOverviewPanelUiOpen)
			{
				Time.timeScale = 0;
				pausedByPanel = true;
			}
		}

		// Skipped when a panel paused, so ads or keys cannot override the zero.
		if (!pausedByPanel)
		{
			if (AdButton.CanShowAds && CrazyGames.CrazyAds.IsRunningAdNow)
			{
				Time.timeScale = 0;
			}
			else if (requireDeveloperMode == false || Game.current.developerMode)//this basically checks if Dev Tools are enabled... basically if the player is allowed to use developer controls
			{
				if (Input.GetKey(fastShortcut))
				{
					// Example: fastSpeed 8 with finalSpeedMult 1 gives 8.
					Time.timeScale = fastSpeed * finalSpeedMult;
				}
				else if (Input.GetKey(slowShortcut))
				{
					Time.timeScale = slowSpeed * finalSpeedMult;
				}
				else
				{
					Time.timeScale = defaultSpeed * finalSpeedMult;
				}
			}
			else
			{
				Time.timeScale = defaultSpeed * finalSpeedMult;
			}
		}

		if (Scenes.isGameScene)
		{
			// Keeps physics at one step per 0.02 real seconds. Example: timeScale 0.1 gives 0.002
			// game seconds per step.
			Time.fixedDeltaTime = 0.02f * Time.timeScale;
		}
	}

	//reset it before leaving
	private void OnDestroy()
	{
		// Time settings are global and outlive this object, so the defaults are restored here.
		Time.timeScale = 1;
		Time.fixedDeltaTime = 0.02f;
	}
}
