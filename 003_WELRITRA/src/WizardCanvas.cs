/*
 * Runs the wizard UI: mana display, spellbook toggle, and the wizard and finder panels. A Tick
 * coroutine, started on enable, samples mana once per second and shows the change since the
 * previous sample. On islands 4 and 9 it mirrors this onto a second large bar, which LateUpdate
 * pins to a world position on screen. Panels are created from prefabs on first use, and the canvas
 * deactivates itself at Start when the wizard island is not owned.
 */
using System.Collections;
using System.Linq;
using NaughtyAttributes;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WizardCanvas : Singleton<WizardCanvas>
{
	[Header("Optional Scene Objects")]
	public BarScript manaBar;

	public TMP_Text manaGainedPerTickText;

	public GameObject wizardFinderPanel;

	public WizardPanel wizardPanel;

	[Header("Self")]
	public SpellbookContainer spellbookContainer;

	public WizardPanel wizardPanelPrefab;

	public GameObject wizardFinderPanelPrefab;

	public BarScript secondBigManaBar;

	public TMP_Text secondBigManaGainedPerTickText;

	private float powerGainedInPreviousTick;

	private float powerPreviousTick;

	/// <summary>
	/// Static, so callers need no reference; false while the canvas or its wizard panel does not
	/// exist.
	/// </summary>
	public static bool isWizardPanelOpen
	{
		get
		{
			if (Singleton<WizardCanvas>.instance != null && Singleton<WizardCanvas>.instance.wizardPanel != null)
			{
				return Singleton<WizardCanvas>.instance.wizardPanel.isOpen;
			}
			return false;
		}
	}

	public bool isWizardFinderPanelOpen
	{
		get
		{
			if (wizardFinderPanel != null)
			{
				return wizardFinderPanel.activeSelf;
			}
			return false;
		}
	}

	public bool isAnyPanelOpen
	{
		get
		{
			if (!isWizardPanelOpen && !isWizardFinderPanelOpen)
			{
				return spellbookContainer.isOpen;
			}
			return true;
		}
	}

	private void OnEnable()
	{
		StartCoroutine(Tick());
	}

	private void Start()
	{
		if (!Main.instance.gameData.hasWizardIsland)
		{
			base.gameObject.SetActive(false);
		}
	}

	private void LateUpdate()
	{
		if (secondBigManaBar.gameObject.activeSelf)
		{
			secondBigManaBar.transform.position = Camera.main.WorldToScreenPoint(WizardManager.instance.manaBarWorldPosition.position);
			// Hidden while paused; the next Tick reactivates it if the island still calls for it.
			secondBigManaBar.gameObject.SetActive(Time.timeScale != 0f);
		}
		if (Main.instance.gameData.hasWizardIsland && !Toolbox.instance.inputFieldManager.isTypingInInputField && Input.GetKeyDown(SaveLoad.shortcutKeys.spellbookKey))
		{
			TryToToggleSpellbook();
		}
	}

	public void TryToToggleSpellbook()
	{
		// Refused with a message until some skill has a level above zero.
		if (Game.current.wizardSkillLevels.Max() == 0)
		{
			MessageScript.instance.DisplayMessageWithKey("You have not learnt any spells. Perhaps you can seek out an island rumoured to be home to magical wizards.", "", "", 4f);
		}
		else
		{
			spellbookContainer.Toggle();
		}
	}

	/// <summary>
	/// Closes at most one panel, the wizard panel first, and returns true if it did; the spellbook
	/// is not handled here.
	/// </summary>
	public bool PressEscape()
	{
		if (isWizardPanelOpen)
		{
			wizardPanel.Close();
			return true;
		}
		if (isWizardFinderPanelOpen)
		{
			wizardFinderPanel.SetActive(false);
			return true;
		}
		return false;
	}

	private IEnumerator Tick()
	{
		while (true)
		{
			// The first sample compares against 0, so it shows the whole current mana as gained. A
			// zero change shows green without a plus sign.
			powerGainedInPreviousTick = Game.current.mana - powerPreviousTick;
			powerPreviousTick = Game.current.mana;
			manaGainedPerTickText.color = ((powerGainedInPreviousTick >= 0f) ? Color.green : Color.red);
			manaGainedPerTickText.text = ((powerGainedInPreviousTick > 0f) ? "+" : "") + Game.ConvertToString(powerGainedInPreviousTick);
			if (Game.current.currentIsland == 4 || Game.current.currentIsland == 9)
			{
				secondBigManaBar.gameObject.SetActive(true);
				secondBigManaGainedPerTickText.gameObject.SetActive(true);
				secondBigManaBar.setValues(Game.current.mana, WizardManager.instance.maxMana);
				secondBigManaGainedPerTickText.text = manaGainedPerTickText.text;
				secondBigManaGainedPerTickText.color = manaGainedPerTickText.color;
			}
			else
			{
				secondBigManaBar.gameObject.SetActive(false);
				secondBigManaGainedPerTickText.gameObject.SetActive(false);
			}
			yield return new WaitForSeconds(1f);
		}
	}

	public void OpenWizardPanel(Wizard wizard)
	{
		if (wizardPanel == null)
		{
			wizardPanel = Object.Instantiate(wizardPanelPrefab, base.transform);
		}
		wizardPanel.OpenPanel(wizard);
	}

	public void OpenWizardFinderPanel()
	{
		if (wizardFinderPanel == null)
		{
			wizardFinderPanel = Object.Instantiate(wizardFinderPanelPrefab, base.transform);
			// Placed as first child so the other canvas children draw over it.
			wizardFinderPanel.transform.SetAsFirstSibling();
		}
		wizardFinderPanel.gameObject.SetActive(value: true);
	}
}
