/*
 * Developer-only readout of the building selected in the info panel. OnEnable shows the panel only
 * in developer mode. Update rebuilds the whole text every frame from the building's resource
 * arrays and job bookkeeping. ClosePermanently hides the panel and stops later re-enables from
 * showing it again.
 */
using TMPro;
using UnityEngine;

public class BuildingDebugPanel : MonoBehaviour
{
    public GameObject panel;
    public InfoPanel infoPanel;
    public TMP_Text text;
    public BuildingScript bs;
    private bool permanentlyClosed;

    void OnEnable()
    {
        // A panel closed with ClosePermanently stays hidden even if this component is enabled
        // again.
        if(!permanentlyClosed)
        {
            this.panel.SetActive(Game.current.developerMode);
        }
    }

    void Start()
    {

    }

    void Update()
    {
        // Re-read each frame so the text follows whichever building the panel currently holds.
        // Nothing is written while there is no building or the panel is hidden.
        this.bs = infoPanel.building;
        if (this.bs == null || !panel.activeSelf)
        {
            return;
        }

        // This assignment resets the text; every later line appends to it.
        this.text.text = "island:" + bs.island + "\n";
        this.text.text += "buildingsSortedByPriority.Contains?: " + Toolbox.instance.jobManager.buildingsSortedByPriority.Contains(this.bs) + "\n";
        this.text.text += "currConsumables.Length: " + bs.currConsumables.Length + "\n";
        this.text.text += "resourcesConsumed.Length: " + bs.resourcesConsumed.Length + "\n";
        this.text.text += "resourcesProduced.Length: " + bs.resourcesProduced.Length + "\n";
        this.text.text += "peopleComingToDeposit.Length: " + bs.peopleComingToDeposit.Length + "\n";
        this.text.text += "resourcesDeliveredByAvailableJobs.Length: " + bs.resourcesDeliveredByAvailableJobs.Length + "\n";
        if (bs.resourcesProduced.Length > 0) this.text.text += "bs.resourcesProduced[0]: " + bs.resourcesProduced[0] + "\n";

        if (bs.data.isFeeder)
        {
            this.text.text += "numOfCharactersLivingHere:" + bs.parrotHouse.numOfCharactersLivingHere + "\n";
        }

        this.text.text += "\n";
        for (int i = 0; i < bs.resourcesConsumed.Length; i++)
        {
            ItemType resType = bs.resourcesConsumed[i];
            this.text.text += string.Format("currConsumablesWithJobs[{0}]: {1}\n", i, bs.currConsumablesWithJobs(i));
            this.text.text += string.Format("<consumeMax[{0}]: {1}\n", i, bs.consumeMax[i]);
            // Guards against resourcesDeliveredByAvailableJobs being shorter than
            // resourcesConsumed.
            if (bs.resourcesDeliveredByAvailableJobs.Length > i)
            {
                this.text.text += string.Format("+resourcesDeliveredByAvailableJobs[{0}]: {1}\n", i, bs.resourcesDeliveredByAvailableJobs[i]);
                // Example: with 3 held or under way, 2 more due from jobs and a maximum of 10, the
                // sum 3+2 is below 10 and the maximum is positive. For a real resource type this
                // prints True.
                this.text.text += "CanBeAddedAsDestination[" + i + "]: " + (bs.currConsumablesWithJobs(i) + bs.resourcesDeliveredByAvailableJobs[i] < bs.consumeMax[i] && bs.consumeMax[i] > 0 && resType != ItemType.NONE) + "\n";
            }
        }
    }

    public void ClosePermanently()
    {
        this.permanentlyClosed = true;
        this.panel.SetActive(false);
        // Disabling the component stops Update, so the text is no longer rebuilt.
        this.enabled = false;
    }
}
