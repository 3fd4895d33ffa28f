/*
 * Drives the mission panel for a selected scavenging tent. Start caches localized stat names,
 * wires the buttons and adds a hover popup to each reward text. Each Update closes the panel
 * unless a scavenging tent is selected. It then refreshes the reward tooltips and the button
 * label. While a mission is chosen, it rebuilds that mission from the tent's assigned settlers and
 * redraws the rewards and costs. SelectMission sets the mission. The start button either stops the
 * tent's running recipe or checks the preconditions before sending settlers.
 */
using Photon.Pun;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using NaughtyAttributes;

public class RaidUI : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, not Awake, so it stays null until this panel's first frame has run.
    /// </summary>
    public static RaidUI instance;

    public bool isOpen
    {
        get
        {
            return gameObject.activeSelf;
        }
    }

    public DisplayCosts displayRewards, displayCosts;
    public GameObject missionPanel;
    [Header("Other")]
    public Button startMissionBtn;
    public Button assignCharactersBtn;
    public TextMeshProUGUI missionText;
    public TextMeshProUGUI startMissionBtnText;
    public TextMeshProUGUI settlerCountText, statsText, durationText;
    public TextMeshProUGUI successDescText;
    public TextMeshProUGUI successChanceText;

    public BuildingData scavengingPostData;
    public GameObject warningSuccess, warningInjury;

    Mission mission;

    string looting = "", scavenging = "", defense = "";
    PopupScript[] successChancePopupScripts;

    public void OpenPanel()
    {
        gameObject.SetActive(true);
        // Each opening discards the previously selected mission and hides its details.
        SetMissionToNull();
        Toolbox.instance.notificationManager.DisplayIfNotYetSeen(9);
    }

    void Close()
    {
        gameObject.SetActive(false);
    }

    void SetMissionToNull()
    {
        mission = null;
        missionPanel.SetActive(false);
        successChanceText.text = durationText.text = missionText.text = statsText.text = "";
    }

    void Start()
    {
        instance = this;

        startMissionBtn.onClick.AddListener(ClickedStartMissionButton);
        assignCharactersBtn.onClick.AddListener(OpenCharactersPanel);

        looting = TraitManager.instance.GetStatData(StatType.Looting).statName;
        scavenging = TraitManager.instance.GetStatData(StatType.Scavenging).statName;
        defense = TraitManager.instance.GetStatData(StatType.Defense).statName;

        if (assignCharactersAtStart)
        {
            // Testing only: this needs a selected building and at least three characters.
            BuildingManager.instance.selectedBuilding.assignedCharacters = new List<Character> { CharacterManager.instance.characters[0], CharacterManager.instance.characters[1], CharacterManager.instance.characters[2] };
        }
        // Each reward text becomes a raycast target with its own popup, so hovering a reward can
        // show a tooltip.
        foreach (TextMeshProUGUI text in displayRewards.GetComponentsInChildren<TextMeshProUGUI>())
        {
            text.raycastTarget = true;
            text.gameObject.AddComponent<PopupScript>();
        }
        // These popups are matched to displayRewards.costDatas by position in Update, so there
        // must be at least as many popups as cost entries.
        successChancePopupScripts = displayRewards.GetComponentsInChildren<PopupScript>();
    }

    [Header("Testing")]
    public bool assignCharactersAtStart = false;

    /// <summary>
    /// Only checks that the selected building has a recipe; assigned settlers are not inspected.
    /// </summary>
    bool tentHasRecipeAndSettlersOnMission
    {
        get
        {
            // Check if a building is selected and it already has a recipe
            return BuildingManager.instance.selectedBuilding != null &&
                BuildingManager.instance.selectedBuilding.hasRecipe;
        }
    }

    void Update()
    {

        // Any other selection, or none, closes the panel. This also means UpdateUI below always
        // runs with a selected building.
        if (BuildingManager.instance.selectedBuilding == null || BuildingManager.instance.selectedBuilding.data.buildingType != BuildingType.Scavenging_Tent)
        {
            Close();
            return;
        }

        int index = 0;
        foreach (CostData cd in displayRewards.costDatas)
        {
            // Example: success 40, cost 3 and item name Scrap give "40% chance to get 3 Scraps".
            successChancePopupScripts[index].body = string.Format("{0}% chance to get {1} {2}s", cd.success, cd.cost, cd.itemData.displayName);
            index++;
        }

        if (tentHasRecipeAndSettlersOnMission)
        {
            // With a recipe already set, the button becomes a stop control;
            // ClickedStartMissionButton makes the same check.
            startMissionBtnText.text = LoadMessageStrings.GetKey("Change Mission");
            durationText.text = "";
        } else
        {
            startMissionBtnText.text = LoadMessageStrings.GetKey("Start Mission");
        }

        if (mission != null)
        {
            UpdateUI();
        }

        // Runs after UpdateUI has replaced mission, so rewards and costs come from the rebuilt
        // mission.
        if (mission != null)
        {
            displayRewards.UpdateCostsUI(mission.recipe.GetOutputCostDatas());
            displayCosts.UpdateCostsUI(mission.recipe.GetIngredientCostDatas());
        }
    }

    void OpenCharactersPanel()
    {
        Toolbox.instance.menuPanelContainer.ToggleTab(7); 
    }

    void ClickedStartMissionButton()
    {
        // Stopping takes priority, so the remaining checks only apply when no recipe is set.
        if (tentHasRecipeAndSettlersOnMission)
        {
            StopMission();
            return;
        }

        if (mission == null)
        {
            MessageScript.instance.DisplayMessageWithKey("Select a mission first!");
            return;
        }

        if (BuildingManager.instance.selectedBuilding == null)
        {
            MessageScript.instance.DisplayMessageWithKey("SelectAScavengingPostFirst", scavengingPostData.displayName);
            return;
        }

        if (BuildingManager.instance.selectedBuilding.assignedCharacters.Count == 0)
        {
            MessageScript.instance.DisplayMessageWithKey("Assign at least 1 settler to start this mission!");
            return;
        }

        // Check if enough resources
        bool dontShowNotEnoughResources = true;
        // All effects below depend on this result; with too few items the click does nothing
        // further.
        bool hasEnoughItems = Inventory.instance.CheckIfEnoughItems(mission.recipe.GetIngredientCostDatas(), dontShowNotEnoughResources);

        // Deduct items
        if (hasEnoughItems)
        {
            foreach (Character c in BuildingManager.instance.selectedBuilding.assignedCharacters)
            {
                // Each assigned settler loses happiness in proportion to mission rank: index 0
                // costs 0.5, and index 2 costs 1.5.
                c.happiness -= (mission.index + 1) * 0.5f;
            }
            // The recipe is set before the mission reference is stored on the building.
            BuildingManager.instance.selectedBuilding.SetRecipe(mission.recipe, hasEnoughItems);
            BuildingManager.instance.selectedBuilding.mission = mission;
            MessageScript.instance.DisplayMessageWithKey("Settlers sent to", mission.name);
        }
    }


    void StopMission()
    {
        if (BuildingManager.instance.selectedBuilding == null)
        {
            ObjectPool.createText("No " + scavengingPostData.displayName + " selected!");
            return;
        }

        BuildingManager.instance.selectedBuilding.StopMission();
        MessageScript.instance.DisplayMessageWithKey("Stopped Mission");
    }

    void UpdateUI()
    {
        // Cut down to assigned characters only
        List<Character> allSettlers = BuildingManager.instance.selectedBuilding.assignedCharacters;

        // The Mission is rebuilt with the same index from the current assignment, so totals and
        // chances follow settlers being added or removed.
        mission = new Mission(mission.index, allSettlers);

        // Example: index 2 shows "Mission #03", because the label always puts "0" before index +
        // 1.
        missionText.text = "<b>" + mission.name + "</b>\n" + LoadGeneralStrings.GetKey("Mission") + " #0" + (mission.index + 1).ToString();
        successDescText.gameObject.SetActive(allSettlers.Count > 0);
        settlerCountText.text = allSettlers.Count.ToString() + " / " + BuildingManager.instance.selectedBuilding.maxCharactersAssigned.ToString();

        warningSuccess.SetActive(mission.successRate < 100);
        warningInjury.SetActive(mission.injuryChance > 0);
        statsText.text = string.Format("{0}: {1}\n{2}: {3}\n{4}: {5}", looting, mission.totalLooting, scavenging, mission.totalScavenging, defense, mission.totalDefense);

        // Injury 30 or more is orange and 5 to under 30 is yellow. Success 60 or less is orange
        // and under 80 is yellow. For example, a success rate of 75 shows yellow and 80 shows
        // white.
        string injuryTextColor = mission.injuryChance >= 30 ? "orange" : mission.injuryChance >= 5 ? "yellow" : "white";
        string successTextColor = mission.successRate <= 60 ? "orange" : mission.successRate < 80 ? "yellow" : "white";
        durationText.text = string.Format("<sprite name=Time> {0}s", mission.duration);
        successChanceText.text = "<color=" + successTextColor + ">" + Game.ConvertToString(mission.successRate, 1) + "%</color>\n<color=" + injuryTextColor + ">" + Game.ConvertToString(mission.injuryChance, 1) + "%</color>";
    }

    public void SelectMission(Mission mission)
    {
        // A missionPanel shown here is only hidden again by SetMissionToNull when the panel
        // reopens.
        this.mission = mission;
        missionPanel.SetActive(true);
        UpdateUI();
    }
}
