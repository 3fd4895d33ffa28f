/*
 * Rebuilds a two-part list of delivery jobs for the building shown in the info panel, every frame.
 * Jobs still waiting for a worker appear in white, and jobs a character has taken appear in green
 * with that character's name. It also counts the waiting jobs that bring items into the building,
 * a number the idle-settler warning reads.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InfoPanelJobsTab : MonoBehaviour
{
    public TMP_Text text;
    public int queuedDeliveryJobCount { get; private set; }

    public InfoPanel infoPanel;
    public BuildingScript bs;

    void Update()
    {
        bs = infoPanel.building;
        // This local string shadows the text field, which is only written at the end.
        string text = LoadGeneralStrings.GetKey("Available Deliveries") + " <sprite name=Time>";
        int count = 0;
        queuedDeliveryJobCount = 0;
        foreach (Job job in Toolbox.instance.jobManager.availableJobs)
        {
            // Source is tested before destination, so a job whose source and destination are both
            // this building is listed once, as a Take.
            if (job.source == bs)
            {
                text += "\n" + string.Format(LoadGeneralStrings.GetKey("Take {0}"), Item.GetNameAndSprite(job.itemType));
                count++;
            }
            else if (job.destination == bs)
            {
                text += "\n" + string.Format(LoadGeneralStrings.GetKey("Deliver {0}"), Item.GetNameAndSprite(job.itemType));
                count++;
                // Only waiting deliveries into the building are counted here, not ongoing ones.
                queuedDeliveryJobCount++;
            }
        }
        // A lone "-" marks a section with no jobs.
        if (count == 0)
        {
            text += "\n-";
        }
        string ongoingJobText = LoadGeneralStrings.GetKey("Ongoing Deliveries");
        int ongoingJobCount = 0;
        foreach (Job ongoingJob in Toolbox.instance.jobManager.ongoingJobs)
        {
            if (ongoingJob.source == bs)
            {
                ongoingJobText += "\n" + string.Format(LoadGeneralStrings.GetKey("Take {0}"),
                                      Item.GetNameAndSprite(ongoingJob.itemType)) + " (" + ongoingJob.c.charName + ")";
                ongoingJobCount++;
            }
            else if (ongoingJob.destination == bs)
            {
                ongoingJobText += "\n" + string.Format(LoadGeneralStrings.GetKey("Deliver {0}"),
                                      Item.GetNameAndSprite(ongoingJob.itemType)) + " (" + ongoingJob.c.charName + ")";
                ongoingJobCount++;
            }
        }
        if (ongoingJobCount == 0)
        {
            ongoingJobText += "\n-";
        }
        this.text.text = "<color=white>" + text + "</color>\n\n" + "<color=green>" + ongoingJobText + "</color>";
    }
}
