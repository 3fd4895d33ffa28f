/*
 * Builds and holds one list of Perk objects for passives, active skills and ascension perks,
 * restoring each perk's level, autocast, autolevel and cooldown from Game.current. Awake calls
 * Initialize, which fills the list only once; lookups such as GetPerk, GetPerkPower and
 * GetSkillIcon then work by SkillId. TryToLevelUpSkill spends inventory items one level at a time
 * and then notifies the panel. TogglePanel creates that panel from a prefab the first time it is
 * needed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static AudioPlayer;
using NaughtyAttributes;

public class Perks : MonoBehaviour{
	public static Perks instance;
	public PerkPanel panel;
	public PerkPanel uiPrefab;
	public Sprite[] passiveIcons;
	public Sprite[] activeIcons;
	public Sprite[] ascensionIcons;
	public List<Perk> perks = new List<Perk>(); 
	public delegate void OnLevelUpSpell();
	public OnLevelUpSpell onLevelUpSpell;
	public System.Func<bool> onBeforeSkillToggledOnAutoLevel;
	public System.Action onAfterSkillToggledOnAutoLevel;
	bool isInitialized = false;
	
	/// <summary>
	/// Bonus passive skills every ASC_Passive_Levels level - in Ascension it says for 5 levels 
	/// </summary>
	public const int BoostPerAscPassiveLevel = 5;
	public bool isOpen => panel != null && panel.gameObject.activeSelf;

	static public float skillCooldownMultiplier = 1f;
	
	/// <summary>
	/// Order is customOrder first, then each remaining id in the half-open range, with ASC_Corals
	/// moved to the end. E.g. customOrder {3, 1} with range 1 to 5 gives 3, 1, 2, 4.
	/// </summary>
	void AddPerks(PerkType perkType, SkillId[] customOrder, SkillId firstSkillInclusive, SkillId lastSkillExclusive)
	{
		//Used to support non-continuous skill order
		List<SkillId> skillIds = new List<SkillId>();
		skillIds.AddRange(customOrder);
		
		//Adds rest of the skill ids
		for(int id = (int)firstSkillInclusive; id < (int)lastSkillExclusive; id++) {
			SkillId skillId = (SkillId)id;
			// Skips ids already placed by customOrder so no perk is created twice; customOrder ids
			// outside the range are still kept.
			if(!skillIds.Contains(skillId)) {
				skillIds.Add(skillId);
			}
		}

		//Move ASC_Corals to the end if there
		if (skillIds.Contains(SkillId.ASC_Corals)){
			skillIds.Remove(SkillId.ASC_Corals);
			skillIds.Add(SkillId.ASC_Corals);
		}

		foreach(SkillId skillId in skillIds){
			Perk p = new Perk(skillId,GetSkillLevel(skillId));
			p.autocast = !Game.current.skillsWithAutocastDisabled.Contains(p.id);
			p.autoLevel = Game.current.skillsWithAutolevelEnabled.Contains(p.id);
			// A stored level above maxLevel is clamped in both the perk and Game.current, so the
			// saved level is corrected too.
			if(p.baseLevel > p.maxLevel) {
				Game.current.skillLevels[p.id] = p.maxLevel;
				p.baseLevel = p.maxLevel;
				p.RecalculateStats();
			}

			if(perkType == PerkType.Skills){
				// Only active skills restore a cooldown; a skill with no saved entry starts at 0.
				p.currentCooldown = Game.current.skillCooldowns.TryGetValue(skillId, out float cd) ? cd : 0f;
			}

			perks.Add(p);
		}
	}

	void Awake(){
		Initialize();
	}

	public void Initialize() {
		instance = this;
		// instance is set before this guard, so a repeated call re-points the static reference
		// without adding perks again.
		if(isInitialized) return;
		isInitialized = true;
		{
			SkillId[] customOrder = {
				//Top Row 1
				SkillId.Cannon,
				
				SkillId.Jetpack,
				//Basic abilities
				SkillId.Warrior_Spirit,
				SkillId.Endurance,
				SkillId.Jack_Of_All_Trades,

				SkillId.Speedy,
				SkillId.Shell_Care,
				SkillId.Continuous_Clicks,

				SkillId.Life_Leech,
				SkillId.Mana_Leech,
				
				//Left Column
				SkillId.Shadow_Seeker,
				SkillId.The_Dark_Awakens,
				//Middle column
				SkillId.Chill_Aura,
				SkillId.Essence_Bloom,
				SkillId.Goldfish_Discounts,
				//Right Column
				SkillId.Platypurse,
				SkillId.Treasure_Hunter,
				SkillId.Jackpot,
				
				SkillId.Manual_Loot, 
			
				SkillId.Companion_Synergy,
				SkillId.Stronger_Together,
				

				SkillId.Fluff_Therapy,
				SkillId.Critical_Overflow,
				SkillId.Critical_Overflow2, 

				SkillId.Pelican_Pouch,
			};
			AddPerks(PerkType.Passives,customOrder, SkillId.Warrior_Spirit, SkillId.Last_Passive); //Only these SkillIds below the asending list
		}
		{
			SkillId[] customOrder = {
				SkillId.Chomp,
				SkillId.Blinding_Fury,
				SkillId.Dash,
				SkillId.Dolphin_Blessing,
				SkillId.Unicorn_Power,
				SkillId.Crocodile_Endurance,
				SkillId.Horn_Of_The_Abyss,
				SkillId.Tough_Skin,
			};
			AddPerks(PerkType.Skills,customOrder, SkillId.Chomp, SkillId.Last_Active); //Only these SkillIds below the asending list
		}
		{
			SkillId[] customOrder = {
				SkillId.ASC_Gold,
				SkillId.ASC_Damage,
				SkillId.ASC_Health,
				SkillId.ASC_HpRegen,
				SkillId.ASC_Mana,
				SkillId.ASC_Essence,
				SkillId.ASC_StartingCompanions,
				SkillId.ASC_AllStats,
				SkillId.ASC_Potion,
				SkillId.ASC_Pearls,
				SkillId.ASC_Experience,
				SkillId.ASC_MaxAttributeLevels,
				SkillId.ASC_Dreamsand,
				SkillId.ASC_Darkness,
				SkillId.ASC_MoreDungeonBoss,
				SkillId.ASC_SP,
				SkillId.ASC_ReduceMaxHP,
				SkillId.ASC_MaxSkillLevels,
				SkillId.ASC_Passive_Levels,
				SkillId.ASC_Sentinel,
				SkillId.ASC_AutoEquip
			};
			AddPerks(PerkType.Ascension,customOrder, SkillId.ASC_Gold, SkillId.Last_Ascension);
		}
	}

	public static int DEMO_MAX_LEVEL => 50;

	public bool TryToLevelUpSkill(Perk skill, bool isTriggeredbyAutoLevel){
		if(skill.isMaxed || skill.isLocked) return false;
		if(!Main.instance.gameData.hasAscension && skill.perkType == PerkType.Ascension) return false;

		// Neither key gives 1 level, Shift gives 10, Ctrl gives 100 and both give 1000.
		int times = Game.isHoldingCtrl ? 100 : Game.isHoldingShift ? 10 : 1;
		if(Game.isHoldingCtrl && Game.isHoldingShift) times = 1000;
		// Auto-leveling aims for the next multiple of 10: at level 23 that is 10 - 3 = 7 levels,
		// reaching 30; at level 30 it is 10.
		if(isTriggeredbyAutoLevel) times = Mathf.Max(1,10 - skill.baseLevel % 10);
		// Caps the batch at the levels left, e.g. 1000 requested at level 45 of 50 becomes 5.
		times = Mathf.Min(times,skill.maxLevel - skill.baseLevel);
		int timesLeveled = 0;
		for(int x = 0 ; x < times ; x ++){
			// Affordability is checked before every level, so a batch stops at the first level
			// that can't be paid while keeping the levels already bought.
			if(!Inventory.instance.CheckIfEnoughItems(skill.cost)) break;
			timesLeveled ++;
			skill.LevelUp();
		}

		skill.RecalculateLevelUpStats();

		//Plays cool little sound
		if(timesLeveled > 0 && !isTriggeredbyAutoLevel) PlaySound(SoundType.Buy);
		if(isOpen){
			PerkButton pb = panel.GetPerkButton(skill.id);
			if(pb != null){
				panel.OnFinishLevelingUpSkill(pb);
			}
		}

		if(panel != null) panel.onLevelOrDowngradeSkill?.Invoke(skill);
		// Returns true whenever the skill was neither maxed nor locked, even if no level was
		// affordable.
		return true;
		
	}

	public int GetSkillLevel(SkillId id){
		// A missing entry and a negative stored level both read as 0.
		if(Game.current.skillLevels.TryGetValue(id,out int level))
			return Mathf.Max(0,level);
		return 0;
	}

	public void RecalculateBonuses(){}

	public void RecalculateAllPerks() {
		foreach(Perk p in perks) {
			p.RecalculateStats();
		}
	}

	public int passivePerkLevelsOffset {
		get {
			if(Game.current.skillLevels.TryGetValue(SkillId.ASC_Passive_Levels, out int level)) {
				// E.g. ASC_Passive_Levels at level 3 gives an offset of 3 × 5 = 15.
				return level * BoostPerAscPassiveLevel;
			} else {
				return 0;
			}
		}
	}

	public void TogglePanel(PerkType panelType){
		// Toggling the type already shown closes the panel; any other case opens it, switching
		// type if needed.
		if(isOpen && panel.panelType == panelType){
			panel.Close();
		}else{
			if(panel == null)
				panel = Instantiate(uiPrefab,transform);
			panel.Open(panelType);
		}
	}

	public Perk GetPerk(SkillId skillId){
		foreach(Perk p in perks)
			if(p.id == skillId)
				return p;
		// Unknown ids log an error and return a new level-0 SkillId.None perk instead of null, so
		// the GetPerkPower methods still return a value.
		Debug.LogError("No perk found:"+skillId+"\nReturning New Perk(PerkType.None)");
		return new Perk(SkillId.None,0);
	}
	public int GetPerkPower(SkillId skillId){
		return GetPerk(skillId).power;
	}
	public float GetPerkPower2(SkillId skillId){
		return GetPerk(skillId).power2;
	}

	public float GetPerkPower3(SkillId skillId){
		return GetPerk(skillId).power3;
	}
	public Sprite GetSkillIcon(SkillId skillId){
		Sprite[] icons = passiveIcons;
		int id = (int)skillId;
		// The id range picks the array and index offset: above 114 uses ascensionIcons minus 200,
		// above 38 uses activeIcons minus 100, and the rest use passiveIcons. E.g. id 105 gives
		// activeIcons[5].
		if(id > 114){
			id-=200;
			icons = ascensionIcons;
		}else if(id > 38){
			id-=100;
			icons = activeIcons;
		}
		// An out-of-range index logs and falls back to icons[0], which needs the chosen array to
		// be non-empty.
		if(id >= icons.Length || id < 0){
			Debug.LogError(skillId + string.Format(" has id '{0}' but array length is {1}. Will cause IndexOutOfExceptions so returning icons[0]",id,icons.Length));
			return icons[0];
		}
		return icons[id];
	}

	public void Max(){
		foreach(Perk p in perks){
			p.Max();
		}
	}

	[Button("Max All Skills", EButtonEnableMode.Always)]
	public void Debug_MaxAllSkills()
	{
		foreach (Perk p in perks)
		{
			// Writes each max level into Game.current.skillLevels as well as the perk, then
			// refreshes the Turtle's stats if one exists.
			p.baseLevel = p.maxLevel;
			p.RecalculateStats();
			Game.current.skillLevels[p.id] = p.baseLevel; // Set max level in game data
		}

		RecalculateBonuses();
		// Refresh UI and player stats
		if (Turtle.instance){
			Turtle.instance.RecalculateStats();
		}
		Debug.Log("All perks have been set to their max level.");
	}
}
