/*
 * Drives the objective UI. Start collects the ObjectivesPanel children of the overview panel,
 * enables questlines from the island-discovery flags, opens or closes each panel according to its
 * questline, closes the pinned slots and pins chain 0 unless it is finished or hidden. Update
 * calls ManualUpdate on active pinned slots and unfinished panels, then writes panel 0's
 * completion percentage. Pinning always goes through PinPublic, and hasMaximumPins reports whether
 * every pinned slot is active.
 */
using NaughtyAttributes;
using TMPro;
using UnityEngine;

public class ObjectivesManager : MonoBehaviour
{
	public bool isObjectivesOverviewPanelUiOpen => objectivesOverviewPanel.activeSelf;

	public ObjectivesPanel[] pinnedObjectivesPanels;

	public TextMeshProUGUI body;

	[Header("ObjectivesOverviewPanel")]
	public GameObject objectivesOverviewPanel;

	public TextMeshProUGUI percentText;

	[Header("World Objects")]
	public GameObject exclamationMark;

	[Header("Auto assigned at runtime")]
	public bool[] questlineEnabled;

	public ObjectivesPanel[] objectivesPanels;

	private bool hasShownExclamation;

	private void Start()
	{
		objectivesPanels = objectivesOverviewPanel.GetComponentsInChildren<ObjectivesPanel>();
		questlineEnabled = new bool[16];
		questlineEnabled[0] = true;
		if (Game.current.moonIslandDiscovered)
		{
			questlineEnabled[5] = true;
		}
		if (Game.current.cowIslandDiscovered)
		{
			questlineEnabled[7] = true;
		}
		if (Game.current.astroIslandDiscovered)
		{
			questlineEnabled[8] = true;
		}
		// The wizard questline needs both the discovery flag and hasWizardIsland in gameData.
		if (Game.current.wizardIslandDiscovered && Main.instance.gameData.hasWizardIsland)
		{
			questlineEnabled[9] = true;
		}
		foreach (ObjectivesPanel objectivesPanel in objectivesPanels)
		{
			objectivesPanel.Initialize(this, -1);
		}
		foreach (ObjectivesPanel objectivesPanel2 in pinnedObjectivesPanels)
		{
			objectivesPanel2.objectivesManager = this;
			// Pinned slots start closed; pinning a panel later fills them.
			if (objectivesPanel2.isOpen)
			{
				objectivesPanel2.Close();
			}
		}
		// Panel 0 is skipped when it is finished, or when hideMainObjective is set and its index
		// is 0.
		bool flag = Game.current.hideMainObjective && objectivesPanels[0].index == 0;
		if (!objectivesPanels[0].isFinished && !flag)
		{
			objectivesPanels[0].PinPublic();
		}
		UpdatePanelsActiveSelf();
	}

	private void Update()
	{
		foreach (ObjectivesPanel objectivesPanel in pinnedObjectivesPanels)
		{
			if (objectivesPanel.gameObject.activeSelf)
			{
				objectivesPanel.ManualUpdate();
			}
		}
		foreach (ObjectivesPanel objectivesPanel2 in objectivesPanels)
		{
			if (!objectivesPanel2.isFinished)
			{
				objectivesPanel2.ManualUpdate();
			}
		}
		if ((bool)percentText)
		{
			// Float division keeps the fraction; for example 7 of 20 objectives gives 35, shown as
			// "35% " plus the localized "Completed".
			percentText.text = Mathf.RoundToInt((float)objectivesPanels[0].objectivesCompleted / (float)objectivesPanels[0].totalObjectiveCount * 100f) + "% " + LoadTutorialStrings.GetKey("Completed");
		}
	}

	public void ActivateQuestline(int questIndex)
	{
		questlineEnabled[questIndex] = true;
		UpdatePanelsActiveSelf();
	}

	private void UpdatePanelsActiveSelf()
	{
		foreach (ObjectivesPanel objectivesPanel in objectivesPanels)
		{
			// A panel opens only if its index is non-negative, its questline is enabled and it has
			// objectives; a negative index always closes it.
			if (objectivesPanel.index >= 0 && questlineEnabled[objectivesPanel.index] && objectivesPanel.totalObjectiveCount > 0)
			{
				objectivesPanel.Open();
			}
			else
			{
				objectivesPanel.Close();
			}
			// The exclamation mark is shown at most once per session, for the first open,
			// unfinished panel with index above 0; ToggleOverviewPanel hides it.
			if ((bool)exclamationMark && objectivesPanel.gameObject.activeSelf && objectivesPanel.index > 0 && !hasShownExclamation && !objectivesPanel.isFinished)
			{
				hasShownExclamation = true;
				exclamationMark.SetActive(value: true);
			}
		}
	}

	public void ToggleOverviewPanel()
	{
		if ((bool)exclamationMark)
		{
			exclamationMark.SetActive(value: false);
		}
		objectivesOverviewPanel.SetActive(!objectivesOverviewPanel.activeSelf);
	}

	public void CloseOverviewPanel()
	{
		objectivesOverviewPanel.SetActive(value: false);
	}

	public void JustCompletedWholeObjectiveChain(int index)
	{
	}

	/// <summary>
	/// Counts inactive pinned slots; true only when none is free.
	/// </summary>
	public bool hasMaximumPins
	{
		get
		{
			int num = 0;
			foreach (ObjectivesPanel objectivesPanel in pinnedObjectivesPanels)
			{
				if (!objectivesPanel.gameObject.activeSelf)
				{
					num++;
				}
			}
			return num == 0;
		}
	}

	public void PinCustomObjectiveChain(int index)
	{
		if (!questlineEnabled[index])
		{
			// Activating goes through Toolbox's manager, which reruns UpdatePanelsActiveSelf so
			// the panel is open before pinning.
			Toolbox.instance.objectivesManager.ActivateQuestline(index);
		}
		if (!hasMaximumPins)
		{
			foreach (ObjectivesPanel objectivesPanel in objectivesPanels)
			{
				// Pins the first pinnable, unpinned panel of that questline, and only when a slot
				// is free.
				if (objectivesPanel.isPinnable && objectivesPanel.index == index && !objectivesPanel.isPinned)
				{
					objectivesPanel.PinPublic();
					break;
				}
			}
		}
	}

	public void PinNextAvailableObjectiveChain()
	{
		// Unlike PinCustomObjectiveChain, this does not check hasMaximumPins; it pins the first
		// pinnable, unpinned panel in hierarchy order.
		foreach (ObjectivesPanel objectivesPanel in objectivesPanels)
		{
			if (objectivesPanel.isPinnable && !objectivesPanel.isPinned)
			{
				objectivesPanel.PinPublic();
				break;
			}
		}
	}

	[Button]
	private void CheatInstaCompletePinnedObjective()
	{
		// Completes every pinned panel that is active in the hierarchy, not just one.
		foreach (ObjectivesPanel objectivesPanel in objectivesPanels)
		{
			if (objectivesPanel.gameObject.activeInHierarchy && objectivesPanel.isPinned)
			{
				objectivesPanel.CheatCompleteObjective();
			}
		}
	}
}
