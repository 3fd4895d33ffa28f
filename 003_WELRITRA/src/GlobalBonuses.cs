/*
 * Refreshes every bonus group in one call by asking each of the six referenced bonus components,
 * in a fixed order, to recompute its values; all six references must be assigned.
 */
using UnityEngine;
public class GlobalBonuses : MonoBehaviour
{
    public Ascension ascension;
    public MilestoneBonuses milestoneBonuses;
    public PearlBonuses pearlBonuses;
    public ChallengeBonuses challengeBonuses;
    public HomeBonuses homeBonuses;
    public EXPBonuses expBonuses;
    public void RecalculateBonuses()
    {
        ascension.RecalculateBonuses();
        milestoneBonuses.RecalculateBonuses();
        pearlBonuses.RecalculateBonuses();
        challengeBonuses.RecalculateBonuses();
        homeBonuses.RecalculateBonuses();
        expBonuses.RecalculateBonuses();
    }
}
