/*
 * Holds a creature's level and experience and derives its work stats from them and from a category
 * chosen by creature type. SetCreatureType shows the matching child model, sets up the animator
 * and outline, and assigns category, rarity, boosted building types and localized text. GainEXP
 * and LoadCreature then feed RecalculateStats. Start either randomizes a level and experience for
 * testing or raises the level to at least 1, and picks the NavMeshAgent that drives the walk
 * animation.
 */
using System;
using cakeslice;
using DamageNumbersPro;
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.AI;

public class Creature : MonoBehaviour
{
	/// <summary>
	/// Each level needs 30 more than the last; for example, level 4 needs 120.
	/// </summary>
	public int maxExp
	{
		get
		{
			return this.level * 30;
		}
	}

	private void Start()
	{
		if (this.randomizeLevelAndExp)
		{
			if (this.activeCreatureObj == null && this.creatureType != CreatureType.None)
			{
				this.SetCreatureType(this.creatureType, 0);
			}
			if (this.character)
			{
				this.character.charName = CharacterManager.GenerateRandomAnimalName();
			}
			// The integer Range excludes the upper bound, so this gives levels 1–10. The
			// experience stays below one full level because 0.99 × maxExp is floored.
			this.level = UnityEngine.Random.Range(1, 11);
			this.GainEXP(Mathf.FloorToInt(UnityEngine.Random.Range(0f, 0.99f) * this.maxExp));
		}
		else if (this.level < 1)
		{
			this.level = 1;
		}
		if (this.character)
		{
			this.agent = this.character.agent;
			return;
		}
		this.agent = base.GetComponent<NavMeshAgent>();
	}

	public void GainEXP(int amount)
	{
		// At or above maxLevel, experience is ignored entirely.
		if (this.level >= this.maxLevel)
		{
			return;
		}
		this.exp += amount;
		// The loop carries overflow across levels. For example, level 1 with 20 exp gaining 50 has
		// 70; subtracting 30 gives level 2 with 40, which is below 60, so it stops. Experience is
		// zeroed on reaching maxLevel.
		while (this.exp >= this.maxExp)
		{
			this.exp -= this.maxExp;
			this.level++;
			if (this.level >= this.maxLevel)
			{
				this.exp = 0;
			}
		}
		this.RecalculateStats();
	}

	private void RecalculateStats()
	{
		int levelOffset = this.level - 1;
		// Progress is whole levels plus the fraction into the current level. For example, level 3
		// with 45 exp is 2 + 45/90 = 2.5, giving an efficiency of 0.75 and, for forging, a speed
		// of 1.5.
		this.magicRoomEfficiency = 0.5f + ((float)levelOffset + (float)this.exp / (float)this.maxExp) * 0.1f;
		if (this.creatureCategory == CreatureCategory.Forging)
		{
			this.mainStatSpeed = (this.smithingSpeed = 1f + ((float)levelOffset + (float)this.exp / (float)this.maxExp) * 0.2f);
			this.engineeringSpeed = 0.6f;
			this.gardeningSpeed = 0.1f;
			return;
		}
		// Magic doubles the room efficiency and uses that as its main stat.
		if (this.creatureCategory == CreatureCategory.Magic)
		{
			this.magicRoomEfficiency *= 2f;
			this.mainStatSpeed = this.magicRoomEfficiency;
			this.gardeningSpeed = 0.5f;
			this.engineeringSpeed = (this.smithingSpeed = 0.2f);
			return;
		}
		// Exotic changes only the hunger rate; all other stats keep their earlier values.
		if (this.creatureCategory == CreatureCategory.Exotic)
		{
			this.hungerRate = 3f;
			return;
		}
		if (this.creatureCategory == CreatureCategory.Gardening)
		{
			this.mainStatSpeed = (this.gardeningSpeed = 1f + ((float)levelOffset + (float)this.exp / (float)this.maxExp) * 0.2f);
			this.smithingSpeed = 0.2f;
			this.engineeringSpeed = 0.1f;
			this.hungerRate = 1.25f;
			return;
		}
		if (this.creatureCategory == CreatureCategory.Golem)
		{
			// The golem cap of 31 only applies once this method has run, so before that the
			// default cap of 11 holds.
			this.maxLevel = 31;
			this.mainStatSpeed = (this.engineeringSpeed = (this.smithingSpeed = (this.gardeningSpeed = 1f + ((float)levelOffset + (float)this.exp / (float)this.maxExp) * 0.2f)));
			return;
		}
		if (this.creatureCategory == CreatureCategory.Mining)
		{
			this.mainStatSpeed = (this.engineeringSpeed = 1f + ((float)levelOffset + (float)this.exp / (float)this.maxExp) * 0.2f);
			this.smithingSpeed = 0.6f;
			this.gardeningSpeed = 0.1f;
			return;
		}
		if (this.creatureCategory == CreatureCategory.Flying)
		{
			this.mainStatSpeed = (this.flightPower = 1f + ((float)levelOffset + (float)this.exp / (float)this.maxExp) * 0.2f);
			this.smithingSpeed = (this.gardeningSpeed = (this.engineeringSpeed = 0.5f));
			return;
		}
		// Any other category logs a message and sets mainStatSpeed to 1.
		Debug.Log(this.creatureType.ToString() + " is not handled by Creature.cs. This should not happen.");
		this.mainStatSpeed = 1f;
	}

	private void Update()
	{
		this.UpdateAnimation();
	}

	private void UpdateAnimation()
	{
		// A player-controlled creature walks from its character animator's Forward value; others
		// walk from the agent's remaining distance.
		if (this.character && this.character.isPlayer)
		{
			this.animator.SetBool("isWalking", this.character.animator.GetFloat("Forward") > 0.2f);
			return;
		}
		this.animator.SetBool("isWalking", this.agent.remainingDistance > 0.1f);
	}

	public void OnSelect()
	{
		this.outline.enabled = true;
		UIManager.instance.OpenCreaturePanel();
	}

	public void OnDeselect()
	{
		this.outline.enabled = false;
		UIManager.instance.CloseCreaturePanel();
	}

	[Button(null, EButtonEnableMode.Always)]
	private void SetCreatureRandom()
	{
		// Child order in creatureObjGroup is treated as CreatureType order, here and in
		// SetCreatureType.
		this.SetCreatureType((CreatureType)UnityEngine.Random.Range(0, this.creatureObjGroup.childCount), 0);
	}

	public void SetCreatureType(CreatureType creatureType, int materialIndex = 0)
	{
		this.creatureType = creatureType;
		this.skin = materialIndex;
		int typeIndex = (int)creatureType;
		int childIndex = 0;
		// Only the child whose position equals the enum value is activated and used.
		foreach (Transform transform in this.creatureObjGroup)
		{
			transform.gameObject.SetActive(childIndex == typeIndex);
			if (childIndex == typeIndex)
			{
				this.activeCreatureObj = transform.GetComponent<CreatureObj>();
			}
			childIndex++;
		}
		// Prints the type when no child matched that index.
		if (this.activeCreatureObj == null)
		{
			MonoBehaviour.print(creatureType);
		}
		this.animator = this.activeCreatureObj.animator;
		this.outline = this.activeCreatureObj.skinnedMesh.gameObject.GetComponent<Outline>();
		// An existing Outline is reused; otherwise one is added. Either way it starts disabled.
		if (this.outline == null)
		{
			this.outline = this.activeCreatureObj.skinnedMesh.gameObject.AddComponent<Outline>();
		}
		this.outline.enabled = false;
		this.activeCreatureObj.SetSkin(materialIndex);
		// Rarity is reset on each call. Only golems get a nonzero rarity: 2, or 3 with skin 25.
		// Only rarity 3 turns the light on.
		this.rarity = 0;
		switch (creatureType)
		{
		case CreatureType.ElderWyrm:
			this.creatureCategory = CreatureCategory.Flying;
			break;
		case CreatureType.Wyrmling:
			this.creatureCategory = CreatureCategory.Flying;
			break;
		case CreatureType.Vulcan:
			this.creatureCategory = CreatureCategory.Forging;
			break;
		case CreatureType.Hydrologist:
			this.creatureCategory = CreatureCategory.Magic;
			break;
		case CreatureType.Slime:
			this.creatureCategory = CreatureCategory.Exotic;
			break;
		case CreatureType.Druid:
			this.creatureCategory = CreatureCategory.Gardening;
			break;
		case CreatureType.Timekeeper:
			this.creatureCategory = CreatureCategory.Mining;
			break;
		case CreatureType.Golem:
			this.creatureCategory = CreatureCategory.Golem;
			this.rarity = ((this.skin == 25) ? 3 : 2);
			break;
		case CreatureType.Juggernaut:
			this.creatureCategory = CreatureCategory.Mining;
			break;
		}
		this.light.gameObject.SetActive(this.rarity >= 3);
		// Exotic and Golem categories boost no building types.
		this.buildingTypesToBoost = new BuildingType[0];
		if (this.creatureCategory == CreatureCategory.Gardening)
		{
			this.buildingTypesToBoost = new BuildingType[]
			{
				BuildingType.Farm,
				BuildingType.Greenhouse,
				BuildingType.Beehive
			};
		}
		else if (this.creatureCategory == CreatureCategory.Forging)
		{
			this.buildingTypesToBoost = new BuildingType[]
			{
				BuildingType.Smelter,
				BuildingType.Forge
			};
		}
		else if (this.creatureCategory == CreatureCategory.Mining)
		{
			this.buildingTypesToBoost = new BuildingType[]
			{
				BuildingType.MineT1,
				BuildingType.MineT2,
				BuildingType.MineT3
			};
		}
		else if (this.creatureCategory == CreatureCategory.Magic)
		{
			this.buildingTypesToBoost = new BuildingType[]
			{
				BuildingType.Greenhouse,
				BuildingType.PricklyPear,
				BuildingType.Windmill1
			};
		}
		else if (this.creatureCategory == CreatureCategory.Flying)
		{
			this.buildingTypesToBoost = new BuildingType[]
			{
				BuildingType.Fan,
				BuildingType.Sail
			};
		}
		// Keys use the enum value padded to three digits; for example, category 5 reads
		// "creatureCategory_005".
		this.displayCategory = LoadSkillStrings.GetKey("creatureCategory_" + ((int)this.creatureCategory).ToString("000"));
		this.displayType = LoadSkillStrings.GetCreatureTypeString(creatureType);
		this.description = LoadSkillStrings.GetKey("creatureDesc_" + ((int)creatureType).ToString("000"));
		// This uses the hungerRate currently stored, which only RecalculateStats sets.
		if (this.hungerRate > 1f)
		{
			this.description = this.description + "\n\n" + LoadSkillStrings.GetKey("getsHungryDesc");
		}
	}

	public void SaveCreature(CharacterSaveData csd)
	{
		// The skin is saved in skinColor, but LoadCreature does not read it back.
		csd.level = this.level;
		csd.exp = this.exp;
		csd.skinColor = this.skin;
	}

	public void LoadCreature(CharacterSaveData csd)
	{
		// Loading bypasses GainEXP, so the level cap is not applied to saved values.
		this.level = csd.level;
		this.exp = csd.exp;
		this.RecalculateStats();
	}

	public void Gift(ItemData gift)
	{
		// Gifts default to 10 exp. The branches are checked in order, so StarSalad stays at 10
		// even when it is the favourite. For example, 500 exp at level 1 with 0 exp climbs to
		// level 6 with 50 exp.
		int expGain = 10;
		if (gift.itemType == ItemType.StarSalad)
		{
			expGain = 10;
		}
		else if (gift.itemType == ItemType.StarDessert)
		{
			expGain = 500;
		}
		else if (gift.itemType == this.favouriteFood.itemType)
		{
			expGain = 500;
		}
		MessageScript.instance.displayMessageDirectly(this.character.displayName + " <color=green>+" + expGain.ToString() + " EXP</color>");
		this.GainEXP(expGain);
	}

	public CreatureType creatureType;

	public CreatureCategory creatureCategory;

	[Header("Components")]
	public Transform creatureObjGroup;

	public Character character;

	public Light light;

	public Sprite[] icons;

	private Animator animator;

	private NavMeshAgent agent;

	private Outline outline;

	private CreatureObj activeCreatureObj;

	[Header("Level/EXP")]
	[ReadOnly]
	public int level = 1;

	[ReadOnly]
	public int exp;

	[ReadOnly]
	public int maxLevel = 11;

	[ReadOnly]
	public int skin;

	[ReadOnly]
	public int rarity;

	public ItemData favouriteFood;

	[Header("Stats")]
	[ReadOnly]
	public float mainStatSpeed = 1f;

	[ReadOnly]
	public float gardeningSpeed = 1f;

	[ReadOnly]
	public float engineeringSpeed = 1f;

	[ReadOnly]
	public float smithingSpeed = 1f;

	[ReadOnly]
	public float magicRoomEfficiency = 1f;

	[ReadOnly]
	public float flightPower = 1f;

	[ReadOnly]
	public float hungerRate = 1f;

	[Header("Read Only")]
	[ReadOnly]
	public string displayCategory;

	[ReadOnly]
	public string displayType;

	[ReadOnly]
	public string description;

	[HideInInspector]
	public BuildingType[] buildingTypesToBoost;

	[Header("Testing")]
	public bool randomizeLevelAndExp;
}
