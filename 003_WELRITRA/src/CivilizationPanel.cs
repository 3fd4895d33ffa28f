/*
 * Civilization overview panel. Awake fills the food slots with the items that can be eaten at the
 * dining table. OnEnable borrows the shared resource bars, hides other HUD texts and warnings, and
 * builds a localized summary of town size, housing, hope, happiness, power and research. OnDisable
 * hands the bars back and restores the HUD, and the static IsOpen flag tracks whether the panel is
 * showing.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class CivilizationPanel : MonoBehaviour
{
    public Transform resourceBarsLocal;
    public TextMeshProUGUI townDescriptionText;

    [Header("Food Variety")]
    public ItemSlot[] itemSlots;

    /// <summary>
    /// One-shot flag: when it is set, the next opening shows the hope tutorial and then clears the
    /// flag.
    /// </summary>
    public static bool ShowHopeTutorial;
    public static bool IsOpen;
    
    private void Awake()
    {
        // Slots are taken from the children, which replaces any slots assigned in the inspector.
        itemSlots = GetComponentsInChildren<ItemSlot>();
        List<ItemData> addedItemDatas = new List<ItemData>();

        foreach (ItemData itemData in Inventory.instance.itemDatas)
        {
            // Pizza is listed only once the game data has pizza, and beetroot is never listed.
            bool addCondition = itemData.itemType != ItemType.Pizza || Main.instance.gameData.hasPizza;
            if (itemData.canBeEatenAtDiningTable && itemData.itemType != ItemType.Beetroot && addCondition)
            {
                addedItemDatas.Add(itemData);
            }
        }

        // Slots are filled in order: with 5 eligible items and 8 slots, slots 0 to 4 are
        // initialized and slots 5 to 7 are hidden.
        int addCount = 0;
        foreach (ItemSlot itemSlot in itemSlots)
        {
            if (addCount < addedItemDatas.Count)
            {
                itemSlot.Initialize(addedItemDatas[addCount]);
            }
            else
            {
                itemSlot.gameObject.SetActive(false);
            }
            addCount++;
        }
    }

    private void OnEnable()
    {
        // Moves every resource bar under this panel; OnDisable must return them to the resources
        // parent.
        for (int i = 0; i < Toolbox.instance.resourceManager.resourceBars.Length; i++)
        {
            Toolbox.instance.resourceManager.resourceBars[i].transform.SetParent(resourceBarsLocal);
        }
        
        //Hope bar
        Toolbox.instance.resourceManager.resourceBars[4].gameObject.SetActive(true);

        // Hides the underwater power gain text while the panel is open; OnDisable turns it back
        // on.
        Toolbox.instance.underwater.underwaterUI.showPowerGainText = false;
        Toolbox.instance.underwater.underwaterUI.DisableTexts();

        //Disable lower-left warning icons
        Toolbox.instance.uiManager.idleSettlerText.SetPanelActiveSelf(false);
        Toolbox.instance.uiManager.idleSeagullText.SetPanelActiveSelf(false);
        Toolbox.instance.uiManager.idleClownfishText.SetPanelActiveSelf(false);

        if (ShowHopeTutorial)
        {
            UIManager.instance.hopePanel.gameObject.SetActive(true);
            ResourceManager.instance.hopeBar.tutorialBox.SetActive(true);
            ShowHopeTutorial = false;
        }
        else
        {
            // Without the flag, both the hope panel and the tutorial box are hidden, so a tutorial
            // left open earlier does not reappear.
            UIManager.instance.hopePanel.gameObject.SetActive(false);
            ResourceManager.instance.hopeBar.tutorialBox.SetActive(false);
        }

        IsOpen = true;

        // The texts are built only here, so they reflect the state at the moment the panel opens.
        UpdateTexts();
    }

    private void OnDisable()
    {
        IsOpen = false;

        for (int i = 0; i < Toolbox.instance.resourceManager.resourceBars.Length; i++)
        {
            Toolbox.instance.resourceManager.resourceBars[i].transform.SetParent(Toolbox.instance.resourceManager.resources);
        }

        //Hope bar
        Toolbox.instance.resourceManager.resourceBars[4].gameObject.SetActive(false);

        Toolbox.instance.underwater.underwaterUI.showPowerGainText = true;

        //Enable lower-left warning icons
        Toolbox.instance.uiManager.idleSettlerText.SetPanelActiveSelf(true);
        Toolbox.instance.uiManager.idleSeagullText.SetPanelActiveSelf(true);
        Toolbox.instance.uiManager.idleClownfishText.SetPanelActiveSelf(true);

        // The hope panel is hidden on every close, whether or not the tutorial opened it.
        UIManager.instance.hopePanel.gameObject.SetActive(false);
    }

    void UpdateTexts()
    {
        ResourceManager resourceManager = Toolbox.instance.resourceManager;

        // Each block maps a value to an English phrase, and that phrase later serves as the lookup
        // key for its translation, so the phrases must match the string table keys.
        string townDescription = "";
        int peopleCount = (int)Toolbox.instance.resourceManager.getResource(ResourceType.People);
        // The people count is cast to int and checked from the top band down: 30 people give a
        // decent town, 1 gives a pitiful companion and 0 gives a lone survivor.
        if (peopleCount >= 40)
        {
            townDescription = "have a large town";
        }
        else if (peopleCount >= 25)
        {
            townDescription = "have a decent town";
        }
        else if (peopleCount >= 15)
        {
            townDescription = "have a small town";
        }
        else if (peopleCount >= 8)
        {
            townDescription = "have a little village";
        }
        else if (peopleCount >= 2)
        {
            townDescription = "have a tiny settlement";
        }
        else if (peopleCount >= 1)
        {
            townDescription = "have a pitiful companion";
        }
        else
        {
            townDescription = "are a lone survivor";
        }

        string homelessnessText = "";
        // Homelessness is people minus housing capacity: 12 people with room for 9 gives 3, which
        // reads as a couple homeless. Zero or less means everyone is housed.
        double homelessness = resourceManager.getResource(ResourceType.People) - resourceManager.getMaxResource(ResourceType.People);
        if (homelessness <= 0)
        {
            homelessnessText = "all people have homes";
        }
        else if (homelessness <= 1)
        {
            homelessnessText = "most people have homes";
        }
        else if (homelessness <= 5)
        {
            homelessnessText = "a couple people are homeless";
        }
        else
        {
            homelessnessText = "many people are homeless";
        }

        string mentalHealthText = "";
        // Hope and happiness are read as fractions of their maximum, so 0.5 falls in the third
        // band.
        double hopePercentage = resourceManager.GetPercentageResource(ResourceType.Hope);
        if (hopePercentage < 0.2)
        {
            mentalHealthText = "are struggling to find meaning";
        }
        else if (hopePercentage <= 0.4)
        {
            mentalHealthText = "are hopeless";
        }
        else if (hopePercentage <= 0.6)
        {
            mentalHealthText = "are beginning to have hope";
        }
        else if (hopePercentage <= 0.8)
        {
            mentalHealthText = "are brimming with hope";
        }
        else
        {
            mentalHealthText = "are excited to be alive";
        }

        string satisfactionText = "";
        double happinessPercentage = resourceManager.GetPercentageResource(ResourceType.Happiness);
        if (happinessPercentage <= 0.2)
        {
            satisfactionText = "extremely dissatisfied";
        }
        else if (happinessPercentage <= 0.4)
        {
            satisfactionText = "very unhappy";
        }
        else if (happinessPercentage <= 0.6)
        {
            satisfactionText = "indifferent";
        }
        else if (happinessPercentage <= 0.8)
        {
            satisfactionText = "satisfied";
        }
        else
        {
            satisfactionText = "enjoying life";
        }

        string energyAvailabilityText = "";
        // Power bands use the current power: 300 gives basic electricity and 3000 gives a lot of
        // power.
        if (Game.current.power <= 1)
        {
            energyAvailabilityText = "no electricity";
        }
        else if (Game.current.power <= 500)
        {
            energyAvailabilityText = "basic electricity";
        }
        else if (Game.current.power <= 2000)
        {
            energyAvailabilityText = "electricity";
        }
        else if (Game.current.power <= 5000)
        {
            energyAvailabilityText = "a lot of power";
        }
        else if (Game.current.power <= 10000)
        {
            energyAvailabilityText = "major power. Tesla would be proud";
        }

        string technologicalDevelopmentText = "";
        // The research total is compared with plain thresholds: 45 gives advancing, and anything
        // under 20 gives the stone age.
        float researchPercentage = Toolbox.instance.researchManager.GetTotalResearchCount();
        if (researchPercentage >= 60)
        {
            technologicalDevelopmentText = "super cool";
        }
        else if (researchPercentage >= 50)
        {
            technologicalDevelopmentText = "almost great";
        }
        else if (researchPercentage >= 40)
        {
            technologicalDevelopmentText = "advancing";
        }
        else if (researchPercentage >= 30)
        {
            technologicalDevelopmentText = "doing okay";
        }
        else if (researchPercentage >= 20)
        {
            technologicalDevelopmentText = "pretty basic";
        }
        else
        {
            technologicalDevelopmentText = "as primitive as the stone age";
        }

        //Translate string
        townDescription = LoadMessageStrings.GetKey(townDescription);
        homelessnessText = LoadMessageStrings.GetKey(homelessnessText);
        mentalHealthText = LoadMessageStrings.GetKey(mentalHealthText);
        satisfactionText = LoadMessageStrings.GetKey(satisfactionText);
        energyAvailabilityText = LoadMessageStrings.GetKey(energyAvailabilityText);
        technologicalDevelopmentText = LoadMessageStrings.GetKey(technologicalDevelopmentText);

        //Assigning
        string key =  LoadMessageStrings.GetKey("civPanelText");
        // The civPanelText translation is a format string whose placeholders 0 to 5 receive the
        // six phrases in this order.
        townDescriptionText.text = string.Format(key, townDescription, homelessnessText, mentalHealthText, satisfactionText, energyAvailabilityText, technologicalDevelopmentText);

        foreach (ItemSlot itemSlot in itemSlots)
        {
            if (itemSlot.gameObject.activeSelf)
            {
                // Only the active slots, which are the ones Awake initialized, are updated.
                int count = GetMealsAvailable(itemSlot.itemType);

                // Items with no meals stocked get a dark grey icon tint, while stocked items show
                // full colour.
                itemSlot.icon.color = count > 0 ? new Color(1f, 1f, 1f, 1f) : new Color(0.2f, 0.2f, 0.2f, 1f);
                itemSlot.countText.text = count.ToString();
            }
        }
    }

    /// <summary>
    /// Sums the stocked amount of this item across all buildings. resourcesProduced and
    /// currResources are parallel arrays, so two buildings holding 3 and 4 give 7. An item that is
    /// not edible at the dining table counts 0.
    /// </summary>
    public int GetMealsAvailable(ItemType itemType)
    {
        int count = 0;
        foreach (BuildingScript building in BuildingManager.instance.buildings)
        {
            for (int buildingResIndex = 0; buildingResIndex < building.resourcesProduced.Length; buildingResIndex++)
            {
                ItemType resourceProduced = building.resourcesProduced[buildingResIndex];
                if (resourceProduced == itemType && Inventory.instance.getItemData(resourceProduced).canBeEatenAtDiningTable)
                {
                    count += building.currResources[buildingResIndex];
                }
            }
        }
        return count;
    }
}
