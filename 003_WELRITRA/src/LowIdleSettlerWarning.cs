/*
 * Shows a warning icon and text on the info panel while the selected building lacks input,
 * deliveries into it wait for a worker, and the human count is at least ten. Each frame the
 * warning is hidden first and shown again only when these hold.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LowIdleSettlerWarning : MonoBehaviour
{
    public InfoPanel infoPanel;
    public Image icon;
    public TMP_Text text;
    public InfoPanelJobsTab ipjt;

    private void Reset()
    {
        infoPanel = GetComponentInParent<InfoPanel>();
        icon = GetComponent<Image>();
        text = GetComponentInChildren<TMP_Text>();
        // The waiting-delivery count comes from this jobs tab, and Reset finds it only among this
        // object's children.
        ipjt = GetComponentInChildren<InfoPanelJobsTab>();
    }

    private void Update()
    {
        SetActive(false);
        if (infoPanel.building.state == BuildingScript.BuildingState.Lack_input && ipjt.queuedDeliveryJobCount > 0)
        {
            int freeIdleCrew = 0;
            if (CharacterManager.instance.humanCount >= 10 && freeIdleCrew <= 1) // Only display this message if player has enough input but doesn't have enough settlers to deliver to this building.
            {
                SetActive(true);
            }
        }
    }
    void SetActive(bool active)
    {
        icon.enabled = active;
        text.gameObject.SetActive(active);
    }
}
