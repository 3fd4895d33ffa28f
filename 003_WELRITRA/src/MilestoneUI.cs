using UnityEngine;

/// <summary>
/// Milestone panel; the bonus texts are refreshed each time it opens.
/// </summary>
public class MilestoneUI : UIPanel
{
    public MilestoneBonusesUI milestoneBonusesUI;

    void OnEnable()
    {
        if (milestoneBonusesUI != null)
        {
            milestoneBonusesUI.UpdateBonusTexts();
        }
    }
}
