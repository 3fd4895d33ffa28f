/*
 * Runs one attribute upgrade panel. Awake reads the attribute from the object's name, ManualStart
 * sets texts and button listeners, and ManualUpdate refreshes labels, the buy amount and the
 * blocker. Prices come from GetCostAtLevel, and cost adds them up over amountToBuy levels starting
 * at baseLevel. ClickedBuy raises the saved base level in Game.current, recalculates Turtle's
 * stats and adds the gained maximum to HP or MP. VIT, AGI, INT and LUK panels stay blocked until a
 * prerequisite stat reaches minimumStatReq.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NaughtyAttributes;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AttributePanel : BuyButton
{
	public const int ATTRIBUTE_COUNT = 6;
	public Action onToggleAutobuy;
	public EnhanceButton enhanceButton;
	public ShortcutKeyText shortcutKeyText;
	public TMP_Text titleText;
	public TMP_Text descText;
	public TMP_Text costText;
	public TMP_Text lvUpText;
	public TMP_Text blockerText;
	public PopupScript popupScript;
	public Button buyBtn;
	public GameObject buyBtnShortcutKey;
	public Button autoLvBtn;
	public GameObject coin;
	public GameObject blocker;
	private string attributeNameFull;
	private string attributeName;
	private string statName;
	private bool isPercentageStat;
	private double statGainPerLevel = 1.0;
	private AttributeType statRequired = AttributeType.None;
	private int minimumStatReq = 20;

	public GameObject demoBlocker;

	private float lastPurchaseEffectTime = 0f;
	private const float purchaseEffectCooldown = 0.05f;

	public struct LevelBand
	{
		public int length;
		public double perLevelMult;
		public LevelBand(int length, double perLevelMult) { this.length = length; this.perLevelMult = perLevelMult; }
	}

	public static class LevelScaling
	{
		/// <summary>
		/// Computes a cost multiplier over a sequence of bands.
		/// Each band contributes up to <c>length</c> levels at its <c>perLevelMult</c>
		/// before falling through to the next band; the last band extends to the cap.
		/// </summary>
		public static double ComputeMultiplier(int level, IReadOnlyList<LevelBand> bands)
		{
			// Levels at or below zero give no growth. Each band uses up to its length of the
			// remaining levels, so level 120 with the default bands gives 1.07^50 * 1.06^50 *
			// 1.05^20. Zero-length bands are skipped, and levels left after the last band add
			// nothing.
			if (level <= 0) return 1.0;
			double mult = 1.0;
			int remaining = level;
			for (int i = 0; i < bands.Count && remaining > 0; i++)
			{
				int bandLen = System.Math.Min(remaining, bands[i].length);
				if (bandLen > 0)
				{
					mult *= System.Math.Pow(bands[i].perLevelMult, bandLen);
					remaining -= bandLen;
				}
			}
			return mult;
		}
	}

	public double GetCostAtLevel(int level)
	{
		double baseCost = this.GetBaseCost();
		double growth;
		// Fast mode overrides every attribute with a flat 5% per level, ahead of the AGI, INT and
		// banded cases.
		if (Game.isFast)
			growth = System.Math.Pow(1.05, level);
		else if (attributeType == AttributeType.AGI)
			growth = System.Math.Pow(1.1, level);
		else if (attributeType == AttributeType.INT)
			growth = System.Math.Pow(1.1, level);
		else
		{
			// The last band's int.MaxValue length covers every level past 500, so growth never
			// runs out of bands.
			LevelBand[] bands = new[]
			{
				new LevelBand(  50, 1.070),
				new LevelBand(  50, 1.060),
				new LevelBand( 100, 1.050),
				new LevelBand( 100, 1.040),
				new LevelBand( 200, 1.045),
				new LevelBand( int.MaxValue, 1.048)
			};
			growth = LevelScaling.ComputeMultiplier(level, bands);
		}
		// The result is rounded to whole gold and never falls below 1, after Turtle's gold cost
		// multiplier is applied.
		return System.Math.Max(System.Math.Round(baseCost * growth * Turtle.instance.attributeGoldCostMult), 1.0);
	}

	public bool isAutoLevel => Game.current.autoLevelStats[index];
	/// <summary>
	/// Only baseLevel is bought and saved; the displayed level adds bonus points from Turtle's
	/// current stats over its base stats.
	/// </summary>
	public int level => this.baseLevel + this.bonusLevel;
	private int baseLevel
	{
		get => Game.current.statLevels[index];
		set => Game.current.statLevels[index] = value;
	}

	private int bonusLevel => Turtle.instance.stats[index] - Turtle.instance.baseStats[index];

	private int maxLevel
	{
		get
		{
			switch (attributeType)
			{
				case AttributeType.AGI:
					return 800;
				case AttributeType.LUK:
					return 1000;
				default:
					// Without hasMaxStatsAndSkills the cap is 9999; with it, the cap is 2000 plus
					// the ASC_MaxAttributeLevels perk power.
					if (!Main.instance.gameData.hasMaxStatsAndSkills) return 9999;
					return 2000 + Perks.instance.GetPerkPower(SkillId.ASC_MaxAttributeLevels);
			}
		}
	}

	/// <summary>
	/// Compares the bought level only, so bonus levels never count toward the cap.
	/// </summary>
	public bool isMaxed => baseLevel >= maxLevel;
	public int index { get; private set; }
	public double cost
	{
		get
		{
			double num = 0.0;
			// Sums one price per level bought. With amountToBuy 3 at baseLevel 10 it adds the
			// costs of levels 10, 11 and 12; with 0 it returns 0.
			for (int i = 0; i < amountToBuy; i++)
			{
				num += GetCostAtLevel(baseLevel + i);
			}
			return num;
		}
	}

	public AttributeType attributeType { get; private set; }

	private int GetBaseCost()
	{
		// Outside jam mode base costs double, for example VIT costs 400 instead of 200. STR, STA
		// and any other type fall to the default of 5 * i.
		int i = Game.isJam ? 1 : 2;
		switch (attributeType)
		{
			case AttributeType.VIT:
				return 200 * i;
			case AttributeType.AGI:
				return 500 * i;
			case AttributeType.INT:
				return 400 * i;
			case AttributeType.LUK:
				return 2500 * i;
			default:
				return 5 * i;
		}
	}

	/// <summary>
	/// Adds level prices one by one until the running total would exceed the player's gold, a level
	/// past maxLevel is reached, or 1000 levels are counted. ManualUpdate clamps the result against
	/// maxLevel afterwards.
	/// </summary>
	public int CalculateMaxAffordable()
	{
		int maxAffordable = 0;
		double totalCost = 0;

		// Calculate how many levels we can afford
		do
		{
			double nextCost = GetCostAtLevel(baseLevel + maxAffordable);
			if (totalCost + nextCost > Game.current.gold || (baseLevel + maxAffordable) > maxLevel)
				break;

			totalCost += nextCost;
			maxAffordable++;
		} while (maxAffordable < 1000); // Safety cap to prevent infinite loop

		// Keeps at least one level so the panel still shows a price when nothing is affordable.
		if (maxAffordable < 1)
			maxAffordable = 1;

		return maxAffordable;
	}

	public bool isLocked { get; private set; }
	public bool isBlocked => blocker.activeSelf;
	public bool isLockedOrBlocked => isLocked || isBlocked;

	private void Awake()
	{
		// The attribute is the enum value at the index taken from the object name, so renaming the
		// object changes which attribute the panel handles.
		index = Toolbox.GetIndex(name);
		attributeType = (AttributeType)index;
		switch (attributeType)
		{
			case AttributeType.STR:
				shortcutKeyText.variableName = "strKey";
				return;
			case AttributeType.STA:
				shortcutKeyText.variableName = "staKey";
				return;
			case AttributeType.VIT:
				shortcutKeyText.variableName = "vitKey";
				return;
			case AttributeType.AGI:
				shortcutKeyText.variableName = "agiKey";
				return;
			case AttributeType.INT:
				shortcutKeyText.variableName = "intKey";
				return;
			case AttributeType.LUK:
				shortcutKeyText.variableName = "lukKey";
				return;
		}
	}

	/// <summary>
	/// Sets the full name, the stat label and the per-level gain from Turtle's constants. AGI and
	/// LUK are marked as percentages so the description adds "%".
	/// </summary>
	public void SetStatGainPerLevelTexts()
	{
		switch (attributeType)
		{
			case AttributeType.STR:
				attributeNameFull = "Strength";
				statName = LoadGeneralStrings.GetKey("Damage");
				statGainPerLevel = Turtle.DmgPerStr;
				break;
			case AttributeType.STA:
				attributeNameFull = "Stamina";
				statName = LoadGeneralStrings.GetKey("Max HP");
				statGainPerLevel = Turtle.HpPerSta;
				break;
			case AttributeType.VIT:
				attributeNameFull = "Vitality";
				statName = LoadGeneralStrings.GetKey("HP Regen");
				statGainPerLevel = Turtle.HpRegenPerVit;
				break;
			case AttributeType.AGI:
				attributeNameFull = "Agility";
				statName = LoadGeneralStrings.GetKey("Attack speed");
				statGainPerLevel = Turtle.atkSpeedPercentPerAgi;
				isPercentageStat = true;
				break;
			case AttributeType.INT:
				attributeNameFull = "Intelligence";
				statName = LoadGeneralStrings.GetKey("Max MP");
				statGainPerLevel = Turtle.MpPerInt;
				break;
			case AttributeType.LUK:
				attributeNameFull = "Luck";
				statName = LoadGeneralStrings.GetKey("Crit Dmg");
				statGainPerLevel = Turtle.CritDmgPerLuk;
				isPercentageStat = true;
				break;
		}
		// In English the title is just "Strength"; in other languages the localized name follows
		// in brackets.
		popupScript.title = attributeNameFull + (Game.IsEnglish ? "" : " (" + LoadGeneralStrings.GetKey(attributeNameFull) + ")");
	}

	public int amountToBuy = 1;
	public void ManualStart()
	{

		SetStatGainPerLevelTexts();
		attributeName = LoadGeneralStrings.GetAttributeName(attributeType);
		buyBtn.onClick.AddListener(ClickedBuy);
		autoLvBtn.onClick.AddListener(ClickedAutoLevel);
		if (statRequired != AttributeType.None)
		{
			SetActive(false);
		}
		// Subscribing only while blocked at start lets the blocker clear as soon as a stat
		// recalculation lifts the prerequisite.
		this.UpdateBlockerActiveSelf();
		if (blocker.activeSelf)
		{
			Turtle.instance.onRecalculateStats += this.UpdateBlockerActiveSelf;
		}
	}

	private void ClickedAutoLevel()
	{
		// The toggle is stored per attribute in the save data, and listeners are told so the
		// auto-buy state can update.
		Game.current.autoLevelStats[index] = !Game.current.autoLevelStats[index];
		this.onToggleAutobuy?.Invoke();
	}

	public void ClickedBuy()
	{
		// The Equipless challenge blocks buying outright.
		if (Game.current.IsDoingChallenge(ChallengeId.Equipless)) return;
		// Buys only below the cap, when CheckIfEnoughGold accepts the total cost of amountToBuy
		// levels.
		if (baseLevel < maxLevel && Toolbox.CheckIfEnoughGold(cost))
		{
			this.baseLevel += this.amountToBuy;
			// The old maxima are captured before recalculation so the difference is exactly the
			// gain. If max HP goes from 100 to 130, 30 HP is added.
			double a = Turtle.instance.hpBar.maxValue;
			double mp = Turtle.instance.mpBar.maxValue;
			Turtle.instance.RecalculateStats();
			if (this.attributeType == AttributeType.STA)
				Turtle.instance.hpBar.gainHealth(Turtle.instance.hpBar.maxValue - a, false, false);
			if (this.attributeType == AttributeType.INT)
				Turtle.instance.mpBar.gainHealth(Turtle.instance.mpBar.maxValue - mp, false, false);
			// Floating text and level-up effects wait until offline progress has been granted.
			if (Toolbox.instance.grantOfflineRewards.hasFinishedGrantingOfflineProgress)
			{
				// Limit visual effects to prevent spam when buying rapidly
				if (Time.time - lastPurchaseEffectTime >= purchaseEffectCooldown)
				{
					ObjectPool.createText("<color=#ff44ff>" + this.attributeName + " +" + this.amountToBuy.ToString() + "</color>", Turtle.instance.transform.position);
					ObjectPool.createObject("Lvl up Green", null, Turtle.instance.transform.position);
					lastPurchaseEffectTime = Time.time;
				}
			}
			UIManager.instance.attributePanelManager.onBuyAttribute?.Invoke();
			this.OnPurhcaseSuccessPlayParticleEffectsAndSound();
		}
	}

	public void ManualUpdate()
	{
		// Shows, for example, "STR: 25 (20+5)" when 5 of the 25 levels come from bonuses.
		titleText.text = $"{attributeName}: {level}" + (bonusLevel > 0 ? $" ({baseLevel}+{bonusLevel})" : "");
		descText.text = statName + " +" + Game.ConvertToString(statGainPerLevel, true) + (isPercentageStat ? "%" : "");
		if (attributeType == AttributeType.INT)
		{
			descText.text += "\n" + LoadGeneralStrings.GetKey("MP Regen") + " +" + Game.ConvertToString(Turtle.MpRegenPerInt, true);
		}
		else if (attributeType == AttributeType.LUK && Turtle.CritRatePerLuk > 0)
		{
			descText.text += "\n" + LoadGeneralStrings.GetKey("Crit Rate") + " +" + Turtle.CritRatePerLuk + "%";
		}
		// A maxed panel sets amountToBuy to 0 and disables the buy button, so cost drops to 0.
		if (isMaxed)
		{
			lvUpText.text = LoadGeneralStrings.GetKey("Maxed");
			costText.color = Color.black;
			costText.text = "-";
			amountToBuy = 0;
			buyBtn.interactable = false;
			if (coin.activeSelf)
				coin.SetActive(false);
		}
		else
		{
			lvUpText.text = LoadGeneralStrings.GetKey("Lv Up") + " +" + amountToBuy.ToString();
			costText.text = Game.ConvertToString(cost);
			// Colour and sprite use the cost of the current amountToBuy, read before the
			// max-affordable amount is recalculated below, so a new amount shows on the next
			// update.
			costText.color = Game.current.gold >= cost ? Color.black : Color.red;
			buyBtn.image.sprite = Game.current.gold >= cost ? SpriteCache.instance.button_green : SpriteCache.instance.button_grey;
			if (UIManager.instance.setBuyQuantityButton.isBuyMaxAffordable)
			{
				amountToBuy = CalculateMaxAffordable();
			}
			// Trims the amount to the cap. AGI at base 795 with an amount of 10 becomes 5.
			if (amountToBuy + baseLevel > maxLevel)
				amountToBuy = maxLevel - baseLevel;
		}
		autoLvBtn.image.sprite = isAutoLevel ? SpriteCache.instance.button_green : SpriteCache.instance.button_red;
		string expBonus = "";
		if (Main.instance.gameData.hasExp)
		{
			expBonus = $"\n{LoadGeneralStrings.GetKey("Level")}: {EXPBonuses.AllStats}";
		}
		// The popup splits the attribute by source, with the experience line only when hasExp is
		// set.
		popupScript.body = $"{LoadGeneralStrings.GetKey("Base")}: {baseLevel}\n{LoadGeneralStrings.GetKey("Equipment")}: {Turtle.instance.equipStats[index]}\n{LoadGeneralStrings.GetKey("Skills")}: {Turtle.instance.perkStats[index]}{expBonus}\n{LoadGeneralStrings.GetKey("Potions")}: {Turtle.instance.allStatsFromPotions}\n{LoadGeneralStrings.GetKey("Ascension")}: {Turtle.instance.ascensionStats[index]}";
		this.UpdateBlockerActiveSelf();
	}

	/// <summary>
	/// Sets the prerequisite: VIT needs STA, AGI needs INT, INT needs STR and LUK needs AGI. STR
	/// and STA panels have their blocker hidden.
	/// </summary>
	private void UpdateBlockerActiveSelf()
	{
		if (this.attributeType == AttributeType.VIT)
		{
			statRequired = AttributeType.STA;
		}
		else if (attributeType == AttributeType.AGI)
		{
			statRequired = AttributeType.INT;
		}
		else if (attributeType == AttributeType.INT)
		{
			statRequired = AttributeType.STR;
		}
		else if (attributeType == AttributeType.LUK)
		{
			statRequired = AttributeType.AGI;
		}
		else if (blocker.activeSelf)
		{
			blocker.SetActive(false);
		}
		// The prompt and unlock check run only while both the blocker and the panel are active.
		// The blocker hides once the required stat reaches minimumStatReq (20).
		if (blocker.gameObject.activeSelf && gameObject.activeSelf)
		{
			blockerText.text = string.Format(LoadMessageStrings.GetKey("Reach {0} {1} to unlock"), "<color=yellow>" + minimumStatReq.ToString(), statRequired.ToString() + "</color>");
			if (Turtle.instance.GetStat(statRequired) >= minimumStatReq)
			{
				blocker.SetActive(false);
			}
		}
		if (this.statRequired != AttributeType.None)
		{
			// Looks one step further back in the chain. A hidden AGI panel needs INT, which needs
			// STR, so it appears once STR reaches the minimum. This relies on the other panel
			// having already set its own statRequired.
			AttributeType attributeType = UIManager.instance.attributePanelManager.GetPanel(this.statRequired).statRequired;
			if (attributeType != AttributeType.None && !gameObject.activeSelf)
			{
				SetActive(Turtle.instance.GetStat(attributeType) >= minimumStatReq);
			}
		}
	}

	private void SetActive(bool isActive)
	{
		gameObject.SetActive(isActive);
	}
}
