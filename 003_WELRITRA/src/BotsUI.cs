/*
 * Drives the bot or animal slot of a building's info panel. OnOpenInfoPanel stores the building,
 * decides whether the slot shows and picks which item it represents. It also sets click
 * permissions and appends tooltip hints. The button listeners then insert into that stored
 * building, and UpdateBotCount writes a current/maximum count for it. OnOpenInfoPanel must
 * therefore run before the buttons or UpdateBotCount touch the building.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BotsUI : MonoBehaviour
{
    public GameObject botsUI;
    public Image botsIcon;
    public Image botsIcon2;
    public ItemSlot botButton;
    public ItemSlot botButton2;
    public ClickableItemSlot botButtonClickableItemSlot;
    public ClickableItemSlot botButtonClickableItemSlot2;
    public TextMeshProUGUI botCountText;
    public TextMeshProUGUI botCountText2;

    BuildingScript building;

    void Start()
    {
        botButton.button.onClick.AddListener(ClickedBotButton1);
        botButton2.button.onClick.AddListener(ClickedBotButton2);
    }

    public void OnOpenInfoPanel(BuildingScript building)
    {
        this.building = building;
        // Shown for an AI hub, or for a coop that has a recipe and a chosen animal.
        botsUI.SetActive(building.buildingType == BuildingType.AI_Hub || (building.data.isCoop && building.hasRecipe && building.coopAnimal != ItemType.None));

        if (botsUI.activeSelf)
        {
            ItemType itemType = ItemType.NONE;

            if (building.buildingType == BuildingType.AI_Hub)
            {
                itemType = ItemType.Bot;
            }

            // Later assignments win: a coop's animal replaces the hub's Bot, and the ranch animal
            // is used only when the building is not a coop.
            if (building.data.isCoop)
            {
                itemType = building.coopAnimal;
            }

            else if (building.data.isRanchOrCoralReef)
            {
                itemType = building.data.ranchAnimal;
            }

            ItemData itemData = Inventory.instance.getItemData(itemType);

            this.botsIcon.sprite = itemData.icon;
            this.botButton.Initialize(itemData);
        }

        botButton2.gameObject.SetActive(building.buildingType == BuildingType.AI_Hub && Main.instance.gameData.hasDrillerBots);

        // On a hub the clickable slot ignores every click, leaving insertion to the button
        // listener. That is also why the take-out hint is appended only where clicks are allowed.
        bool allowInsertingAndRemoving = building.buildingType != BuildingType.AI_Hub;
        this.botButtonClickableItemSlot.allowClicks = allowInsertingAndRemoving;

        this.botButton.popupScript.body += "\n<color=yellow>" + LoadMessageStrings.GetKey("ClickToInsert") + "</color>";

        if (allowInsertingAndRemoving)
        {
            this.botButton.popupScript.body += "\n<color=yellow>" + LoadMessageStrings.GetKey("RightClickToTakeOut") + "</color>";
        }
    }

    public void ClickedBotButton1()
    {
        this.building.TryToInsertAnimalOrBot();
    }

    public void ClickedBotButton2()
    {
        this.building.TryToInsertAnimalOrBot();
    }

    public void UpdateBotCount()
    {
        int maxAnimalCount = 0;
        int animalCount = 0;

        if (this.building.buildingType == BuildingType.AI_Hub)
        {
            // Hub capacity is the number of hubs times the per-hub power value: 3 hubs with power
            // 5 give 15. Buildings that are neither a hub nor a coop show 0/0.
            maxAnimalCount = BuildingManager.instance.GetBuildingCount(this.building.buildingType) * BuildingManager.instance.GetBuildingData(this.building.buildingType).power;
            animalCount = Toolbox.instance.characterManager.botCount;
        }
        else if (this.building.data.isCoop)
        {
            maxAnimalCount = this.building.maxAnimals;
            animalCount = this.building.animalCount;
        }

        botCountText.text = animalCount.ToString() + "/" + maxAnimalCount.ToString();
    }
}
