/*
 * Central registry for the island's wizards and their skills. Awake gathers the Wizard components
 * under wizardGroup into wizards, and lookups scan that array by wizard type, skill id or buff
 * type. Update adds passive and bird mana regeneration to the save's mana each frame and clamps it
 * to maxMana, which RecalculateMaxMana derives from buildings and a skill. It also holds the
 * level-up event delegates and editor buttons that max every spell or export skill texts.
 */
using UnityEngine;
using NaughtyAttributes;
using UnityEngine.UI;

public class WizardManager : MonoBehaviour
{
    public static WizardManager instance;
    public SpellManager spellManager;
    public Transform wizardGroup;
    public Transform manaBarWorldPosition;
    [Tooltip("Icons correspond to the skill ID (eg skillIcons[0] is for the skill with id 0)")]
    public Sprite[] skillIcons;
    [Tooltip("Skill prefabs instantiated when a skill is cast")]
    public GameObject[] prefabs;

    [Header("Optional to assign")]
    public Wizard wizardToSelectAtStart;

    [ReadOnly]
    public Wizard[] wizards;

    [Header("ReadOnly Stats")]
    [ReadOnly]
    public float maxMana = 0f;
    [ReadOnly]
    public float kewiBirdManaRegen = 0f;
    public int spellCastCount;

    //Event subscribers
    public delegate void OnLevelUpSpell();
    public OnLevelUpSpell onLevelUpSpell;
    public delegate void OnWizardLevelUp();
    public OnWizardLevelUp onWizardLevelUp;
    public delegate void OnGiftToWizard();
    public OnGiftToWizard onWizardFriendshipOrExpGained;

    #region GET
    /// <summary>
    /// These are fixed slots in the hierarchy order of wizardGroup's children, so reordering those
    /// children changes which wizard they return.
    /// </summary>
    public Wizard druid => wizards[4];
    public Wizard darkWizard => wizards[5];

    private void Reset()
    {
        // Fills the array when the component is added or reset in the editor; at runtime Awake
        // replaces it with wizardGroup's children.
        wizards = FindObjectsOfType<Wizard>();
    }

    public Wizard GetWizard(WizardType wizardType)
    {
        foreach(Wizard wizard in wizards)
        {
            if(wizard.data.wizardType == wizardType)
            {
                return wizard;
            }
        }
        Debug.LogError("Couldnt find: " + wizardType);
        return null;
    }

    public Sprite GetSkillIcon(SkillId skillId)
    {
        // The enum value is the array index, so skillIcons needs an entry for every SkillId, in
        // order.
        return skillIcons[(int)skillId];
    }
    #endregion

    #region CORE
    void Awake()
    {
        instance = this; //Set the Static Reference to this instance for any other scripts to access
        wizards = wizardGroup.GetComponentsInChildren<Wizard>();
    }

    void Start()
    {
        // Deactivating does not stop this method: the start selection and recalculations below
        // still run once, but Update stops.
        if(Main.instance.gameData.hasWizardIsland == false)
        {
            this.gameObject.SetActive(false);
        }
        if(wizardToSelectAtStart != null)
        {
            wizardToSelectAtStart.ClickedWizard();
        }
        RecalculateMaxMana();
        WizardBonuses.RecalculateBonuses();
    }

    void Update()
    {
        // Regeneration is per second: with 2 passive and 0.5 from the bird, a 0.02 s frame adds
        // 0.05 mana.
        Game.current.mana += Time.deltaTime * (WizardBonuses.passiveManaRegen + kewiBirdManaRegen);

        
        // Only the upper bound is enforced; mana above a lowered maxMana is cut back here on the
        // next frame.
        if (Game.current.mana > maxMana)
        {
            Game.current.mana = maxMana;
        }
    }
    #endregion


    public void RecalculateMaxMana()
    {
        // Base 50, plus the storageAmt of each mana-storage building, plus the MaxMana skill
        // power: two stores of 100 and power 25 give 275.
        maxMana = 50;
        foreach(var b in BuildingManager.instance.buildings)
        {
            if(b.data.storageType == ResourceType.Mana)
            {
                maxMana += b.storageAmt;
            }
        }
        maxMana += GetSkillPower(SkillId.MaxMana);
    }

    public Wizard GetWizardWithSkill(SkillId skillId)
    {
        foreach(var wizard in wizards)
        {
            foreach(var skill in wizard.skills)
            {
                if (skill.id == skillId)
                {
                    return wizard;
                }
            }
        }
        Debug.LogError("Cannot find wizard with skillId(" + (int)skillId + "):" + skillId + "\nReturning wizards[0]");
        // On a miss this logs and falls back to the first wizard instead of returning null, unlike
        // GetWizard.
        return wizards[0];
    }
    public int GetSkillPower(SkillId skillId)
    {
        foreach (var wizard in wizards)
        {
            foreach (var skill in wizard.skills)
            {
                if (skill.id == skillId)
                {
                    // The first matching skill wins; a missing id logs an error and yields 0.
                    return skill.power;
                }
            }
        }
        Debug.LogError("Cannot find wizard with skillId(" + (int)skillId + "):" + skillId + "\nReturning 0 power" + "\nwizards.Length:" + wizards.Length);
        return 0;
    }
    public float GetSkillPower2(SkillId skillId)
    {
        foreach (var wizard in wizards)
        {
            foreach (var skill in wizard.skills)
            {
                if (skill.id == skillId)
                {
                    return skill.power2;
                }
            }
        }
        Debug.LogError("Cannot find wizard with skillId(" + (int)skillId + "):" + skillId + "\nReturning 0 power2\nwizards.Length:" + wizards.Length);
        return 0f;
    }

    public WizardSkill GetWizardSkillThatCastsBuffType(BuffType buffType)
    {
        foreach(var wizard in wizards)
        {
            foreach(var skill in wizard.skills)
            {
                if(skill.buffType == buffType)
                {
                    return skill;
                }
            }
        }

        Debug.LogError("Cannot find a WizardSkill that casts (" + buffType + ")\nReturning wizards[0].skill[0]");
        // Falls back to the first wizard's first skill, so wizards and that skill list must not be
        // empty.
        return wizards[0].skills[0];
    }
    public void RecalculateAllSkillCooldowns()
    {
        foreach(var wizard in wizards)
        {
            foreach(var skill in wizard.skills)
            {
                // Asks every skill on every wizard to recompute its own stats.
                skill.RecalculateStats();
            }
        }
    }

    [Button]
    public void MaxAllSpells()
    {
        foreach (var wizard in wizards)
        {
            // Each wizard jumps to its max level with exp reset and is marked as spoken to, and
            // every one of its skills is maxed.
            wizard.level = wizard.maxLevel;
            wizard.exp = 0;
            Game.current.wizardIslandDiscovered = true;
            Game.current.hasTalkedToWizard[wizard.index] = true;
            wizard.AddFriendship(50);// 50 Friendship is the threshhold for all skills to be unlocked (has unlockedAtFriendship50Text).
            foreach (var skill in wizard.skills)
            {
                skill.Max();
            }
        }
    }

    [Button]
    void PrintAllSkillDescriptions()
    {
        if(Application.isPlaying == false)
        {
            Debug.Log("Need to be in play mode");
            return;
        }
        // Builds semicolon-separated key/value lines, such as skillEffect007;text, for pasting
        // into a string table. Effect2 takes the skillEffect2 key that GetWizardSkillEffect2 reads.
        string copy = "";
        foreach (var wizard in wizards)
        {
            for(int i=0;i< wizard.skills.Count; ++i)
            {
                var skill = wizard.skills[i];
                copy += $"skillEffect{skill.saveIndex:D3};{skill.rawEffect}\n";
                if(skill.rawEffect2 != "")
                {
                    copy += $"skillEffect2{skill.saveIndex:D3};{skill.rawEffect2}\n";
                }
            }
        }
        // A second pass puts all description lines after all effect lines. Effect lines are
        // written even when empty, while empty descriptions are skipped.
        foreach (var wizard in wizards)
        {
            for (int i = 0; i < wizard.skills.Count; ++i)
            {
                var skill = wizard.skills[i];
                if(skill.rawDesc != "")
                {
                    copy += $"skillDesc{skill.saveIndex:D3};{skill.rawDesc}\n";
                }
            }
        }
        print(copy);
        GUIUtility.systemCopyBuffer = copy;
    }
}
