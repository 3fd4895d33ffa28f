/*
 * Holds one trait's identity, level and effect fields. The constructor turns the integer index
 * into the type and a display name with underscores replaced by spaces. It then resets the effects
 * and fetches the icon from TraitManager. LevelUp and SetLevel change the level and reset the
 * effects in the same way. Clone builds a fresh trait from the index, level and equipment flag
 * only, so any other field set afterwards is not copied.
 */
using System;
using UnityEngine;

public class Trait
{
	public TraitType traitType;
    public string name;
	public string pngName;
	public string desc;
	public string rawDesc;
	public int index;
	public int level;
    public Sprite icon;
    public bool isFromEquipment = false;
	public ResearchType requiredResearch = ResearchType.None;
	public ItemType itemCostToLearn = ItemType.None;
	public int learnCostMult = 1;

	public int maxLevel = 5;
	
	/// <summary>
	/// Traits with maxLevel 1 or less show only the name; otherwise level 2 reads as name plus " Lv
	/// 2".
	/// </summary>
	public string nameWithLevel
    {
        get
        {
            if (this.maxLevel <= 1)
            {
                return this.name;
            }
            return this.name + " Lv " + this.level;
        }
    }
    /// <summary>
    /// Same format with level + 1; e.g. level 2 reads as name plus " Lv 3".
    /// </summary>
    public string nameWithLevelPlusOne
    {
        get
        {
            if (this.maxLevel <= 1)
            {
                return this.name;
            }
            return this.name + " Lv " + (this.level + 1);
        }
    }

    /// <summary>
    /// True once level reaches maxLevel, which defaults to 5.
    /// </summary>
    public bool isMaxed
    {
        get
        {
            return this.level >= this.maxLevel;
        }
    }

    /// <summary>
    /// The five listed types cannot be deleted; every other type can.
    /// </summary>
    public bool isDeletable
    {
        get
        {
            return traitType != TraitType.PTSD && 
                    traitType != TraitType.Zoologist && 
                    traitType != TraitType.Sailor && 
                    traitType != TraitType.Moonglow && 
                    traitType != TraitType.Aquaman;
        }
    }

    /// <summary>
    /// Passes the enum's integer value on, so both constructors share one path.
    /// </summary>
    public Trait(TraitType traitType, int level = 1, bool isFromEquipment = false) : this((int)traitType, level, isFromEquipment)
    {
    }

    public Trait(int index, int level = 1, bool isFromEquipment = false)
	{
		this.index = index;
		this.level = level;
        this.isFromEquipment = isFromEquipment;
		this.traitType = (TraitType)index;
		this.name = traitType.ToString().Replace("_", " ");
        RecalculateEffects();
		// Unity's bool test also treats a destroyed TraitManager as missing; in that case the icon
		// stays null and an error is logged.
		if (TraitManager.instance)
		{
			this.icon = TraitManager.instance.getIcon(this.pngName);
		}
		else
		{
			Debug.LogError("TraitManager.instance is null!");
		}
	}

    public int[] stats;
    public float doubleFoodChance;
    public float dayMoveSpeedBonus;
    public float pumpSpeedBonus;
    public float cookSpeedBonus;
    public float scubaStationSpeedBonus;
    public float haymakerSpeedBonus;
    public float hungerSpeedBonus;
    public float thirstSpeedBonus;
    public float healSpeedBonus;
    public float daySpeedBonus;
    public float nightSpeedBonus;
    public float barSpeedBonus;
    public float restSpeedBonus;
    public float smeltSpeedBonus;
    public float doubleBookChance;
    public float doubleDrinkChance;
    public float fisherSpeedBonus;
    public float happinessSpeedBonus;
    public float power0 { get; private set; }
    public float var0;
    public float var1;
    public float var2;
    public float var3;
    public float var4;
    public float var5;
    public float var6;
    public float additiveSpeedMult;

    public Trait Clone()
    {
        return new Trait(this.index, this.level, this.isFromEquipment);
    }

    public void LevelUp()
    {
        this.level++;
        RecalculateEffects();
    }

    public void SetLevel(int _level)
    {
        this.level = _level;
        RecalculateEffects();
    }

    /// <summary>
    /// Replaces stats with a new array of eleven zeros and sets power0 to -100000; the other effect
    /// fields are left as they were.
    /// </summary>
    private void RecalculateEffects()
    {
        this.stats = new int[11];
        power0 = -100000f;
    }
}
