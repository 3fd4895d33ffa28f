/*
 * Eight named integer constants, 0 through 7; the class holds nothing else.
 */
using UnityEngine;

public class Rocket : MonoBehaviour
{
    public const int
        BlacksmithTrader = 0,
        BirdIslandKewi = 1,
        CowIsland = 2,
        AstroIsland = 3,
        WizardIslandA = 4,
        WizardIslandB = 5,
        MoonIsland = 6,
        FishingVillage = 7;
}
