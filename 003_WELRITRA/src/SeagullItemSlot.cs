using TMPro;
using UnityEngine;
using UnityEngine.Localization.SmartFormat;
using UnityEngine.UI;

/// <summary>
/// Slot showing whether a ranch building has its animal, with a tooltip by animal type.
/// </summary>
public class SeagullItemSlot : MonoBehaviour
{
    public ItemSlot itemSlot;
    public TMP_Text countText;
    public Button button;
    public Image tick;
    public Image cross;

    public UnityEngine.Localization.LocalizedString seagullSlotTooltip;
    public UnityEngine.Localization.LocalizedString clownfishSlotTooltip;

    void Start()
    {
        button.onClick.AddListener(ClickedBtn);
    }
    BuildingScript building;
    ItemData birdItemData;
    /// <summary>
    /// Hides itself for buildings that need no ranch animal or whose type has no matching manager.
    /// </summary>
    public void OnOpenInfoPanel(BuildingScript building)
    {
        this.building = building;
        if (building.data.requiresRanchAnimalToWork == false)
        {
            gameObject.SetActive(false);
            return; // Exit if building doesn't require birds for transport
        }
        SeagullManager seagullManager = null;
        foreach (var birdGroup in Toolbox.instance.birdManager.seagullManagers)
        {
            // Takes the first manager whose ranch type matches this building.
            if (building.data.buildingType == birdGroup.ranch)
            {
                seagullManager = birdGroup;
                break;
            }
        }
        if (seagullManager != null)
        {
            // Shows bird count over this building's 1-based position among its type; the second
            // building of a type gives "n/2".
            countText.text = seagullManager.birdCount + "/" + (GetBuildingIndexByType(building) + 1);
            // Tick and cross are opposites so exactly one shows.
            tick.gameObject.SetActive(building.seagull != null);
            cross.gameObject.SetActive(building.seagull == null);
            gameObject.SetActive(true);
            ItemData ranchData = Inventory.instance.getItemData(building.data.ranchAnimal);
            birdItemData = ranchData;
            itemSlot.icon.sprite = ranchData.icon;
            if (seagullManager.prefabToSpawn.characterType == CharacterType.Seagull)
            {
                itemSlot.popupScript.body = seagullSlotTooltip.GetLocalizedString();
            }
            else if (seagullManager.prefabToSpawn.characterType == CharacterType.Clownfish)
            {
                // Anonymous object whose property names must match the placeholders in the
                // localized Smart string.
                var data = new
                {
                    itemType = building.data.ranchAnimal,
                    buildingName = building.data.displayName
                };
                itemSlot.popupScript.body = UnityEngine.Localization.SmartFormat.Smart.Format(clownfishSlotTooltip.GetLocalizedString(), data);
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    private void ClickedBtn()
    {
        // With an animal present, select it and trigger the panel's focus button to move the
        // camera to it.
        if (building.seagull != null)
        {
            Toolbox.instance.characterManager.SelectParrot(building.seagull);
            Toolbox.instance.characterManager.parrotPanel.focusButton.onClick.Invoke();
        }
        else
        {
            // There are no birds left of this type, handle accordingly
            ObjectPool.createTextWithKey("Not enough {0}", Item.GetName(birdItemData.itemType));
        }
    }

    /// <summary>
    /// Returns the building's zero-based position among buildings of the same type, in the
    /// manager's list order.
    /// </summary>
    private int GetBuildingIndexByType(BuildingScript selectedBuilding)
    {
        int typeIndex = 0; // Index counter specific to each building type

        // Iterate through the list of buildings
        foreach (BuildingScript building in BuildingManager.instance.buildings)
        {
            // Check if the current building matches the type of the selected building
            if (building.buildingType == selectedBuilding.data.buildingType)
            {
                // Increment the index counter for buildings of the same type
                if (building == selectedBuilding)
                {
                    // Found the selected building, return its index within its type
                    return typeIndex;
                }
                typeIndex++;
            }
        }
        // A building missing from the list is treated as the first of its type.
        return 0; // Return 0 if the selected building is not found in the BuildingManager's list
    }
}
