/*
 * Holds the active buffs and counts their time down each frame. After every change it rebuilds the
 * global multipliers from scratch, refreshes the icon display, writes the list into the save and
 * has each building recalculate its elapsed duration. Start restores saved buffs with the messages
 * and recomputation suppressed, colours runes from them, then applies everything once.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using TMPro;

public class BuffManager : MonoBehaviour
{
    public static BuffManager instance;
    public List<Buff> currentBuffs = new List<Buff>();
    public RuneManager runeManager;
    public BuffDisplay buffDisplay;
    public BuffData[] buffDatas;

    [Header("Game Design")]
    public float buffDurationMult = 1;
    public float settlerSpeedMult = 1;
    public float botSpeedMult = 1;
    public float buildingSpeedMult = 1;
    public float buildingFrenzyWorkMult = 1;
    public float settlerStatDepletionMult = 1;
    public float birdMoveSpeedMult = 1;
    public float powerMult = 1;
    public float manaMult = 1;
    public float timeSpeed = 1;
    public float sowhat = 1;
    public float jesus = 1;

    [Header("UI")] 
    public BuffPanel buffPanel;
    public TextMeshProUGUI text;

    bool isLoadingBuffs;
    public int additionalItemsCarried;
    public int staminaRegen;
    public int maxStamina;
    bool initialized;
    /// <summary>
    /// Undo action captured the first time a FrenzyPlayer buff changes the local character's work
    /// speed; ResetToDefault runs it and then clears it.
    /// </summary>
    System.Action restorePlayerWorkSpeed;

    public int buffCount => currentBuffs.Count;

    /// Resets the multipliers to default
    void ResetToDefault()
    {
        settlerSpeedMult = botSpeedMult = buildingSpeedMult = settlerStatDepletionMult = 1;
        birdMoveSpeedMult = powerMult = manaMult = sowhat = jesus = 1;
        buildingFrenzyWorkMult = 1;
        timeSpeed = 1;
        additionalItemsCarried = staminaRegen = maxStamina = 0;
        // Restoring here means that once no FrenzyPlayer buff remains, the next recalculation puts
        // the character's original work speed back.
        if (restorePlayerWorkSpeed != null)
        {
            restorePlayerWorkSpeed();
            restorePlayerWorkSpeed = null;
        }
    }

    /// <summary>
    /// Can be called before Awake to set the static instance early; the flag keeps Awake from
    /// repeating it.
    /// </summary>
    public void Initialize()
    {
        instance = this;
        initialized = true;
    }

    void Awake()
    {
        if(!initialized)
            Initialize();
    }
    void Start()
    {
        // Order matters. The runes are coloured from currentBuffs, so loading must come first, and
        // the single apply afterwards covers what loading skipped.
        LoadBuffs(); // Load buffs that are persistent from wizard
        runeManager.ManualStart(); // Loads in potion rune colors that are still active
        ApplyEffectsAndUIAndSave();
    }

    void Update()
    {
        for (var i = 0; i < currentBuffs.Count; i++)
        {
            var thisBuff = currentBuffs[i];
            // Each buff loses the frame's time; at zero it is removed, which also recomputes the
            // effects, saves again and fires onBuffAddedOrRemoved.
            thisBuff.durationLeft -= Time.deltaTime;
            if (thisBuff.durationLeft <= 0)
                RemoveBuff(thisBuff);
        }
    }

    // Number of potion effects activated
    public int GetPotionBuffCount()
    {
        int count = 0;
        foreach (var currBuff in currentBuffs)
        {
            if(!currBuff.isFromWizardSkill)
                count++;
        }
        return count;
    }

    /// This is for buffs cast by potions
    public void ActivateBuff(Buff newBuff)
    {
        // A matching id means the same type and level. The new buff's full duration is then added
        // to the running one and no second entry is made; a level 1 buff with 20 seconds left,
        // recast at 60 seconds, has 80.
        bool hasAlreadyGotIt = false;
        foreach (var currBuff in currentBuffs)
        {
            if(currBuff.id == newBuff.id)
            {
                hasAlreadyGotIt = true;
                currBuff.durationLeft += newBuff.maxDuration; // Add to previous buff
            }
        }
        if(!hasAlreadyGotIt)
            currentBuffs.Add(newBuff);

        // While loading, the apply step and the message are skipped; Start applies once
        // afterwards.
        if(!isLoadingBuffs)
        {
            ApplyEffectsAndUIAndSave();
            MessageScript.instance.DisplayMessageWithKey("Activated {0}", newBuff.displayName);
        }      
    }
    public bool CheckIfBuffActive(BuffType buffType)
    {
        foreach (var currBuff in currentBuffs)
        {
            if (currBuff.buffType == buffType)
            {
                return true;
            }
        }
        return false;
    }

    /// Based on all the buffs activated, calculate the resulting multipliers
    void RecalculateBuffEffects()
    {
        // Resetting first makes each pass sum the bonuses fresh; without it, every recalculation
        // would add the same bonuses again.
        ResetToDefault();
        foreach (var currBuff in currentBuffs)
        {
            if (currBuff.buffType == BuffType.MoveSpeed)
            {
                // Power is a percentage bonus. A level 1 speed potion of power 20 makes 1.2, and
                // levels 1 and 2 together make 1.45.
                settlerSpeedMult += (float)currBuff.power / 100;
            }
            else if (currBuff.buffType == BuffType.Productivity)
            {
                buildingSpeedMult += (float)currBuff.power / 100;
            }
            else if (currBuff.buffType == BuffType.Fulfilled)
            {
                // A Fulfilled buff of power 100 takes the multiplier from 1 to 0.
                settlerStatDepletionMult -= (float)currBuff.power / 100;
            }
            else if (currBuff.buffType == BuffType.ParrotMoveSpeed)
            {
                birdMoveSpeedMult += (float)currBuff.power / 100;
            }
            else if (currBuff.buffType == BuffType.BotMoveSpeed)
            {
                botSpeedMult += (float)currBuff.power / 100;
            }
            else if (currBuff.buffType == BuffType.PowerSurge)
            {
                powerMult += (float)currBuff.power / 100;
            }
            else if (currBuff.buffType == BuffType.TimePotion)
            {
                timeSpeed += (float)currBuff.power / 100;
            }
            else if (currBuff.buffType == BuffType.StrengthPotion)
            {
                additionalItemsCarried += currBuff.power;
            }
            else if (currBuff.buffType == BuffType.StaminaPotion)
            {
                staminaRegen += currBuff.power;
                maxStamina += Mathf.RoundToInt(currBuff.power2);
            }
            else if (currBuff.buffType == BuffType.FrenzyBuildings)
            {
                // Assigned rather than added, so when several of these are active the last one in
                // the list wins.
                buildingFrenzyWorkMult = currBuff.power2;
            }
            else if (currBuff.buffType == BuffType.FrenzyPlayer)
            {
                var character = PlayerManager.LocalPlayerInstance.playerScript.character;
                // The original speed is captured only once, so a later pass does not record an
                // already buffed speed as the original.
                if (restorePlayerWorkSpeed == null)
                {
                    var originalWorkSpeed = character.workSpeed;
                    restorePlayerWorkSpeed = () => character.workSpeed = originalWorkSpeed;
                }
                character.workSpeed = currBuff.power;
            }
        }
    }

    // Call this after a buff is toggled
    void ApplyEffectsAndUIAndSave()
    {
        RecalculateBuffEffects();
        buffDisplay.UpdateIcons();
        // Saving after every change keeps the stored remaining durations in step with the list;
        // the per-frame countdown saves only when a buff is removed.
        SaveBuffs();
        foreach (var building in BuildingManager.instance.buildings)
        {
            building.RecalculateElapsedDuration();
        }
    }

    public void RemoveBuff(Buff buff)
    {
        currentBuffs.Remove(buff);
        ApplyEffectsAndUIAndSave();
        onBuffAddedOrRemoved?.Invoke();
    }

    // The idle adventure's calls.
    public System.Action onBuffAddedOrRemoved;

    public void AddBuff(Buff buff)
    {
        ActivateBuff(buff);
        onBuffAddedOrRemoved?.Invoke();
    }

    /// <summary>
    /// A buff perk cast: the buff lasts the perk's duration at the perk's level.
    /// </summary>
    public void AddBuff(Perk perk)
    {
        // The level is raised to at least 1, and the perk's duration replaces the level-based one
        // for both the maximum and the remaining time.
        Buff buff = new Buff(perk.buffType, Mathf.Max(1, perk.baseLevel));
        buff.maxDuration = buff.durationLeft = perk.duration;
        AddBuff(buff);
    }

    /// <summary>
    /// Seconds left on the active buff of that type; 0 when none is active.
    /// </summary>
    public float GetBuffDuration(BuffType buffType)
    {
        float duration = 0;
        foreach (Buff buff in currentBuffs)
        {
            // Several buffs can share a type at different levels; the longest remaining time among
            // them is returned.
            if (buff.buffType == buffType && buff.durationLeft > duration)
            {
                duration = buff.durationLeft;
            }
        }
        return duration;
    }

    public BuffData GetBuffData(BuffType buffType)
    {
        // The enum value is used as the index, so buffDatas must be ordered by BuffType.
        return buffDatas[(int)buffType];
    }

    public void SaveBuffs()
    {
        Game.current.buffSaveDatas = new List<BuffSaveData>();
        foreach (var buff in currentBuffs)
        {
            // Only type, remaining time, level and origin are stored; power, maximum duration and
            // id are rebuilt from these on load.
            BuffSaveData save = new BuffSaveData()
            {
                buffType = buff.buffType,
                durationLeft = buff.durationLeft,
                level = buff.level,
                isFromWizardSkill = buff.isFromWizardSkill
            };
            Game.current.buffSaveDatas.Add(save);
        }
    }
    void LoadBuffs()
    {
        isLoadingBuffs = true;
        foreach (var save in Game.current.buffSaveDatas)
        {
            Buff newBuff;
            if(save.isFromWizardSkill)
            {
                BuffType buffType = save.buffType;
                // Don't load these buffs because it looks visually weird
                if (buffType == BuffType.RainingDucks || buffType == BuffType.Zeus || buffType == BuffType.MirrorClones ||
                    buffType == BuffType.TransformIntoRandomCreature)
                    continue;
                // Wizard buffs are rebuilt from the skill that casts their type, then given the
                // saved remaining time.
                newBuff = new Buff(WizardManager.instance.GetWizardSkillThatCastsBuffType(buffType));
            } else
            {
                newBuff = new Buff(save.buffType, save.level);
            }
            // Set after construction, because both constructors start with a full duration.
            newBuff.durationLeft = save.durationLeft;
            
            ActivateBuff(newBuff);

        }
        isLoadingBuffs = false;
    }
}
