/*
 * Tracks progress through one chain of tutorial objectives, chosen by index. CreateObjectives
 * builds the chain's ordered list of Objective entries, and
 * Game.current.objectivesCompletedArray[index] holds how many of them are done. ManualUpdate
 * measures progress on the current entry. When that progress reaches the goal, CompleteObjective
 * runs, and UpdateDisplayedObjectiveUI then shows the next entry or marks the chain finished. The
 * same script also drives pinned on-screen copies held in
 * objectivesManager.pinnedObjectivesPanels. A copy is initialized with the same index, so it reads
 * the same saved count, but it never advances it. Initialize has to run before ManualUpdate,
 * because it sets index, the camera and currentObjective.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization;
using UnityEngine.Localization.SmartFormat;
using System;
using System.Linq;
using TMPro;

/// <summary>
/// An instance is either the chain's panel in the objectives overview or a pinned copy. Which one
/// is set by isPinnedPanelObject.
/// </summary>
public class ObjectivesPanel : MonoBehaviour
{
    /// <summary>
    /// Kind of an objective step of the idle adventure's tutorial chain.
    /// </summary>
    public enum ObjectiveType { None, Wear_X_Equipment }

    /// <summary>
    /// Set on pinned copies. A pinned copy plays a sound on completion instead of advancing the
    /// saved count, and it closes instead of marking the chain finished.
    /// </summary>
    [SerializeField]
    private bool isPinnedPanelObject;
    [Header("Game Design")]
    public bool unpinAfterWaterTanksObjective = true;
    /// <summary>
    /// Only checked on the overview panel. It asks the manager to pin another chain when a chain
    /// that was pinned becomes fully complete.
    /// </summary>
    public bool pinNextObjectiveChainIfCurrentChainCompletes;
    [Header("Components")]
    public Slider progressBar;
    public Button objectiveButton, closeButton, pinButton;
    public Image pinIcon;
    public GameObject whiteCompletionFlash;
    public TextMeshProUGUI shortText, progressText;
    public PopupScript popupScript;
    public Sprite redPin, greenPin;
    public Button cheatCompleteBtn;
    /// <summary>
    /// Minimum number of seconds between two completion sounds on a pinned copy. CompleteObjective
    /// compares it with the time stored in timeSoundPlayed.
    /// </summary>
    private float soundCooldown = 1;
    [Header("Audio")]
    public AudioSource audioSource;
    float timeSoundPlayed;
    [Header("Auto assigned at runtime - Read Only")]
    public int index = -1;
    /// <summary>
    /// Assigned from objectives[objectivesCompleted] while the chain is unfinished. Once the chain
    /// is complete it is no longer reassigned.
    /// </summary>
    public Objective currentObjective;
    private List<Objective> objectives = new List<Objective>();
    public bool isOpen { get { return gameObject.activeSelf; } }
    /// <summary>
    /// A chain can be pinned only when its pin button is showing, the panel is active, the chain is
    /// not finished and the chain has at least one objective.
    /// </summary>
    public bool isPinnable { get { return pinButton.gameObject.activeSelf && gameObject.activeSelf && !isFinished && totalObjectiveCount > 0;  } }
    /// <summary>
    /// One flag for each direction, in the order up/W, left/A, down/S, right/D. The flags are never
    /// cleared, so the uniqueId 1 objective counts the distinct directions pressed so far against
    /// its goal of 4.
    /// </summary>
    private bool[] movementKeysPressed = new bool[4];
    public bool isFinished;
    public bool isPinned;
    /// <summary>
    /// Chain-level tooltip text built in Initialize and wrapped in a grey colour tag.
    /// UpdateDisplayedObjectiveUI adds the current objective's long text after it.
    /// </summary>
    string defaultDescription = "";
    Camera cam;
    [HideInInspector] public ObjectivesManager objectivesManager;

    public int totalObjectiveCount 
    {
        get
        {
            return objectives.Count;
        } 
    }
    /// <summary>
    /// Read and written in the save's array at this panel's index, so every panel with the same
    /// index shares one number. Using it while index is still -1 throws an
    /// IndexOutOfRangeException.
    /// </summary>
    public int objectivesCompleted
    {
        get
        {
            return Game.current.objectivesCompletedArray[index];
        }
        set
        {
            Game.current.objectivesCompletedArray[index] = value;
        }
    }

    /// <summary>
    /// Used as the uniqueId of a chain 9 entry. ManualUpdate measures that entry by the highest
    /// value in wizardFriendships.
    /// </summary>
    public const int BUILDING_PRIORITIES_OBJECTIVE_INDEX = 32;
    /// <summary>
    /// Used as the uniqueId of a chain 9 entry. ManualUpdate measures that entry by counting the
    /// wizard skill levels that are 0 or higher.
    /// </summary>
    public const int SETTLER_PRIORITIES_OBJECTIVE_INDEX = 33;



    [Header("Testing")]
    public bool isTestingAddAllObjectives;

    /// <summary>
    /// Hides this panel. For a pinned copy it also finds each overview panel with the same index
    /// and clears its pin state, which switches the pin icon back to red and, for chain 0, updates
    /// hideMainObjective.
    /// </summary>
    public void Close()
    {
        gameObject.SetActive(false);
        if (isPinnedPanelObject)
        {
            foreach (ObjectivesPanel panel in objectivesManager.objectivesPanels)
            {
                if (panel.index == index)
                {
                    panel.SetIsPinned(false);
                }
            }
        } 
    }

    public void Open()
    {
        gameObject.SetActive(true);
    }

    private void OnEnable()
    {
        // Checked again each time the panel becomes active, so the cheat button follows the
        // current developerMode value.
        cheatCompleteBtn.gameObject.SetActive(Game.current.developerMode);
    }

    /// <summary>
    /// Public entry point for Pin, which is otherwise reachable only through the pin button
    /// listener that Awake adds.
    /// </summary>
    public void PinPublic()
    {
        Pin();
    }

    /// <summary>
    /// Works as a toggle. The loop walks the slots from last to first, so after it ends
    /// firstInactivePinnedPanel holds the lowest-numbered free slot. A slot counts as free when it
    /// is inactive or has no index yet. Example: slot 0 shows chain 2 and slots 1 and 2 are free;
    /// pinning chain 4 records 2, then 1, then passes over slot 0, so chain 4 goes into slot 1.
    /// </summary>
    void Pin()
    {
        int firstInactivePinnedPanel = -1;
        for (int i = objectivesManager.pinnedObjectivesPanels.Length - 1; i >= 0; i--)
        {
            if (!objectivesManager.pinnedObjectivesPanels[i].gameObject.activeSelf || objectivesManager.pinnedObjectivesPanels[i].index == -1)
            {
                firstInactivePinnedPanel = i;
            }
            else if (objectivesManager.pinnedObjectivesPanels[i].index == index)
            {
                // If a slot already shows this chain, closing it unpins the chain. That Close call
                // also resets this overview panel through its objectivesPanels lookup, and the
                // method returns before any slot gets filled.
                objectivesManager.pinnedObjectivesPanels[i].Close();
                MessageScript.instance.DisplayMessageWithKey("Unpinned objective.", "", "", 1f);
                return;
            }
        }

        // No free slot was found. A message is shown and the pin state is left unchanged.
        if (firstInactivePinnedPanel == -1)
        {
            MessageScript.instance.DisplayMessageWithKey("Cannot pin more than 3 objectives. Un-pin one first.", "", "", 2f);
            return;
        }

        // The slot is initialized before it is opened, so its list, texts and current objective
        // are already built when OnEnable runs and it first appears. SetIsPinned(true) is then
        // applied to this panel, not to the slot.
        objectivesManager.pinnedObjectivesPanels[firstInactivePinnedPanel].Initialize(objectivesManager, index);
        objectivesManager.pinnedObjectivesPanels[firstInactivePinnedPanel].Open();
        SetIsPinned(true);
    }

    /// <summary>
    /// Keeps the pin icon and its tooltip in line with isPinned. For chain 0 it also stores the
    /// inverse of isPinned in the save as hideMainObjective.
    /// </summary>
    void SetIsPinned(bool _isPinned)
    {
        isPinned = _isPinned;
        pinIcon.sprite = isPinned ? greenPin : redPin;
        pinButton.GetComponent<PopupScript>().body = isPinned ? LoadMessageStrings.GetKey("Unpin from screen") : LoadMessageStrings.GetKey("Pin to screen");

        if (index == 0)
        {
            Game.current.hideMainObjective = !isPinned;
        }
    }

    void Awake()
    {
        // In testing mode index is still -1 at this point, so only the testing flag adds entries,
        // and the list then holds every chain one after another.
        if (isTestingAddAllObjectives)
        {
            CreateObjectives();
            return;
        }

        objectiveButton.onClick.AddListener(ClickedObjectiveBtn);
        closeButton.onClick.AddListener(Close);
        pinButton.onClick.AddListener(Pin);
        // A static event subscription. OnDestroy removes it, so a destroyed panel is not called
        // when the locale changes.
        LocalizationSettings.SelectedLocaleChanged += UpdateTextsAndTooltips;

        cheatCompleteBtn.onClick.AddListener(CheatCompleteObjective);
    }

    void OnDestroy()
    {
        LocalizationSettings.SelectedLocaleChanged -= UpdateTextsAndTooltips;
    }

    /// <summary>
    /// Adapter that matches the SelectedLocaleChanged event signature and then refreshes every
    /// objective's texts.
    /// </summary>
    void UpdateTextsAndTooltips(UnityEngine.Localization.Locale locale)
    {
        UpdateTextsAndTooltips();
    }
    /// <summary>
    /// Replaces each entry's texts with localized strings looked up by the key index * 1000 +
    /// position. An empty long text keeps the hard-coded one. An empty short text also keeps the
    /// hard-coded one, and the missing key is logged; for example, chain 2, position 5 is logged as
    /// obj2005, and chain 0, position 7 as obj0007.
    /// </summary>
    void UpdateTextsAndTooltips() 
    {
        for (int i = 0; i < objectives.Count; i++) {
            var shortDesc = GetShortDescription(index, i, objectives[i]);
            var longDesc = GetLongDescription(index, i);
            if (longDesc != "") {
                objectives[i].longDesc = longDesc;
            }
            if (shortDesc != "") {
                objectives[i].shortDesc = shortDesc;
            }
            else {
                Debug.LogError("obj" + ((index * 1000) + i).ToString("D4") + " does not exist as a key inside ObjectiveTable. Please add it.");
            }
        }
    }

    /// <summary>
    /// Passing -1 for _index makes the chain number come from this object's name through
    /// Toolbox.getIndex. The method resets isFinished and rebuilds the list, so it can be called
    /// again on a pinned slot that is being reused for another chain.
    /// </summary>
    public void Initialize(ObjectivesManager objectivesManager, int _index = -1)
    {
        this.objectivesManager = objectivesManager;
        index = (_index == -1) ? Toolbox.getIndex(name) : _index;
        cam = Camera.main;
        isFinished = false;
        CreateObjectives();

        if (Game.useLocalization)
        {
            UpdateTextsAndTooltips();
        }

        // Chooses the chain tooltip text. Chain 0 has none. Chain 2 formats its text with two item
        // types. Every other chain uses a key of the form ObjectiveChain + four-digit index +
        // _Description; for example, index 7 gives ObjectiveChain0007_Description.
        switch (index)
        {
            case 0:
                defaultDescription = "";
                break;
            case 2:
                defaultDescription = string.Format(LoadTutorialStrings.GetKey("ObjectiveChain0002_Description"), (ItemType)39, ItemType.MashedPotato);
                break;
            default:
                defaultDescription = LoadTutorialStrings.GetKey("ObjectiveChain" + index.ToString("D4") + "_Description");
                break;
        }

        // The grey tag is added even to chain 0's empty text.
        defaultDescription = "<color=#aaaaaa>" + defaultDescription + "</color>";
        
        // Rebuilds quest-line state from the save. Every chain 0 entry whose position is below the
        // saved count and that has a questToEnable of 0 or more activates that quest line again.
        // Example: with a saved count of 35, the entry at position 34 (quest 3) is activated, but
        // the Smelter entry at position 37 (quest 4) is not.
        if (index == 0)
        {
            int objective = 0;
            foreach (Objective _objective in objectives)
            {
                if (_objective.questToEnable >= 0)
                {
                    // Uses a strict greater-than, so only finished entries are replayed. The entry
                    // currently in progress activates its quest line later, in CompleteObjective.
                    if (objectivesCompleted > objective)
                    {
                        objectivesManager.ActivateQuestline(_objective.questToEnable);
                    }
                }
                objective++;
            }
        }

        UpdateDisplayedObjectiveUI();
    }

    /// <summary>
    /// Position in the list is the order of completion, the index read through the saved count and
    /// the suffix of the localization key. Inserting or reordering entries therefore changes which
    /// objective an existing save points at, and which table key each later entry uses.
    /// </summary>
    void CreateObjectives()
    {
        objectives = new List<Objective>();

        if (index == 0 || isTestingAddAllObjectives)
        {
            // The hard-coded shortDesc strings are the texts shown when localization is off or
            // when a table key returns empty.
            objectives.Add(new Objective() { shortDesc = "Move with WASD", notificationToShow = 0, goal = 4, uniqueId = 1 });
            objectives.Add(new Objective() { shortDesc = "Press <color=yellow>[</color> or <color=yellow>]</color> to orbit the camera\nOr hold the <color=yellow>middle mouse</color> button.", notificationToShow = 0, goal = 5, uniqueId = 5 });
            objectives.Add(new Objective() { shortDesc = "Collect floating planks", notificationToShow = 1, goal = 2, uniqueId = 4 });
            objectives.Add(new Objective() { shortDesc = "Build a few decks", notificationToShow = 1, goal = 3, uniqueId = 2 });
            // Entries that set buildingRequired are measured by counting buildings of that type,
            // unless a uniqueId or another field is matched earlier in ManualUpdate.
            objectives.Add(new Objective() { notificationToShow = 2, buildingRequired = BuildingType.Pump, shortDesc = "Build a Pump", goal = 1 });
            objectives.Add(new Objective() { shortDesc = "Collect " + Item.GetSprite(ItemType.Seawater) + " Seawater from the Pump", itemRequired = ItemType.Seawater, notificationToShow = 2 });
            objectives.Add(new Objective() { shortDesc = "Build a Distiller\nIt turns seawater into water.", buildingRequired = BuildingType.Distiller, notificationToShow = 2 });
            objectives.Add(new Objective() { shortDesc = "Put Seawater into the Distiller.", uniqueId = 12 });
            objectives.Add(new Objective() { shortDesc = "Collect 2 water " + Item.GetSprite(ItemType.Water), itemRequired = ItemType.Water, goal = 2 });
            objectives.Add(new Objective() { shortDesc = "Build a Workshop", buildingRequired = BuildingType.Workshop });
            objectives.Add(new Objective() { shortDesc = "Research <color=#00ffff>Agriculture</color> at the workshop", researchRequired = ResearchType.Agriculture });
            objectives.Add(new Objective() { shortDesc = "Build a Farm", buildingRequired = BuildingType.Farm, notificationToShow = 3, progressOffset = -1 });
            objectives.Add(new Objective() { shortDesc = "Set a farm to produce Lettuce " + Item.GetSprite(ItemType.Lettuce), recipeRequired = ItemType.Lettuce, buildingRequired = BuildingType.Farm, progressOffset = -1, uniqueId = 16 });
            objectives.Add(new Objective() { shortDesc = "Open the 'Food' tab.\nBuild 2 Birdhouses.", buildingRequired = BuildingType.Birdhouse, goal = 2 });
            objectives.Add(new Objective() { shortDesc = "Collect 1 " + ItemType.Lettuce + " " + Item.GetSprite(ItemType.Lettuce), itemRequired = ItemType.Lettuce, notificationToShow = 3, goal = 1 });
            objectives.Add(new Objective() { shortDesc = "Research <color=#00ffff>" + ResearchType.FireSmelters + "</color> at the workshop", researchRequired = ResearchType.FireSmelters });
            objectives.Add(new Objective() { shortDesc = "Build a Charcoal Maker", buildingRequired = BuildingType.Charcoal_Maker });
            objectives.Add(new Objective() { shortDesc = "Collect 5 Charcoal " + Item.GetSprite(ItemType.Charcoal), itemRequired = ItemType.Charcoal, notificationToShow = 0, goal = 5 });
            objectives.Add(new Objective() { shortDesc = "Research <color=#00ffff>Cookhouses", researchRequired = ResearchType.Cookhouses });
            objectives.Add(new Objective() { shortDesc = "Build a Cookhouse to make food", buildingRequired = BuildingType.Cookhouse, notificationToShow = 5 });
            // Inventory is read only in a game scene. In any other scene the format argument is
            // left as an empty string.
            objectives.Add(new Objective() { shortDesc = "Select {0} at the Cookhouse as the meal to cook.", shortDescFormat0 = !Scenes.isGameScene ? "" : Inventory.instance.getItemData(ItemType.MashedPotato).displayName + " " + Item.GetSprite(ItemType.MashedPotato), recipeRequired = ItemType.MashedPotato, buildingRequired = BuildingType.Cookhouse });
            objectives.Add(new Objective() { shortDesc = "At the cookhouse, cook {0}", shortDescFormat0 = !Scenes.isGameScene ? "" : Inventory.instance.getItemData(ItemType.MashedPotato).displayName + " " + Item.GetSprite(ItemType.MashedPotato), uniqueId = 14 });
            objectives.Add(new Objective() { shortDesc = "Research <color=#00ffff>Pier", researchRequired = ResearchType.Pier });
            objectives.Add(new Objective() { shortDesc = "Build a Pier near the sandy area", uniqueId = 3 });
            objectives.Add(new Objective() { shortDesc = "First settler has arrived!\nTalk to him.", uniqueId = 15 });
            objectives.Add(new Objective() { shortDesc = "Get 2 Raw Meat.\n<color=yellow>Tip: Grow burgers in farms.", itemRequired = ItemType.RawFish, goal = 2 });
            objectives.Add(new Objective() { shortDesc = "Research <color=#00ffff>Housing", researchRequired = ResearchType.Homes });
            // The building type is fixed when the list is built, based on whether gameData has
            // homesteads.
            objectives.Add(new Objective() { shortDesc = "Build a House for your first settler", buildingRequired = Main.instance.gameData.hasHomesteads ? BuildingType.Homestead : BuildingType.House });
            objectives.Add(new Objective() { shortDesc = "Invite the new settler onboard", settlers = 1 });
            objectives.Add(new Objective() { shortDesc = "Collect a crate, they float on water.\nCrates give many resources.", uniqueId = 6 });
            objectives.Add(new Objective() { shortDesc = "Research <color=#00ffff>Water Tanks", researchRequired = ResearchType.WaterTanks, notificationToShow = 7 });
            objectives.Add(new Objective() { shortDesc = "Build a Water Tank for settlers to drink " + Item.GetSprite(ItemType.Water), buildingRequired = BuildingType.Water_Tank, notificationToShow = 7 });
            // Entries with empty short text rely only on the localization table. uniqueId 19 is
            // met when a particular menu tab is open, and uniqueId 20 when the settler priorities
            // overview is open.
            objectives.Add(new Objective() { shortDesc = "", uniqueId = 19 });
            objectives.Add(new Objective() { shortDesc = "", uniqueId = 20 });
            // questToEnable is activated by CompleteObjective when this entry finishes, and
            // replayed by Initialize after a reload.
            objectives.Add(new Objective() { shortDesc = "Research <color=#00ffff>Scuba Diving", researchRequired = ResearchType.ScubaDiving, questToEnable = 3 });
            objectives.Add(new Objective() { shortDesc = "Build a Scuba Station and select Sand " + Item.GetSprite(ItemType.Sand) + " to harvest.", buildingRequired = BuildingType.Scuba_Station, recipeRequired = ItemType.Sand });
            objectives.Add(new Objective() { shortDesc = "Collect 5 Sand from the Scuba Station.\n<color=yellow>Tip: You can assign settlers to dive for you.", itemRequired = ItemType.Sand, goal = 5 });
            objectives.Add(new Objective() { shortDesc = "Build a Smelter", buildingRequired = BuildingType.Smelter, questToEnable = 4 });
            objectives.Add(new Objective() { shortDesc = "Smelt 10 Glass from the Smelter", itemRequired = ItemType.Glass, goal = 10 });
            objectives.Add(new Objective() { shortDesc = "Build a Dance Floor, it raises settlers' happiness " + Item.GetSprite(ItemType.Happiness), buildingRequired = BuildingType.Dance_Floor });
            objectives.Add(new Objective() { shortDesc = "Smelt 10 Steel from the Smelter\n<color=yellow>Tip: Click 'Smelt' to work faster", itemRequired = ItemType.Steel, goal = 10 });
            objectives.Add(new Objective() { shortDesc = "Build 3 bridges to reach the Lighthouse\n<color=yellow>Tip: Build decks up to the lighthouse first!</color>", uniqueId = 7, goal = 3 });
            objectives.Add(new Objective() { shortDesc = "Smelt 10 Steel from the Smelter\n<color=yellow>Tip: Iron Ores come from Scuba Stations", itemRequired = ItemType.Steel, goal = 10 });
            objectives.Add(new Objective() { shortDesc = "Repair the Lighthouse", uniqueId = 8 });
            // traderToTalkTo makes ManualUpdate use Game.current.timesMetTrader for that trader as
            // the progress value.
            objectives.Add(new Objective() { shortDesc = "Talk to the Steel Trader who arrives at the Lighthouse", longDesc = "Traders let you buy items to progress your settlement.", notificationToShow = 8, traderToTalkTo = 2 });
            objectives.Add(new Objective() { shortDesc = "Research '<color=#00ffff>Lighthouse Range</color>'\nPerhaps we can meet <color=yellow>new traders</color>?", notificationToShow = 8, researchRequired = ResearchType.ExtendedLighthouseRange });
            objectives.Add(new Objective() { shortDesc = "Talk to <color=yellow>Farmer Dave</color> who arrives at the Lighthouse", longDesc = "Tip: Different traders come to the lighthouse as you progress through the game. Each trader sells different resources.", notificationToShow = 8, traderToTalkTo = 0 });
            objectives.Add(new Objective() { shortDesc = "Purchase a <color=yellow>Recipe Book</color> " + Item.GetSprite(ItemType.RecipeBook) + " from Farmer Dave", notificationToShow = 8, itemRequired = ItemType.RecipeBook, goal = 1, uniqueId = 18 });
            objectives.Add(new Objective() { shortDesc = "Research <color=#00ffff>Cultivation</color> to learn to grow Wheat " + Item.GetSprite(ItemType.Wheat), researchRequired = ResearchType.Cultivation, questToEnable = 1 });
            objectives.Add(new Objective() { shortDesc = "Build a Farm that produces Wheat\nGet 4 Wheat " + Item.GetSprite(ItemType.Wheat), goal = 4, itemRequired = ItemType.Wheat });
            objectives.Add(new Objective() { shortDesc = "Research Mealworms " + Item.GetSprite(ItemType.Mealworm), researchRequired = ResearchType.ChickenFeed, questToEnable = 2 });
            objectives.Add(new Objective() { shortDesc = "Research <color=#00ffff>Underwater Exploration</color>\n<color=yellow>Tip: Blueprints " + Item.GetSprite(ItemType.Blueprints) + " are sold by a trader</color>", researchRequired = ResearchType.UnderwaterExploration });
            objectives.Add(new Objective() { shortDesc = "Build a <color=yellow>Submarine</color>!\nIt is in the specials tab below.", uniqueId = 13 });
        }
        if (index == 1 || isTestingAddAllObjectives)
        {
            objectives.Add(new Objective() { shortDesc = "Build a Farm that produces Sugarcane\nGet 4 Sugarcane " + Item.GetSprite(ItemType.Sugarcane), goal = 4, itemRequired = ItemType.Sugarcane });
            objectives.Add(new Objective() { shortDesc = "Research <color=#00ffff>Mills</color> at the workshop", researchRequired = ResearchType.Mills });
            objectives.Add(new Objective() { shortDesc = "Build a Mill. It produces Flour " + Item.GetSprite(ItemType.Flour) + " and White Sand " + Item.GetSprite(ItemType.White_Sand), goal = 1, buildingRequired = BuildingType.Mill });
            objectives.Add(new Objective() { shortDesc = "At a Mill, make 4 White Sand " + Item.GetSprite(ItemType.White_Sand), goal = 4, itemRequired = ItemType.White_Sand });
            objectives.Add(new Objective() { shortDesc = "Research Parrot Houses at the workshop", researchRequired = ResearchType.Parrots });
            objectives.Add(new Objective() { shortDesc = "Build a <color=yellow>Parrot House</color>\nParrots are useful farm animals.", longDesc = "Parrots automatically <color=yellow>deliver seeds from Birdhouses to Farms</color>, allowing settlers to focus on other tasks.", goal = 1, buildingRequired = BuildingType.Parrot_House });
        }
        if (index == 2 || isTestingAddAllObjectives)
        {
            objectives.Add(new Objective() { shortDesc = "Research <color=#00ffff>Hay Makers", researchRequired = ResearchType.Hay });
            objectives.Add(new Objective() { shortDesc = "Build a Haymaker to get Hay\nGet 4 Hay " + Item.GetSprite(ItemType.Hay), goal = 4, itemRequired = ItemType.Hay });
            // Both uniqueId and itemRequired are set here. The uniqueId 17 branch is checked first
            // in ManualUpdate, so the bridge count is what gets measured, not the Hay held.
            objectives.Add(new Objective() { shortDesc = "Build 6 bridges to reach the Chicken Coop", goal = 6, uniqueId = 17, itemRequired = ItemType.Hay });
            objectives.Add(new Objective() { shortDesc = "Take out the eggs from the Chicken Coop. Get 2 Eggs " + Item.GetSprite(ItemType.Egg), goal = 2, itemRequired = ItemType.Egg });
            objectives.Add(new Objective() { shortDesc = "Research <color=#00ffff>Chickens " + Item.GetSprite(ItemType.Chicken), researchRequired = ResearchType.Chickens });
            objectives.Add(new Objective() { shortDesc = "Build an Incubator\nIt hatches eggs " + Item.GetSprite(ItemType.Egg) + " into chicks " + Item.GetSprite(ItemType.Chick) + "!", goal = 1, buildingRequired = BuildingType.Incubator });
            objectives.Add(new Objective() { shortDesc = "Put the eggs into the Incubator, and get 2 Chicks " + Item.GetSprite(ItemType.Chick), goal = 2, itemRequired = ItemType.Chick });
            objectives.Add(new Objective() { shortDesc = "Build a second Chicken Coop\nSet it to grow Chickens " + Item.GetSprite(ItemType.Chicken), goal = 2, buildingRequired = BuildingType.Coop });
        }
        if (index == 3 || isTestingAddAllObjectives)
        {
            objectives.Add(new Objective() { shortDesc = "Build a Grill", buildingRequired = BuildingType.Grill });
            objectives.Add(new Objective() { shortDesc = "Cook fishes, and get <color=yellow>8 Cooked Fishes</color> " + Item.GetSprite(ItemType.CookedFish), goal = 8, itemRequired = ItemType.CookedFish});
            objectives.Add(new Objective() { shortDesc = "Research <color=#00ffff>Bars</color> at the workshop", researchRequired = ResearchType.Bars });
            objectives.Add(new Objective() { shortDesc = "Get <color=yellow>2 Iron Ores</color> " + Item.GetSprite(ItemType.IronOre) + " from Scuba Stations", itemRequired = ItemType.IronOre });
            objectives.Add(new Objective() { shortDesc = "Research <color=#00ffff>Herbs</color> at the workshop", researchRequired = ResearchType.Herbs });
            objectives.Add(new Objective() { shortDesc = "Craft <color=yellow>1 Medicine</color> " + Item.GetSprite(ItemType.Medicine) + " at a Cookhouse", itemRequired = ItemType.Medicine });
            objectives.Add(new Objective() { shortDesc = "Research <color=#00ffff>Healthcare</color> at the workshop", researchRequired = ResearchType.Healthcare });
            objectives.Add(new Objective() { shortDesc = "Get <color=yellow>5 Feathers</color> " + Item.GetSprite(ItemType.Feathers) + " from Traps", itemRequired = ItemType.Feathers, goal = 5 });
            objectives.Add(new Objective() { shortDesc = "Build a Mattress\nInjured settlers lie in mattresses to recover.", buildingRequired = BuildingType.Mattress });
            objectives.Add(new Objective() { shortDesc = "Put 2 medicines in the bed to treat injured settlers.", goal = 2, uniqueId = 11 });
        }
        if (index == 4 || isTestingAddAllObjectives)
        {
            objectives.Add(new Objective() { shortDesc = "Build a second Smelter", buildingRequired = BuildingType.Smelter, goal = 2 });
            objectives.Add(new Objective() { shortDesc = "Craft 3 Bricks " + Item.GetSprite(ItemType.Bricks) + " in the Smelter", longDesc = "Tip: You can work at a smelter to make it smelt faster. However, it also smelts automatically.", goal = 3, itemRequired = ItemType.Bricks });
            objectives.Add(new Objective() { shortDesc = "Upgrade a Smelter with Bricks\n<color=yellow>TipTip: Upgraded facilities work faster.", longDesc = "Tip: Many facilities can be upgraded to give a speed or production bonus.", uniqueId = 9 });
            objectives.Add(new Objective() { shortDesc = "Upgrade a Smelter with Steel\n<color=yellow>Tip: Upgraded facilities work faster.", longDesc = "Tip: Many facilities can be upgraded to give a speed or production bonus.", goal = 3, uniqueId = 10 });
            objectives.Add(new Objective() { shortDesc = "Craft 15 Bricks " + Item.GetSprite(ItemType.Bricks) + " in the Smelter", goal = 15, itemRequired = ItemType.Bricks });
            objectives.Add(new Objective() { shortDesc = "Research <color=#00ffff>Religion</color>\nIt unlocked Churches", researchRequired = ResearchType.Religion });
            objectives.Add(new Objective() { shortDesc = "Build a Church. Settlers can pray there to raise <color=yellow>happiness</color> " + Item.GetSprite(ItemType.Happiness), buildingRequired = BuildingType.Church, goal = 1 });
        }
        // None of the chain 5 entries has shortDesc text. GetShortDescription fills in their
        // localized text by array position, so the positions of these entries must stay in line
        // with its chain 5 branches.
        if (index == 5 || isTestingAddAllObjectives) // score challenge
        {
            objectives.Add(new Objective() { uniqueId = 21, goal = 1 }); // redeem firefly friend
            // The uniqueId 22 entries here and at position 4 both read lanternsReleased. The
            // second one is met when that value reaches 10. The uniqueId 23 entries likewise read
            // one counter, against goals of 1, 2 and 4.
            objectives.Add(new Objective() { uniqueId = 22, goal = 5 }); // use 5 lanterns
            objectives.Add(new Objective() { uniqueId = 23, goal = 1 }); // claim reward
            objectives.Add(new Objective() { itemRequired = ItemType.Sky_Lantern, goal = 5 });
            objectives.Add(new Objective() { uniqueId = 22, goal = 10 }); // release 10 lanterns
            objectives.Add(new Objective() { uniqueId = 23, goal = 2 }); // claim reward
            objectives.Add(new Objective() { itemRequired = ItemType.SkyLanternBoat, goal = 10 });
            objectives.Add(new Objective() { itemRequired = ItemType.PineConeUfo, goal = 1 });
            objectives.Add(new Objective() { uniqueId = 23, goal = 4 }); // claim reward
        }
        if (index == 6 || isTestingAddAllObjectives) // Rogue boat
        {
            objectives.Add(new Objective() { shortDesc = "Talk to the sailor to get <sprite name=Flotsam>", itemRequired = ItemType.LanternFlotsam, goal = 100 });
            // Counting starts at progressOffset, -1. Because propRequired is Anything, every
            // placed object counts, so 11 placed objects give 10 and meet the goal.
            objectives.Add(new Objective() { shortDesc = "Build {quantity} things on the boathouse.", goal = 10, progressOffset = -1, propRequired = PropID.Anything });
            objectives.Add(new Objective() { shortDesc = "Interact with the wheel to start an expedition.", uniqueId = 24 });

            // These five entries are added only when the game data enables roguelike expeditions,
            // so the length of chain 6, and whether it counts as complete, depends on that flag.
            if (Main.instance.gameData.hasBoathouseRoguelikeExpeditions)
            {
                objectives.Add(new Objective() { shortDesc = "Build a {buildingName} on each side of the boat.", goal = 2, propRequired = PropID.BasicCannon});
                objectives.Add(new Objective() { shortDesc = "Build a {buildingName}.", goal = 2, propRequired = PropID.TurnipFarm });
                objectives.Add(new Objective() { shortDesc = "Build a {buildingName}.", goal = 1, propRequired = PropID.Cookhouse });
                objectives.Add(new Objective() { shortDesc = "Build a {buildingName}.", goal = 1, propRequired = PropID.Pump });
                objectives.Add(new Objective() { shortDesc = "Build a {buildingName}.", goal = 1, propRequired = PropID.Distiller });
            }
        }
        if (index == 7 || isTestingAddAllObjectives) // cows and mice
        {
            objectives.Add(new Objective() { shortDesc = "Buy {quantity} {itemName} from {traderName}.", itemRequired = ItemType.Cow, traderName = TraderType.Cattleman_Josh, goal = 1});
            objectives.Add(new Objective() { shortDesc = "Build {quantity} decks to extend cow island.", buildingRequired = BuildingType.Deck, goal = 4, uniqueId = 26 });
            // With shortDescFormat1 set, GetShortDescription uses string.Format on {0} and {1} and
            // skips the Smart formatting it would otherwise apply to chain 7.
            objectives.Add(new Objective() { shortDesc = "Select {0} at a {1} as the meal to cook.", shortDescFormat0 = LoadItemStrings.GetItemName(ItemType.Burger), shortDescFormat1 = BuildingData.GetBuildingName(BuildingType.Cookhouse), recipeRequired = ItemType.Burger, buildingRequired = BuildingType.Cookhouse });
            objectives.Add(new Objective() { shortDesc = "Collect {quantity} {itemName}", itemRequired = ItemType.Burger, goal = 3 });
            objectives.Add(new Objective() { shortDesc = "Build a {buildingName}.", buildingRequired = BuildingType.Grass_Patch, goal = 1 });
            objectives.Add(new Objective() { shortDesc = "Build a {buildingName}.", buildingRequired = BuildingType.Barn, goal = 1 });
            objectives.Add(new Objective() { shortDesc = "Collect {quantity} {itemName}", itemRequired = ItemType.Milk, goal = 3 });
            objectives.Add(new Objective() { shortDesc = "Build a {buildingName}.", buildingRequired = BuildingType.Electric_Cheese_Press, goal = 1 });
            objectives.Add(new Objective() { shortDesc = "Collect {quantity} {itemName}", itemRequired = ItemType.Cheese, goal = 2 });
            objectives.Add(new Objective() { shortDesc = "Buy {quantity} {itemName} from {traderName}.", traderName = TraderType.Cattleman_Josh, itemRequired = ItemType.Mouse, goal = 1 });
            // mice makes ManualUpdate read CharacterManager.mouseCount, provided no earlier field
            // matches.
            objectives.Add(new Objective() { shortDesc = "Click the mouse in your inventory to release it", mice = 1 });
            // The two names are looked up by numeric building id and fill {0} and {1} through
            // string.Format.
            objectives.Add(new Objective() { shortDesc = "Build a {0} next to the {1}.", buildingRequired = BuildingType.Mouse_House, shortDescFormat0 = LoadBuildingStrings.GetBuildingName(109), shortDescFormat1 = LoadBuildingStrings.GetBuildingName(102), goal = 1});
            objectives.Add(new Objective() { shortDesc = "Select the {buildingName} and assign a mouse to it.", buildingRequired = BuildingType.Mouse_House, uniqueId = 25 });
        }   
        if (index == 8 || isTestingAddAllObjectives)
        {
            objectives.Add(new Objective() { shortDesc = "Build a {buildingName}.", buildingRequired = BuildingType.Research_Facility, goal = 1 });
            objectives.Add(new Objective() { shortDesc = "Research <color=#00ffff>{researchName}</color> at the workshop", researchRequired = ResearchType.HighTechLogistics });
            objectives.Add(new Objective() { shortDesc = "Build a {buildingName}.", buildingRequired = BuildingType.Meteor_Magnet, goal = 1 });
            objectives.Add(new Objective() { shortDesc = "Research <color=#00ffff>{researchName}</color> at the workshop", researchRequired = ResearchType.RocketFuel });
            objectives.Add(new Objective() { shortDesc = "Build a {buildingName}.", buildingRequired = BuildingType.Smasher, goal = 1 });
            objectives.Add(new Objective() { shortDesc = "Collect {quantity} {itemName}", itemRequired = ItemType.Comet, goal = 1 });
            objectives.Add(new Objective() { shortDesc = "Collect {quantity} {itemName}", itemRequired = ItemType.Cometium, goal = 1 });
            objectives.Add(new Objective() { shortDesc = "Research <color=#00ffff>{researchName}</color> at the workshop", researchRequired = ResearchType.Astrodrones });
            objectives.Add(new Objective() { shortDesc = "Build {buildingName} x{quantity}.", buildingRequired = BuildingType.Drone_Hub, goal = 2 });
            objectives.Add(new Objective() { shortDesc = "Build a {buildingName}.", buildingRequired = BuildingType.Big_Turbine, goal = 1 });
        }
        if (index == 9 || isTestingAddAllObjectives)
        {
            objectives.Add(new Objective() { shortDesc = "Build a {buildingName}", buildingRequired = BuildingType.Mana_Extractor, goal = 1});
            // uniqueId 34 is checked before itemRequired, so progress here is Game.current.mana
            // cut down to an int, not an inventory count.
            objectives.Add(new Objective() { shortDesc = "Collect {quantity} {itemRequired}", uniqueId = 34, itemRequired = ItemType.Mana, goal = 10 });
            objectives.Add(new Objective() { shortDesc = "Build a {buildingName}", buildingRequired = BuildingType.Mana_Shrooms, goal = 3});
            objectives.Add(new Objective() { shortDesc = "Build a {buildingName}", buildingRequired = BuildingType.Mana_Storage, goal = 1 });
            objectives.Add(new Objective() { shortDesc = "Research <color=#00ffff>{researchName}</color> at the workshop", researchRequired = ResearchType.ManaLeveling });
            objectives.Add(new Objective() { shortDesc = "Build a {buildingName}", buildingRequired = BuildingType.Mana_Converter});
            objectives.Add(new Objective() { shortDesc = "Collect {quantity} {itemName}", itemRequired = ItemType.Arcanium, goal = 1 });
            objectives.Add(new Objective() { shortDesc = "Talk to wizard {characterName}.", uniqueId = 27 });
            objectives.Add(new Objective() { shortDesc = "Learn a spell from a wizard", uniqueId = SETTLER_PRIORITIES_OBJECTIVE_INDEX });
            // The key name is taken from the saved shortcut keys when the list is built. A later
            // rebinding shows up only after CreateObjectives runs again.
            objectives.Add(new Objective() { shortDesc = "Press <color=yellow>{0}</color> to open your spellbook.", shortDescFormat0 = "<color=yellow>" + SaveLoad.shortcutKeys.spellbookKey.ToString() + "</color>", uniqueId = 29 });
            objectives.Add(new Objective() { shortDesc = "Cast a spell to increase wizard EXP.", uniqueId = 30 });
            objectives.Add(new Objective() { shortDesc = "Level up a wizard by casting its spells.", uniqueId = 31 });
            objectives.Add(new Objective() { shortDesc = "Level up a spell to level {goal}", goal = 3, uniqueId = 28 });
            objectives.Add(new Objective() { goal = 20, shortDesc = "Select a wizard and gift them an item. Increase friendship to {goal}%.", uniqueId = BUILDING_PRIORITIES_OBJECTIVE_INDEX });
            objectives.Add(new Objective() { shortDesc = "Research <color=#00ffff>{researchName}</color> at the workshop", researchRequired = ResearchType.Sorcery });
            objectives.Add(new Objective() { shortDesc = "Build a {buildingName}", buildingRequired = BuildingType.Wisp_Tree, goal = 1 });
        }

        // arrayIndex records each entry's position in the list that was built. In testing mode the
        // positions run across all chains instead of starting again for each chain.
        for (int i = 0; i < objectives.Count; i++)
        {
            objectives[i].arrayIndex = i;
        }
    }

    string GetShortDescription(int index, int objectiveArrayPosition, Objective objective)
    {
        // Looks up the localized text by chain * 1000 + position, then fills its placeholders.
        // shortDescFormat1 is checked first, then shortDescFormat0, and only then the
        // chain-specific Smart formatting. Example: chain 9, position 9 reads key 9009 and fills
        // {0} with the spellbook key text.
        string output = LoadTutorialStrings.GetShortDescription((index * 1000) + objectiveArrayPosition);

        if (objective.shortDescFormat1 != "")
        {
            output = string.Format(output, objective.shortDescFormat0, objective.shortDescFormat1);
        }
        else if (objective.shortDescFormat0 != "")
        {
            output = string.Format(output, objective.shortDescFormat0);
        }
        else if (index == 5)
        {
            // settlers' guide to the sky challenge
            if (objectiveArrayPosition == 1 || objectiveArrayPosition == 4)
            {
                // For chain 5, positions 1 and 4 are the two lantern-release entries, with
                // quantities 5 and 10. Positions 0, 2 and 5 fall through every branch and are
                // returned unformatted.
                var smartData = new SmartData
                {
                    quantity = objective.goal,
                    itemType = ItemType.Sky_Lantern
                };
                output = Smart.Format(output, smartData);
            }
            else if (objectiveArrayPosition == 3)
            {
                // The building name is fetched by a numeric id and given to the Smart template
                // along with the quantity and item type.
                var smartData = new SmartData
                {
                    quantity = objective.goal,
                    itemType = ItemType.Sky_Lantern,
                    buildingName = LoadBuildingStrings.GetBuildingName(34)
                };
                output = Smart.Format(output, smartData);
            }
            else if (objectiveArrayPosition == 6)
            {
                var smartData = new SmartData
                {
                    quantity = objective.goal,
                    itemType = ItemType.SkyLanternBoat,
                    buildingName = LoadBuildingStrings.GetBuildingName(14)
                };
                output = Smart.Format(output, smartData);
            }
            else if (objectiveArrayPosition == 7)
            {
                var smartData = new SmartData
                {
                    quantity = objective.goal,
                    itemType = ItemType.PineConeUfo,
                    buildingName = LoadBuildingStrings.GetBuildingName(181)
                };
                output = Smart.Format(output, smartData);
            }
            else if (objectiveArrayPosition == 8)
            {
                var smartData = new SmartData
                {
                    quantity = objective.goal
                };
                // Only the goal is passed here, as quantity.
                output = Smart.Format(output, smartData);
            }
        }
        else if (index == 6) // Rogue boat
        {
            // The building name comes from the prefab list at the index given by propRequired's
            // numeric value. A negative value leaves the name empty.
            var smartData = new SmartData
            {
                quantity = objective.goal,
                buildingName = ((int)objective.propRequired >= 0) ? PlaceObjects.instance.prefabs[(int)objective.propRequired].displayName : ""
            };
            output = Smart.Format(output, smartData);
        }
        else if (index >= 7)
        {
            // For chain 7 and later chains, quantity and goal both take the objective's goal, so a
            // template can use either placeholder. Each name below is filled only when its field
            // is set.
            var smartData = new SmartData();
            smartData.quantity = smartData.goal = objective.goal;
            smartData.itemType = objective.itemRequired;

            if (objective.buildingRequired != BuildingType.None)
            {
                // Not set when buildingRequired is None, so a {buildingName} placeholder gets no
                // value from this step.
                smartData.buildingName = LoadBuildingStrings.GetBuildingName((int)objective.buildingRequired);
            }

            if ((int)objective.traderName >= 0)
            {
                // The trader's numeric value indexes traderDatas in the trader manager, so it must
                // fall within that list.
                smartData.traderName = Toolbox.instance.traderManager.traderDatas[(int)objective.traderName].traderName;
            }

            if ((int)objective.researchRequired >= 0)
            {
                var researchName = LoadResearchStrings.GetResearchName((int)objective.researchRequired);
                smartData.researchName = researchName;
            }

            // Only the chain 9 entry that asks the player to talk to a wizard gets a character
            // name. It is the CharBuff wizard's name, coloured yellow.
            if (index == 9 && objective.uniqueId == 27) // Wizards 
            {
                smartData.characterName = "<color=yellow>" + WizardManager.instance.GetWizard(WizardType.CharBuff).data.wizardName + "</color>";
            }

            output = Smart.Format(output, smartData);
        }

        return output;
    }
    /// <summary>
    /// Uses the same chain * 1000 + position key as the short text. UpdateTextsAndTooltips ignores
    /// an empty result.
    /// </summary>
    string GetLongDescription(int index, int objectiveArrayPosition)
    {
        string output = LoadTutorialStrings.GetLongDescription((index * 1000) + objectiveArrayPosition);
        return output;
    }

    void ClickedObjectiveBtn()
    {
        // A notificationToShow of 0 or more opens that guidebook page. Otherwise a pinned copy
        // toggles the overview panel, and an overview panel does nothing.
        if (currentObjective.notificationToShow >= 0)
        {
            Toolbox.instance.guidebook.Display(currentObjective.notificationToShow);
        }
        else if (isPinnedPanelObject)
        {
            objectivesManager.ToggleOverviewPanel();
        }
    } 

    void UpdateDisplayedObjectiveUI()
    {
        if (index == 0)
        {
            // Chain 0 shows a Main Campaign title. Other chains are numbered from 1; for example,
            // index 3 is shown as Tutorial #4. Both show the shared saved count out of the list
            // length.
            popupScript.title = "<color=green>" + LoadTutorialStrings.GetKey("Main Campaign") + "</color> " + LoadTutorialStrings.GetKey("Completed") + ": " + objectivesCompleted + " / " + objectives.Count;
        }
        else
        {
            popupScript.title = string.Format("<color=green>{0} #{1}</color> {2}: ", LoadTutorialStrings.GetKey("Tutorial"), index + 1, LoadTutorialStrings.GetKey("Completed")) + objectivesCompleted + " / " + objectives.Count;
        }

        // Reached once the saved count covers every entry. A pinned copy only closes, which also
        // clears the pin on the overview panel. The overview panel locks its button, sets
        // isFinished, hides its pin and close buttons and reports the finished chain to the
        // manager.
        if (objectivesCompleted >= objectives.Count)
        {
            if (isPinnedPanelObject)
            {
                Close();
            }
            else
            {
                objectiveButton.interactable = false;
                isFinished = true;
                pinButton.gameObject.SetActive(false);
                closeButton.gameObject.SetActive(false);
                objectivesManager.JustCompletedWholeObjectiveChain(index);

                // Another chain is pinned only if this overview panel was pinned and the inspector
                // flag allows it.
                if (isPinned && pinNextObjectiveChainIfCurrentChainCompletes)
                {
                    objectivesManager.PinNextAvailableObjectiveChain();
                }
            }

            // The completed-state text and a full bar are set on every finished call, whether the
            // panel is a pinned copy or the overview panel.
            shortText.text = string.Format("#{0} {1}", index + 1, LoadTutorialStrings.GetKey("Complete!"));
            progressText.text = "100%";
            progressBar.value = progressBar.maxValue = 1;
            popupScript.body = defaultDescription;
        }
        else
        {
            // Valid only because the branch above catches any count equal to or greater than the
            // list length.
            currentObjective = objectives[objectivesCompleted];

            // Pin sets isPinned on the overview panel, not on the slot it fills. So while a chain
            // is pinned, the overview panel skips the building-button hint and the pinned copy
            // requests it.
            if (!isPinned)
            {
                StartNextObjective();
            }

            // The tooltip is the chain text, a line break, then the current objective's long text.
            popupScript.body = defaultDescription + "\n" + currentObjective.longDesc;

            // Applies only to chain 0's pinned copy with the flag set. Once the saved count
            // reaches 36, the copy closes even though the chain continues in the overview.
            if (index == 0 && isPinnedPanelObject && unpinAfterWaterTanksObjective && objectivesCompleted >= 36)
            {
                Close();
            }
        }
    }

    /// <summary>
    /// Flashes a build-menu button as a hint. The deck objective (uniqueId 2) flashes Deck with its
    /// goal, and Pump, Distiller and Workshop objectives flash their own building. Every other
    /// objective gets no hint.
    /// </summary>
    void StartNextObjective()
    {
        if (currentObjective.uniqueId == 2)
        {
            Toolbox.instance.buildingButtons.AddNewFlashingBuildingButtonIfNotYetBuilt(BuildingType.Deck, currentObjective.goal);
        }
        else if (currentObjective.buildingRequired == BuildingType.Pump || currentObjective.buildingRequired == BuildingType.Distiller || currentObjective.buildingRequired == BuildingType.Workshop)
        {
            Toolbox.instance.buildingButtons.AddNewFlashingBuildingButtonIfNotYetBuilt(currentObjective.buildingRequired, currentObjective.goal);
        }
    }

    /// <summary>
    /// Developer-mode button that goes through the same completion path as real progress, so
    /// rewards, quest activation and the advance of the count all happen.
    /// </summary>
    public void CheatCompleteObjective()
    {
        CompleteObjective();
    }

    /// <summary>
    /// Only the overview panel writes progress. A pinned copy with the same index plays the
    /// completion sound at most once per soundCooldown seconds and refreshes its display from the
    /// count the overview panel holds.
    /// </summary>
    void CompleteObjective()
    {
        if (!isPinnedPanelObject)
        {
            // Activates the quest line attached to the objective just finished.
            if (currentObjective.questToEnable >= 0)
            {
                objectivesManager.ActivateQuestline(currentObjective.questToEnable);
            }

            // Finishing an objective in any chain except chain 0 rewards every settler. A roll
            // from 0 to 3 picks the item whose name is shown: Orange adds 2 hunger, Watermelon
            // adds 2 thirst, Happiness adds 1 happiness and Nachos adds 4 rest.
            if (index >= 1)
            {
                ItemType foodType = ItemType.Orange;
                string foodName = "";
                switch (UnityEngine.Random.Range(0, 4))
                {
                    case 0:
                        foodType = ItemType.Orange;
                        break;
                    case 1:
                        foodType = ItemType.Watermelon;
                        break;
                    case 2:
                        foodType = ItemType.Happiness;
                        break;
                    case 3:
                        foodType = ItemType.Nachos;
                        break;
                    default:
                        break;
                }
                foodName = Inventory.instance.getItemData(foodType).displayName;
                int hungerAmount = 2;
                int settlersFed = 0;

                // Settlers are rewarded only in a game scene. In any other scene settlersFed stays
                // 0 and no chat message is sent.
                if (Scenes.isGameScene)
                {
                    foreach (Character chara in CharacterManager.instance.characters)
                    {
                        if (chara.isSettler)
                        {
                            switch (foodType)
                            {
                                case ItemType.Orange:
                                    chara.hunger += hungerAmount;
                                    break;
                                case ItemType.Watermelon:
                                    chara.thirst += hungerAmount;
                                    break;
                                case ItemType.Happiness:
                                    // hungerAmount is changed inside the loop, so the chat message
                                    // below shows the amount actually given. Example: a roll of 3
                                    // adds 4 rest to each settler, and the message shows 4 with
                                    // the Nachos display name.
                                    hungerAmount = 1;
                                    chara.happiness += hungerAmount;
                                    break;
                                case ItemType.Nachos:
                                    hungerAmount = 4;
                                    chara.rest += hungerAmount;
                                    break;
                                default:
                                    break;
                            }
                            settlersFed++;
                        }
                    }
                }

                if (settlersFed > 0)
                {
                    Chat.instance.displayMessage(5, Chat.MessageType.Achievement, new string[] { hungerAmount.ToString() ?? "", foodName });
                }
            }

            // Writes to the save array. UpdateDisplayedObjectiveUI below reads the new value to
            // choose the next objective.
            objectivesCompleted++;
        }
        else if (Time.time - timeSoundPlayed >= soundCooldown)
        {
            audioSource.Play();
            timeSoundPlayed = Time.time;
        }

        // The completion flash is turned on for both pinned copies and overview panels.
        whiteCompletionFlash.SetActive(true);
        UpdateDisplayedObjectiveUI();
    }

    public void ManualUpdate()
    {
        // Measures the current objective once per call. A matching uniqueId branch always wins.
        // After those, the fields are checked in this order: trader, recipe, building, prop, item,
        // research, settlers, mice. The first one that is set decides how progress is measured.
        int currProgress = 0;
        if (currentObjective.uniqueId == 1)
        {
            // GetKeyDown is true only during the frame in which the key goes down, so presses are
            // seen only if this method runs during that frame.
            if (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow))
            {
                movementKeysPressed[0] = true;
            }
            if (Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow))
            {
                movementKeysPressed[1] = true;
            }
            if (Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow))
            {
                movementKeysPressed[2] = true;
            }
            if (Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow))
            {
                movementKeysPressed[3] = true;
            }

            currProgress = 0;
            for (int i = 0; i < 4; i++)
            {
                if (movementKeysPressed[i])
                {
                    currProgress += 1;
                }
            }
        }
        else if (currentObjective.uniqueId == 2) // build decks
        {
            // Starts at -1, so progress is the number of decks not built by default, minus one.
            // Example: 4 player-built decks give 3, which meets the goal of 3.
            currProgress = -1;
            foreach (Deck _b in Toolbox.instance.buildingManager.decks)
            {
                if (!_b.buildingScript.isBuiltByDefault)
                {
                    currProgress += 1;
                }
            }
        }
        else if (currentObjective.uniqueId == 3) // build pier
        {
            // Progress is 1 if the save records a built pier, and 0 otherwise.
            currProgress = Game.current.hasBuiltPier ? 1 : 0;
        }
        else if (currentObjective.uniqueId == 4) // collect planks
        {
            // Progress is the save's count of plank objects clicked, compared with the goal of 2.
            currProgress = Game.current.plankObjectsClicked;
        }
        else if (currentObjective.uniqueId == 5) // camera rotated
        {
            // Progress is the camera's yaw distance from 45 degrees, cut down to an int.
            // eulerAngles.y lies between 0 and 360; for example, a yaw of 30 gives 15 and a yaw of
            // 350 gives 305. Either one meets the goal of 5.
            currProgress = (int)(Mathf.Abs(cam.transform.eulerAngles.y - 45));
        }
        else if (currentObjective.uniqueId == 6) // collect crates
        {
            // Progress is the save's count of collected crates.
            currProgress = Game.current.cratesCollected;
        }
        else if (currentObjective.uniqueId == 7) // build bridges
        {
            if (Toolbox.instance.buildingManager != null)
            {
                // Progress is the aiManager's count of bridges built toward the lighthouse.
                currProgress = Toolbox.instance.aiManager.numberOfBridgesToLighthouseBuilt;
            }
        }
        else if (currentObjective.uniqueId == 8) // repair lighthouse
        {
            // Progress is 1 once the save records the lighthouse as fixed.
            currProgress = Game.current.fixedLighthouse ? 1 : 0;
        }
        else if (currentObjective.uniqueId == 9) // upgrade smelter
        {
            // Every upgraded Smelter overwrites the value in turn, so progress is the level of the
            // last upgraded Smelter in the list, not the highest level.
            foreach (BuildingScript b in Toolbox.instance.buildingManager.buildings)
            {
                if (b.buildingType == BuildingType.Smelter)
                {
                    if (b.level >= 1)
                    {
                        currProgress = b.level;
                    }
                }
            }
        }
        else if (currentObjective.uniqueId == 10) // upgrade smelter
        {
            // An upgraded Smelter counts as its level plus one. The loop stops at the first
            // Smelter that reaches the goal; with a goal of 3, that is a Smelter at level 2.
            foreach (BuildingScript b in Toolbox.instance.buildingManager.buildings)
            {
                if (b.buildingType == BuildingType.Smelter)
                {
                    if (b.level >= 1)
                    {
                        currProgress = b.level + 1;
                        if (currProgress >= currentObjective.goal)
                        {
                            break;
                        }
                    }
                }
            }
        }
        else if (currentObjective.uniqueId == 11) // mattress
        {
            // Progress is the fuel in a Mattress. The loop stops at the first Mattress whose fuel
            // meets the goal, and otherwise keeps the value from the last Mattress with at least 1
            // fuel.
            foreach (BuildingScript b in Toolbox.instance.buildingManager.buildings)
            {
                if (b.buildingType == BuildingType.Mattress)
                {
                    if (b.currFuel >= 1)
                    {
                        currProgress = b.currFuel;
                        if (currProgress >= currentObjective.goal)
                        {
                            break;
                        }
                    }
                }
            }
        }
        else if (currentObjective.uniqueId == 12) // distiller
        {
            // Progress is the amount in the first consumable slot of a Distiller, with the same
            // stop-at-goal rule as the Mattress check.
            foreach (BuildingScript b in Toolbox.instance.buildingManager.buildings)
            {
                if (b.buildingType == BuildingType.Distiller)
                {
                    if (b.currConsumables[0] >= 1)
                    {
                        currProgress = b.currConsumables[0];
                        if (currProgress >= currentObjective.goal)
                        {
                            break;
                        }
                    }
                }
            }
        }
        else if (currentObjective.uniqueId == 13) // built submarine
        {
            // Progress is 1 once the save records a built submarine.
            currProgress = Game.current.hasBuiltSubmarine ? 1 : 0;
        }
        else if (currentObjective.uniqueId == 14) // cook a dish
        {
            // Progress is the amount in the first resource slot of the first Cookhouse whose
            // recipe makes MashedPotato and holds at least one item. The loop stops at that
            // Cookhouse.
            foreach (BuildingScript b in Toolbox.instance.buildingManager.buildings)
            {
                if (b.buildingType == BuildingType.Cookhouse)
                {
                    if (b.hasRecipe)
                    {
                        if (b.recipe.outputs[0] == ItemType.MashedPotato)
                        {
                            if (b.currResources[0] >= 1)
                            {
                                currProgress = b.currResources[0];
                                break;
                            }
                        }
                    }
                }
            }
        }
        else if (currentObjective.uniqueId == 15) // talked to alf first time
        {
            // Met either by the first talk with the settler or by any character existing at all.
            currProgress = (Game.current.hasTalkedToAlfForFirstTime || Toolbox.instance.characterManager.characters.Count > 0) ? 1 : 0;
        }
        else if (currentObjective.uniqueId == 16) // farm producing any food item
        {
            // Counts Farms whose seed data produces the required item. The generic recipe branch
            // further down checks recipe outputs instead.
            foreach (BuildingScript building in Toolbox.instance.buildingManager.buildings)
            {
                if (building.buildingType == currentObjective.buildingRequired && building.seedData != null && building.seedData.resourceProduced == currentObjective.recipeRequired)
                {
                    currProgress += 1;
                }
            }
        }
        else if (currentObjective.uniqueId == 17) // bridge to chickens 
        {
            currProgress = Toolbox.instance.aiManager.numberOfBridgesToChickensBuilt;
        }
        else if (currentObjective.uniqueId == 18 && Toolbox.instance.researchManager.CheckIfIsResearchingOrHasResearched(ResearchType.Cultivation))
        {
            // This branch is taken only once Cultivation is being researched or has been
            // researched. Before that, the entry falls through to the itemRequired branch and
            // counts the Recipe Books in the inventory.
            currProgress = 1;
        }
        else if (currentObjective.uniqueId == 19)
        {
            // Progress is 1 while the menu tab checked here is open, and 0 otherwise.
            currProgress = Toolbox.instance.menuPanelContainer.IsTabOpen(6) ? 1 : 0;
        }
        else if (currentObjective.uniqueId == 20)
        {
            // Progress is 1 while the settler priorities overview is open.
            currProgress = Toolbox.instance.uiManager.isSettlerPrioritiesOverviewOpen ? 1 : 0;
        }
        else if (currentObjective.uniqueId == 21)
        {
            // Progress is 1 once the save records the free sky lanterns as received.
            currProgress = Game.current.hasGainedFreeSkyLanternsFromMoonBunny ? 1 : 0;
        }
        else if (currentObjective.uniqueId == 22)
        {
            // Progress is the save's count of lanterns released. Both uniqueId 22 entries in chain
            // 5 read this same value.
            currProgress = Game.current.lanternsReleased;
        }
        else if (currentObjective.uniqueId == 23)
        {
            // Progress is the save's total of lantern rewards claimed. The three uniqueId 23
            // entries in chain 5 compare it with goals of 1, 2 and 4.
            currProgress = Game.current.totalLanternRewardsClaimed;
        }
        else if (currentObjective.uniqueId == 24) // clicked rogue wheel
        {
            // Outside the boathouse scene progress stays 0, so this objective can only finish
            // there.
            if (Scenes.isBoathouseScene)
            {
                currProgress = Boathouse.instance.rogueBoat.isTravellingToDestination ? 1 : 0;
            }
        }
        else if (currentObjective.uniqueId == 25) // Mouse house populated
        {
            currProgress = 0;

            // Met when any Mouse_House has at least one assigned character.
            foreach (BuildingScript building in BuildingManager.instance.buildings)
            {
                if (building.data.buildingType == BuildingType.Mouse_House && building.assignedCharacters.Count > 0)
                {
                    currProgress = 1;
                }
            }
        }
        else if (currentObjective.uniqueId == 26)
        {
            // Counts only decks that have a building script marked as a deck and that sit on the
            // island checked below.
            currProgress = 0;
            // Build decks
            foreach (Deck _b in BuildingManager.instance.decks)
            {
                if (_b.buildingScript && _b.buildingScript.data.isDeck && _b.buildingScript.island == 2) // island == 2 is the cowman's island
                {
                    currProgress++;
                }
            }
        }
        else if (currentObjective.uniqueId == 27)
        {
            currProgress = 0;
            // Met while the wizard panel is open with the CharBuff wizard selected.
            if (Singleton<WizardCanvas>.instance.wizardPanel != null && Singleton<WizardCanvas>.instance.wizardPanel.isOpen && Singleton<WizardCanvas>.instance.wizardPanel.selectedWizardType == WizardType.CharBuff)
            {
                currProgress = 1;
            }
        }
        else if (currentObjective.uniqueId == 28)
        {
            // Progress is the highest wizard skill level. Max throws on an empty sequence, so
            // wizardSkillLevels must hold at least one value.
            currProgress = Game.current.wizardSkillLevels.Max();
        }
        else if (currentObjective.uniqueId == 29)
        {
            currProgress = 0;
            // Met while the spellbook container is open.
            if (Singleton<WizardCanvas>.instance != null && Singleton<WizardCanvas>.instance.spellbookContainer.isOpen)
            {
                currProgress = 1;
            }
        }
        else if (currentObjective.uniqueId == 30)
        {
            currProgress = 0;
            // Met once the wizard manager has recorded any spell cast.
            if (WizardManager.instance.spellCastCount > 0)
            {
                currProgress = 1;
            }
        }
        else if (currentObjective.uniqueId == 31)
        {
            // Compares the highest wizard skill level with the goal. The entry at chain 9 position
            // 12 uses the same measure with a goal of 3.
            currProgress = Game.current.wizardSkillLevels.Max();
        }
        else if (currentObjective.uniqueId == BUILDING_PRIORITIES_OBJECTIVE_INDEX)
        {
            // Progress is the highest wizard friendship value, compared with the goal of 20.
            currProgress = Game.current.wizardFriendships.Max();
        }
        else if (currentObjective.uniqueId == SETTLER_PRIORITIES_OBJECTIVE_INDEX)
        {
            // Counts the wizard skill levels that are 0 or higher. Entries below 0 are not
            // counted.
            currProgress = 0;
            for (int i = 0; i < Game.current.wizardSkillLevels.Count(); i++)
            {
                if (Game.current.wizardSkillLevels[i] >= 0)
                {
                    currProgress += 1;
                }
            }
        }
        else if (currentObjective.uniqueId == 34)
        {
            // The fractional part of mana is dropped, so 9.9 counts as 9 against a goal of 10.
            currProgress = (int)Game.current.mana;
        }
        else if (currentObjective.traderToTalkTo >= 0) // talk to trader
        {
            // Progress is the number of times the save records meeting that trader. The trader's
            // number indexes timesMetTrader.
            currProgress = Game.current.timesMetTrader[currentObjective.traderToTalkTo];
        }
        else if (currentObjective.recipeRequired != ItemType.Nothing) // farm producing food
        {
            // Counts buildings of the required type whose recipe's first output is the required
            // item, so two Cookhouses set to MashedPotato give 2.
            currProgress = 0;
            foreach (BuildingScript building in Toolbox.instance.buildingManager.buildings)
            {
                if (building.buildingType == currentObjective.buildingRequired && building.hasRecipe && building.recipe.outputs[0] == currentObjective.recipeRequired)
                {
                    currProgress += 1;
                }
            }
        }
        else if (currentObjective.buildingRequired != BuildingType.None) // build building
        {
            // Starts from progressOffset, so an offset of -1 means one extra building is needed.
            // Example: the Farm entry in chain 0 reaches its goal of 1 only when there are 2
            // Farms.
            currProgress = currentObjective.progressOffset;
            foreach (BuildingScript building in Toolbox.instance.buildingManager.buildings)
            {
                if (building.buildingType == currentObjective.buildingRequired)
                {
                    currProgress += 1;
                }
            }
        }
        else if (currentObjective.propRequired != PropID.None) // build building
        {
            // Counts placed objects with the required prop id, or every placed object when
            // propRequired is Anything, starting from progressOffset.
            currProgress = currentObjective.progressOffset;
            foreach (PlaceableObject _prop in PlaceObjects.instance.placeableObjects)
            {
                if (_prop.propId == currentObjective.propRequired || currentObjective.propRequired == PropID.Anything)
                {
                    currProgress += 1;
                }
            }
        }
        else if (currentObjective.itemRequired != ItemType.Nothing) // collect item
        {
            // Progress is the inventory count at the moment of the check, so spending items can
            // drop it below the goal before completion.
            currProgress = Inventory.instance.getItemCount(currentObjective.itemRequired);
        }
        else if (currentObjective.researchRequired != ResearchType.Nothing) // research
        {
            // Research objectives are met only when the research has finished. The display below
            // shows percentage progress instead of 0 or 1.
            currProgress = Toolbox.instance.researchManager.CheckIfHasResearched(currentObjective.researchRequired) ? 1 : 0;
        }
        else if (currentObjective.settlers > 0) // settler count
        {
            // Progress is the number of humans in the character manager.
            currProgress = CharacterManager.instance.humanCount;
        }
        else if (currentObjective.mice > 0) // Mice count
        {
            // Progress is the number of mice in the character manager.
            currProgress = CharacterManager.instance.mouseCount;
        }

        // On completion, CompleteObjective advances the saved count and refreshes the panel. If
        // that finished the chain, UpdateDisplayedObjectiveUI has already shown the completed
        // state, so the method returns here.
        if (currProgress >= currentObjective.goal) // objective complete
        {
            CompleteObjective();
            if (isFinished) // if completed the whole chain, return.
            {
                return;
            }
        }


        // The short text comes from currentObjective, which CompleteObjective may have just
        // replaced with the next entry.
        shortText.text = currentObjective.shortDesc;
        progressBar.minValue = 0;

        if (currentObjective.researchRequired != ResearchType.Nothing) // if this objective is researching something.
        {
            // For research objectives the bar shows the research manager's percentage on a 0 to
            // 100 scale; for example, 37 percent shows as 37%.
            currProgress = Toolbox.instance.researchManager.percentProgress((int)currentObjective.researchRequired);
            progressText.text = currProgress + "%";
            progressBar.value = currProgress;
            progressBar.maxValue = 100;
        }
        else
        {
            // All other objectives show a count against the goal; for example, 3 of 5 Sand shows
            // as 3/5, and the bar's maximum is set to the goal.
            progressText.text = currProgress + "/" + currentObjective.goal;
            progressBar.value = currProgress;
            progressBar.maxValue= currentObjective.goal;
        }
    }
}
