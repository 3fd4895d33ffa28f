/*
 * Hides this branch object at start when it leads to jetpack or wizard-island research and the
 * current game data lacks that feature.
 */
using UnityEngine;

public class DeactivateResearchBranchIfNoFeature : MonoBehaviour
{
    public bool isGoingToJetpackResearch;
    public bool isGoingToWizardIslandResearch;

    private void Start()
    {
        if(isGoingToJetpackResearch && !Main.instance.gameData.hasJetpack)
        {
            gameObject.SetActive(false);
        }

        if(isGoingToWizardIslandResearch && !Main.instance.gameData.hasWizardIsland)
        {
            gameObject.SetActive(false);
        }
    }
}
