/*
 * Tracks one trait at a time that a character is learning, advances its timer while the character
 * studies at a School (or always, for Kewi), and applies the trait when the timer completes.
 * Completion either levels up an owned permanent trait or adds a new one. Completion also runs a
 * shared refresh that updates UI, equipment effects and listeners. The static duration formula is
 * also used when learning starts or is resumed with an earlier elapsed time.
 */
using System;
using UnityEngine;


public class Learner : MonoBehaviour
{
    [Tooltip("This is a cheat. Enable it to make this settler instantly learn at schools with zero duration")]
    public bool isInstantLearner;
    public float learnSpeed = 1f;
    /// <summary>
    /// Extra divisor in the duration formula: ResearchBonuses.KewiLearnSpeedMult for Kewi
    /// characters, 1 for everyone else.
    /// </summary>
    public float kewiLearnSpeed
    {
        get
        {
            if (character.characterType == CharacterType.Kewi)
            {
                return ResearchBonuses.KewiLearnSpeedMult;
            }
            else
            {
                return 1f;
            }
        }
    }
    public Trait traitBeingLearnt;
    [Header("ReadOnly")] public float durationRequired;
    public float learningDurationElapsed;
    public bool isLearningSomethingInSchool
    {
        get
        {
            return traitBeingLearnt != null && character.isInteracting && character.interactedBuilding.buildingType == BuildingType.School;
        }
    }
    public bool isLearningSomethingWithoutNeedingASchool
    {
        get
        {
            return traitBeingLearnt != null && character.characterType == CharacterType.Kewi;
        }
    }
    /// <summary>
    /// Rounds the remaining seconds up, so 59.2 seconds left shows as 60.
    /// </summary>
    public string timeLeftString
    {
        get
        {
            return Game.FormatTimeSpanToString(new TimeSpan(0, 0, Mathf.CeilToInt(durationRequired - learningDurationElapsed)));
        }
    }
    public float learnProgress
    {
        get
        {
            return learningDurationElapsed / durationRequired;
        }
    }

    Character character;

    void Awake()
    {
        character = GetComponent<Character>();
    }

    /// <summary>
    /// Works on a clone rather than the passed instance. A character who is working and not gaining
    /// a stat from that building is pulled off it first.
    /// </summary>
    public void StartLearningTrait(Trait newTrait)
    {
        traitBeingLearnt = newTrait.Clone();
        durationRequired = CalculateDurationToLearnTrait(traitBeingLearnt, this);
        if(character.isWorking && !character.isGainingAnyStatFromUsingBuilding)
        {
            character.StopInteracting();
        }
    }
    /// <summary>
    /// Rebuilds the target as one level above the owned permanent trait (level 1 if not owned) and
    /// restores the given elapsed time against the recalculated duration.
    /// </summary>
    public void ContinueLearningTrait(TraitType traitType, float learningDurationElapsed)
    {
        traitBeingLearnt = new Trait((int)traitType, GetPermTraitLevel(traitType) + 1, false);
        durationRequired = CalculateDurationToLearnTrait(traitBeingLearnt, this);
        this.learningDurationElapsed = learningDurationElapsed;
    }
    int GetPermTraitLevel(TraitType traitType)
    {
        foreach (Trait trait in character.traitEffects.permTraits)
        {
            if (trait.traitType == traitType)
            {
                return trait.level;
            }
        }
        return 0;
    }
    void Update()
    {
        // An instant learner skips the school and Kewi checks and finishes on the first frame a
        // trait is set.
        if (isLearningSomethingInSchool || isLearningSomethingWithoutNeedingASchool || (isInstantLearner && traitBeingLearnt != null)) 
        {
            learningDurationElapsed += Time.deltaTime;
            if (learningDurationElapsed >= durationRequired || isInstantLearner)
            {
                if (character.HasPermTrait(traitBeingLearnt.traitType))
                {
                    character.GetPermTrait(traitBeingLearnt.traitType).LevelUp();
                    JustAddedOrLeveledTrait(traitBeingLearnt);
                }
                else
                {
                    character.traitEffects.AddPermTrait(traitBeingLearnt);
                    JustAddedOrLeveledTrait(traitBeingLearnt);
                }
                StopLearning();
            }                
        }
        // Runs after the learning block, so a trait finished this frame has already cleared
        // traitBeingLearnt and its school interaction has ended.
        if (traitBeingLearnt == null && character.isInteracting && character.interactedBuilding.buildingType == BuildingType.School) //somehow a settler got stuck at school but not learning. This ensures that don't happen.
        {
            Debug.LogError($"character was using school but not learning any trait. StopLearning() was called prematurely to prevent AI perma-stuck at school and likely wasted player resources");
            StopLearning();
        }
    }
    /// <summary>
    /// Sets the level directly rather than stepping it, then runs the same refresh as a normal
    /// completion.
    /// </summary>
    public void CheatInstantlyAddOrSetTrait(TraitType traitType, int traitLevel)
    {
        Trait newTrait = new Trait((int)traitType, traitLevel, false);
        if (character.HasPermTrait(traitType))
        {
            character.GetPermTrait(newTrait.traitType).SetLevel(traitLevel);
            JustAddedOrLeveledTrait(newTrait);
        }
        else
        {
            character.traitEffects.AddPermTrait(newTrait);
            JustAddedOrLeveledTrait(newTrait);
        }
    }
    void StopLearning()
    {
        learningDurationElapsed = 0f;
        traitBeingLearnt = null;
        if (character.isInteracting)
        {
            character.StopInteracting();
        }
    }
    /// <summary>
    /// Applies all follow-up effects of a new or raised trait. Learning Physician cures an injured
    /// character immediately. An open school panel and the selected parrot's panel are refreshed.
    /// Equipment effects are recalculated, the permanent trait set is reapplied, listeners are
    /// notified, and outfits are granted.
    /// </summary>
    void JustAddedOrLeveledTrait(Trait traitLearntOrLeveledUp)
    {
        //special conditions to manually instantly cure a character trait
        if (character.isInjured && traitLearntOrLeveledUp.traitType == TraitType.Physician)
        {
            character.SetIsInjured(false);
        }
        // If no School exists in the scene, only the school panel refresh is skipped.
        School school = FindObjectOfType<School>();
        SchoolPanel learningPanel = school != null ? school.schoolPanel : null;
        if (learningPanel != null)
        {
            if (learningPanel.isOpen)
            {
                learningPanel.UpdateAllUI();
            }
        }
        if(character.parrot != null && CharacterManager.instance.selectedParrot == character.parrot)
        {
            CharacterManager.instance.parrotPanel.OpenPanel(character.parrot);
        }
        if (character.hasEquipEffects)
        {
            character.equipEffects.RecalculateEffects();
        }
        character.traitEffects.SetPermanentTraits(character.traitEffects.permTraits);
        onLearntOrLeveledUpTrait?.Invoke(traitLearntOrLeveledUp);
        Singleton<GrantOutfits>.instance.Grant();
    }
    public delegate void OnLearntOrLeveledUpTrait(Trait traitLearntOrLeveled);
    public OnLearntOrLeveledUpTrait onLearntOrLeveledUpTrait;
    /// <summary>
    /// Level 0 takes 120 seconds, and level n takes 2^(n-1)×60, so level 1 is 60 and level 3 is
    /// 240. The result is then divided by learnSpeed, the Kewi multiplier and School.LEARN_SPEED.
    /// For example, level 3 at learnSpeed 2 for a non-Kewi gives 120 / LEARN_SPEED. A learnSpeed of
    /// 0 gives an infinite float duration.
    /// </summary>
    public static float CalculateDurationToLearnTrait(Trait trait, Learner learner)
    {
        float duration = 1f;
        if(trait.level == 0)
        {
            duration = 120f;
        }
        else
        {
            duration = Mathf.Pow(2, trait.level - 1) * 60;
        }
        return (duration / learner.learnSpeed / learner.kewiLearnSpeed) / School.LEARN_SPEED;
    }
}
