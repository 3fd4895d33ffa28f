/*
 * Shows the selected building's remaining fire time as text and as a bar. Two buttons put the fire
 * out by spending seawater or water. Both costs drop by one once Desalination is researched, and
 * putting the fire out just sets the building's fireDuration to zero.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class OnFirePanel : MonoBehaviour
{
    /// <summary>
    /// This format string is read from the label at Start and must contain a {0} slot, which is
    /// filled with the remaining duration each frame.
    /// </summary>
    private string originalText;

    public TextMeshProUGUI fireDurationText;
    public InfoPanel infoPanel;
    public BarScript bar;
    public Button seawaterBtn;
    public Button waterBtn;

    private int seawaterCost
    {
        get
        {
            if (!Toolbox.instance.researchManager.CheckIfHasResearched(ResearchType.Desalination))
            {
                return 4;
            }
            return 3;
        }
    }
    private int waterCost
    {
        get
        {
            if (!Toolbox.instance.researchManager.CheckIfHasResearched(ResearchType.Desalination))
            {
                return 2;
            }
            return 1;
        }
    }

    void Start()
    {
        originalText = fireDurationText.text;
        seawaterBtn.onClick.AddListener(UseSeawaterToExtinguish);
        waterBtn.onClick.AddListener(UseWaterToExtinguish);
        // Costs are read when the labels are built, so UpdateButtonCostText has to run again after
        // Desalination is researched for the labels to show 3 and 1.
        UpdateButtonCostText();
    }
    public void UpdateButtonCostText()
    {
        string btnText = LoadMessageStrings.GetKey("Put out fire");
        seawaterBtn.GetComponentInChildren<TextMeshProUGUI>().text = btnText + "\n" + seawaterCost + " " + Item.GetSprite(ItemType.Seawater);
        waterBtn.GetComponentInChildren<TextMeshProUGUI>().text = btnText + "\n" + waterCost + " " + Item.GetSprite(ItemType.Water);
    }
    private void Update()
    {
        // F0 rounds to a whole number, so 12.6 shows as 13.
        fireDurationText.text = string.Format(originalText, infoPanel.building.fireDuration.ToString("F0"));

        // The bar compares the building's remaining time with the full fire length held by the
        // riot manager.
        bar.setValues(infoPanel.building.fireDuration, Toolbox.instance.riotManager.fireDuration);
    }
    public void SetActive(bool isActive)
    {
        gameObject.SetActive(isActive);
    }
    public void UseSeawaterToExtinguish()
    {
        // CheckIfEnoughItems takes the items when there are enough.
        if (Inventory.instance.CheckIfEnoughItems(ItemType.Seawater, seawaterCost))
        {
            ExtinguishFire();
        }
    }
    public void UseWaterToExtinguish()
    {
        // If the player lacks the water, nothing happens.
        if (Inventory.instance.CheckIfEnoughItems(ItemType.Water, waterCost))
        {
            ExtinguishFire();
        }
    }
    void ExtinguishFire()
    {
        ObjectPool.createTextWithKey("Fire extinguished!");
        infoPanel.building.fireDuration = 0;
    }
}
