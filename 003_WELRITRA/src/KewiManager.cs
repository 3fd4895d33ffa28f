/*
 * Recomputes flock-wide bonuses from the traits of every bird in the inherited parrots collection.
 * These cover happiness from lovers, the capped farm, dust collector and movement speed
 * multipliers, pollution reduction, and the wizard's mana regen. Each method resets its total
 * before summing, so calling it again after a trait change gives a fresh value.
 */
using UnityEngine;

public class KewiManager : ParrotManager
{
    public float farmSpeed = 1;
    public float dustCollectorSpeed = 1;
    public float kewiMoveSpeed = 1;

    public float pollutionReductionPerSec = 0;

    public void RecalculateHappyBirds()
    {
        // Works in two passes. The first sums how many birds the flock may make happy, and the
        // second hands those out in list order. Example: birds A (a lover), B and C with a total
        // of 1 give A and B happiness 100 and leave C unflagged.
        int happyKewi = 0;
        foreach (Parrot parrot in parrots)
        {
            happyKewi += parrot.birdTraitEffects.happyKewiBirds;
        }
        foreach (Parrot parrot in parrots)
        {
            if (parrot.traitEffects.HasTrait(TraitType.Has_A_Very_Good_Lover, 1))
            {
                parrot.birdTraitEffects.isLoverOrAffectedByLover = true;
                parrot.character.happiness = 100;

            }
            else if (happyKewi > 0)
            {
                parrot.birdTraitEffects.isLoverOrAffectedByLover = true;
                parrot.character.happiness = 100;
                happyKewi--;
            }
            else
            {
                parrot.birdTraitEffects.isLoverOrAffectedByLover = false;
            }
        }
    }


    public float farmSpeedCap => 1.5f;
    public float dustCollectorSpeedCap => 1.5f;
    public float kewiMoveSpeedCap => 1.5f;

    public void RecalculateFarmAndDustCollectorSpeed()
    {
        // Each multiplier starts at 1, adds every bird's percent bonus divided by 100, and is then
        // clamped to 1.5. A sum that reaches 1.7 ends at 1.5.
        farmSpeed = 1;
        dustCollectorSpeed = 1;

        foreach (Parrot parrot in parrots)
        {
            farmSpeed += parrot.birdTraitEffects.farmSpeedPercentBonus / 100;
            dustCollectorSpeed += parrot.birdTraitEffects.dustCollectorSpeedBonus / 100;
        }

        if (farmSpeed > farmSpeedCap)
        {
            farmSpeed = farmSpeedCap;
        }
        if (dustCollectorSpeed > dustCollectorSpeedCap)
        {
            dustCollectorSpeed = dustCollectorSpeedCap;
        }
    }

    public void RecalculateAllKewiMovementSpeed()
    {
        // Follows the same start-at-1, add-percent and clamp-to-1.5 rule as the farm speed.
        kewiMoveSpeed = 1;

        foreach (Parrot parrot in parrots)
        {
            kewiMoveSpeed += parrot.birdTraitEffects.kewiMoveSpeedPercentBonus / 100;
        }
        if (kewiMoveSpeed > kewiMoveSpeedCap)
        {
            kewiMoveSpeed = kewiMoveSpeedCap;
        }
    }

    public void RecalculatePollutionReduction()
    {
        pollutionReductionPerSec = 0;

        foreach (Parrot parrot in parrots)
        {
            pollutionReductionPerSec += parrot.birdTraitEffects.pollutionReductionPerSec;
        }
    }

    public void RecalculateManaGeneration()
    {
        // Writes straight into WizardManager's field; the total is not kept here.
        WizardManager.instance.kewiBirdManaRegen = 0;

        foreach (Parrot parrot in parrots)
        {
            WizardManager.instance.kewiBirdManaRegen += parrot.birdTraitEffects.manaRegen;
        }
    }
}
