/*
 * Turns a bird's current traits into stat modifiers and a look. Each time TraitEffects raises
 * onRecalculateFinalTraits, RecalculateStats resets every modifier to its neutral value and then
 * adds up each trait's contribution. It picks a skin and eye from the first trait. Last, it asks
 * the Kewi manager reached through Toolbox to recompute its group totals.
 */
using System.Collections.ObjectModel;
using UnityEngine;

[RequireComponent(typeof(TraitEffects))]
public class BirdTraitEffects : MonoBehaviour
{
    Parrot parrot;

    /// <summary>
    /// Reads through the Parrot's TraitEffects, so it reflects that component's list at the time of
    /// the call.
    /// </summary>
    public ReadOnlyCollection<Trait> traits { get { return parrot.traitEffects.traits; } }

    public GameObject starTrailPs, heartTrailPs;
    public float pollutionReductionPerSec;
    public float farmSpeedPercentBonus;
    public float dustCollectorSpeedBonus;
    public float kewiMoveSpeedPercentBonus;
    public float manaRegen;
    public int happyKewiBirds;
    public bool isLoverOrAffectedByLover;
    /// <summary>
    /// The multipliers are neutral at 1, and the other bonuses are neutral at 0.
    /// </summary>
    public float speedMult = 1f;
    public float hungerLossMult = 1f;

    /// <summary>
    /// If the bird has no trait effects, nothing subscribes and the default field values stay in
    /// place.
    /// </summary>
    void Awake()
    {
        parrot = GetComponent<Parrot>();
        if (parrot.traitEffects == null)
        {
            return;
        }
        parrot.traitEffects.onRecalculateFinalTraits += RecalculateStats;
        RecalculateStats();
    }

    private void RecalculateStats()
    {
        // Everything is reset before summing so that repeated recalculations do not stack. Trails
        // are also turned off, and only traits that ask for them turn them back on.
        speedMult = 1f;
        hungerLossMult = 1f;

        pollutionReductionPerSec = 0f;
        farmSpeedPercentBonus = 0f;
        dustCollectorSpeedBonus = 0f;
        kewiMoveSpeedPercentBonus = 0f;
        manaRegen = 0f;
        happyKewiBirds = 0;
        isLoverOrAffectedByLover = false;

        starTrailPs.gameObject.SetActive(false);
        heartTrailPs.gameObject.SetActive(false);

        for (int i = 0; i < traits.Count; i++)
        {
            Trait trait = traits[i];

            if (trait.traitType == TraitType.ParrotSpeed)
            {
                // power0 is a percent. Example: ParrotSpeed 20 plus KewiGrill 10 gives speedMult 1
                // + 0.2 + 0.1 = 1.3.
                speedMult += trait.power0 / 100f;
            }
            else if (trait.traitType == TraitType.ParrotEnergy)
            {
                // This is assigned, not added. Example: power0 25 gives 0.75, and a later
                // ParrotEnergy trait would replace that value.
                hungerLossMult = (100f - trait.power0) / 100f;
            }
            else if (trait.traitType == TraitType.KewiCookhouse || trait.traitType == TraitType.KewiGrill || trait.traitType == TraitType.KewiStorageBox)
            {
                speedMult += trait.power0 / 100f;
            }
            else if (trait.traitType == TraitType.KewiLucky)
            {
                pollutionReductionPerSec += trait.power0;
            }
            else if (trait.traitType == TraitType.KewiGentle)
            {
                kewiMoveSpeedPercentBonus += trait.power0;
            }
            else if (trait.traitType == TraitType.KewiFarmWorker)
            {
                farmSpeedPercentBonus += trait.power0;
            }
            else if (trait.traitType == TraitType.KewiDustCollector)
            {
                dustCollectorSpeedBonus += trait.power0;
            }
            else if (trait.traitType == TraitType.KewiLover)
            {
                // Rounded to a whole bird count; for example, power0 2.6 adds 3.
                happyKewiBirds += Mathf.RoundToInt(trait.power0);
                heartTrailPs.gameObject.SetActive(true);
            }
            else if (trait.traitType == TraitType.KewiStory)    //TELLSTORY
            {
                starTrailPs.gameObject.SetActive(true);
            }
            else if (trait.traitType == TraitType.KewiMagic)
            {
                manaRegen += trait.power0;
            }
        }

        // Resets to skin 0 and eye 0 first. A bird with no traits, or whose first trait has no
        // case below, keeps this default. Cases that set only a skin keep eye 0.
        parrot.kewiSkin.SetSkin(0);
        SetEye(0);
        if (traits.Count > 0)
        {
            // Only the first trait in the list decides the look.
            switch (traits[0].traitType)
            {
                case TraitType.KewiNaughty:
                    parrot.kewiSkin.SetSkin(7);
                    SetEye(22);
                    break;
                case TraitType.ParrotEnergy:
                    parrot.kewiSkin.SetSkin(21);
                    SetEye(6);
                    break;
                case TraitType.ParrotSpeed:
                    parrot.kewiSkin.SetSkin(10);
                    SetEye(3);
                    break;
                case TraitType.KewiCookhouse:
                    parrot.kewiSkin.SetSkin(12);
                    break;
                case TraitType.KewiGrill:
                    parrot.kewiSkin.SetSkin(16);
                    break;
                case TraitType.KewiStorageBox:
                    parrot.kewiSkin.SetSkin(13);
                    SetEye(14);
                    break;
                case TraitType.KewiFarmWorker:
                    parrot.kewiSkin.SetSkin(11);
                    SetEye(7);
                    break;
                case TraitType.KewiLover:
                    parrot.kewiSkin.SetSkin(6);
                    SetEye(19);
                    break;
                case TraitType.KewiLucky:
                    parrot.kewiSkin.SetSkin(3);
                    SetEye(1);
                    break;
                case TraitType.KewiGentle:
                    parrot.kewiSkin.SetSkin(19);
                    break;
                case TraitType.KewiMagic:
                    parrot.kewiSkin.SetSkin(17);
                    break;
                case TraitType.KewiDustCollector:
                    parrot.kewiSkin.SetSkin(14);
                    SetEye(13);
                    break;
                case TraitType.KewiStory:   //TELLSTORY
                    parrot.kewiSkin.SetSkin(24);
                    SetEye(23);
                    break;
                case TraitType.KewiRunner:
                    parrot.kewiSkin.SetSkin(25);
                    SetEye(5);
                    break;
            }
        }

        // The Kewi-wide totals are recomputed after every change to one bird. This requires
        // Initialize to have set kewiManager.
        Toolbox.instance.birdManager.kewiManager.RecalculateHappyBirds();
        Toolbox.instance.birdManager.kewiManager.RecalculateFarmAndDustCollectorSpeed();
        Toolbox.instance.birdManager.kewiManager.RecalculateAllKewiMovementSpeed();
        Toolbox.instance.birdManager.kewiManager.RecalculatePollutionReduction();
        Toolbox.instance.birdManager.kewiManager.RecalculateManaGeneration();
    }

    /// <summary>
    /// Sets the eye on the skin and also stores the matching material as the animator's default
    /// face. The index must be valid for kewiSkin.eyeMaterials.
    /// </summary>
    private void SetEye(int eyeIndex)
    {
        parrot.kewiSkin.SetEye(eyeIndex);

        parrot.GetComponent<ParrotAnimator>().defaultFaceMat = parrot.kewiSkin.eyeMaterials[eyeIndex];
    }
}
