/*
 * Central UI hub registered as the static instance, holding references to panels and opening or
 * closing them on request. Heavier panels (hope panel, photo mode, lighthouse panel, human cannon
 * UI, settler priorities overview) are instantiated from prefabs on first use and then reused.
 * Start builds the version label from edition flags and hooks the info panel's open and close
 * events. Selecting a Lighthouse or Human_Cannon building then opens its dedicated UI, and closing
 * the info panel closes those and the condominium container. SetCanvasAlpha fades the main canvas
 * group, keeping at most one fade coroutine running.
 */
using System.Collections;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : UIManagerBase
{
	/// <summary>
	/// Assigned in Awake so other scripts can reach it from their Start; Initialize assigns it
	/// again.
	/// </summary>
	public static UIManager instance;
	public Button inventoryButton;
	public TextMeshProUGUI versionText;
	public CanvasGroup canvasGroup;

	public Chat chat;
	public Logbook logbook;
	public TimeButton timeButton;
	public SignInPanel signInPanel;
	public Transform hopePanelParentContainer;
	public HopePanel hopePanelPrefab;
	public RenameSettlerPanel renameSettlerPanel;
	public ChangeBirdColorPanelContainer changeBirdColorPanelContainer;
	public FishingVillageRecruitment fishingVillageRecruitment;
	public MissionLogPopupContainer missionLogPopupContainer;
	public RocketPanelContainer rocketPanelContainer;
	public CondominiumUIContainer condominiumUIContainer;
	public CreaturePanelContainer creaturePanelContainer;
	public SkyLanternUIContainer skyLanternUIContainer;

	public IdleSettlerText idleSettlerText;
	public IdleSettlerText idleSeagullText;
	public IdleSettlerText idleClownfishText;

	public BarScript staminaBar;

	[Header("Idle adventure")]
	public Canvas worldCanvas;
	public Canvas charSelectCanvas;
	public SafeAreaFitter safeArea;
	public InfoPanel infoPanel;
	public SeedPanel seedPanel;
	public MenuButtons menuButtons;
	public ExpBar expBar;
	public AttributePanelManager attributePanelManager;
	public SetBuyQuantityButton setBuyQuantityButton;
	public SummonSentinelUI summonSentinelUi;
	public CompanionHiredUI companionHiredUi;
	public GameObject bossTitle;
	public GameObject flyingLootUIGroup;
	public RectTransform coinUI;
	public RectTransform darkMatterUI;
	public UIContainer<CompanionUI> companionUIContainer;
	public UIContainer<BossDungeonPanel> bossDungeonPanelContainer;
	public UIContainer<UIPanel> cardUIContainer;
	public FishingUIContainer fishingUIContainer;
	public PotionUIContainer potionUIContainer;
	public MilestoneUIContainer milestoneUIContainer;
	public JournalPanelContainer journalPanelContainer;

	public Button stopFlyingBirdButton;

	[Header("Prefab")]
	public RecipeTooltip recipeTooltipPrefab;
	public Transform settlerPrioritiesOverviewContainer;
	public SettlerPrioritiesOverview settlerPrioritiesOverviewPrefab;
	public PhotoMode photoModePrefab;
	public LighthousePanel lighthousePanelPrefab;
	public HumanCannonUI humanCannonUiPrefab;

	[Header("Instantiated at Runtime")]
	public PhotoMode photoMode;
	public LighthousePanel lighthousePanel;
	public HumanCannonUI humanCannonUi;
	public CreaturePanel creaturePanel;

	private HopePanel _hopePanel;
	public HopePanel hopePanel
	{
		get
		{
			// Unity's == null is also true once the instantiated panel has been destroyed, so a
			// destroyed panel is recreated on the next read.
			if (_hopePanel == null)
			{
				_hopePanel = Instantiate(hopePanelPrefab, hopePanelParentContainer);
				_hopePanel.transform.localPosition = Vector3.zero;
			}

			return _hopePanel;
		}
	}

	public bool isSettlerPrioritiesOverviewOpen
	{
		// False until the overview has been created by the first ToggleSettlerPrioritiesOverview
		// call.
		get { return Toolbox.instance.settlerPrioritiesOverview != null && Toolbox.instance.settlerPrioritiesOverview.isOpen; }
	}

	public bool isLighthousePanelOpen => lighthousePanel != null && lighthousePanel.isOpen;
	public bool isHumanCannonUiOpen => humanCannonUi != null && humanCannonUi.isOpen;

	public void Initialize()
	{
		instance = this;
		logbook.Initialize();

		stopFlyingBirdButton.onClick.AddListener(() =>
		{
			// Clicks are ignored while the button's CanvasGroup alpha is below 0.25.
			if (stopFlyingBirdButton.GetComponent<CanvasGroup>().alpha >= 0.25f)
			{
				FlyingDove.instance.Fly(false);
			}
		});
	}

	public override void Awake()
	{
		base.Awake();
		instance = this;
	}

	IEnumerator fadeCanvasCoroutine;

	void Start()
	{
		// Suffixes stack in a fixed order; for example, a free WebGL build outside offline mode
		// shows the version followed by "-Demo-Web(M)".
		string versionText = Game.isFreeVers ? "-Demo" : "";
		versionText += Main.instance.gameData.IsSteamExperimental ? "-Experimental" : "";
		versionText += Game.isWebGL() ? "-Web" : "";
		versionText += Main.instance.gameData.isSteamDemo ? "-NextFestDemo" : "";
		versionText += Main.instance.gameData.isEpic ? "-Epic" : "";

		if (!PhotonNetwork.OfflineMode)
			versionText += "(M)";

		this.versionText.text = Main.GetVersion() + versionText;

		Toolbox.instance.infoPanel.onOpen += OpenUniqueBuildingUI;
		Toolbox.instance.infoPanel.onClose += CloseUniqueBuildingUI;
	}

	void OpenUniqueBuildingUI(BuildingScript bs)
	{
		if (bs.data.buildingType == BuildingType.Lighthouse)
		{
			OpenLighthousePanel();
		}
		else if (bs.data.buildingType == BuildingType.Human_Cannon)
		{
			OpenHumanCannonUI(bs);
		}
	}

	void CloseUniqueBuildingUI()
	{
		// Each unique-building UI is closed only if it is open; the properties return false for
		// panels never instantiated.
		if (isLighthousePanelOpen)
		{
			lighthousePanel.Close();
		}

		if (isHumanCannonUiOpen)
		{
			humanCannonUi.Close();
		}

		if (condominiumUIContainer.isOpen)
		{
			condominiumUIContainer.Close();
		}
	}

	public void OpenHomesteadUI() => condominiumUIContainer.Open();
	public void OpenRocketPanel() => rocketPanelContainer.Open();

	public void OpenCreaturePanel()
	{
		creaturePanelContainer.Open();
	}

	public void CloseCreaturePanel()
	{
		creaturePanelContainer.Close();
	}

	public void SetPhotoModeActiveSelf(bool activeSelf)
	{
		if (photoMode == null)
		{
			// Photo mode is parented under the global canvas, not this manager, created once and
			// afterwards only shown or hidden.
			photoMode = Instantiate(photoModePrefab, CanvasGlobal.instance.transform);
		}

		photoMode.gameObject.SetActive(activeSelf);
	}

	public void OpenLighthousePanel()
	{
		// Both the game-data flag and a fixed lighthouse are required; if either is missing the
		// call does nothing.
		if (!Main.instance.gameData.canSummonTradersAtLighthouse)
		{
			return;
		}

		if (!Game.current.fixedLighthouse)
		{
			return;
		}

		if (lighthousePanel == null)
		{
			lighthousePanel = Instantiate(lighthousePanelPrefab, transform);
			// As first sibling it is drawn behind this manager's other children.
			lighthousePanel.transform.SetAsFirstSibling();
		}

		lighthousePanel.Open();
	}

	public void OpenHumanCannonUI(BuildingScript bs)
	{
		// Without landing pads in the game data, the cannon UI is never created or opened.
		if (!Main.instance.gameData.hasLandingPads)
		{
			return;
		}

		if (humanCannonUi == null)
		{
			humanCannonUi = Instantiate(humanCannonUiPrefab, transform);
		}

		humanCannonUi.Open(bs);
	}

	public void ToggleSettlerPrioritiesOverview()
	{
		// The first call creates and opens the overview, storing it on Toolbox; later calls toggle
		// that stored instance.
		if (Toolbox.instance.settlerPrioritiesOverview == null)
		{
			Toolbox.instance.settlerPrioritiesOverview = Instantiate(settlerPrioritiesOverviewPrefab, settlerPrioritiesOverviewContainer);
			Toolbox.instance.settlerPrioritiesOverview.Open();
		}
		else
		{
			Toolbox.instance.settlerPrioritiesOverview.Toggle();
		}
	}

	public void CloseSettlerPrioritiesOverview()
	{
		if (Toolbox.instance.settlerPrioritiesOverview == null)
		{
			return;
		}

		Toolbox.instance.settlerPrioritiesOverview.Close();
	}

	public void SetCanvasAlpha(float alpha)
	{
		// Stopping the previous fade keeps two coroutines from pushing alpha in opposite
		// directions at once.
		if (fadeCanvasCoroutine != null)
		{
			StopCoroutine(fadeCanvasCoroutine);
		}

		fadeCanvasCoroutine = SetCanvasAlphaCR(alpha);
		StartCoroutine(fadeCanvasCoroutine);
	}

	IEnumerator SetCanvasAlphaCR(float targetAlpha)
	{
		// Alpha moves by 1 per second, so a fade from 0 to 1 takes about one second; any overshoot
		// in the last frame is corrected by the final assignment.
		if (canvasGroup.alpha < targetAlpha)
		{
			while (canvasGroup.alpha < targetAlpha)
			{
				canvasGroup.alpha += Time.deltaTime;
				yield return null;
			}
		}
		else if (canvasGroup.alpha > targetAlpha)
		{
			while (canvasGroup.alpha > targetAlpha)
			{
				canvasGroup.alpha -= Time.deltaTime;
				yield return null;
			}
		}

		// Input follows the target, not the alpha at the start: a target of 0.05 disables
		// interaction and raycast blocking, and 0.2 enables them.
		canvasGroup.interactable = canvasGroup.blocksRaycasts = targetAlpha > 0.1f;
		canvasGroup.alpha = targetAlpha;
	}

	public void OnlyShowThisTriangle(SortButton activeSortBtn)
	{
		// Searches every SortButton in the scene, so only the passed button shows its triangle and
		// all others hide theirs.
		var sortButtons = FindObjectsOfType<SortButton>();
		for (var index = 0; index < sortButtons.Length; index++)
		{
			var sortButton = sortButtons[index];
			var triangle = sortButton.triangle;
			triangle.gameObject.SetActive(sortButton == activeSortBtn);
		}
	}
}
