/*
 * Models one wizard skill at a given level: from its id, level and owning wizard's type it derives
 * upgrade costs, numeric stats (power, counts, mana, duration, cooldown) and the localized,
 * color-tagged text shown to the player. Per-skill runtime state (stacks, elapsed cooldown,
 * autocast) is not stored on the object but read and written in Game.current arrays indexed by the
 * skill's integer id. The constructor sets the fixed fields and then calls RecalculateStats, which
 * must rerun whenever level changes; LevelUp does this, persists the new level and refreshes UI,
 * bonuses and dependent totals. GetCurrentAndNextLevelText previews the next level by building a
 * temporary skill one level higher.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Localization.SmartFormat;

[System.Serializable]
public class WizardSkill
{
    public bool isHidden
    {
        get
        {
            // Hidden means one of six listed ids or any id whose underlying value is 55 or more.
            return id == SkillId.S7 || id == SkillId.S8 || id == SkillId.S9 || id == SkillId.S19 || id == SkillId.S29 || id == SkillId.S44 || (int)id >= 55;
        }
    }

    public int saveIndex
    {
        get
        {
            // The enum's integer value is the shared index into every per-skill array on
            // Game.current.
            return (int)id;
        }
    }

    public bool isMaxed
    {
        get
        {
            return level >= maxLevel;
        }
    }

    public int stacks
    {
        get
        {
            return Game.current.wizardSkillStacks[saveIndex];
        }
    }

    public int maxStacks
    {
        get
        {
            // Cosmetic skills are capped at a single stack.
            return (!isCosmetic) ? WizardBonuses.maxStacks : 1;
        }
    }

    public CostData[] cost
    {
        get
        {
            // Row costs[L] was built for level L+1, so below max this is the price of the next
            // level (level 0 reads row 0); once maxed it repeats the last row so the index stays
            // within the array.
            return (!isMaxed) ? costs[level] : costs[level - 1];
        }
    }

    public Wizard wizard { get; private set; }

    public float elapsed
    {
        get
        {
            return Game.current.wizardSkillCooldownElapsed[saveIndex];
        }
        set
        {
            Game.current.wizardSkillCooldownElapsed[saveIndex] = value;
        }
    }

    public bool autocast
    {
        get
        {
            return Game.current.wizardSkillAutocastArray[saveIndex];
        }
        set
        {
            Game.current.wizardSkillAutocastArray[saveIndex] = value;
        }
    }

    /// <summary>
    /// wizard must be assigned before RecalculateStats, which reads wizard.data; ids without a
    /// branch below keep the default white color.
    /// </summary>
    public WizardSkill(SkillId _id, int _level, Wizard _wizard)
    {
        id = _id;
        level = _level;
        wizard = _wizard;
        name = LoadSkillStrings.GetWizardSkillName((int)id);
        if (id == SkillId.S0)
        {
            color = Color.red;
        }
        else if (id == SkillId.S1)
        {
            color = Color.blue;
        }
        else if (id == SkillId.S2)
        {
            color = Color.yellow;
        }
        else if (id == SkillId.S3)
        {
            color = Color.green;
        }
        else if (id == SkillId.RestoreElectricity)
        {
            color = Color.cyan;
        }
        icon = WizardManager.instance.GetSkillIcon(id);
        RecalculateStats();
    }

    public void RecalculateStats()
    {
        // Row i-1 holds the price of reaching level i: i WizardThreads plus round(i * num) of the
        // type-specific item, at least 1; for Passives at i=4 that is round(1.2)=1 CornHusk, at
        // i=10 it is 3.
        costs = new CostData[maxLevel][];
        for (int i = 1; i <= maxLevel; i++)
        {
            ItemType type = ItemType.CrystalBall;
            float num = 1f;
            if (wizard.data.wizardType == WizardType.Cosmetics)
            {
                type = ItemType.BigPearl;
            }
            else if (wizard.data.wizardType == WizardType.Passives)
            {
                type = ItemType.CornHusk;
                num = 0.3f;
            }
            costs[i - 1] = new CostData[]
            {
                new CostData(ItemType.WizardThreads, i, 0x64),
                new CostData(type, Mathf.Max(1, Mathf.RoundToInt(i * num)), 0x64)
            };
            // Levels 5, 8, 9 and 10 cost 1.5 times as much, rounded; 5 threads at level 5 becomes
            // 8.
            if (i == 5 || i >= 8)
            {
                for (int j = 0; j < costs[i - 1].Length; j++)
                {
                    costs[i - 1][j].cost = Mathf.RoundToInt(costs[i - 1][j].cost * 1.5f);
                }
            }
        }
        settlerCount = level;
        buildingCount = 1 + level;
        power = level + 5;
        duration = level * 5;
        // Base cooldown starts at 600 for level 1 and drops 30 per level; level 10 on a 10-level
        // skill is set to 300 instead of 330, and levels above 10 use 330 minus 3 per extra level
        // (level 12 gives 324).
        cooldown = 600 - (level - 1) * 0x1E;
        if (level == 10 && maxLevel == 10)
        {
            cooldown = 300f;
        }
        else if (level > 0xA)
        {
            cooldown = 0x14A - (level - 0xA) * 3;
        }
        duration = 0f;
        mpCost = 10 + level * 2;
        effectString = (effectString2 = "");
        // Cosmetic wizards replace the general numbers: level 1 costs 32 mana and cools down 92s,
        // and the cooldown floor of 62 is reached at level 11.
        if (wizard.data.wizardType == WizardType.Cosmetics)
        {
            isCosmetic = true;
            mpCost = 0x23 - level * 3;
            duration = 60f;
            cooldown = 0x5F - level * 3;
            if (cooldown < 62f)
            {
                cooldown = 62f;
            }
        }
        if (id == SkillId.RestoreElectricity)
        {
            power *= 24;
        }
        else if (id == SkillId.InstantlyCompleteJob)
        {
            power = level;
        }
        else if (id == SkillId.FillFarm)
        {
            desc = "";
            buildingType = BuildingType.Farm;
            buildingCount = level * 2;
            if (level == 5 || level == 8)
            {
                buildingCount++;
            }
            if (level == 0xA)
            {
                buildingCount += 2;
            }
            power = 1;
        }
        else if ((int)id >= 12 && (int)id <= 17)
        {
            buildingCount = level;
            power = Mathf.CeilToInt(level / 2f);
            mpCost = level * 5 * power + 5;
            effectString = LoadSkillStrings.GetWizardSkillEffect(12);
            switch (id)
            {
                case SkillId.FillCookhouse:
                    buildingType = BuildingType.Cookhouse;
                    Mathf.CeilToInt(level / 2);
                    break;
                case SkillId.FillBar:
                    buildingType = BuildingType.Bar;
                    Mathf.CeilToInt(level / 2);
                    break;
                case SkillId.FillRefinery:
                    buildingType = BuildingType.Refinery;
                    break;
                case SkillId.FillFishermansDock:
                    buildingType = BuildingType.Fishermans_Dock;
                    break;
                case SkillId.FillMill:
                    buildingType = BuildingType.Mill;
                    break;
                case SkillId.FillDustMaker:
                    buildingType = BuildingType.Dust_Maker;
                    break;
            }
        }
        else if (id == SkillId.InstaClovers)
        {
            // Level 10 gives var2 = 10+1+1 = 12, var1 = ceil(12/3) = 4, power2 = 5.
            var2 = level + 1 + level / 10;
            var1 = Mathf.CeilToInt(var2 / 3f);
            power2 = 0.5f * level;
        }
        else if (id == SkillId.TeleportCharactersToDestination)
        {
            // At level 4 this moves 1+ceil(4/3)=3 settlers for 5+4*3=17 mana.
            settlerCount = 1 + Mathf.CeilToInt(level / 3f);
            mpCost = 5 + level * settlerCount;
        }
        else if (id == SkillId.CastRandomPotion)
        {
            // Level 3 gives power 60, var1 = ceil(61/100) = 1, var2 = 2 and shows the second
            // effect line; level 5 gives power 100, var1 = 2 and no second line because 100
            // divides evenly.
            power = level * 20;
            var1 = Mathf.CeilToInt((power + 1f) / 100f);
            var2 = var1 + 1;
            hasEffectString2 = (power % 100 != 0);
        }
        else if (id == SkillId.InvigoratedSettlers)
        {
            // level / 5 is integer division, so level 7 affects 2 settlers with power 85 and
            // power2 8.5.
            settlerCount = 1 + level / 5;
            power = 50 + level * 5;
            power2 = 5f + level / 2f;
        }
        else if (id == SkillId.MaxMana)
        {
            power = level * 50;
        }
        else if (id == SkillId.ManaRegen)
        {
            power = level;
        }
        else if (id == SkillId.ReduceSkillCooldown)
        {
            power = level * 5;
        }
        else if (id == SkillId.IncreaseMaxStacks)
        {
            power = level + 3;
        }
        else if (id == SkillId.MoreExperience)
        {
            power = level * 10;
        }
        else if (id == SkillId.MoreFriendship)
        {
            power = level * 10;
        }
        else if (id == SkillId.RainingDucks)
        {
            buffType = BuffType.RainingDucks;
        }
        else if (id == SkillId.TransformIntoRandomCreature)
        {
            buffType = BuffType.TransformIntoRandomCreature;
            cooldown = 120 - level * 12;
            cooldown = 30f;
            duration = 30f;
        }
        else if (id == SkillId.TurnEveryoneIntoSkeletons)
        {
            settlerCount = level * 2;
            duration = 60 + 9 * level;
        }
        else if (id == SkillId.InstaSeagull)
        {
            // ceil(level/3) gives 1 for levels 1 to 3 and 4 at level 10.
            power = Mathf.CeilToInt(level / 3f);
            characterType = CharacterType.Seagull;
        }
        else if (id == SkillId.InstaClownfish)
        {
            power = Mathf.CeilToInt(level / 3f);
            characterType = CharacterType.Clownfish;
        }
        else if (id == SkillId.FrenzyBuildings)
        {
            buffType = BuffType.FrenzyBuildings;
            power2 = 5f + level * 0.5f;
            duration = 20 + level;
            isCastable = true;
        }
        else if (id == SkillId.FrenzyPlayer)
        {
            // The localized name carries a {playerName} placeholder that is filled with the save
            // file's name.
            name = name.Replace("{playerName}", Game.current.savefileName);
            buffType = BuffType.FrenzyPlayer;
            power = 10;
            duration = 20 + level * 4;
        }
        else if (id == SkillId.InteractionRangeBuff)
        {
            buffType = BuffType.InteractionRangeBuff;
            power = 20 + 3 * level;
            duration = 30 + level * 12;
        }
        else if (id == SkillId.Wraith)
        {
            buffType = BuffType.Wraith;
            power = 10;
            duration = 20 + level * 4;
        }
        else if (id == SkillId.MirrorClones)
        {
            buffType = BuffType.MirrorClones;
        }
        else if (id == SkillId.Zeus)
        {
            buffType = BuffType.Zeus;
            power = 10;
            duration = 20 + level * 4;
        }
        else if (id == SkillId.InstaRemovePollution)
        {
            // The bonuses stack, so level 10 gives 2000+150+150+200 = 2500.
            power = level * 200;
            if (level >= 5)
            {
                power += 150;
            }
            if (level >= 8)
            {
                power += 150;
            }
            if (level >= 0xA)
            {
                power += 200;
            }
        }
        else if ((int)id >= 30 && (int)id <= 35)
        {
            effectString = LoadSkillStrings.GetWizardSkillDesc(31);
            switch (id)
            {
                case SkillId.TransformSettlersIntoChick:
                    animalType = AnimalType.Chick;
                    break;
                case SkillId.TransformSettlersIntoFrog:
                    animalType = AnimalType.Frog;
                    break;
                case SkillId.TransformSettlersIntoCow:
                    animalType = AnimalType.Cow;
                    break;
                case SkillId.TransformSettlersIntoRabbit:
                    animalType = AnimalType.Rabbit;
                    break;
                case SkillId.TransformSettlersIntoPenguin:
                    animalType = AnimalType.Penguin;
                    break;
                case SkillId.TransformIntoMouse:
                    animalType = AnimalType.Mouse;
                    break;
            }
            isCosmetic = true;
        }
        else if (id == SkillId.Last)
        {
            desc = "asdasdasdasdasdasdasdas";
            effectString = "asdasdasdasdasdasd";
            power = level * 10;
        }
        // Applied after every per-skill branch so passive skills end with no cooldown, duration or
        // mana cost whatever the branch set; with mpCost 0 they also get no mana prefix and are
        // not castable.
        if (wizard.data.wizardType == WizardType.Passives)
        {
            cooldown = 0f;
            duration = 0f;
            mpCost = 0;
        }
        // Each value is wrapped in rich-text color tags so placeholders such as {power} in the
        // localized templates render colored; animalType stays empty when it is the default value.
        WizardSkill.SkillSmartData skillSmartData = new WizardSkill.SkillSmartData
        {
            settlerCount = "<color=yellow>" + settlerCount.ToString() + "</color>",
            buildingCount = "<color=yellow>" + buildingCount.ToString() + "</color>",
            power = "<color=green>" + power.ToString() + "</color>",
            power2 = "<color=green>" + power2.ToString() + "</color>",
            level = "<color=green>" + level.ToString() + "</color>",
            var1 = "<color=green>" + var1.ToString() + "</color>",
            var2 = "<color=green>" + var2.ToString() + "</color>",
            animalType = ((animalType != default(AnimalType)) ? GetAnimalString(animalType) : ""),
            buildingType = "<color=yellow>" + ((buildingType != BuildingType.None) ? LoadBuildingStrings.GetBuildingName((int)buildingType) : "") + "</color>"
        };
        rawEffect = effectString;
        rawEffect2 = effectString2;
        // rawEffect, rawEffect2 and rawDesc keep the templates before Smart.Format fills them.
        rawDesc = (desc = LoadSkillStrings.GetWizardSkillDesc((int)id));
        if (!string.IsNullOrEmpty(desc))
        {
            desc = Smart.Format(desc, skillSmartData);
        }
        // A skill with no localized name shows its id between asterisks.
        if (name == "")
        {
            name = "*" + id.ToString() + "*";
        }
        if (!string.IsNullOrEmpty(desc) && buildingType != BuildingType.None)
        {
            desc = Smart.Format(desc, skillSmartData);
        }
        // Branches that did not set an effect text fall back to the text stored for this id.
        if (string.IsNullOrEmpty(effectString))
        {
            effectString = LoadSkillStrings.GetWizardSkillEffect((int)id);
        }
        if (!string.IsNullOrEmpty(effectString))
        {
            effectString = Smart.Format(effectString, skillSmartData);
        }
        if (hasEffectString2)
        {
            // The leading space separates the second effect from the first when they are
            // concatenated.
            if (string.IsNullOrEmpty(effectString2))
            {
                effectString2 = " " + Smart.Format(LoadSkillStrings.GetWizardSkillEffect2((int)id), skillSmartData);
            }
            else
            {
                effectString2 = Smart.Format(effectString2, skillSmartData);
            }
        }
        else
        {
            effectString2 = "";
        }
        // Prefixes the mana cost, e.g. 35 mana yields "-35 <mana name and sprite>. " before the
        // effects; the second effect is appended only on this path.
        if (mpCost > 0)
        {
            effectString = string.Format("<color=#00ffff>-{0} {1}</color>. ", mpCost, Item.GetNameAndSprite(ItemType.Mana)) + effectString + effectString2;
        }
        // The bonus multiplier is applied after the base value is settled, so the stored and
        // displayed cooldown already include it.
        if (!isCosmetic)
        {
            cooldown *= WizardBonuses.skillCooldownMultiplier;
        }
        if (duration > 0f)
        {
            effectString = effectString + "\n" + LoadMessageStrings.GetKey("Duration") + ": <color=yellow>" + duration.ToString() + "s</color> <sprite name=Time>";
        }
        if (cooldown > 0f)
        {
            effectString = effectString + "\n" + LoadMessageStrings.GetKey("Cooldown") + ": <color=yellow>" + cooldown.ToString() + "s</color> <sprite name=Time>";
        }
        // Castability is decided here from mana cost alone, after every branch has run.
        isCastable = (mpCost > 0);
    }

    /// <summary>
    /// Unmapped animal types log an error and fall back to the enum's own name.
    /// </summary>
    public static string GetAnimalString(AnimalType animalType)
    {
        switch (animalType)
        {
            case AnimalType.Human:
                return LoadGeneralStrings.GetKey("Settler");
            case AnimalType.Rabbit:
                return LoadMessageStrings.GetKey("Rabbit");
            case AnimalType.Cow:
                return LoadMessageStrings.GetKey("Cow");
            case AnimalType.Chick:
                return LoadMessageStrings.GetKey("Chick");
            case AnimalType.Frog:
                return LoadMessageStrings.GetKey("Frog");
            case AnimalType.Penguin:
                return LoadMessageStrings.GetKey("Penguin");
            case AnimalType.Parrot:
                return LoadMessageStrings.GetKey("Parrot");
            case AnimalType.Mouse:
                return LoadMessageStrings.GetKey("Mouse");
        }
        Debug.LogError(animalType.ToString() + " does not have a localizedString!");
        return animalType.ToString();
    }

    /// <summary>
    /// The new level is saved and stats recomputed before the popup, bonuses and totals are
    /// refreshed, since those read the updated values; the two ids below feed global cooldown and
    /// max mana and trigger a full recalculation.
    /// </summary>
    public void LevelUp()
    {
        level++;
        Game.current.wizardSkillLevels[saveIndex] = level;
        RecalculateStats();
        if (Singleton<WizardCanvas>.instance.spellbookContainer.popup != null)
        {
            Singleton<WizardCanvas>.instance.spellbookContainer.popup.UpdateUI();
        }
        WizardBonuses.RecalculateBonuses();
        if (id == SkillId.ReduceSkillCooldown)
        {
            WizardManager.instance.RecalculateAllSkillCooldowns();
        }
        else if (id == SkillId.MaxMana)
        {
            WizardManager.instance.RecalculateMaxMana();
        }
        if (Toolbox.instance.wizardManager.druid)
        {
            HandlePassiveSpellLevelUp(level);
        }
        if (WizardManager.instance.onLevelUpSpell != null)
        {
            WizardManager.instance.onLevelUpSpell();
        }
    }

    /// <summary>
    /// Grants round(20 * level * 1.5) experience to the wizard, e.g. 120 at level 4, then lets the
    /// wizard process any level-up.
    /// </summary>
    private void HandlePassiveSpellLevelUp(int spellCurrentLevel)
    {
        float num = 1.5f;
        int num2 = Mathf.RoundToInt(20 * spellCurrentLevel * num);
        wizard.AddExperience(num2);
        wizard.HandleWizardLevelUp();
    }

    /// <summary>
    /// Level 0 shows only the next level and a maxed skill only the current one; the preview skill
    /// is built through the full constructor at level+1 but is never saved.
    /// </summary>
    public string GetCurrentAndNextLevelText()
    {
        string text = "";
        if (level > 0)
        {
            string str = Smart.Format(LoadSkillStrings.GetKey("Current Level X"), new
            {
                powerInt = level
            });
            text = text + "<color=grey>" + str + ":</color> " + effectString + "\n\n";
        }
        if (!isMaxed)
        {
            WizardSkill wizardSkill = new WizardSkill(id, level + 1, wizard);
            string str2 = Smart.Format(LoadSkillStrings.GetKey("Next Level X"), new
            {
                powerInt = wizardSkill.level
            });
            text = text + "<color=grey>" + str2 + ":</color> " + wizardSkill.effectString + "\n\n";
        }
        return text;
    }

    /// <summary>
    /// Needs at least one stack and enough mana; the shortage message appears only when stacks are
    /// available, never for zero stacks.
    /// </summary>
    public bool CheckIfCanCast(bool showMessageIfNotEnoughMana = false)
    {
        if (Game.current.wizardSkillStacks[saveIndex] > 0)
        {
            if (Game.current.mana >= mpCost)
            {
                return true;
            }
            if (showMessageIfNotEnoughMana)
            {
                MessageScript.instance.DisplayMessageWithKey("Not enough {0}", LoadItemStrings.GetItemName(ItemType.Mana), "", 2f);
            }
        }
        return false;
    }

    /// <summary>
    /// Each LevelUp raises level, so starting at 7 of 10 this calls LevelUp three times, firing
    /// every side effect each time.
    /// </summary>
    public void Max()
    {
        for (int i = level; i < maxLevel; i++)
        {
            LevelUp();
        }
    }

    /// <summary>
    /// Sets the number of cost rows and the level at which isMaxed becomes true.
    /// </summary>
    public int maxLevel = 10;

    public string name;

    public string desc;

    public SkillId id;

    public AnimalType animalType;

    public CharacterType characterType;

    public BuildingType buildingType = BuildingType.None;

    public BuffType buffType = BuffType.None;

    public Color color = Color.white;

    public int level;

    public int power;

    public float power2;

    public int var1;

    public int var2;

    public int settlerCount;

    public int buildingCount;

    public int mpCost;

    public float duration;

    public float cooldown;

    public string effectString;

    /// <summary>
    /// Second effect line, appended to effectString only when the skill costs mana.
    /// </summary>
    private string effectString2;

    public bool hasEffectString2;

    public string rawEffect;

    public string rawEffect2;

    public string rawDesc;

    public bool isCastable;

    public Sprite icon;

    /// <summary>
    /// One row per level, each holding the thread cost and the type-specific item cost.
    /// </summary>
    private CostData[][] costs;

    public bool isCosmetic;

    public class SkillSmartData
    {
        public string settlerCount;

        public string buildingCount;

        public string power;

        public string power2;

        public string level;

        public string var1;

        public string var2;

        public string animalType;

        public string buildingType;
    }
}
