/*
 * Builds a character's effective trait list and turns it into summed bonus fields, model changes
 * and need rates. RecalculateFinalTraits starts from clones of the permanent traits. It then
 * merges in the temporary traits, plus a NightOwl trait while a vampiric buff lasts and a Skeleton
 * trait for skeletons. After that it resets and re-sums every bonus field, restyles the rig and
 * head accessories, and writes the hunger, thirst, rest and happiness rates. Every mutator here
 * ends by calling RecalculateFinalTraits, so the fields and the traits view always match the last
 * change. Listeners hook onRecalculateFinalTraits, which fires after all of this is done.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

public class TraitEffects : MonoBehaviour
{
	/// <summary>
	/// Each of these is set to zero and then re-added from every final trait on each recalculation,
	/// so they only reflect the traits as of the last RecalculateFinalTraits call.
	/// </summary>
	public float
		doubleFoodChance,
		dayMoveSpeedBonus,
		pumpSpeedBonus,
		cookSpeedBonus,
		scubaStationSpeedBonus,
		haymakerSpeedBonus,
		hungerSpeedBonus,
		thirstSpeedBonus,
		healSpeedBonus,
		daySpeedBonus,
		nightSpeedBonus,
		barSpeedBonus,
		restSpeedBonus,
		smeltSpeedBonus,
		doubleBookChance,
		doubleDrinkChance,
		fisherSpeedBonus,
		happinessSpeedBonus,
		var0, var1, var2, var3, var4, var5, var6;
	/// <summary>
	/// Set from HasTrait(TraitType.Aquaman) during recalculation, so it counts temporary Aquaman
	/// levels too.
	/// </summary>
	public bool isAquaman;

	public RigController rig;
	private Character _character;
	/// <summary>
	/// Replaced by a new list on each recalculation and exposed only through the read-only traits
	/// property.
	/// </summary>
	private List<Trait> finalTraits = new List<Trait>();
	/// <summary>
	/// Public and swapped by reference in SetPermanentTraits; editing it directly skips the
	/// recalculation that keeps the bonus fields in step.
	/// </summary>
	public List<Trait> permTraits = new List<Trait>();
	public List<Trait> tempTraits = new List<Trait>();

	public delegate void OnRecalculateFinalTraits();
	/// <summary>
	/// Invoked at the end of RecalculateFinalTraits, after the bonus fields and need rates are
	/// already updated.
	/// </summary>
	public OnRecalculateFinalTraits onRecalculateFinalTraits;

	/// <summary>
	/// AsReadOnly wraps the list instance it is called on. Because finalTraits is reassigned on
	/// each recalculation, a collection kept from an earlier get still shows the old traits.
	/// </summary>
	public ReadOnlyCollection<Trait> traits
	{
		get
		{
			return finalTraits.AsReadOnly();
		}
	}
	/// <summary>
	/// Humans get 2 slots. Elves get 2 only once Speciation_Elf is researched, otherwise 1. Every
	/// other character type gets 1.
	/// </summary>
	public int maxTraitCount
	{
		get
		{
			switch (c.characterType)
			{
				case CharacterType.Human:
					return 2;
				case CharacterType.Elf:
					return Game.current.CheckIfHasResearched(ResearchType.Speciation_Elf) ? 2 : 1;
				default:
					return 1;
			}
		}
	}
	/// <summary>
	/// Lazily caches the Character on this GameObject on first use.
	/// </summary>
	private Character c
	{
		get
		{
			if (_character == null)
			{
				_character = GetComponent<Character>();
			}
			return _character;
		}
	}
	/// <summary>
	/// Converts raw trait ids through the Trait(int) constructor and replaces the whole permanent
	/// set.
	/// </summary>
	public void Initialize(List<int> _traits)
	{
		List<Trait> traitList = new List<Trait>();
		for (int i = 0; i < _traits.Count; i++)
		{
			traitList.Add(new Trait(_traits[i]));
		}
		SetPermanentTraits(traitList);
	}
	public int GetPermanentTraitCount()
	{
		return permTraits.Count;
	}
	public void SetPermanentTraits(List<Trait> _traits)
	{
		// Stores the caller's list itself, so later AddPermTrait or RemovePermTrait calls also
		// change that list.
		permTraits = _traits;
		RecalculateFinalTraits();
	}

	[ContextMenu("RecalculateFinalTraits")]
	public void RecalculateFinalTraits()
	{
		// Prefers the character's rig and falls back to a RigController on the same object.
		rig = c.rig;
		if (rig == null)
		{
			rig = GetComponent<RigController>();
		}

		finalTraits = new List<Trait>();

		for (int i = 0; i < permTraits.Count; i++)
		{
			// Temporary levels are added onto these clones, so the entries in permTraits keep
			// their own levels from one recalculation to the next.
			finalTraits.Add(permTraits[i].Clone());
		}

		// Works on a copy so the vampiric and skeleton traits added below exist only for this pass
		// and never end up in tempTraits.
		var combinedTempTraits = new List<Trait>(tempTraits);

		if (c.vampiricBuffDuration > 0)
		{
			combinedTempTraits.Add(new Trait(TraitType.NightOwl, ResearchBonuses.VampiricBuffNightOwlLevelBonus));
		}

		if (c.isSkeleton)
		{
			combinedTempTraits.Add(new Trait(TraitType.Skeleton));
		}

		// A temporary trait whose type is already present adds its level to each matching final
		// entry; otherwise a clone is appended. Example: permanent Fisher level 2 plus temporary
		// Fisher level 1 gives one Fisher at level 3. A second temporary trait of a type appended
		// earlier in this loop merges into that appended entry.
		for (int i = 0; i < combinedTempTraits.Count; i++)
		{
			var doesTraitAlreadyExist = false;
			for (int j = 0; j < finalTraits.Count; j++)
			{
				if (finalTraits[j].traitType == combinedTempTraits[i].traitType)
				{
					finalTraits[j].SetLevel(finalTraits[j].level + combinedTempTraits[i].level);
					finalTraits[j].isFromEquipment = true;
					doesTraitAlreadyExist = true;
				}
			}

			if (!doesTraitAlreadyExist)
			{
				combinedTempTraits[i].isFromEquipment = true;
				finalTraits.Add(combinedTempTraits[i].Clone());
			}
		}

		// Skipped when no Toolbox exists. Each trait at level 5 or more grants Level5Trait, and at
		// 15 or more it grants Level15Trait as well.
		if (Toolbox.instance)
		{
			for (int i = 0; i < finalTraits.Count; i++)
			{
				if (finalTraits[i].level >= 5)
				{
					Toolbox.instance.achievementManager.GainAchievement(AchievementType.Level5Trait);
				}
				if (finalTraits[i].level >= 15)
				{
					Toolbox.instance.achievementManager.GainAchievement(AchievementType.Level15Trait);
				}
			}
		}

		doubleFoodChance
		= dayMoveSpeedBonus
		= pumpSpeedBonus
		= cookSpeedBonus
		= scubaStationSpeedBonus
		= haymakerSpeedBonus
		= hungerSpeedBonus
		= thirstSpeedBonus
		= healSpeedBonus
		= daySpeedBonus
		= nightSpeedBonus
		= barSpeedBonus
		= restSpeedBonus
		= smeltSpeedBonus
		= doubleBookChance
		= doubleDrinkChance
		= fisherSpeedBonus
		= happinessSpeedBonus
		= var0 = var1 = var2 = var3 = var4 = var5 = var6 =
		0f;

		// Head accessories are hidden on every pass, so only those switched back on below (vampire
		// hat, trait accessories) stay visible.
		if (c.isHuman)
		{
			if (c.accessoryManager == null || c.accessoryManager.headAccessories == null)
			{
				Debug.LogError($"{c.name} has no accessoryManager");
			}
			else
			{
				c.accessoryManager.headAccessories.HideAll();
			}
		}

		// Only the default settler model branch lets the trait loop below swap models and
		// accessories.
		var allowChangeCharacterModel = false;

		if (c.isSkeleton)
		{
			if (rig == null)
			{
				Debug.LogError(name + " has no rig! [TraitEffects.cs]");
			}
			else
			{
				// 41 is the same index GetPolyperfectModelIndexFromTrait returns for Skeleton.
				rig.SetPolyperfectCharacter(41);
			}
		}
		else if (!c.isMirrorClone)
		{
			// The checks run in order: the vampiric buff look wins, then the fishing village look,
			// then the default model. The default uses 7 or 59, the same pair the table maps to
			// TraitType.None.
			if (c.isSettler && !c.isClone && !c.isCreature)
			{
				if (c.vampiricBuffDuration > 0f)
				{
					rig.SetSyntyCharacter(c.isMale ? 2 : 9, AvatarType.SyntyHorror);
					if (c.isMale)
					{
						c.accessoryManager.headAccessories.vampireHatAndCape.SetActive(true);
					}
				}
				else if (c.isOnFishingVillage)
				{
					rig.SetSyntyCharacter(c.isMale ? 10 : 6, AvatarType.SyntyPirate);
				}
				else if (rig == null)
				{
					Debug.LogError(name + " has no <Rig> (TraitEffects.cs)", gameObject);
				}
				else
				{
					rig.SetPolyperfectCharacter(c.isMale ? 7 : 59);
					allowChangeCharacterModel = true;
				}
			}
		}

		isAquaman = HasTrait(TraitType.Aquaman);

		// Sums each field across all final traits. Example: two traits with cookSpeedBonus 10 and
		// 15 leave cookSpeedBonus at 25.
		for (int i = 0; i < traits.Count; i++)
		{
			Trait trait = traits[i];
			doubleFoodChance += trait.doubleFoodChance;
			dayMoveSpeedBonus += trait.dayMoveSpeedBonus;
			pumpSpeedBonus += trait.pumpSpeedBonus;
			cookSpeedBonus += trait.cookSpeedBonus;
			scubaStationSpeedBonus += trait.scubaStationSpeedBonus;
			haymakerSpeedBonus += trait.haymakerSpeedBonus;
			hungerSpeedBonus += trait.hungerSpeedBonus;
			thirstSpeedBonus += trait.thirstSpeedBonus;
			healSpeedBonus += trait.healSpeedBonus;
			daySpeedBonus += trait.daySpeedBonus;
			nightSpeedBonus += trait.nightSpeedBonus;
			barSpeedBonus += trait.barSpeedBonus;
			restSpeedBonus += trait.restSpeedBonus;
			smeltSpeedBonus += trait.smeltSpeedBonus;
			doubleBookChance += trait.doubleBookChance;
			doubleDrinkChance += trait.doubleDrinkChance;
			fisherSpeedBonus += trait.fisherSpeedBonus;
			happinessSpeedBonus += trait.happinessSpeedBonus;
			var0 += trait.var0;
			var1 += trait.var1;
			var2 += trait.var2;
			var3 += trait.var3;
			var4 += trait.var4;
			var5 += trait.var5;
			var6 += trait.var6;

			if (c.hasEquipEffects)
			{
				c.equipEffects.RecalculateEffects();
			}

			// The model swaps only for settlers on the default model whose rig still has its
			// default appearance. Traits apply in list order, so a later trait's model replaces an
			// earlier one.
			if (c.isSettler && allowChangeCharacterModel && rig.isDefaultAppearance && trait.traitType != TraitType.None)
			{
				SetSettlerCustomTraitAppearance(trait);
			}
		}

		if (c.isSettler)
		{
			var moonBunnyTraitLevel = c.GetTraitLevel(TraitType.MoonBunny);
			// The first costume flag turns on at MoonBunny level 5, the second at level 15.
			rig.SetMoonBunnyCostumeActive(moonBunnyTraitLevel >= 5, moonBunnyTraitLevel >= 15);
		}

		var loseHappiness = GetComponent<LoseHungerThirstHappiness>();
		if (loseHappiness)
		{
			// Each rate is 1 minus the bonus read as a percent. A bonus of 25 gives 0.75, a bonus
			// of 100 gives 0, and a bonus above 100 gives a negative rate.
			loseHappiness.hungerRate = 1 - (hungerSpeedBonus / 100f);
			loseHappiness.thirstRate = 1 - (thirstSpeedBonus / 100f);
			loseHappiness.restRate = 1 - (restSpeedBonus / 100f);
			loseHappiness.happinessRate = 1 - (happinessSpeedBonus / 100f);
		}

		onRecalculateFinalTraits?.Invoke();

		// Reopens the character panel only when this character is the one selected, so it shows
		// the new values.
		if (CharacterManager.instance != null && CharacterManager.instance.selectedCharacter == c)
		{
			CharacterManager.instance.charPanel.Reopen();
		}
	}

	/// <summary>
	/// Applies the table's model, where -1 means no change. It then turns on trait-specific head
	/// accessories, or switches to a Synty model for Minotaur and Aquaman, neither of which is in
	/// the table.
	/// </summary>
	void SetSettlerCustomTraitAppearance(Trait trait)
	{
		var index = GetPolyperfectModelIndexFromTrait(trait.traitType, c.isMale);
		if (index >= 0)
		{
			rig.SetPolyperfectCharacter(index);
		}

		switch (trait.traitType)
		{
			case TraitType.ImaginaryFriend:
				rig.c.accessoryManager.headAccessories.imaginaryFood.SetActive(true);
				break;
			case TraitType.RainMan:
				rig.c.accessoryManager.headAccessories.rainDrops.SetActive(true);
				break;
			case TraitType.Kiwi:
				rig.c.accessoryManager.headAccessories.kewi.SetActive(true);
				break;
			case TraitType.NightOwl:
				rig.c.accessoryManager.headAccessories.owl.SetActive(true);
				break;
			case TraitType.Minotaur:
				rig.SetSyntyCharacter(c.isMale ? 5 : 4, AvatarType.SyntyPirate);
				break;
			case TraitType.Aquaman:
				rig.SetSyntyCharacter(14, AvatarType.SyntyScifi);
				break;
		}
	}

	// we're doing a UNIVERSAL INDEX system for polyperfect models so we can translate between Settlers and NPCs
	public static int GetPolyperfectModelIndexFromTrait(TraitType traitType, bool isMale)
	{
		// Returns one index for males and one for females, or a single index for gender-neutral
		// types. Any type not listed returns -1.
		switch (traitType)
		{
			case TraitType.None:
				return isMale ? 7 : 59;
			case TraitType.Lumberjack:
				return isMale ? 8 : 60;
			case TraitType.Framer:
				return isMale ? 2 : 55;
			case TraitType.Guest:
				return isMale ? 33 : 84;
			case TraitType.Hobbit:
				return 15;
			case TraitType.Alchemist:
				return isMale ? 19 : 70;
			case TraitType.Enchanter:
				return isMale ? 16 : 67;
			case TraitType.Wombat:
				return isMale ? 9 : 61;
			case TraitType.WharfRat:
				return isMale ? 45 : 94;
			case TraitType.OceanBunny:
				return isMale ? 28 : 79;
			case TraitType.Explorer:
				return isMale ? 18 : 69;
			case TraitType.Shopaholic:
				return isMale ? 5 : 77;
			case TraitType.Chameleon:
				return isMale ? 5 : 77;
			case TraitType.Scuba:
				return isMale ? 25 : 76;
			case TraitType.Sage:
				return isMale ? 0 : 53;
			case TraitType.Fisher:
				return isMale ? 43 : 92;
			case TraitType.Ghoul:
				return isMale ? 22 : 73;
			case TraitType.Dwarf:
				return 50;
			case TraitType.Memento:
				return isMale ? 12 : 64;
			case TraitType.Priest:
				return 24;
			case TraitType.Skeleton:
				return 41;
			case TraitType.ImaginaryFriend:
				return isMale ? 7 : 59;
			case TraitType.RainMan:
				return isMale ? 7 : 59;
			case TraitType.Kiwi:
				return isMale ? 7 : 59;
			case TraitType.NightOwl:
				return isMale ? 7 : 59;
		}

		return -1;
	}

	public void AddPermTrait(Trait trait)
	{
		// Each add or remove below changes one list and then rebuilds everything through
		// RecalculateFinalTraits.
		permTraits.Add(trait);
		RecalculateFinalTraits();
	}
	
	public void RemovePermTrait(Trait trait)
	{
		// List.Remove drops only the first entry equal to the given trait.
		permTraits.Remove(trait);
		RecalculateFinalTraits();
	}

	public void AddTempTrait(Trait trait)
	{
		tempTraits.Add(trait);
		RecalculateFinalTraits();
	}
	
	public void RemoveTempTrait(Trait trait)
	{
		tempTraits.Remove(trait);
		RecalculateFinalTraits();
	}

	public void SetTemporaryTraits(List<Trait> tempTraits)
	{
		// The parameter shadows the field, so the field is reached through this; the caller's list
		// is stored by reference.
		this.tempTraits = tempTraits;
		RecalculateFinalTraits();
	}

	/// <summary>
	/// Searches the merged final traits, so temporary levels count. The default minimum level of 1
	/// means any level at or above 1 matches.
	/// </summary>
	public bool HasTrait(TraitType traitType, int minimumTraitLevel = 1)
	{
		for (int i = 0; i < traits.Count; i++)
		{
			if (traits[i].traitType == traitType && traits[i].level >= minimumTraitLevel)
			{
				return true;
			}
		}
		return false;
	}

	void ActivateAccessory(int childIndex)
	{
		var am = GetComponent<AccessoryManager>();
		var go = am.GetAccessoryGameObject(childIndex);
		go.SetActive(true);
	}

	[ContextMenu("Print Traits")]
	private void PrintTraits()
	{
		// Context-menu debug output of the final, permanent and temporary lists. The first trait
		// of each list shares a line with its header.
		var msg = "Traits:";
		foreach (var trait in traits)
		{
			msg += trait.traitType.ToString() + " Lv " + trait.level.ToString() + "\n";
		}

		Debug.Log(msg);

		msg = "PermTraits:";
		foreach (var trait in permTraits)
		{
			msg += trait.traitType.ToString() + " Lv " + trait.level.ToString() + "\n";
		}
		Debug.Log(msg);
		
		msg = "tempTraits:";
		foreach (var trait in tempTraits)
		{
			msg += trait.traitType.ToString() + " Lv " + trait.level.ToString() + "\n";
		}
		Debug.Log(msg);
	}
}
