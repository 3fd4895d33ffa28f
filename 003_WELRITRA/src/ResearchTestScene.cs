/*
 * Sets up a test scene: it points the static Toolbox and building manager at scene objects, sets
 * every research to level 1, unlocks its button and initializes the panel in developer mode.
 */
using UnityEngine;

public class ResearchTestScene : MonoBehaviour
{
    public Toolbox toolbox;
    public ResearchManager manager;

    public ResearchPanel researchPanel;
    public bool showComingSoonBlockers;

    private void Awake()
    {
        Toolbox.instance = toolbox;
        BuildingManager.instance = toolbox.buildingManager;
    }

    private void Start()
    {
        foreach(var d in manager.datas)
        {
            // The level is set before Initialize so the coloring pass sees every research as done.
            Game.current.researchLevels[(int)d.researchType] = 1; // Skip checks

            if((int)d.researchType < researchPanel.researchButtons.Length)
                researchPanel.researchButtons[(int)d.researchType].unlock();
        }
        researchPanel.Initialize();

        // With the flag off, each button's paid-only overlay is hidden.
        if (!showComingSoonBlockers)
        {
            foreach (ResearchButton r in researchPanel.researchButtons)
            {
                r.paidOnly.SetActive(false);
            }
        }

        Game.current.developerMode = true;
    }
}
