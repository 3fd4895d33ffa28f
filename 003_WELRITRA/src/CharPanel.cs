/*
 * Drives a character info panel that is used in two modes: as the player's own panel in the menu,
 * or as the info panel for a selected settler, bot or animal. Awake sizes and wires the trait
 * icons and stat bars. Start hooks up the cheat buttons and builds the gift dialog lists.
 * OpenPanel binds a Character and sets which icons and bars are visible. Update then rebuilds the
 * texts, tooltips and bars from that character every frame. The action handlers (unstuck, delete,
 * talk, gift) all act on the same `character` field, so OpenPanel must run before any of them.
 */
using System.Collections.Generic;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.Localization;
using UnityEngine.Localization.SmartFormat;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

/// <summary>
/// The `isMenuPanel` flag is read in almost every method and splits the behaviour: the menu variant
/// skips the name, age, overdrive, debug, buff and advice text, and shows fewer stat bars.
/// </summary>
public class CharPanel : EntityPanel
{
	/// <summary>
	/// Each time the menu variant is enabled it rebinds to the local player's character, so that
	/// its bars never show a stale character.
	/// </summary>
	protected override void OnEnable()
	{
		base.OnEnable();
		if (this.isMenuPanel)
		{
			this.OpenPanel(Toolbox.instance.player.character);
			return;
		}
		if (this.unstuckButton != null)
		{
			// The unstuck button only appears once the game has a built submarine or boatyard.
			this.unstuckButton.gameObject.SetActive(Game.current.hasBuiltSubmarine || Game.current.builtBoatyard);
		}
	}

	/// <summary>
	/// Runs before Start and before any OpenPanel call. It fixes the trait icon count, caches the
	/// icon arrays and assigns each stat bar its stat type by index.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		if (this.isMenuPanel)
		{
			// The menu variant makes room for every trait plus three spare slots. The trait list
			// comes from the current game when offline and from saved settings when online. The
			// first child is cloned as the template, so the group must hold at least one child.
			// For example, 4 traits give 7 icons.
			if (PhotonNetwork.OfflineMode)
			{
				Toolbox.SetChildCount(this.traitIconsGroup, Game.current.traits.Count + 3, this.traitIconsGroup.GetChild(0).gameObject);
			}
			else
			{
				Toolbox.SetChildCount(this.traitIconsGroup, SaveLoad.settings.traits.Count + 3, this.traitIconsGroup.GetChild(0).gameObject);
			}
		}
		// Inactive children are included, so icons hidden by OpenPanel are still in the array and
		// can be shown again.
		this.traitIcons = this.traitIconsGroup.GetComponentsInChildren<TraitIcon>(true);
		if (this.buffIconGroup)
		{
			this.buffIcons = this.buffIconGroup.GetComponentsInChildren<CharPanelBuffIcon>(true);
		}
		if (!this.isMenuPanel)
		{
			// In the settler panel, clicking any trait icon opens the equip window for whichever
			// character is bound when the click happens.
			foreach (TraitIcon traitIcon in this.traitIcons)
			{
				traitIcon.GetComponent<OpenEquipWindowButton>().button.onClick.AddListener(delegate()
				{
					this.OpenCharacterEquipWindowAndSelectCharacter();
				});
			}
		}
		// The stat types are matched to `statBars` by position. `statBars` must have no more
		// entries than the array chosen here, which is six for the settler panel and three for the
		// menu panel.
		ItemType[] array = new ItemType[]
		{
			ItemType.Hunger,
			ItemType.Thirst,
			ItemType.Rest,
			ItemType.Happiness,
			ItemType.Health,
			ItemType.Electricity
		};
		if (this.isMenuPanel)
		{
			array = new ItemType[]
			{
				ItemType.Speed,
				ItemType.Thirst,
				ItemType.Happiness
			};
		}
		for (int i = 0; i < this.statBars.Length; i++)
		{
			this.statBars[i].Initialize(array[i]);
		}
		if (!this.isMenuPanel)
		{
			// Bars 0 and 1 receive the hunger and thirst tooltips because the settler array lists
			// Hunger and Thirst first. Reordering that array would pair these tooltips with the
			// wrong bars.
			this.statBars[0].popupScript.body = LoadMessageStrings.GetKey("settlerHungerBarTooltip");
			this.statBars[1].popupScript.body = LoadMessageStrings.GetKey("settlerThirstBarTooltip");
		}
	}

	private void OpenCharacterEquipWindowAndSelectCharacter()
	{
		EquipUI.instance.OpenPanel(this.character);
	}

	private void OnDestroy()
	{
	}

	/// <summary>
	/// Start runs once per component lifetime, so InitDialog fills the gift lists only once. Gifted
	/// entries stay removed even when the panel is reopened for another character.
	/// </summary>
	private void Start()
	{
		if (this.assignedBuilingButton)
		{
			this.assignedBuilingButton.onClick.AddListener(delegate()
			{
				this.ClickedAssignedBuilding();
			});
		}
		this.InitDialog();
		if (this.zeroStatButton)
		{
			this.zeroStatButton.onClick.AddListener(new UnityAction(this.SetStatsToZero));
			// The cheat buttons below are shown only in the experimental build, in the editor, or
			// in developer mode. Each one edits the stats of the currently bound character.
			this.zeroStatButton.gameObject.SetActive(Main.instance.gameData.isItchExperimental || Application.isEditor || Game.current.developerMode);
		}
		if (this.lowStatButton)
		{
			this.lowStatButton.onClick.AddListener(new UnityAction(this.SetStatsToTwentyNine));
			this.lowStatButton.gameObject.SetActive(Main.instance.gameData.isItchExperimental || Application.isEditor || Game.current.developerMode);
		}
		if (this.refillButton)
		{
			this.refillButton.onClick.AddListener(new UnityAction(this.RefillStatsCheat));
			this.refillButton.gameObject.SetActive(Main.instance.gameData.isItchExperimental || Application.isEditor || Game.current.developerMode);
		}
		if (this.injuryButton)
		{
			this.injuryButton.onClick.AddListener(new UnityAction(this.SetInjured));
			this.injuryButton.gameObject.SetActive(Main.instance.gameData.isItchExperimental || Application.isEditor || Game.current.developerMode);
		}
		if (this.zeroSleepButton)
		{
			this.zeroSleepButton.onClick.AddListener(new UnityAction(this.SetSleepToZero));
			this.zeroSleepButton.gameObject.SetActive(Main.instance.gameData.isItchExperimental || Application.isEditor || Game.current.developerMode);
		}
		if (this.lowSleepButton)
		{
			this.lowSleepButton.onClick.AddListener(new UnityAction(this.SetSleepToTwentyNine));
			this.lowSleepButton.gameObject.SetActive(Main.instance.gameData.isItchExperimental || Application.isEditor || Game.current.developerMode);
		}
		if (!this.isMenuPanel)
		{
			// The overdrive texts start hidden in the settler panel. Update turns them on only for
			// settlers that meet the minimum-stats check.
			this.overdriveTextFixed.gameObject.SetActive(false);
			this.overdriveText.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// With an assigned building, clicking selects that building in the world. Otherwise a
	/// four-second "not assigned" message is shown.
	/// </summary>
	private void ClickedAssignedBuilding()
	{
		if (this.character.assignedBuilding != null)
		{
			Toolbox.instance.buildingManager.SelectBuilding(this.character.assignedBuilding);
			return;
		}
		MessageScript.instance.DisplayMessageWithKey("ThisCharIsNotAssigned", "", "", 4f);
	}

	/// <summary>
	/// Rebuilds all texts from the bound character every frame, with no caching. It assumes
	/// OpenPanel has already set `character`.
	/// </summary>
	private void Update()
	{
		if (!this.isMenuPanel)
		{
			this.nameText.text = string.Concat(new string[]
			{
				"<color=#00ffff>",
				LoadGeneralStrings.GetKey("Name"),
				":</color> ",
				this.character.displayName
			});
			// Speed is shown as a percentage of the total multiplier. For example, a
			// `totalSpeedMult` of 1.25 is formatted with F0 as "125%".
			this.ageText.text = string.Concat(new string[]
			{
				"<color=#00ffff>",
				LoadGeneralStrings.GetKey("Age"),
				":</color> ",
				this.character.age.ToString(),
				" ",
				LoadGeneralStrings.GetKey("days"),
				"\n<color=#00ffff>",
				LoadGeneralStrings.GetKey("Speed"),
				":</color> ",
				(this.character.totalSpeedMult * 100f).ToString("F0"),
				"%"
			});
			if (this.character.isSettler && this.character.hasMinimumStats)
			{
				this.overdriveTextFixed.gameObject.SetActive(true);
				this.overdriveText.gameObject.SetActive(true);
				this.overdriveTooltips.SetActive(true);
				// Shows two timers against a fixed 20-second label, followed by a yes/no for the
				// minimum-stats check.
				this.overdriveText.text = this.character.agentAi.overdriveDuration.ToString("F0") + " / 20s\n" + this.character.agentAi.durationIdleWaitingToMeetNeedsWhileLowStats.ToString("F0") + " / 20s\n" + (this.character.hasMinimumStats ? LoadGeneralStrings.GetKey("Yes") : LoadGeneralStrings.GetKey("No"));
			}
			else
			{
				this.overdriveTextFixed.gameObject.SetActive(false);
				this.overdriveText.gameObject.SetActive(false);
				this.overdriveTooltips.SetActive(false);
			}
			if (this.character.isHuman)
			{
				Human human = this.character.human;
				// The tooltip lists only the multipliers that differ from 1, or from 100 for the
				// world setting. For example, a happiness multiplier of 1.2 adds "Happiness:
				// x1.20", and a world move-speed setting of 150 adds "World Settings: x1.5".
				// Bonuses are coloured green and penalties yellow. Being passed out always adds an
				// x0 line. The fatigue line is labelled "Injured" when the character is injured
				// and "Statuses" otherwise.
				this.movementSpdPopup.body = this.movementSpeedTooltipStringReference.GetLocalizedString() + "\n\n" + (LoadGeneralStrings.GetKey("Base") + ": 100%") + ((this.character.happinessSpeedMult == 1f) ? "" : ("\n" + LoadGeneralStrings.GetKey("Happiness") + ": <color=green>x" + this.character.happinessSpeedMult.ToString("F2") + "</color>")) + ((human.traitSpeedMult == 1f) ? "" : ("\n" + LoadGeneralStrings.GetKey("Traits") + ": <color=green>x" + human.traitSpeedMult.ToString("F2") + "</color>")) + ((human.fountainSpeedMult == 1f) ? "" : ("\n" + LoadGeneralStrings.GetKey("Fountains") + ": <color=green>x" + human.fountainSpeedMult.ToString("F2") + "</color>")) + ((Toolbox.instance == null || Toolbox.instance.buffManager.settlerSpeedMult == 1f) ? "" : ("\n" + LoadGeneralStrings.GetKey("Buffs") + ": <color=green>x" + Toolbox.instance.buffManager.settlerSpeedMult.ToString("F2") + "</color>")) + ((human.speedStatEquipMult == 1f) ? "" : ("\n" + LoadGeneralStrings.GetKey("Equips") + ": <color=green>x" + human.speedStatEquipMult.ToString("F2") + "</color>")) + ((human.iceCreamBuffSpeedMult == 1f) ? "" : ("\n" + LoadItemStrings.GetItemName(ItemType.IceCream) + ": <color=green>x" + human.iceCreamBuffSpeedMult.ToString("F2") + "</color>")) + ((human.productiveBuffSpeedMult == 1f) ? "" : ("\n" + LoadItemStrings.GetItemName(ItemType.EnergyDrink) + ": <color=green>x" + human.productiveBuffSpeedMult.ToString("F2") + "</color>")) + ((human.whippedSpeedMult == 1f) ? "" : ("\n" + LoadItemStrings.GetItemName(ItemType.Whip) + ": <color=green>x" + human.whippedSpeedMult.ToString("F2") + "</color>")) + ((Game.current.sandboxData.settlerMoveSpeedPercent == 100) ? "" : string.Format("\n{0}: x{1}", LoadGeneralStrings.GetKey("World Settings"), Game.current.sandboxData.settlerMoveSpeedPercent / 100f)) + ((human.underwaterSpeed == 1f) ? "" : ("\n" + LoadGeneralStrings.GetKey("Underwater") + ": <color=yellow>x" + human.underwaterSpeed.ToString("F2") + "</color>")) + (this.character.isPassedOut ? ("\n" + LoadGeneralStrings.GetKey("Passed out") + ": <color=yellow>x0</color>") : "") + ((this.character.fatigueSpeedMult == 1f) ? "" : ("\n" + (this.character.isInjured ? LoadGeneralStrings.GetKey("Injured") : LoadGeneralStrings.GetKey("Statuses")) + ": <color=yellow>x" + this.character.fatigueSpeedMult.ToString("F1") + "</color>"));
			}
			else if (this.character.isBot)
			{
				Bot bot = this.character.bot;
				// For bots the age line is written again with the day unit in parentheses,
				// replacing the text set a few lines above.
				this.ageText.text = string.Concat(new string[]
				{
					"<color=#00ffff>",
					LoadGeneralStrings.GetKey("Age"),
					":</color> ",
					this.character.age.ToString(),
					" (",
					LoadGeneralStrings.GetKey("days"),
					")\n<color=#00ffff>",
					LoadGeneralStrings.GetKey("Speed"),
					":</color> ",
					(this.character.totalSpeedMult * 100f).ToString("F0"),
					"%"
				});
				// The research line appears only when the bot speed multiplier is above 0. The
				// carry-item penalty line appears only while the bot is carrying an item and that
				// speed factor is not 1. A bot with electricity at 0 or below gets a fixed x0.25
				// "No Electricity" line.
				this.movementSpdPopup.body = this.movementSpeedTooltipStringReference.GetLocalizedString() + "\n\n" + (LoadGeneralStrings.GetKey("Base") + ": 100%") + ((ResearchBonuses.BotSpeedMultiplier > 0f) ? string.Format("\n{0}: <color=green>x{1}</color>", LoadGeneralStrings.GetKey("Research"), ResearchBonuses.BotSpeedMultiplier) : "") + ((Toolbox.instance.buffManager.botSpeedMult == 1f) ? "" : ("\n" + LoadGeneralStrings.GetKey("Buffs") + ": <color=green>x" + Toolbox.instance.buffManager.botSpeedMult.ToString("F2") + "</color>")) + ((bot.speedStatEquipMult == 1f) ? "" : ("\n" + LoadGeneralStrings.GetKey("Equips") + ": <color=green>x" + bot.speedStatEquipMult.ToString("F2") + "</color>")) + ((bot.productiveBuffSpeedMult == 1f) ? "" : ("\n" + LoadItemStrings.GetItemName(ItemType.EnergyDrink) + ": <color=green>x" + bot.productiveBuffSpeedMult.ToString("F2") + "</color>")) + ((this.character.carryItem.isCarryingItem && Toolbox.instance.underwater.botCarryItemWalkSpeed != 1f) ? string.Format("\n{0}: <color=yellow>x{1}</color>", LoadGeneralStrings.GetKey("Carrying Items"), Toolbox.instance.underwater.botCarryItemWalkSpeed) : "") + (this.character.agentAi.isBotPoweredDownDueToNoPoweredAiHub ? ("\n" + LoadGeneralStrings.GetKey("No Powered AI Hub") + ": <color=yellow>x0</color>") : "") + ((this.character.electricity > 0f) ? "" : string.Format("\n{0}: <color=yellow>x{1}</color>", LoadGeneralStrings.GetKey("No Electricity"), 0.25f));
			}
			// Appended after the human and bot branches so that the wizard spell multiplier line
			// follows whichever tooltip body was built.
			this.movementSpdPopup.body += ((this.character.wizardSpellSpeedMult == 1f) ? "" : ("\n" + LoadSkillStrings.GetKey("Wizard Spells") + ": <color=yellow>x" + this.character.wizardSpellSpeedMult.ToString("F2") + "</color>"));
			// Path and navigation diagnostics are written only in the editor and only while the
			// NavMesh agent exists and is enabled. The first line reads a NavTest component on the
			// character while a path is pending.
			if (this.debugText != null && this.character.agent != null && this.character.agent.enabled && Application.isEditor)
			{
				this.debugText.text = "<color=grey>pathPendingDuration:</color> " + (this.character.agent.pathPending ? this.character.GetComponent<NavTest>().duration.ToString("F1") : "false");
				TextMeshProUGUI textMeshProUGUI = this.debugText;
				textMeshProUGUI.text = textMeshProUGUI.text + "\n<color=grey>agent.path.status:</color> <color=" + ((this.character.agent.path.status == NavMeshPathStatus.PathComplete) ? "green" : "white") + ">" + this.character.agent.path.status.ToString() + "</color>";
				TextMeshProUGUI textMeshProUGUI2 = this.debugText;
				textMeshProUGUI2.text = textMeshProUGUI2.text + "\n<color=grey><size=80%>agentAi.hadToCalculatePath:</size></color> " + this.character.agentAi.hadToCalculatePath.ToString();
				TextMeshProUGUI textMeshProUGUI3 = this.debugText;
				textMeshProUGUI3.text = textMeshProUGUI3.text + "\n<color=grey><size=80%>character.isUsingTeleporter:</size></color> " + this.character.isUsingTeleporter.ToString();
				TextMeshProUGUI textMeshProUGUI4 = this.debugText;
				textMeshProUGUI4.text = textMeshProUGUI4.text + "\n<color=grey>remainingDist:</color> " + this.character.agent.remainingDistance.ToString("F1");
				TextMeshProUGUI textMeshProUGUI5 = this.debugText;
				textMeshProUGUI5.text = textMeshProUGUI5.text + "\n<color=grey><size=80%>currentDestination:</size></color> " + ((this.character.agentAi.currentDestination != null) ? (this.character.agentAi.currentDestination.name + "\n@" + this.character.agentAi.currentDestination.transform.position.ToString()) : "Null");
				TextMeshProUGUI textMeshProUGUI6 = this.debugText;
				textMeshProUGUI6.text = textMeshProUGUI6.text + "\n<color=grey><size=80%>currDestinationPos:</size></color> " + this.character.agentAi.currentDestinationPosition.ToString();
				TextMeshProUGUI textMeshProUGUI7 = this.debugText;
				textMeshProUGUI7.text = textMeshProUGUI7.text + "\n\n<color=grey><size=80%>usedSetDestination:</size></color> " + this.character.agentAi.usedSetDestination.ToString();
				TextMeshProUGUI textMeshProUGUI8 = this.debugText;
				textMeshProUGUI8.text = textMeshProUGUI8.text + "\n<color=grey><size=80%>usedSetPath:</size></color> " + this.character.agentAi.usedSetPath.ToString();
				TextMeshProUGUI textMeshProUGUI9 = this.debugText;
				textMeshProUGUI9.text = textMeshProUGUI9.text + "\n<color=grey><size=80%>agent.velocity:</size></color> " + this.character.agent.velocity.ToString();
				TextMeshProUGUI textMeshProUGUI10 = this.debugText;
				textMeshProUGUI10.text = textMeshProUGUI10.text + "\n<color=grey><size=80%>assignedBuilding:</size></color> " + ((this.character.assignedBuilding != null) ? this.character.assignedBuildingName : "null");
				if (this.character.canLearnNewTraitsAndLevelThemUp)
				{
					textMeshProUGUI7 = this.debugText;
					// When no trait is being learnt, the line shows TraitType.None instead of
					// dereferencing null.
					textMeshProUGUI7.text = textMeshProUGUI7.text + "\n\n<color=grey><size=80%>traitBeingLearnt:</size></color> " + ((this.character.learner.traitBeingLearnt == null) ? TraitType.None : this.character.learner.traitBeingLearnt.traitType).ToString() + "|ai.foundSchool:" + this.character.agentAi.foundSchool.ToString();
				}
			}
			// Unlike the first debug text, this one is not limited to the editor. It only needs
			// the debug text object and an agent.
			if (this.debugText2 != null && this.character.agent != null)
			{
				this.debugText2.text = string.Concat(new string[]
				{
					"<color=grey>stateId:</color> ",
					this.character.agentAi.stateId.ToString(),
					"\n<size=80%>",
					this.character.agentAi.state.ToString(),
					"\nIsland:",
					this.character.island.ToString(),
					"(",
					((IslandType)this.character.island).ToString(),
					")\nisGainingAnyStatFromUsingBuilding:",
					this.character.isGainingAnyStatFromUsingBuilding.ToString(),
					"\nagent.enabled:",
					this.character.agent.enabled.ToString(),
					"\nisGainingSleep:",
					this.character.isGainingSleep.ToString()
				});
			}
			foreach (CharPanelBuffIcon charPanelBuffIcon in this.buffIcons)
			{
				charPanelBuffIcon.UpdateBuffActiveSelfAndTooltip(this.character);
			}
		}
		// Only active bars are updated, so bars that OpenPanel hid for this character type are
		// skipped.
		foreach (StatBar statBar in this.statBars)
		{
			if (statBar.gameObject.activeSelf)
			{
				statBar.updateBar(this.character);
			}
		}
		if (!this.isMenuPanel)
		{
			// The advice text follows a fixed priority and only the first matching state is shown:
			// passed out, then hungry or thirsty on island 7, then hungry, thirsty, unhappy,
			// injured, sleepy and low power. If none match, the text is cleared. The hungry,
			// thirsty and unhappy hints are skipped for the player's own character.
			this.stateText.text = this.character.getStateDisplayString();
			if (this.character.isPassedOut)
			{
				this.bodyText.text = string.Format(LoadMessageStrings.GetKey("PassedOutCharInfo"), BuildingManager.instance.Home);
				return;
			}
			if ((this.character.isHungry || this.character.isThirsty) && this.character.island == 7)
			{
				// On island 7 both hunger and thirst point to the beer and booze barrel hint, not
				// the food and water hints below.
				this.bodyText.text = string.Format(LoadMessageStrings.GetKey("ThirstyCharInfo"), Item.GetSprite(ItemType.Beer), BuildingManager.instance.Booze_Barrel);
				return;
			}
			if (this.character.isHungry && !this.character.isPlayer)
			{
				this.bodyText.text = string.Format(LoadMessageStrings.GetKey("HungryCharInfo"), Item.GetSprite(ItemType.Food), BuildingManager.instance.Cookhouse);
				return;
			}
			if (this.character.isThirsty && !this.character.isPlayer)
			{
				this.bodyText.text = string.Format(LoadMessageStrings.GetKey("ThirstyCharInfo"), Item.GetSprite(ItemType.Water), BuildingManager.instance.WaterTank);
				return;
			}
			if (this.character.isUnhappy && !this.character.isPlayer)
			{
				this.bodyText.text = LoadMessageStrings.GetKey("SadCharInfo");
				return;
			}
			if (this.character.isInjured)
			{
				this.bodyText.text = string.Format(LoadMessageStrings.GetKey("InjuredCharInfo"), Item.GetSprite(ItemType.Medicine), BuildingManager.instance.Mattress);
				return;
			}
			if (this.character.isSleepy)
			{
				this.bodyText.text = string.Format(LoadMessageStrings.GetKey("TiredCharInfo"), Item.GetSprite(ItemType.Sleep), BuildingManager.instance.Home);
				return;
			}
			if (this.character.hasLowPower)
			{
				this.bodyText.text = string.Format(LoadMessageStrings.GetKey("LowPowerCharInfo"), BuildingManager.instance.RechargeStation);
				return;
			}
			this.bodyText.text = "";
		}
	}

	/// <summary>
	/// Cheat that sets hunger, thirst, happiness and electricity to 0. Rest is left unchanged and
	/// has its own button.
	/// </summary>
	public void SetStatsToZero()
	{
		this.character.hunger = (this.character.thirst = (this.character.happiness = (this.character.electricity = 0f)));
	}

	public void SetStatsToTwentyNine()
	{
		// Besides setting the four stats to 29, this cheat cuts the ice cream and vampiric buff
		// durations to 0.1.
		this.character.hunger = (this.character.thirst = (this.character.happiness = (this.character.electricity = 29f)));
		this.character.iceCreamBuffDuration = (this.character.vampiricBuffDuration = 0.1f);
	}

	public void RefillStatsCheat()
	{
		// Cheat that fills all five stats, including rest, to 100.
		this.character.hunger = (this.character.thirst = (this.character.happiness = (this.character.rest = (this.character.electricity = 100f))));
	}

	public void SetSleepToZero()
	{
		this.character.rest = 0f;
	}

	public void SetSleepToTwentyNine()
	{
		// This cheat sets electricity to 29 as well as rest, even though the button concerns
		// sleep.
		this.character.rest = (this.character.electricity = 29f);
	}

	public void SetInjured()
	{
		this.character.SetIsInjured(true);
	}

	/// <summary>
	/// Re-runs OpenPanel on the bound character so that its visibility and icons are refreshed. It
	/// does nothing if no character has been bound yet.
	/// </summary>
	public void Reopen()
	{
		if (this.character != null)
		{
			this.OpenPanel(this.character);
		}
	}

	/// <summary>
	/// Binds the panel to a character and sets up everything that depends on character type: the
	/// name, which bars are visible, the trait and status icons, the assigned building icons and
	/// the cooldown icons. Update relies on the `character` set here.
	/// </summary>
	public void OpenPanel(Character selectedChar)
	{
		base.OpenPanel(selectedChar);
		this.character = selectedChar;
		if (this.character.isBot)
		{
			// Bots are titled with a localized "Bot" plus their index. The menu variant shows the
			// save file name rather than the character's name.
			this.nameText.text = LoadMessageStrings.GetKey("Bot") + " " + this.character.index.ToString();
		}
		else if (this.isMenuPanel)
		{
			this.nameText.text = Game.current.savefileName;
		}
		else if (this.character.characterType == CharacterType.Animal)
		{
			this.nameText.text = this.character.displayName;
		}
		else
		{
			this.nameText.text = this.character.displayName;
		}
		if (this.ageText)
		{
			// The age text is cleared here and filled again by Update on the next frame.
			this.ageText.text = "";
		}
		base.gameObject.SetActive(true);
		if (this.overdriveTooltips)
		{
			this.overdriveTooltips.SetActive(false);
		}
		if (this.humanTooltips)
		{
			this.humanTooltips.SetActive(selectedChar.isSettler || selectedChar.isBot);
			// The first movement tooltip body seen is stored once as the default, before Update
			// begins overwriting it each frame.
			if (this.defaultMovementSpdText == "")
			{
				this.defaultMovementSpdText = this.movementSpdPopup.body;
			}
		}
		if (this.editNameButton)
		{
			this.editNameButton.gameObject.SetActive(this.character.isHuman || this.character.isBot);
			// If the rename panel is already open, it is reopened for the newly bound character so
			// that it does not keep editing the previous one.
			if (this.renameSettlerPanel.isOpen)
			{
				this.renameSettlerPanel.Open(this.character);
			}
		}
		foreach (StatBar statBar in this.statBars)
		{
			// Humans see every bar except the bot's electricity, bots see only electricity, and fish
			// see only hunger regardless of the rules above.
			bool flag = this.character.isBot && statBar.itemType == ItemType.Electricity;
			flag |= (this.character.isHuman && statBar.itemType != ItemType.Electricity);
			// The fish rule is applied last and overwrites the combined flag, so a fish shows the
			// hunger bar no matter what the human and bot checks returned.
			if (this.character.characterType == CharacterType.Fish)
			{
				flag = (statBar.itemType == ItemType.Hunger);
			}
			statBar.gameObject.SetActive(flag);
		}
		// Trait icons are filled in order, one per trait, and any surplus icons are hidden. If a
		// character has more traits than there are icons, the extra traits are not shown.
		for (int num = 0; num < this.traitIcons.Length; num++)
		{
			if (this.character.traits.Count > num)
			{
				this.traitIcons[num].Initialize(this.character.traits[num]);
			}
			else
			{
				this.traitIcons[num].gameObject.SetActive(false);
			}
		}
		// The injury marker reuses the last icon slot. For a character whose trait count reaches
		// the icon count, this replaces the last trait shown.
		if (this.character.isInjured)
		{
			TraitIcon traitIcon = this.traitIcons[this.traitIcons.Length - 1];
			PopupScript component = traitIcon.GetComponent<PopupScript>();
			component.title = LoadGeneralStrings.GetKey("Injured");
			component.body = string.Format(LoadGeneralStrings.GetKey("InjuredCharacterTooltip"), Item.GetSprite(ItemType.Medicine));
			traitIcon.image.sprite = SpriteCache.instance.brokenBone;
			traitIcon.gameObject.SetActive(true);
		}
		if (this.isMenuPanel)
		{
			// In the menu variant an accessory with a nonzero index also takes the last slot.
			// Because it runs after the injury step, it wins when both apply.
			Accessory accessory = Toolbox.instance.player.character.accessoryManager.GetAccessory(this.character.playerAccessory);
			if (accessory.index != 0)
			{
				TraitIcon traitIcon2 = this.traitIcons[this.traitIcons.Length - 1];
				PopupScript component2 = traitIcon2.GetComponent<PopupScript>();
				component2.title = accessory.name;
				component2.body = accessory.effect;
				traitIcon2.image.sprite = accessory.icon;
				traitIcon2.gameObject.SetActive(true);
			}
		}
		if (this.assignedBuildingIcon)
		{
			if (this.character.assignedBuilding != null)
			{
				this.assignedBuildingIcon.sprite = this.character.assignedBuilding.data.icon;
				this.assignedBuildingIcon.gameObject.SetActive(true);
				// The produced-resource icon is shown only for a building that has a recipe and a
				// non-empty produced list. The icon is looked up from the building's
				// `resourceProduced` item.
				if (this.character.assignedBuilding.hasRecipe && this.character.assignedBuilding.resourcesProduced.Length != 0)
				{
					this.assignedResourceIcon.sprite = Inventory.instance.getItemData(this.character.assignedBuilding.resourceProduced).icon;
					this.assignedResourceIcon.gameObject.SetActive(true);
				}
				else
				{
					this.assignedResourceIcon.gameObject.SetActive(false);
				}
			}
			else
			{
				this.assignedBuildingIcon.gameObject.SetActive(false);
			}
		}
		if (this.character.characterType == CharacterType.Animal)
		{
			this.character.GetComponent<AudioSource>().Play();
		}
		// Cooldown icons are collected lazily on the first open when the array is empty. Later
		// opens reuse the cached array.
		if (this.charCooldownIcons.Length == 0 && this.cooldownIconGroup)
		{
			this.charCooldownIcons = this.cooldownIconGroup.GetComponentsInChildren<CharCooldownIcon>(true);
		}
		foreach (CharCooldownIcon charCooldownIcon in this.charCooldownIcons)
		{
			charCooldownIcon.SetCharacter(this.character);
		}
	}

	/// <summary>
	/// Closing the panel also closes the rename panel, so that it does not stay open for a
	/// character that is no longer shown.
	/// </summary>
	public override void Close()
	{
		base.Close();
		if (this.renameSettlerPanel != null)
		{
			this.renameSettlerPanel.Close();
		}
	}

	private void OnDisable()
	{
		// When the menu variant is disabled, an open eat, drink or heal seed panel is closed with
		// it. Other seed panel types are left open.
		if (this.isMenuPanel && Toolbox.instance.seedPanelContainer.isOpen && (Toolbox.instance.seedPanel.panelType == PanelType.EatPanel || Toolbox.instance.seedPanel.panelType == PanelType.DrinkPanel || Toolbox.instance.seedPanel.panelType == PanelType.HealPanel))
		{
			Toolbox.instance.seedPanelContainer.Close();
		}
	}

	/// <summary>
	/// A character that is interacting is not moved and only triggers a message with its name.
	/// Otherwise the character is teleported to the local player's position and its destination is
	/// issued again so that its path is recalculated.
	/// </summary>
	public override void ClickedUnstuckButton()
	{
		base.ClickedUnstuckButton();
		if (this.character.isInteracting)
		{
			string key = LoadMessageStrings.GetKey("Cannot Unstuck character");
			MessageScript.instance.DisplayMessageWithKey(Smart.Format(key, new
			{
				characterName = this.character.displayName
			}), "", "", 2f);
			return;
		}
		Debug.Log("Tried to unstuck settler:" + this.character.name);
		MessageScript.instance.DisplayMessageWithKey("Unstuck Character", "", "", 2f);
		this.character.Teleport(PlayerManager.LocalPlayerInstance.transform.position);
		this.character.agentAi.DebugSetDestinationToTargetBuildingAgain();
	}

	/// <summary>
	/// What happens depends on character type. Humans get a confirmation popup whose first button
	/// removes them. Critters are removed at once and give 1 RawFish. Settlers go through the
	/// sandbox, special-character and trait checks below.
	/// </summary>
	public override void ClickedDeleteButton()
	{
		base.ClickedDeleteButton();
		if (this.character.characterType == CharacterType.Human)
		{
			PopupBox.instance.OpenPopup(51, new string[]
			{
				this.character.displayName
			}, null, null, BtnOptions.twoOptions);
			// The removal runs only if the popup's first button is clicked. The lambda reads
			// `character` at click time, not at the moment the popup opens.
			PopupBox.instance.button0.onClick.AddListener(delegate()
			{
				Toolbox.instance.characterManager.RemoveCharacter(this.character);
			});
			return;
		}
		if (this.character.characterType == CharacterType.Critter)
		{
			this.entity.GetComponent<Animal>().PlaySound();
			Toolbox.instance.characterManager.RemoveCharacter(this.character);
			Inventory.instance.AddItem(ItemType.RawFish, 1, true);
			return;
		}
		if (this.character.characterType == CharacterType.Settler)
		{
			// When world settings forbid kicking settlers, the popup's first button opens the
			// world settings tab instead of removing anyone.
			if (!Game.current.sandboxData.canKickSettlers)
			{
				PopupBox.instance.OpenPopup(52, null, null, null, BtnOptions.twoOptions);
				PopupBox.instance.button0.onClick.AddListener(delegate()
				{
					Toolbox.instance.menuPanelContainer.OpenWorldSettingsTab();
				});
				return;
			}
			if (this.character.IsSpecialCharacter)
			{
				if (this.character.IsAlf)
				{
					Dialog.instance.Display(113);
					return;
				}
				Dialog.instance.Display(267);
				return;
			}
			else
			{
				// With this trait the settler is removed through the same confirmation popup used
				// for humans, and the kick dialogs below are skipped.
				if (Game.current.HasTrait(TraitType.CaredForBySapiens))
				{
					PopupBox.instance.OpenPopup(51, new string[]
					{
						this.character.displayName
					}, null, null, BtnOptions.twoOptions);
					PopupBox.instance.button0.onClick.AddListener(delegate()
					{
						Toolbox.instance.characterManager.RemoveCharacter(this.character);
					});
					return;
				}
				// An injured settler always gets the injury dialog. Otherwise the dialog is picked
				// from the character index modulo 20. For example, index 23 gives 3 and dialog 98,
				// index 38 gives 18 and dialog 105, and index 40 gives 0 and dialog 100.
				int num = 20;
				int num2 = 5;
				if (this.character.isInjured)
				{
					num2 = 107;
				}
				else if (this.character.index % num >= 1 && this.character.index % num <= 2)
				{
					num2 = 97;
				}
				else if (this.character.index % num >= 3 && this.character.index % num <= 4)
				{
					num2 = 98;
				}
				else if (this.character.index % num >= 5 && this.character.index % num <= 6)
				{
					num2 = 99;
				}
				else if (this.character.index % num >= 7 && this.character.index % num <= 9)
				{
					num2 = 105;
				}
				else if (this.character.index % num >= 10 && this.character.index % num <= 16)
				{
					num2 = 106;
				}
				else if (this.character.index % num == 17)
				{
					num2 = 108;
				}
				else if (this.character.index % num == 18)
				{
					num2 = 105;
				}
				else if (this.character.index % num == 19)
				{
					num2 = 94;
				}
				else if (this.character.index % num == 0)
				{
					num2 = 100;
				}
				// The settler is stored on the dialog before it is displayed, so that the dialog's
				// own handling knows which character is being kicked.
				Dialog.instance.characterBeingKicked = this.character;
				Dialog.instance.Display(num2);
				return;
			}
		}
	}

	public override void ClickedTalkButton()
	{
		// Cycles through the first six talk lines, so `talkDialogs` needs at least six entries.
		// After the sixth click the index wraps to 0 and the talk button is disabled. For example,
		// clicks one to six show entries 0 to 5, and then the button turns off.
		string value = this.talkDialogs[this.chatIndex].GetLocalizedString();
		this.chatIndex++;
		if (this.chatIndex >= 6)
		{
			this.chatIndex = 0;
			if (this.talkButton)
			{
				this.talkButton.interactable = false;
			}
		}
		string message = Smart.Format(value, new
		{
			characterName = this.character.displayName
		});
		Dialog.displayDialog(message, "Okay", "");
	}

	/// <summary>
	/// Bots get a fixed dialog. If the seed panel has something that can be gifted, the real gift
	/// panel opens. Otherwise a joke line is shown for an inventory item that has not been tried
	/// yet, until the list runs out, at which point the gift button is disabled.
	/// </summary>
	public override void ClickedGiftButton()
	{
		if (this.character.isBot)
		{
			Dialog.displayDialog(73);
			return;
		}
		if (Toolbox.instance.seedPanelContainer.HasItemToGift())
		{
			Toolbox.instance.seedPanelContainer.openPanel(PanelType.SettlerGiftPanel);
			return;
		}
		if (this.itemTypesAvailable.Count == 0)
		{
			Dialog.displayDialog(74);
			this.giftButton.interactable = false;
			return;
		}
		Dialog.displayDialog(this.GetNextAvailableDialog(), LoadGiftStrings.GetKey("GiftSomethingElse"), LoadGeneralStrings.GetKey("Cancel"));
		// The dialog's second button calls this method again, so the player can step through the
		// remaining joke lines one at a time.
		Dialog.instance.btn1.onClick.AddListener(delegate()
		{
			this.ClickedGiftButton();
		});
	}

	/// <summary>
	/// Finds the first entry, in list order, whose item is in the inventory. It fills in "[c]" with
	/// the character's name and "[itemCount]" with the current count, and for non-male characters
	/// replaces "him" with "her". It then removes that entry from both lists so each line is used
	/// once. For example, with no sticks and 3 meat in the inventory, the meat line is returned and
	/// removed. If no listed item is held, a fixed fallback line is returned and the lists are
	/// unchanged.
	/// </summary>
	private string GetNextAvailableDialog()
	{
		for (int i = 0; i < this.itemTypesAvailable.Count; i++)
		{
			if (Inventory.instance.getItemCount(this.itemTypesAvailable[i]) > 0)
			{
				string text = this.itemDialogsAvailable[i].Replace("[c]", this.character.charName);
				text = text.Replace("[itemCount]", Inventory.instance.getItemCount(this.itemTypesAvailable[i]).ToString() ?? "");
				if (!this.character.isMale)
				{
					text = text.Replace("him", "her");
				}
				// The two lists are removed at the same index so they stay aligned. Removing from
				// only one would pair later items with the wrong lines.
				this.itemTypesAvailable.RemoveAt(i);
				this.itemDialogsAvailable.RemoveAt(i);
				return text;
			}
		}
		if (Game.useLocalization)
		{
			return LoadGiftStrings.GetKey("giftedEverything");
		}
		return "You have tried gifting every possible thing in your inventory so far and all of them sucked. I suggest not to try to gift anything new.";
	}

	/// <summary>
	/// Builds two parallel lists, item types and their lines, in a fixed order. That order defines
	/// the localization keys: the first pair becomes giftDialog000, the second giftDialog001, and
	/// so on. Inserting or reordering entries shifts every later key.
	/// </summary>
	private void InitDialog()
	{
		this.itemTypesAvailable.Add(ItemType.Stick);
		this.itemDialogsAvailable.Add("You have nothing meaningful to gift. What are you going to gift? That piece of wood you're holding?");
		this.itemTypesAvailable.Add(ItemType.Wormicide);
		this.itemDialogsAvailable.Add("I see you have raw vegetables. It ain't useless but not that [c] wants that disgusting thing. It's still dripping with farm soil!");
		this.itemTypesAvailable.Add(ItemType.Meat);
		this.itemDialogsAvailable.Add("You have raw meat? Ew. What would [c] do with that?");
		this.itemTypesAvailable.Add(ItemType.CookedMeat);
		this.itemDialogsAvailable.Add("Hmm, you have cooked meat. It's tasty but [c] here is a vegeterian.");
		this.itemTypesAvailable.Add(ItemType.Fish);
		this.itemDialogsAvailable.Add("You try to gift your fish. But who wants this stinky fish? Bet you don't have a golden fish, do you?");
		this.itemTypesAvailable.Add(ItemType.GoldFish);
		this.itemDialogsAvailable.Add("Oh. You actually have a golden fish. Sadly, [c] is allergic to gold.");
		this.itemTypesAvailable.Add(ItemType.Water);
		this.itemDialogsAvailable.Add("Oh water! This settler could use a drink, but maybe from a Water Tank instead of from your dust-filled inventory.");
		this.itemTypesAvailable.Add(ItemType.Seawater);
		this.itemDialogsAvailable.Add("You tried to gift one of your [itemCount] seawater. It's like water but salty, just like some people.<br><br>Anyway, in case you haven't noticed, seawater is all around us so I'm not sure it qualifies as a gift.");
		this.itemTypesAvailable.Add(ItemType.Food);
		this.itemDialogsAvailable.Add("Wow, you have a cooked meal. This settler could use a meal, but not from you. They only trust food from cookhouses. Unlike you, these settlers listen to their mummies: Don't accept gifts from strangers!");
		this.itemTypesAvailable.Add(ItemType.Charcoal);
		this.itemDialogsAvailable.Add("What's wrong with you? Did  you just try to gift [c] [itemCount] charcoal?");
		this.itemTypesAvailable.Add(ItemType.Bricks);
		this.itemDialogsAvailable.Add("You have [itemCount] bricks. Why not use them to build a nice big house for [c] instead?");
		this.itemTypesAvailable.Add(ItemType.Medicine);
		this.itemDialogsAvailable.Add("You try to gift medicine. But the only medicine [c] needs is safe distancing from you.");
		this.itemTypesAvailable.Add(ItemType.Sand);
		this.itemDialogsAvailable.Add("You have sand. But [c] thinks it's rough, irritating and it gets everywhere.");
		this.itemTypesAvailable.Add(ItemType.CookedVegetable);
		this.itemDialogsAvailable.Add("I know you have some cooked vegetables. But [c] doesn't like its colour.");
		this.itemTypesAvailable.Add(ItemType.CookedFish);
		this.itemDialogsAvailable.Add("You have cooked fish too, interesting. As you try to gift it, [c] tells you to put it back in the ocean. What? What a weirdo.");
		this.itemTypesAvailable.Add(ItemType.Glass);
		this.itemDialogsAvailable.Add("Glass is actually an interesting gift. Maybe shape it into a diamond and you can con some traders, but not [c] though.");
		this.itemTypesAvailable.Add(ItemType.Mindseeds);
		this.itemDialogsAvailable.Add("You try to gift some mind-reading seeds. But they quickly grow into bad thoughts, so you chuck them away.");
		this.itemTypesAvailable.Add(ItemType.Berries);
		this.itemDialogsAvailable.Add("Berries are great gifts! If only [c] was a bird.");
		this.itemTypesAvailable.Add(ItemType.Egg);
		this.itemDialogsAvailable.Add("You were about to gift your egg, but you began to question how it hasn't cracked yet after being stuffed with a gazillion other items in your inventory.<br><br>Meanwhile, [c] has already lost interest.");
		this.itemTypesAvailable.Add(ItemType.Chick);
		this.itemDialogsAvailable.Add("You tried to gift your chick. That's not a bad idea. It's cute, super fluffy and stuff. But it's dead.<br><br>Just kidding, it hibernates when placed in an inventory. Please don't try to gift a chick again.");
		this.itemTypesAvailable.Add(ItemType.Chicken);
		this.itemDialogsAvailable.Add("You tried to gift your chicken. [c] laughs at the absurdity of the situation and gained 10 happiness. Sadly, talking to you cost 10 happiness, so no change in happiness was detected.");
		this.itemTypesAvailable.Add(ItemType.FishingRod);
		this.itemDialogsAvailable.Add("Congratulations! [c] accepted your <color=blue>Fishing Rod</color> as a gift!");
		this.itemTypesAvailable.Add(ItemType.Poop);
		this.itemDialogsAvailable.Add("Of all things you have in your backpack, you have Penguin Poop. Great idea if trying to gift them a headache.");
		this.itemTypesAvailable.Add(ItemType.Herb);
		this.itemDialogsAvailable.Add("You try to gift a Herb. But it dropped into the ocean and disintegrated.");
		this.itemTypesAvailable.Add(ItemType.FruitSalad);
		this.itemDialogsAvailable.Add("You attempt to gift Fruit Punch. It looks good, tastes good and smells good, but [c] thinks you're trying to poison him.");
		this.itemTypesAvailable.Add(ItemType.Alcohol);
		this.itemDialogsAvailable.Add("You attempt to gift an alcohol. But the smell is so strong that [c] fainted for awhile. And not from the alcohol, but your body odour! Good job, when did you last bathe?");
		this.itemTypesAvailable.Add(ItemType.Hay);
		this.itemDialogsAvailable.Add("What is this? Hay? Does [c] look like a cow?");
		this.itemTypesAvailable.Add(ItemType.Rope);
		this.itemDialogsAvailable.Add("Rope? What a great gift to tie [c] up and throw him into the ocean!");
		this.itemTypesAvailable.Add(ItemType.Feather);
		this.itemDialogsAvailable.Add("Are you trying to gift a feather? Yea real useful for tickling [c] to death, assuming they don't first die from thirst or starvation in your clearly poorly managed settlement.");
		this.itemTypesAvailable.Add(ItemType.Panel);
		this.itemDialogsAvailable.Add("You have a bunch of knowledge to gift, but have not yet invented telepathy, so you can't actually transfer knowledge.");
		this.itemTypesAvailable.Add(ItemType.Worms);
		this.itemDialogsAvailable.Add("A mealworm? What kind of rotting flesh do you have in your inventory? Did you kill someone? Oh wait that's maggots. Sorry, wrong worm.");
		this.itemTypesAvailable.Add(ItemType.Metal);
		this.itemDialogsAvailable.Add("Steel? Weird gift, but okay. Maybe useful if [c] wants to put on weight.<br><br>Protip: [c] doesn't.");
		this.itemTypesAvailable.Add(ItemType.Plankton);
		this.itemDialogsAvailable.Add("Did you just try to gift Plankton? Plankton didn't appreciate that.");
		this.itemTypesAvailable.Add(ItemType.BrokenRadio);
		this.itemDialogsAvailable.Add("You tried to gift a radio, but it's broken. Nice try at scamming [c].");
		this.itemTypesAvailable.Add(ItemType.Radio);
		this.itemDialogsAvailable.Add("[c] thanks you for gifting your <color=blue>Radio</color> as a gesture of goodwill.");
		this.itemTypesAvailable.Add(ItemType.SugarCane);
		this.itemDialogsAvailable.Add("Great, you have [itemCount] Sugarcane to gift. If you guessed that [c] isn't going to accept it as a gift because of some weird reason, you're right!");
		this.itemTypesAvailable.Add(ItemType.Sugar);
		this.itemDialogsAvailable.Add("[c] looks at your flour. Would you like to gift it? Please click yes if you want to gift it. Quick, you have to click yes to gift it!<br><br>Click the buttons below if you do NOT want to gift.");
		this.itemTypesAvailable.Add(ItemType.Seeds);
		this.itemDialogsAvailable.Add("You try to gift some wheat but I think that's better gifted to chickens. Wait a minute, are you calling [c] a chicken?");
		this.itemTypesAvailable.Add(ItemType.CircuitBoard);
		this.itemDialogsAvailable.Add("What made you think that your circuit board made a good gift?<br><br>You really are gifted at gifting useless things.");
		this.itemTypesAvailable.Add(ItemType.CookedFishRaw);
		this.itemDialogsAvailable.Add("You gift [c] a sushi. They ate it, then vomitted it out because your inventory was too dusty.<br><br>You don't waste food, so you pick the vomitted Sushi back in your inventory.");
		this.itemTypesAvailable.Add(ItemType.Seaweed);
		this.itemDialogsAvailable.Add("You tried to gift some wet seaweed in your inventory, but they are too wet for [c] :(");
		this.itemTypesAvailable.Add(ItemType.DriedSeaweed);
		this.itemDialogsAvailable.Add("You tried to gift some dried seaweed in your inventory, but they are too dry for [c] :(");
		this.itemTypesAvailable.Add(ItemType.OreChunk);
		this.itemDialogsAvailable.Add("You have minerals, but it's just rocks. Terrible idea to gift these.");
		this.itemTypesAvailable.Add(ItemType.Mineral);
		this.itemDialogsAvailable.Add("Your raw minerals are just minerals... but more raw. Terrible gift as usual.");
		this.itemTypesAvailable.Add(ItemType.Recipe);
		this.itemDialogsAvailable.Add("What kind of a rubbish Recipe Book are you trying to gift? Disappears after one use?<br><br>[c] thinks it's a pile of baloney.");
		this.itemTypesAvailable.Add(ItemType.Bot);
		this.itemDialogsAvailable.Add("You have successfully gifted [c] a Bot! Until it had an error and climbed back into your inventory, so nothing was gifted.");
		this.itemTypesAvailable.Add(ItemType.DecryptingNodes);
		this.itemDialogsAvailable.Add("Your blueprint piece is a very peculiar gift, but does [c] look like a workshop to you?");
		this.itemTypesAvailable.Add(ItemType.Hammer);
		this.itemDialogsAvailable.Add("Are you sure you want to gift your Hammer? Yeah, I thought not.");
		this.itemTypesAvailable.Add(ItemType.SkeletonKey);
		this.itemDialogsAvailable.Add("[c] shrieked in horror as you tried to gift a bone. Now [c] is shivering on the far side of the settlement, fearing for his safety.");
		this.itemTypesAvailable.Add(ItemType.Book);
		this.itemDialogsAvailable.Add("This is actually a really nice book until you realise the title reads 'Survival at Sea for dummies', [c] is now questioning your leadership qualities.");
		this.itemTypesAvailable.Add(ItemType.Buff_Potion);
		this.itemDialogsAvailable.Add("You tried to gift a Level 1 Potion, but [c] is insulted that it's only level 1. Come back when you have a Level 2 Potion.");
		this.itemTypesAvailable.Add(ItemType.Buff_Potion2);
		this.itemDialogsAvailable.Add("You tried to gift a Level 2 Potion, but [c] was expecting a Level 99 potion. [c] called you a noob.");
		this.itemTypesAvailable.Add(ItemType.Cotton);
		this.itemDialogsAvailable.Add("This cotton is lovely, but may be more useful as a shirt. You contemplate tricking [c] into thinking it's cotton candy, but if they end up with diarrhea, you realise you need to clean that up.");
		this.itemTypesAvailable.Add(ItemType.Canvas);
		this.itemDialogsAvailable.Add("You decided to gift a canvas. Couldn't you have used the cotton to make a shirt instead?<br><br>What? Are they going to wrap themselves in toilet paper?");
		if (Game.useLocalization)
		{
			// With localization on, the English lines are thrown away and each line is reloaded
			// from its key by index, using a D3 format. For example, index 7 gives
			// "giftDialog007".
			this.itemDialogsAvailable = new List<string>();
			for (int i = 0; i < this.itemTypesAvailable.Count; i++)
			{
				this.itemDialogsAvailable.Add(LoadGiftStrings.GetKey("giftDialog" + i.ToString("D3")));
			}
		}
	}

	/// <summary>
	/// Editor context-menu helper that copies one semicolon-separated line per entry to the
	/// clipboard and also prints it. Each line holds the key, the item type and the text, for
	/// example "giftDialog000;Stick;…".
	/// </summary>
	[ContextMenu("PrintCopyItemDialogs")]
	private void PrintCopyItemDialogs()
	{
		string text = "";
		int num = 0;
		foreach (string text2 in this.itemDialogsAvailable)
		{
			text += string.Format("giftDialog{0:D3};{1};{2}\n", num, this.itemTypesAvailable[num], text2);
			num++;
		}
		GUIUtility.systemCopyBuffer = text;
		MonoBehaviour.print(text);
	}

	[Header("Auto Assigned")]
	private string defaultMovementSpdText = "";

	public GameObject humanTooltips;

	public GameObject overdriveTooltips;

	[Tooltip("This is true for the player's Character panel in the menu, and false for the settlers' CharPanel info panel")]
	public bool isMenuPanel;

	public Transform traitIconsGroup;

	public Button assignedBuilingButton;

	public Image assignedBuildingIcon;

	public Image assignedResourceIcon;

	public PopupScript movementSpdPopup;

	public LocalizedString movementSpeedTooltipStringReference;

	public Transform cooldownIconGroup;

	[Header("Buff Display")]
	public Transform buffIconGroup;

	/// <summary>
	/// Filled in Awake from the buff icon group when one is assigned. Update refreshes each icon
	/// against the bound character.
	/// </summary>
	public CharPanelBuffIcon[] buffIcons;

	public LocalizedString[] talkDialogs;

	/// <summary>
	/// Set by OpenPanel and read by Update and every click handler. It must be assigned before the
	/// panel is updated or clicked.
	/// </summary>
	public Character character;

	/// <summary>
	/// Cached in Awake. The last element doubles as the injury or accessory slot in OpenPanel.
	/// </summary>
	public TraitIcon[] traitIcons;

	public CharCooldownIcon[] charCooldownIcons;

	/// <summary>
	/// Index of the next talk line, kept between 0 and 5 by ClickedTalkButton.
	/// </summary>
	private int chatIndex;

	/// <summary>
	/// Parallel to `itemDialogsAvailable` by index. Entries are removed in pairs as lines are used,
	/// and the gift button is disabled once this list is empty.
	/// </summary>
	public List<ItemType> itemTypesAvailable = new List<ItemType>();

	public List<string> itemDialogsAvailable = new List<string>();
}
