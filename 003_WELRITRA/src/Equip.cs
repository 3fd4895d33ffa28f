/*
 * Describes one serializable piece of equipment and derives all of its bonus lines from its type,
 * rarity and tier. The constructor stores those inputs and immediately calls RecalculateStats.
 * That method turns rarity and tier into one base number, then fills only the fields that belong
 * to the item's type, with random rolls for some lines. GetText1 and displayName turn the
 * resulting fields into rich-text strings for the UI, and shardValue prices the item when it is
 * broken down. Several results also read global state at the moment they are computed: GameData
 * flags, the current Game's challenges, the ascension multiplier and perk power.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Equip
{
	public EquipType type = EquipType.None;

	/// <summary>
	/// Marked NonSerialized, so it is not saved with the rest of the item and reads as zero after
	/// loading.
	/// </summary>
	[NonSerialized] public int stars = 0;
	public int level;
	public Rarity rarity;
	public int tier;
	/// <summary>
	/// Only fishing rods set this inside RecalculateStats; any value whose integer is above zero
	/// also receives a skillLevel there.
	/// </summary>
	public SkillId skillId = SkillId.None;

	/// <summary>
	/// EquipButton clears this when the item is clicked or its button is disabled, which hides the
	/// new badge.
	/// </summary>
	public bool isNew = true;
	public bool isLocked = false;

	/// <summary>
	/// The six primary stats, read by GetStat as indexes 0 to 5; they are the only fields rescaled
	/// by the Equipless challenge multiplier.
	/// </summary>
	public int str;
	public int sta;
	public int vit;
	public int agi;
	public int intelligence;
	public int luk;
	public int defense;
	public float critRate;
	public float critDmg;
	public float cannonPercentDamage;
	public float dmgReductionPercent;
	public float damagePercentBonus;
	public float attackSpeedPercentBonus;
	public float hpPercentBonus;
	public float mpPercent;
	public float healHpPercentPerSec;
	public float hpRegenPercent;
	public float mpRegenPercent;
	public float moveSpeedAdditive;
	public float moveSpeedPercent;
	public float jetpackSpeedPercent;
	public float minDmgPercent;
	public float maxDmgPercent;
	public float extraHitChance;
	public float goldPercent;
	public float expPercent;
	public float equipDropPercent;
	public float itemDropPercent;
	public float essencePercentBonus;
	public float fishingSpeedPercentBonus;
	public float fishValuePercentBonus;
	public float pearlBonusPercent;
	public float chanceToNotConsumeMana;
	public int fishSoldByMerchant;
	public int skillLevel;
	public float ignoreEnemyDefense;
	public float sentinelExpPercentBonus;
	public float dungeonBossExpPercentBonus;
	public float expTnlPercentReduction;
	public float chanceOf5xEXP;
	public float doubleExpOrbChance;
	public float percentChanceOfAdditionalOneGrowthPoint;
	public float percentChanceOfAdditionalTwoGrowthPoint;

	/// <summary>
	/// Stats are filled here, so the random lines are rolled once per construction and callers need
	/// not call RecalculateStats themselves.
	/// </summary>
	public Equip(EquipType type, Rarity rarity, int tier, int level)
	{
		this.type = type;
		this.rarity = rarity;
		this.tier = tier;
		this.level = level;
		RecalculateStats();
	}

	/// <summary>
	/// Worked example with level 10, a rarity whose integer is 2, tier 3, an ascension multiplier
	/// of 1 and no perk power: 28 × 1.44 × 1.08 = 43.55, which rounds to 44 shards.
	/// </summary>
	public int shardValue
	{
		get
		{
			//Note: Ascension.ShardMultiplier and Perk power affects how much Earth Gem Shards they give
			float baseValue = 10f + level * 1.8f;

			//1.2 ^ rarity
			float rarityMultiplier = Mathf.Pow(1.2f, (int)rarity); 

			float tierMultiplier = 1f + (tier - 1) * 0.04f;

			//Multiplier to tweak balance
			float ascensionMultiplier = Ascension.ShardMultiplier;

			// Perk power is read as a percentage, so a power of 25 gives a factor of 1.25.
			float owlsForesight = (100f + Perks.instance.GetPerkPower2(SkillId.Owls_Foresight))/100;

			return Mathf.RoundToInt(baseValue * rarityMultiplier * tierMultiplier * ascensionMultiplier * owlsForesight);
		}
	}

	/// <summary>
	/// Indexes outside 0 to 5 return 0.
	/// </summary>
	public int GetStat(int index)
	{
		switch(index)
		{
			case 0:
				return str;
			case 1:
				return sta;
			case 2:
				return vit;
			case 3:
				return agi;
			case 4:
				return intelligence;
			case 5:
				return luk;
		}
		return 0;
	}

	/// <summary>
	/// Assigns only the fields that the item's type and rarity reach, and never zeroes the others.
	/// All rarity tests compare enum integers, so "at or above X" follows the Rarity enum order.
	/// </summary>
	public void RecalculateStats()
	{
		int baseStat = 0;
		int uniqueStat = 0;
		int statConst = 3;
		// For a rarity whose integer is 2 at tier 3, the loop adds 3×4 + 4×4 = 28, and the next
		// line adds (3+2)×3 = 15, giving a baseStat of 43.
		for(int n = 0; n < (int)rarity; n++)
		{
			baseStat += (statConst + n) * 4;
		}
		
		int t = tier;
		baseStat += (statConst + (int)rarity) * t;
		// uniqueStat keeps the value from before the rarity boost below; only the belt's crit rate
		// uses it.
		uniqueStat = baseStat;

		// Shoes skip the Legendary, Mystic and Ancient boosts. The int cast truncates, so 43 at
		// Legendary becomes 47 (from 47.3).
		if(type != EquipType.Shoe)
		{
			switch(rarity)
			{
				case Rarity.Legendary:
					baseStat = (int)(baseStat * 1.1f);
					break;
				case Rarity.Mystic:
					baseStat = (int)(baseStat * 1.2f);
					break;
				case Rarity.Ancient:
					baseStat = (int)(baseStat * 1.3f);
					break;
			}
		}

		//Weapon: gets agi
		if(type == EquipType.Weapon)
		{
			// CeilToInt rounds a half upward, so a baseStat of 43 gives 22 agility.
			agi = Mathf.CeilToInt(baseStat / 2f);
			if((int)rarity >= (int)Rarity.Uncommon)
			{
				cannonPercentDamage = baseStat;
			}
			if((int)rarity >= (int)Rarity.Rare)
			{
				// With the new-lines flag and a rarity of Mystic or higher, both damage lines are
				// set. Otherwise a 50/50 roll picks one, so two items built from identical inputs
				// can differ.
				if((int)rarity >= (int)Rarity.Mystic && GameData.HasNewEquipmentStatLines)
				{
					minDmgPercent = baseStat * 0.2f;
					maxDmgPercent = baseStat * 0.2f;
				}
				else if(UnityEngine.Random.Range(0, 2) == 0)
				{
					minDmgPercent = baseStat * 0.2f;
				}
				else
				{
					maxDmgPercent = baseStat * 0.2f;
				}
			}
		}

		//Glove: gets str
		if(type == EquipType.Glove)
		{
			str = baseStat;
			if((int)rarity >= (int)Rarity.Uncommon)
			{
				damagePercentBonus = baseStat;
			}
			if((int)rarity >= (int)Rarity.Rare)
			{
				if((int)rarity >= (int)Rarity.Mystic && GameData.HasNewEquipmentStatLines)
				{
					minDmgPercent = baseStat * 0.2f;
					maxDmgPercent = baseStat * 0.2f;
				}
				else if(UnityEngine.Random.Range(0, 2) == 0)
				{
					minDmgPercent = baseStat * 0.2f;
				}
				else
				{
					maxDmgPercent = baseStat * 0.2f;
				}
			}

			// Epic items at tier 2 or higher get 0.2 per tier. For Legendary and above, the chance
			// starts at 2 plus the number of rarity steps past Legendary and adds 0.2 per tier
			// above 1; Legendary at tier 3 gives 2.4.
			if(rarity == Rarity.Epic && t >= 2)
			{
				extraHitChance = 0.2f * t;
			}
			else
			{
				if((int)rarity >= (int)Rarity.Legendary)
				{
					extraHitChance = (int)rarity - (int)Rarity.Legendary + 2;
					extraHitChance += 0.2f * (t - 1);
				}
			}

			// Ancient and above overwrite the Mystic value, giving 9 plus the tier instead of 4
			// plus the tier.
			if((int)rarity >= (int)Rarity.Mystic && GameData.HasNewEquipmentStatLines)
			{
				ignoreEnemyDefense = 4 + tier;

				if((int)rarity >= (int)Rarity.Ancient)
				{
					ignoreEnemyDefense = 9 + tier;
				}
			}
		}

		//Topwear: gets sta
		if(type == EquipType.Topwear)
		{
			sta = baseStat;
			if((int)rarity >= (int)Rarity.Uncommon)
			{
				hpPercentBonus = baseStat;
			}
		}

		//Pants: gets vit
		if(type == EquipType.Pants)
		{
			vit = baseStat;
			if((int)rarity >= (int)Rarity.Rare)
			{
				hpRegenPercent = baseStat * 0.5f;
			}
			if(GameData.HasNewEquipmentStatLines)
			{
				// This count is positive only from Legendary upward, so a Legendary at tier 3
				// heals 1 + 0.2 = 1.2 percent per second.
				int numLegendaryOrAbove = ((int)rarity - (int)Rarity.Legendary) + 1;
				if(numLegendaryOrAbove > 0)
				{
					//Scales with tier
					healHpPercentPerSec = numLegendaryOrAbove + 0.1f * (tier-1);
				}
			}
		}

		//Cape: gets int
		if(type == EquipType.Cape)
		{
			// Rounds to two thirds of baseStat, so 47 gives 31 intelligence.
			intelligence = Mathf.RoundToInt(baseStat * 0.666f);
			if((int)rarity >= (int)Rarity.Uncommon)
			{
				mpPercent = 0.4f * baseStat;
			}
			if((int)rarity >= (int)Rarity.Rare)
			{
				mpRegenPercent = baseStat * 0.4f;
			}
			if((int)rarity >= (int)Rarity.Legendary && GameData.HasNewEquipmentStatLines)
			{
				chanceToNotConsumeMana = baseStat * 0.05f;
			}
		}


		//Book: SENTINEL EXP
		if(type == EquipType.Book)
		{
			sentinelExpPercentBonus = baseStat;

			if((int)rarity >= (int)Rarity.Uncommon)
			{
				//SENTINEL BOSS EXP
				dungeonBossExpPercentBonus = baseStat;
			}

			// The EXP-to-level reduction is capped at 90 percent however large baseStat grows.
			if((int)rarity >= (int)Rarity.Rare)
			{
				//%EXPToLevelUp
				expTnlPercentReduction = Mathf.Min(0.25f * baseStat, 90);
			}

			if((int)rarity >= (int)Rarity.Epic)
			{
				//%ChanceToGetDoubleEXPOrb
				doubleExpOrbChance = baseStat * 0.2f;
			}

			if((int)rarity >= (int)Rarity.Legendary)
			{
				//%ChanceToGet5xExp
				chanceOf5xEXP = baseStat * 0.1f;
			}

			// The one-point growth line needs exactly Mystic; Ancient and above get the two-point
			// line instead.
			if((int)rarity == (int)Rarity.Mystic)
			{
				percentChanceOfAdditionalOneGrowthPoint = 15 + tier * 5;
			}

			if((int)rarity >= (int)Rarity.Ancient)
			{
				percentChanceOfAdditionalTwoGrowthPoint = 15 + tier * 5;
			}
		}
		
		//Ring, Pendant
		if(type == EquipType.Ring || type == EquipType.Pendant)
		{
			//First line is always Gold or Essence
			switch(UnityEngine.Random.Range(0, 2))
			{
				case 0:
					goldPercent = baseStat;
					break;
				case 1:
					essencePercentBonus = baseStat * 2; //Strong!
					break;
			}

			if((int)rarity >= (int)Rarity.Uncommon)
			{
				switch(UnityEngine.Random.Range(0, 2))
				{
					case 0:
						equipDropPercent = baseStat;
						break;
					case 1:
						itemDropPercent = baseStat;
						break;
				}
			}

			//Potential line
			int potentialLine = 0;
			// A potential roll happens from Rare upward. Each roll writes baseStat, or double for
			// essence, into one of four fields, so a roll that lands on a field that is already
			// set only rewrites the same value and the item shows fewer distinct lines.
			if((int)rarity >= (int)Rarity.Rare)
			{
				potentialLine = 20;
			}
			if((int)rarity >= (int)Rarity.Epic)
			{
				potentialLine = 33;
			}
			if((int)rarity >= (int)Rarity.Legendary)
			{
				potentialLine = 50;
			}
			if((int)rarity >= (int)Rarity.Mystic)
			{
				potentialLine = 75;
			}
			if((int)rarity >= (int)Rarity.Ancient)
			{
				potentialLine = 100;
			}
			if(potentialLine > 0)
			{
				switch(UnityEngine.Random.Range(0, 4))
				{
					case 0:
						goldPercent = baseStat;
						break;
					case 1:
						essencePercentBonus = baseStat * 2;
						break;
					case 2:
						equipDropPercent = baseStat;
						break;
					case 3:
						itemDropPercent = baseStat;
						break;
				}
			}


			//Second potential line
			int secondPotentialLine = 0;
			// Mystic and above get one more four-way roll of the same kind.
			if((int)rarity >= (int)Rarity.Mystic)
			{
				secondPotentialLine = 5;
			}
			if((int)rarity >= (int)Rarity.Ancient)
			{
				secondPotentialLine = 25;
			}

			if(secondPotentialLine > 0)
			{
				switch(UnityEngine.Random.Range(0, 4))
				{
					case 0:
						goldPercent = baseStat;
						break;
					case 1:
						essencePercentBonus = baseStat * 2;
						break;
					case 2:
						equipDropPercent = baseStat;
						break;
					case 3:
						itemDropPercent = baseStat;
						break;
				}
			}

			//EXP %
			int tierNeededForExp = 5;
			// The tier needed for the EXP line drops by one per rarity step from Epic upward:
			// Legendary needs tier 3 and Ancient any tier. Nothing is added unless gameData.hasExp
			// is set.
			if((int)rarity >= (int)Rarity.Epic)
			{
				tierNeededForExp = 4;
			}
			if((int)rarity >= (int)Rarity.Legendary)
			{
				tierNeededForExp = 3;
			}
			if((int)rarity >= (int)Rarity.Mystic)
			{
				tierNeededForExp = 2;
			}
			if((int)rarity >= (int)Rarity.Ancient)
			{
				tierNeededForExp = 1;
			}
			if(Main.instance.gameData.hasExp && tier >= tierNeededForExp)
			{
				expPercent = baseStat;
			}
		}

		//Belt: gets luk
		if(type == EquipType.Belt)
		{
			luk = Mathf.RoundToInt(baseStat * 0.666f);
			if((int)rarity >= (int)Rarity.Uncommon)
			{
				critDmg = baseStat * 0.4f;
			}
			if((int)rarity >= (int)Rarity.Rare)
			{
				// Crit rate uses uniqueStat, so it does not grow with the Legendary to Ancient
				// boost.
				critRate = 0.2f * uniqueStat;
			}
		}

		//Shoulderpad: gets def
		if(type == EquipType.Shoulderpad)
		{
			// Defense is an integer at three times baseStat, so 47 gives 141.
			defense = baseStat * 3;
			if((int)rarity >= (int)Rarity.Uncommon)
			{
				dmgReductionPercent = 0.2f * baseStat;
			}
		}

		//Shoe
		if(type == EquipType.Shoe)
		{
			// Scales down to metres per second, so a baseStat of 43 shows as 0.43 m/s.
			moveSpeedAdditive = baseStat * 0.01f;
			if((int)rarity >= (int)Rarity.Uncommon)
			{
				moveSpeedPercent = baseStat * 0.2f;
			}
			if((int)rarity >= (int)Rarity.Rare)
			{
				jetpackSpeedPercent = baseStat * 0.5f;
			}
		}

		//Fishing Rod
		if(type == EquipType.Fishing_Rod)
		{
			fishingSpeedPercentBonus = baseStat;
			if((int)rarity >= (int)Rarity.Epic)
			{
				fishValuePercentBonus = baseStat;
			}
			
			// Legendary rods with the flag gain the Pelican_Pouch skill. The merchant line needs
			// Mystic, or Legendary at tier 4 or above.
			if(GameData.HasNewEquipmentStatLines)
			{
				//Pelican Pouch
				if((int)rarity >= (int)Rarity.Legendary)
				{
					skillId = SkillId.Pelican_Pouch;
				}

				//Fish sold by merchant
				if((int)rarity >= (int)Rarity.Mystic || ((int)rarity >= (int)Rarity.Legendary && tier >= 4))
				{
					fishSoldByMerchant = 1;
				}
			}
		}

		// baseStat/10 is integer division before rounding, so 47 gives a skill level of 4.
		if((int)skillId > 0)
		{
			skillLevel = Mathf.RoundToInt(baseStat/10); //10 stat per level
		}

		// Stays 1 when no Game is current, as with items built before a game is loaded.
		float statMultiplier = 1;

		//Equipless challenge, multiply equip stats by 10x during challenge, 1.1x-1.2x once claimed.
		if(Game.current != null)
		{
			if(Game.current.IsDoingChallenge(ChallengeId.Equipless))
			{
				statMultiplier = 10f;
			}
			else
			{
				// The loop lets the higher claimed tier win, so claiming tier 2 gives 1.2 even
				// when tier 1 is also claimed.
				for(int n = 1; n <= 2; n++)
				{
					if(Game.current.IsChallengeClaimed(ChallengeId.Equipless, n))
					{
						statMultiplier = 1f + 0.1f * n;
					}
				}
			}
		}

		// Only the six primary stats are scaled; percent lines and defense keep their values.
		str = Mathf.RoundToInt(str * statMultiplier);
		sta = Mathf.RoundToInt(sta * statMultiplier);
		vit = Mathf.RoundToInt(vit * statMultiplier);
		agi = Mathf.RoundToInt(agi * statMultiplier);
		intelligence = Mathf.RoundToInt(intelligence * statMultiplier);
		luk = Mathf.RoundToInt(luk * statMultiplier);
	}

	/// <summary>
	/// Writes red, green, blue and alpha as two hex digits each, so color (255,128,0,255) gives
	/// "&lt;color=#FF8000FF&gt;". displayName closes the tag.
	/// </summary>
	public string GetColorTag()
	{
		Color32 color = Toolbox.instance.equipManager.GetRarityColor(rarity);
		return "<color=#" + String.Format("{0:X2}", color.r) + String.Format("{0:X2}", color.g) + String.Format("{0:X2}", color.b) + String.Format("{0:X2}", color.a) + ">";
	}

	/// <summary>
	/// A tier 3 item reads as a coloured "T3" plus its rarity name, with the type name after the
	/// closing tag.
	/// </summary>
	public string displayName { get { return GetColorTag() + "T" + tier + " " + Toolbox.instance.equipManager.GetRarityString(rarity) + "</color> " + GetTypeString(); } }
	/// <summary>
	/// Adds one line for each non-zero field, in a fixed order, and joins them with newlines. An
	/// item with every field at zero returns an empty string.
	/// </summary>
	public string GetText1()
	{
		List<string> textLines = new List<string>();
		if(this.str != 0)
		{
			textLines.Add(LoadGeneralStrings.GetKey("STR") + " +" + this.str.ToString());
		}
		if(this.sta != 0)
		{
			textLines.Add(LoadGeneralStrings.GetKey("STA") + " +" + this.sta.ToString());
		}
		if(this.vit != 0)
		{
			textLines.Add(LoadGeneralStrings.GetKey("VIT") + " +" + this.vit.ToString());
		}
		if(this.agi != 0)
		{
			textLines.Add(LoadGeneralStrings.GetKey("AGI") + " +" + this.agi.ToString());
		}
		if(this.intelligence != 0)
		{
			textLines.Add(LoadGeneralStrings.GetKey("INT") + " +" + this.intelligence.ToString());
		}
		if(this.luk != 0)
		{
			textLines.Add(LoadGeneralStrings.GetKey("LUK") + " +" + this.luk.ToString());
		}

		if(defense != 0)
		{
			textLines.Add(LoadGeneralStrings.GetKey("Defense") + " +" + this.defense.ToString("0.#"));
		}
		if(dmgReductionPercent != 0)
		{
			textLines.Add(LoadGeneralStrings.GetKey("Damage Reduction") + " +" + this.dmgReductionPercent.ToString("0.#") + "%");
		}

		if(damagePercentBonus != 0)
		{
			textLines.Add(LoadGeneralStrings.GetKey("Damage") + " +" + this.damagePercentBonus.ToString("0.#") + "%");
		}
		if(hpPercentBonus != 0)
		{
			textLines.Add(LoadGeneralStrings.GetKey("Max HP") + " +" + hpPercentBonus.ToString("0.#") + "%");
		}
		if(mpPercent != 0)
		{
			textLines.Add(LoadGeneralStrings.GetKey("Max MP") + " +" + mpPercent.ToString("0.#") + "%");
		}
		if(hpRegenPercent != 0)
		{
			textLines.Add(LoadGeneralStrings.GetKey("HP Regen") + " +" + hpRegenPercent.ToString("0.#") + "%");
		}
		if(mpRegenPercent != 0)
		{
			textLines.Add(LoadGeneralStrings.GetKey("MP Regen") + " +" + mpRegenPercent.ToString("0.#") + "%");
		}

		if(moveSpeedAdditive != 0)
		{
			textLines.Add(LoadGeneralStrings.GetKey("Move speed") + " +" + Game.ConvertToString(moveSpeedAdditive) + "m/s");
		}
		if(moveSpeedPercent != 0)
		{
			textLines.Add(LoadGeneralStrings.GetKey("Move speed") + " +" + moveSpeedPercent.ToString("0.#") + "%");
		}
		if(jetpackSpeedPercent != 0)
		{
			textLines.Add(LoadGeneralStrings.GetKey("Jetpack speed") + " +" + jetpackSpeedPercent.ToString("0.#") + "%");
		}


		if(minDmgPercent != 0)
		{
			textLines.Add(LoadGeneralStrings.GetKey("Min Damage Multiplier") + " +" + Game.ConvertToString(minDmgPercent) + "%");
		}
		if(maxDmgPercent != 0)
		{
			textLines.Add(LoadGeneralStrings.GetKey("Max Damage Multiplier") + " +" + Game.ConvertToString(maxDmgPercent) + "%");
		}

		if(goldPercent != 0)
		{
			textLines.Add(LoadGeneralStrings.GetKey("Gold") + " +" + goldPercent.ToString("0.#") + "%");
		}
		
		if(expPercent != 0)
		{
			textLines.Add(LoadGeneralStrings.GetKey("EXP") + " +" + expPercent.ToString("0.#") + "%");
		}

		if(essencePercentBonus != 0)
		{
			textLines.Add(LoadGeneralStrings.GetKey("Essence") + " +" + essencePercentBonus.ToString("0.#") + "%");
		}

		if(equipDropPercent != 0)
		{
			textLines.Add(LoadGeneralStrings.GetKey("Equip Drop Rate") + " +" + equipDropPercent.ToString("0.#") + "%");
		}

		if(itemDropPercent != 0)
		{
			textLines.Add(LoadGeneralStrings.GetKey("Item Drop Rate") + " +" + itemDropPercent.ToString("0.#") + "%");
		}

		if(fishingSpeedPercentBonus != 0)
		{
			textLines.Add(LoadGeneralStrings.GetKey("Fishing speed") + " +" + fishingSpeedPercentBonus.ToString("0.#") + "%");
		}

		if(fishValuePercentBonus != 0)
		{
			textLines.Add(LoadGeneralStrings.GetKey("Fish value") + " +" + fishValuePercentBonus.ToString("0.#") + "%");
		}

		if(cannonPercentDamage != 0)
		{
			textLines.Add(LoadGeneralStrings.GetKey("Cannon damage") + " +" + cannonPercentDamage.ToString("0.#") + "%");
		}

		if(critRate != 0)
		{
			textLines.Add(LoadGeneralStrings.GetKey("Crit Rate") + " +" + critRate.ToString("0.#") + "%");
		}

		if(critDmg != 0)
		{
			textLines.Add(LoadGeneralStrings.GetKey("Crit Dmg") + " +" + critDmg.ToString("0.#") + "%");
		}

		if(chanceToNotConsumeMana != 0)
		{
			textLines.Add(string.Format(LoadPerkStrings.GetKey("%ChanceToNotConsumeMana"), chanceToNotConsumeMana.ToString("0.#") + "%"));
		}

		if(fishSoldByMerchant != 0)
		{
			textLines.Add(string.Format(LoadPerkStrings.GetKey("Fish sold by merchant +{0}"), fishSoldByMerchant));
		}
		if(extraHitChance != 0)
		{
			textLines.Add(LoadGeneralStrings.GetKey("Extra Hit Chance") + " +" + extraHitChance.ToString("0.#") + "%");
		}
		if(healHpPercentPerSec != 0)
		{
			textLines.Add(string.Format(LoadGeneralStrings.GetKey("Heal {0}% of max HP each second"), healHpPercentPerSec.ToString("0.##")));
		}
		// The skill line needs both a skill and a level above zero, so a rod whose baseStat is
		// under 10 shows no skill line.
		if(skillId != SkillId.None && skillLevel > 0)
		{
			textLines.Add(LoadPerkStrings.GetName((int)skillId) + " +" + this.skillLevel.ToString());
		}

		if(sentinelExpPercentBonus != 0)
		{
			textLines.Add(LoadGeneralStrings.GetKey("Sentinel EXP") + " +" + sentinelExpPercentBonus.ToString("0.##") + "%");
		}
		if(dungeonBossExpPercentBonus != 0)
		{
			textLines.Add(LoadGeneralStrings.GetKey("Dungeon Boss EXP") + " +" + dungeonBossExpPercentBonus.ToString("0.##") + "%");
		}
		if(expTnlPercentReduction != 0)
		{
			// This line shows a minus sign because the value is a reduction.
			textLines.Add(LoadGeneralStrings.GetKey("EXP to level up") + " -" + expTnlPercentReduction.ToString("0.##") + "%");
		}
		if(doubleExpOrbChance != 0)
		{
			textLines.Add(LoadGeneralStrings.GetKey("Double EXP orb chance") + " +" + doubleExpOrbChance.ToString("0.##") + "%");
		}
		if(chanceOf5xEXP != 0)
		{
			textLines.Add(LoadGeneralStrings.GetKey("Chance of 5x EXP") + " +" + chanceOf5xEXP.ToString("0.##") + "%");
		}

		if(percentChanceOfAdditionalOneGrowthPoint != 0)
		{
			textLines.Add(string.Format(LoadGeneralStrings.GetKey("Chance of +{0} Growth Point(s) when leveling up"), 1) + " +" + percentChanceOfAdditionalOneGrowthPoint.ToString("0.##") + "%");
		}
		if(percentChanceOfAdditionalTwoGrowthPoint != 0)
		{
			textLines.Add(string.Format(LoadGeneralStrings.GetKey("Chance of +{0} Growth Point(s) when leveling up"), 2) + " +" + percentChanceOfAdditionalTwoGrowthPoint.ToString("0.##") + "%");
		}
		if(ignoreEnemyDefense != 0)
		{
			textLines.Add(LoadGeneralStrings.GetKey("Ignore enemy defense") + " +" + ignoreEnemyDefense.ToString("0.##") + "%");
		}

		return String.Join("\n", textLines);
	}

	/// <summary>
	/// Always returns an empty string, since nothing is added to the list.
	/// </summary>
	public string GetText2()
	{
		List<string> textLines = new List<string>();
		return String.Join("\n", textLines);
	}

	public string GetTypeString()
	{
		return LoadGeneralStrings.GetKey(type.ToString());
	}

	/// <summary>
	/// The static form lets callers such as the filter toggles label a type without an Equip
	/// instance.
	/// </summary>
	public static string GetTypeString(EquipType type)
	{
		return LoadGeneralStrings.GetKey(type.ToString());
	}

	/// <summary>
	/// Leaves icon lookup to EquipManager.
	/// </summary>
	public Sprite GetIcon()
	{
		return EquipManager.instance.GetIcon(this);
	}
}
