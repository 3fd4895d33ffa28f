using UnityEngine;

/// <summary>
/// Lazily creates the single research panel and registers it on the Toolbox.
/// </summary>
public class ResearchPanelContainer : MonoBehaviour
{
    public ResearchPanel researchPanelPrefab;

    //WINDOW SHOWING / HIDING
    [HideInInspector]
    public ResearchPanel researchPanel;

    public bool isOpen
    {
        get { return researchPanel != null && researchPanel.isOpen; }
    }

    /// <summary>
    /// Open the research panel if needed
    /// </summary>
    public void open()
    {
        if (researchPanel == null)  // create the panel on first open
        {
            // Initialize runs only at creation, before the first open.
            Toolbox.instance.researchPanel = researchPanel = Instantiate(researchPanelPrefab, transform);
            researchPanel.Initialize();
        }
        researchPanel.open();
    }

    /// <summary>
    /// Close the research panel
    /// </summary>
    public void close()
    {
        if (researchPanel != null)
        {
            researchPanel.close();
        }
        // Runs even when the panel was never created, so closing still releases the Workshop.
        if (Toolbox.instance.player.character.interactedBuilding != null && Toolbox.instance.player.character.interactedBuilding.buildingType == BuildingType.Workshop)
        {
            Toolbox.instance.player.character.interactedBuilding.stopInteractingEveryone();
        }
    }
}
