/*
 * Configures the drone kit upgrade button whenever a building's info panel opens. The button shows
 * only for land buildings that support drone kits. It is enabled while another tier exists and any
 * required research is done. Its tooltip gives the next tier's text, fuel use and cost, or a maxed
 * or research-needed note, and circles mark the tiers already installed.
 */
using UnityEngine;
using UnityEngine.UI;
using ResearchId = ResearchType;

public class DroneKitButton : MonoBehaviour
{
    public Button button;
    public PopupScript popupScript;
    public GameObject[] circles;

    void Reset()
    {
        this.button = GetComponent<Button>();
        this.popupScript = GetComponent<PopupScript>();
    }

    public void OnOpenInfoPanel(BuildingScript building)
    {
        this.gameObject.SetActive(building.data.canDroneKit && building.isOnLand);
        // The current level indexes the next cost: with three cost entries, levels 0, 1 and 2 can
        // upgrade and level 3 cannot.
        this.button.interactable = building.droneKitLevel < building.data.DroneKitCosts.Length && (building.data.droneResearchRequired == ResearchId.NONE || Game.current.CheckIfHasResearched(building.data.droneResearchRequired));

        if (this.button.gameObject.activeSelf)
        {
            if (this.button.interactable)
            {
                // States the fuel use as one unit of Fuel, inserted into the localized usage text.
                string powerInfo = "\n" + "<color=#00ffff>" + string.Format(LoadBuildingStrings.GetKey("droneKitPowerUsage"), "1 " + Item.GetNameAndSprite(ItemType.Fuel)) + "</color>";
                string costInfo = "\n" + LoadGeneralStrings.GetKey("Cost") + ": " + building.data.DroneKitCosts[building.droneKitLevel].cost + " " + Item.GetNameAndSprite(building.data.DroneKitCosts[building.droneKitLevel].itemData.itemType);

                // Levels above 2 leave the tooltip body as it was.
                if (building.droneKitLevel == 0)
                {
                    popupScript.body = LoadBuildingStrings.GetKey("droneKitUpgradeTier1") + powerInfo + costInfo;
                }
                else if (building.droneKitLevel == 1)
                {
                    popupScript.body = LoadItemStrings.GetItemDescription(ItemType.DroneKit_Tier2) + powerInfo + costInfo;
                }
                else if (building.droneKitLevel == 2)
                {
                    popupScript.body = LoadItemStrings.GetItemDescription(ItemType.DroneKit_Tier3) + powerInfo + costInfo;
                }
            }
            else
            {
                if (building.droneKitLevel >= building.data.DroneKitCosts.Length - 1)
                {
                    popupScript.body = LoadMessageStrings.GetKey("Maxed");
                }
                else
                {
                    this.popupScript.body = string.Format(LoadMessageStrings.GetKey("ResearchXToUnlock"), "<color=#00ffff>" + Toolbox.instance.researchManager.GetData(building.data.droneResearchRequired).displayName + "</color>");
                }
            }
        }

        for (int i = 0; i < circles.Length; i++)
        {
            // Circle i is lit for each tier below the current level, so level 2 lights circles 0
            // and 1.
            circles[i].SetActive(i < building.droneKitLevel);
        }
    }
}
