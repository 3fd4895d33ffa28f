/*
 * Drives the on-screen panel for one selected building. openPanel binds a BuildingScript and sets
 * up everything that depends on its type, data, level and upgrades: which buttons and item slots
 * exist, their tooltips and costs, and where they sit. LateUpdate then refreshes counts, timers,
 * bars, power and status text every frame from that same building. Button listeners added in
 * Initialize, plus the public Clicked* and try* methods, pass player actions on to the building,
 * the inventory or the building manager. openPanel must run before the panel is shown, because
 * LateUpdate reads building without a null check.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;
using Photon.Pun;
using UnityEngine.Localization;
using UnityEngine.Localization.SmartFormat;
using Steamworks;

/// <summary>
/// The panel counts as open whenever its GameObject is active, so showing and hiding that object is
/// what opens and closes it.
/// </summary>
public class InfoPanel : MonoBehaviour {
    /// <summary>
    /// The deck sandbox's upgrades panel; it registers itself here.
    /// </summary>
    public UpgradesPanel upgradesPanel;

    public OnFirePanel onFirePanel;
    public BarScript bar;
    public BarScript inputProgressBar;
    public TextMeshProUGUI titleText;
    public TextMeshProUGUI bodyText;
    public TextMeshProUGUI bodyText2;
    public TextMeshProUGUI bodyText3;
    public TextMeshProUGUI timerText;
    public TextMeshProUGUI inputTimerText;
    public TextMeshProUGUI barText;
    public TextMeshProUGUI fuelText;
    public TextMeshProUGUI fuelOptionalText;
    public TextMeshProUGUI assignButtonText;
    public TextMeshProUGUI interactButtonText;
    public TextMeshProUGUI specialButtonText;
    public TextMeshProUGUI interactButtonShortcutKeyText;
    public TextMeshProUGUI specialButtonShortcutKeyText;
    public TMP_Text transferredByPipesText;
    public TMP_Text receivingLiquidByAnotherBuildingText;
    public PopupScript pipeUpIcon;
    public PopupScript pipeDownIcon;
    public PopupScript unreachableWarningIcon;
    public BuildingOptions buildingOptions;
    public GameObject buildingOptionsBlocker;
    public GameObject padTypeButtons;
    /// <summary>
    /// The assign button's tooltip is fetched the first time openPanel runs and reused after that.
    /// openPanel clears its body on each open, and Storage_Box fills it with its own text.
    /// </summary>
    PopupScript assignButtonPopupScript;
    public GridLayoutGroup effectivenessBarGridLayoutGroup; // you can change this to be the bar instead, to adjust based on total effectiveness
    public Slider fuelSlider;
    public ItemSlot[] inputItemSlots;
    public ItemSlot[] outputSlots;
    public ItemSlot fuelSlot;
    public Button interactButton;
    public Button specialButton;
    public Button takeAllButton;
    public Button assignButton;
    public Button resetRecipeButton;
    public Button upgradeButton;
    public Button upgradeButton2;
    public Button powerUpgradeButton;
    public DroneKitButton droneKitButton;
    public AddPipeButton addPipeButton;
    public Button goldifyButton;
    public Button rotateButton;
    public Button cycleBuildingBtn;
    public Button cycleBuildingBtnLeft;
    public Button refillButton;
    public Button priorityButton;
    public GameObject blinkingCursorInput;
    public GameObject blinkingCursorOutput;
    public GameObject moveButton;
    public GameObject deleteButton;
    public GameObject warningIcon;
    public GameObject crossedOutputSlot;
    public Image assignButtonIcon;

    public Sprite upgradePathSprite;

    public AudioClip insertTakeOutSnd;

    [Header ("Wreckage")]
    public GameObject interactBtnGlow;

    [Header ("Fireworks")]
    public PopupScript bodyText3Popup;
    public Image fill;
    public Sprite blueToCyanGradient;
    public Sprite redToGreenGradient;

    [Header("Storage")]
    public StoragePanel storagePanelPrefab;
    [HideInInspector]
    public StoragePanel storagePanel;
    public ResetStorageRecipe resetStorageInput;
    public ResetStorageRecipe resetStorageOutput;
    public ResetStorageRecipe[] resetStorageRecipes;

    [Header("AI Hub/Bots")]
    public BotsUI botsUI;

    [Header("Seagull")]
    public SeagullItemSlot seagullItemSlot;

    public ColorPalette colorPalette;
    /// <summary>
    /// Every RestPanel under this panel, inactive ones included, is gathered once in Initialize.
    /// openPanel shows one panel per standHere spot, and LateUpdate fills them with settlers who
    /// are on their way.
    /// </summary>
    RestPanel[] restPanels;

    [Header("Auto Assigned")]
    public BuildingScript building; // we do not have to rerun getters

    /// <summary>
    /// Display name captured in openPanel; the move refusal message uses it.
    /// </summary>
    string buildingName;

    /// <summary>
    /// Sprites the two upgrade buttons had at startup. openPanel puts them back whenever a building
    /// is not on a single upgrade path.
    /// </summary>
    Sprite defaultUpgradeSprite;
    Sprite defaultUpgrade2Sprite;

    /// <summary>
    /// Base position of input slot 0. openPanel offsets from this saved value on each open, not
    /// from the current position, so repeated opens never stack shifts.
    /// </summary>
    Vector3 inputSlot0DefaultLocalPos;


    /// <summary>
    /// Base position of the rest panels' shared parent, used the same way as the slot 0 base so
    /// that the fuel offset never accumulates.
    /// </summary>
    Vector3 restPanelsDefaultLocalPos;

    /// <summary>
    /// Both accessors look the value up again on every read: the bound building's data and the
    /// global building manager.
    /// </summary>
    private BuildingData Data { get { return building.data; } }
    private BuildingManager bm { get { return Toolbox.instance.buildingManager; } }

    /// <summary>
    /// True while the GameObject is active. openPanel and close are what change it.
    /// </summary>
    public bool isOpen { get { return gameObject.activeSelf; } }

    /// <summary>
    /// Makes Initialize run its body only once, so each button gets one listener even if Initialize
    /// is called again after Awake.
    /// </summary>
    bool initialized;
    /// <summary>
    /// Raised at the very end of openPanel, after all layout and the building options are set, with
    /// the building that was just shown.
    /// </summary>
    public delegate void OnOpen(BuildingScript selectedBuilding);
    public OnOpen onOpen;
    /// <summary>
    /// Raised by close after the panel has been hidden.
    /// </summary>
    public delegate void OnClose();
    public OnClose onClose;


    /// <summary>
    /// Wires the panel when the object wakes. The options blocker is turned on for clients that are
    /// neither master nor single player, so they cannot use building options.
    /// </summary>
    void Awake()
    {
        Initialize();
        buildingOptionsBlocker.SetActive(!PhotonManager.IsMasterOrSinglePlayer);
    }

    /// <summary>
    /// Splits the effectiveness bar's width into count equal cells and keeps the cell height. For
    /// example, a 200-wide bar with count 10 gives cells 20 wide. LateUpdate passes 10 for
    /// fireworks, or the rarity maximum.
    /// </summary>
    public void SetBarSegmentCount(int count)
    {
        effectivenessBarGridLayoutGroup.cellSize = new Vector2(effectivenessBarGridLayoutGroup.GetComponent<RectTransform>().sizeDelta.x / count, effectivenessBarGridLayoutGroup.cellSize.y);
    }

    /// <summary>
    /// The listeners call methods that read the building field at click time, not when they were
    /// added. That is why one set of listeners keeps working as openPanel rebinds the panel to
    /// other buildings.
    /// </summary>
    public void Initialize()
    {
        if (!initialized)
        {
            buildingOptions.Initialize();

            restPanels = GetComponentsInChildren<RestPanel>(true);
            // The rest panels share one parent, whose starting position is saved as the base for
            // openPanel's fuel offset. This line needs at least one RestPanel under the panel.
            restPanelsDefaultLocalPos = restPanels[0].transform.parent.localPosition;

            specialButton.onClick.AddListener(() => {
                ClickedSpecialButton();
            });

            takeAllButton.onClick.AddListener(() =>
            {
                TakeAllOutputs();
            });

            rotateButton.onClick.AddListener(() =>
            {
                building.RotateInPlace();
            });

            cycleBuildingBtn.onClick.AddListener(() =>
            {
                CycleThroughBuildings();
            });

            cycleBuildingBtnLeft.onClick.AddListener(() =>
            {
                CycleThroughBuildings(true);
            });

            upgradeButton.onClick.AddListener(() =>
            {
                ClickedUpgradeButton();
            });

            upgradeButton2.onClick.AddListener(() =>
            {
                ClickedUpgradeButton2();
            });

            powerUpgradeButton.onClick.AddListener(() =>
            {
                ClickedPowerUpgradeButton();
            });

            droneKitButton.button.onClick.AddListener(() =>
            {
                ClickedDroneKitButton();
            });

            addPipeButton.button.onClick.AddListener(() =>
            {
                ClickedAddPipeButton();
            });

            goldifyButton.onClick.AddListener(() =>
            {
                ClickedGoldifyButton();
            });

            // Captured here, before any openPanel call can swap in the upgrade-path sprite.
            defaultUpgradeSprite = upgradeButton.image.sprite;
            defaultUpgrade2Sprite = upgradeButton2.image.sprite;
            inputSlot0DefaultLocalPos = inputItemSlots[0].transform.localPosition;

            // Refills whichever building is bound when the button is clicked. openPanel shows this
            // button only in developer mode.
            refillButton.onClick.AddListener(RefillDebug);

            // Non-master clients never see building options. Awake also enables the blocker for
            // them.
            if (!PhotonManager.IsMasterOrSinglePlayer)
            {
                buildingOptions.gameObject.SetActive(false);
            }
            initialized = true;
        }
    }

    /// <summary>
    /// Sets every input to its consumeMax and every output to its resourcesMax. It then raises the
    /// resource, input and output change events, so listeners react as if the amounts had arrived
    /// normally.
    /// </summary>
    public void RefillDebug()
    {
        for (int i = 0; i < building.currConsumables.Length; i++)
        {
            building.currConsumables[i] = building.consumeMax[i];
        }

        for (int i = 0; i < building.currResources.Length; i++)
        {
            building.currResources[i] = building.resourcesMax[i];
        }

        building.onResourcesAmountChanged?.Invoke();
        building.onInputIncreased?.Invoke();
        building.onOutputIncreased?.Invoke();
    }

    /// <summary>
    /// Opens the Characters tab so a worker can be picked. It refuses with a floating message if
    /// the building was built by default with a locked assignment, or if there are no characters at
    /// all.
    /// </summary>
    public void ClickedAssignCharacterButton()
    {
        if(building.isBuiltByDefault && building.builtByDefault.cannotChangeAssignedCharacter)
        {
            ObjectPool.createTextWithKey("Cannot re-assign");
        }
        else
        {
            if (Toolbox.instance.characterManager.characters.Count == 0)
            {
                ObjectPool.createTextWithKey("No settlers available");
            }
            else
            {
                Toolbox.instance.menuPanelContainer.SelectTab((int)MenuType.Characters);
            }
        }
    }

    /// <summary>
    /// Tries every output slot with the take-all flag. Unlike tryToTakeOutResourcesFromBuilding, it
    /// skips the input/output permission checks and shows no message of its own.
    /// </summary>
    public void TakeAllOutputs()
    {
        if (building != null)
        {
            for (int i = 0; i < building.currResources.Length; i++)
            {
                building.TryToRemoveOutputResource(i, true);
            }
        }
    }

    /// <summary>
    /// Selects the next building of the same type in the building manager's list order, or the
    /// previous one with goBack, wrapping at both ends, and moves the camera helper toward it.
    /// Example: with three matching buildings and the current one at position 2, forward gives 3,
    /// which wraps to 0. Backward from 0 gives -1, which wraps to 2.
    /// </summary>
    public void CycleThroughBuildings(bool goBack = false)
    {
        if (building != null)
        {
            // If the current building is not found in the manager's list, index stays 0, so
            // forward selects the second match and backward selects the last.
            int index = 0;
            List<BuildingScript> allSameBuildingScripts = new List<BuildingScript>();
            int animalLogCount = 0;
            foreach (BuildingScript script in Toolbox.instance.buildingManager.buildings)
            {
                if (script.buildingType == building.buildingType)
                {
                    if (script == building)
                    {
                        index = animalLogCount;
                    }
                    allSameBuildingScripts.Add(script);
                    animalLogCount++;
                }
            }

            if (goBack)
            {
                index--;
            }
            else
            {
                index++;
            }

            if (index >= allSameBuildingScripts.Count)
            {
                index = 0;
            }
            if (index < 0)
            {
                index = allSameBuildingScripts.Count - 1;
            }

            // This is false only when the manager holds no building of this type. In every other
            // case the wrapping above keeps index inside the list.
            if (allSameBuildingScripts.Count > index)
            {
                Toolbox.instance.buildingManager.SelectBuilding(allSameBuildingScripts[index]);
                BuildingCycleLookAt.instance.MoveToward(allSameBuildingScripts[index]);
            }
            else
            {
                Debug.LogError("Error in <InfoPanel>, IndexOutOfException: " + allSameBuildingScripts.Count + " buildings but accessing [" + (index).ToString() + "]");
            }
        }
    }

    /// <summary>
    /// Runs after other updates each frame and rewrites everything that changes while the panel is
    /// open: settlers on their way, warnings, power, HP, combat and pollution lines, the
    /// effectiveness or rarity bar, fuel, the worker label, progress, slot counts, the timer,
    /// people-coming popups, wreckage glow and unreachable characters.
    /// </summary>
    void LateUpdate()
    {
        // Countdown buildings show their bar and timer as time remaining rather than time spent.
        bool isCountdown = building.data.showCountdownBar;


        // Settlers still walking over are handed out to rest panels in list order. Panels already
        // showing a seated character are skipped, and panels left over get no incoming settler.
        int nextPanel = 0;
        foreach (RestPanel restPanel in restPanels)
        {
            if (!restPanel.isShowingCharacter)
            {
                if (building.charactersComingToInteract.Count > nextPanel)
                {
                    restPanel.settlerNameText.text = building.charactersComingToInteract[nextPanel].displayName + " " + LoadMessageStrings.GetKey("coming to") + " " + building.data.interactBtnText.ToLower();
                    restPanel.characterComing = building.charactersComingToInteract[nextPanel];
                    nextPanel++;
                }
                else
                {
                    restPanel.characterComing = null;
                }
            }
            else
            {
                restPanel.characterComing = null;
            }
        }

        // The warning appears for a crafting building that has a worker assigned but no recipe
        // chosen.
        warningIcon.SetActive(building.data.canCraftItems && !building.hasRecipe && building.assignedCharacter != null);

        // A building with a drone kit that draws power gets a power line even when its data says
        // it neither uses nor produces power.
        bool requiresDroneKitToWork = building.droneKitLevel > 0 && building.powerProduction < 0;

        // The power text turns yellow when the building is in No_Power state, or when global power
        // is at or below zero and this building draws power. A positive rate gets an explicit plus
        // sign, and a rate of zero shows no line.
        if ((building.data.usesOrProducesPower | requiresDroneKitToWork) && building.powerProduction != 0)
        {
            string plusMinus = building.powerProduction > 0 ? "+" : "";
            string color = (building.state == BuildingScript.BuildingState.No_Power || (Game.current.power <= 0 && building.powerProduction < 0)) ? "yellow" : "white";
            bodyText2.text = "<color=" + color + ">" + Item.GetSprite(ItemType.Energy) + " " + plusMinus + Game.ConvertToString(building.powerProduction, 1) + "/s</color>";
        }
        else
        {
            bodyText2.text = "";
        }

        // Every later section appends to bodyText2 with a leading newline, so the power line, or
        // the empty string, has to be written first.
        if (building.blockEntity != null)
        {
            bodyText2.text += string.Format("\nHP: {0}/{1}", building.blockEntity.hp, building.blockEntity.maxHP);
        }

        if (building.shootEntity != null)
        {
            string dmgorheal = building.shootEntity.dmg > 0 ? "Damage" : "Heal Amount:";
            bodyText2.text += string.Format("\n{0}: {1}\nAttack Delay: {2}s\nRange: {3}", dmgorheal, building.shootEntity.dmg, building.shootEntity.attackSpeed, building.shootEntity.range);
        }

        bodyText3.text = "";
        onFirePanel.SetActive(building.isOnFire);

        if (building.pollution != 0)
        {
            bodyText2.text = bodyText2.text + string.Format("\n<sprite name=Pollution> {0}/s ", building.pollution) + LoadGeneralStrings.GetKey("Pollution");
        }
        
        if (building.manaProduction != 0)
        {
            string plusMinus = building.manaProduction > 0 ? "+" : "";
            bodyText2.text = bodyText2.text + "\n" + Item.GetSprite(ItemType.Mana) + " " + plusMinus + Game.ConvertToString(building.manaProduction, 3) + "/s";
        }

        // Crafts left is maxCrafts minus timesCrafted. For example, 5 max with 2 done shows 3 next
        // to the produced item's sprite.
        if (building.data.maxCrafts > 0)
        {
            bodyText2.text = bodyText2.text + "\n" + (building.data.maxCrafts - building.timesCrafted) + " " + Item.GetSprite(building.data.resourceProduced);
        }
        bodyText2.text = bodyText2.text + GetBuildingAdditionalDescription();

        // These are reset every frame before the type checks. A building that is neither a
        // firework launcher nor rarity-based therefore keeps an empty tooltip and the red-to-green
        // fill.
        bodyText3Popup.body = "";
        bodyText3.text = "";
        fill.sprite = redToGreenGradient;
        if (building.buildingType == BuildingType.Firework_Launcher)
        {
            bodyText3Popup.gameObject.SetActive(true);
            // Effectiveness is a percentage, so 70 fills the bar to 0.7 across ten segments. The
            // charges shown come from the current game.
            int fireworksEffectiveness = Fireworks.instance.fireworksEffectiveness;
            bodyText3.text = string.Format("{0}: {1}% ({2} {3})", LoadMessageStrings.GetKey("Effectiveness"), fireworksEffectiveness, Game.current.fireworksAvailable, LoadMessageStrings.GetKey("Charges"));
            fill.fillAmount = fireworksEffectiveness / 100.0f;
            SetBarSegmentCount(10);
            // The two numbers in this tooltip are fixed literals passed to the format. They are
            // not read from Fireworks or Game.
            bodyText3Popup.body = string.Format(
                "Settlers love fireworks, but if overused, they get less effective.<br><br>You gain <color=yellow>{0} new firework charges a day</color>, allowing you to launch {0} fireworks a day on average. You can store up to {1} charges.<br><br>Each firework launch <color=yellow>consumes 1 charge</color>. If charges drop below 0, fireworks are temporarily less effective.",
                2, 50);
        }
        else if (building.rarityEntity.showRarityInfoPanel)
        {
            // The fill is the current rarity level over the maximum, so level 2 of 5 fills 0.4,
            // with one bar segment per level. Success chances are listed only when a recipe is
            // set, one line per entry of GetChances, paired by index with resourcesProduced.
            int max = building.rarityEntity.GetMaxRarity();
            fill.sprite = blueToCyanGradient;
            bodyText3Popup.gameObject.SetActive(true);
            fill.fillAmount = ((float)building.rarityEntity.GetRarityLevel()) / max;
            SetBarSegmentCount(max);
            if (building.recipe != null)
            {
                int[] chances = building.rarityEntity.GetChances();
                bodyText3.text = LoadGeneralStrings.GetKey("Success Chance:");
                for (int i = 0; i < chances.Length; i++)
                {
                    bodyText3.text += "\n" + Item.GetNameAndSprite(building.resourcesProduced[i]) + ": " + chances[i] + "%";
                }
            }
            bodyText3Popup.body = building.rarityEntity.GetRarityPanelTooltip();
        }
        else if (building.buildingType == BuildingType.Landing_Pad)
        {
            // Keeps the pad-type tab row in step with the visual the landing pad currently has
            // selected.
            padTypeButtons.GetComponent<TabButtons>().OpenTab(building.GetComponent<LandingPad>().currentlySelectedVisualObject);
        }
        // Pad-type buttons are hidden again for every other building, whichever branch ran above.
        padTypeButtons.SetActive(building.data.buildingType == BuildingType.Landing_Pad);

        if (fuelSlider.gameObject.activeSelf)
        {
            // init fuel bar here
            if (building.currFuel > 0)
            {
                // The slider shows the fuel time left in the unit being burned. Its maxValue was
                // set to fuelDuration in openPanel, and with no fuel it reads empty.
                fuelSlider.value = building.data.fuelDuration - building.fuelElapsed;
            }
            else
            {
                fuelSlider.value = 0;
            }

            // The fuel count turns green while any fuel is loaded and orange when there is none.
            fuelSlot.countText.text = building.currFuel.ToString() ?? "";
            if (building.currFuel > 0)
            {
                fuelSlot.countText.color = new Color(0, 1, 0);
            }
            else
            {
                fuelSlot.countText.color = new Color(1, 0.75f, 0);
            }
        }

        // The input cursor prompts the player to fill a Distiller whose first input is empty while
        // they hold sand. The output cursor shows on every Pump and on any building whose output
        // is full.
        blinkingCursorInput.SetActive(building.buildingType == BuildingType.Distiller && Inventory.instance.getItemCount(ItemType.Sand) > 0 && building.currConsumables[0] == 0);
        blinkingCursorOutput.SetActive(building.buildingType == BuildingType.Pump || building.state == BuildingScript.BuildingState.Output_full);

        // With a worker, the label shows their name and current state. Without one, it uses the
        // human wording or the wording for the required worker type.
        if (building.assignedCharacter != null)
        {
            assignButtonText.text = building.assignedCharacter.charName + "\n" + building.assignedCharacter.getStateDisplayString();
        }
        else
        {
            if(building.data.workerType == CharacterType.Human)
                assignButtonText.text = LoadMessageStrings.GetKey("No Settler Assigned");
            else
                assignButtonText.text = String.Format(LoadMessageStrings.GetKey("No X Assigned"), LoadMessageStrings.GetCharacterOrAnimalString(building.data.workerType));
        }

        // The worker-type icon is only set in the game scene, where SpriteCache carries
        // GetSettlerIcon.
        if (Scenes.isGameScene)
            assignButtonIcon.sprite = SpriteCache.instance.GetComponent<GetSettlerIcon>().GetCharacterTypeIcon(building.data.workerType);


        // Progress as a percentage: elapsed 3 of duration 12 gives 25. A working countdown
        // building flips this to 75, so its bar drains instead of filling.
        float barPercent = (building.elapsed / building.duration) * 100.0f;

        if (isCountdown && building.state == BuildingScript.BuildingState.Working)
        {
            barPercent = 100f - barPercent;
        }

        bar.setValues(barPercent, 100);


        // This bar is for buildings that add consumables on an interval. It tracks that interval,
        // not the main work duration.
        inputProgressBar.gameObject.SetActive(building.hasAddConsumables);
        if (inputProgressBar.gameObject.activeSelf)
        {
            // BarScript.cs component controls the animation of the bar currently afaik
            inputProgressBar.setValues(building.addConsumables.elapsed, building.addConsumables.interval);
            inputTimerText.text = Game.ConvertToString(building.addConsumables.interval, 1) + 's';
        }

        // The bar label switches to the state string only when the building is not Working. While
        // it is working, barText keeps whatever it last held.
        if (building.state != BuildingScript.BuildingState.Working)
        {
            barText.text = "<color=yellow>" + building.GetStateString() + "</color>";
        }

        for (int i = 0; i < building.currConsumables.Length; i++)
        {
            int maxAmount = building.consumeAmts[i];

            // Special cases:
            if (building.buildingType == BuildingType.Farm || building.buildingType == BuildingType.Water_Tank || building.buildingType == BuildingType.Storage || building.buildingType == BuildingType.Storage_Box || building.buildingType == BuildingType.Snack_Stand || building.buildingType == BuildingType.Parrot_House || building.buildingType == BuildingType.Kewi_Nest || building.data.isFeeder)
            {
                // For these storage-like, farm and feeder buildings, the number after the slash is
                // the first slot's capacity instead of the per-craft amount, for example 4/20
                // rather than 4/1. The colour test below still compares against consumeAmts, so
                // green means at least one craft's worth is present.
                maxAmount = building.consumeMax[0];
            }
            inputItemSlots[i].countText.text = building.currConsumables[i] + "/" + maxAmount;
            if (building.currConsumables[i] >= building.consumeAmts[i])
            {
                inputItemSlots[i].countText.color = new Color(0, 1, 0);
            }
            else
            {
                inputItemSlots[i].countText.color = new Color(1, 0.75f, 0);
            }
        }


        // Random-output buildings keep the icon state their slots already have. Every other
        // building has its output icons forced on.
        if (!building.data.isRandomOutput)
        {
            foreach (ItemSlot itemslot in outputSlots)
            {
                itemslot.icon.enabled = true;
            }
        }

        string resourceMaxStr = "";
        // Only storage shows a capacity after its output counts. The first resourcesMax entry is
        // used for every slot.
        if (building.data.isStorage)
        {
            if (building.resourcesMax.Length != 0)
            {
                resourceMaxStr = "/" + building.resourcesMax[0];
            }
        }

        for (int i = 0; i < building.currResources.Length; i++)
        {
            outputSlots[i].countText.text = building.currResources[i] + resourceMaxStr;
        }


        if (!isCountdown)
        {
            // Without a countdown, the timer shows the full work duration in seconds.
            timerText.text = Game.ConvertToString(building.duration, 1) + 's';

            if(building.data.buildingType == BuildingType.Mouse_House && building.assignedCharacters.Count > 1)
            {
                // A Mouse_House with several assigned mice gets a grey line before the duration
                // showing the total time for all of them and the mouse count. For a duration of 10
                // with 3 assigned, the line reads 30s over 3 mice.
                timerText.text = string.Format("<color=grey>({0}s / {1}{2})</color>\n", building.duration * building.assignedCharacters.Count, building.assignedCharacters.Count, Item.GetSprite(ItemType.Mouse)) + timerText.text;
            }
        }
        else
        {
            // A countdown timer shows the time still left, rounded to whole numbers, with the
            // Energy sprite.
            timerText.text = Game.ConvertToString(building.duration - building.elapsed, 0) + " " + Item.GetSprite(ItemType.Energy);
        }

        int itemSlotIndex;

        // Person popups are first enabled only for slots that have an entry in the people-coming
        // arrays. The loops below then narrow that down to slots where someone is actually coming.
        itemSlotIndex = 0;
        foreach (ItemSlot itemslot in inputItemSlots)
        {
            itemslot.personPopupScript.gameObject.SetActive(itemSlotIndex < building.peopleComingToDeposit.Length);
            itemSlotIndex++;
        }

        itemSlotIndex = 0;
        foreach (ItemSlot itemslot in outputSlots)
        {
            itemslot.personPopupScript.gameObject.SetActive(itemSlotIndex < building.peopleComingToTake.Length);
            itemSlotIndex++;
        }

        // The fuel popup is enabled whenever the fuel slot itself is shown. The fuel block below
        // then narrows it to when someone is coming.
        fuelSlot.personPopupScript.gameObject.SetActive(fuelSlot.gameObject.activeSelf);

        itemSlotIndex = 0;
        // Per input slot, the popup shows how many characters are bringing that input, in a
        // singular or plural sentence, plus a grey line for each one. Each of those characters
        // also gets a green plus chat bubble for the item. The text is rebuilt every frame, so it
        // follows characters as they set off or arrive.
        foreach (int peopleComing in building.peopleComingToDeposit)
        {
            inputItemSlots[itemSlotIndex].personPopupScript.gameObject.SetActive(peopleComing > 0);
            inputItemSlots[itemSlotIndex].personText.text = peopleComing + "" ?? "";

            // Set description of character coming next to icon. It will display a list of each character's name
            if(peopleComing == 1)
            {
                inputItemSlots[itemSlotIndex].personPopupScript.body = string.Format(LoadStationsString.GetKey("{0} character is bringing {1}"), peopleComing, Inventory.instance.getItemData(building.resourcesConsumed[itemSlotIndex]).displayName) + ":";
            }
            else
            {
                inputItemSlots[itemSlotIndex].personPopupScript.body = string.Format(LoadStationsString.GetKey("{0} characters are bringing {1}"), peopleComing, Inventory.instance.getItemData(building.resourcesConsumed[itemSlotIndex]).displayName) + ":";
            }

            foreach (Character characterComing in building.peopleNamesComingToDeposit[itemSlotIndex])
            {
                inputItemSlots[itemSlotIndex].personPopupScript.body += "\n<size=70%><color=grey>" + characterComing.displayName + "</color></size>";

                characterComing.speaker.ShowResourceChat(inputItemSlots[itemSlotIndex].itemData, Color.green, "+");
            }

            itemSlotIndex++;
        }

        itemSlotIndex = 0;
        // Same as the input loop for characters coming to collect outputs, with orange minus
        // bubbles instead of green plus ones.
        foreach (int peopleComing in building.peopleComingToTake)
        {
            outputSlots[itemSlotIndex].personPopupScript.gameObject.SetActive(peopleComing > 0);
            outputSlots[itemSlotIndex].personText.text = peopleComing + "" ?? "";

            // Set description of character coming next to icon. It will display a list of each character's name
            if(peopleComing == 1)
            {
                outputSlots[itemSlotIndex].personPopupScript.body = string.Format(LoadStationsString.GetKey("{0} character is coming for {1}"), peopleComing, Inventory.instance.getItemData(building.resourcesProduced[itemSlotIndex]).displayName) + ":";
            }
            else
            {
                outputSlots[itemSlotIndex].personPopupScript.body = string.Format(LoadStationsString.GetKey("{0} characters are coming for {1}"), peopleComing, Inventory.instance.getItemData(building.resourcesProduced[itemSlotIndex]).displayName) + ":";                
            }

            foreach (Character characterComing in building.peopleNamesComingToTake[itemSlotIndex])
            {
                outputSlots[itemSlotIndex].personPopupScript.body += "\n<size=70%><color=grey>" + characterComing.displayName + "</color></size>";

                characterComing.speaker.ShowResourceChat(outputSlots[itemSlotIndex].itemData, new Color(1, 0.5f, 0), "-");
            }

            itemSlotIndex++;
        }

        if (fuelSlot.gameObject.activeSelf)
        {
            // Fuel carriers are listed by charName, while the input and output lists use
            // displayName.
            int peopleComing = building.peopleComingToDepositFuel;
            fuelSlot.personPopupScript.gameObject.SetActive(peopleComing > 0);
            fuelSlot.personText.text = peopleComing + "" ?? "";

            // Set description of character coming next to icon. It will display a list of each character's name
            if (peopleComing == 1)
            {
                fuelSlot.personPopupScript.body = string.Format(LoadStationsString.GetKey("{0} character is bringing {1}"), peopleComing, Inventory.instance.getItemData(building.data.fuelConsumed).displayName) + ":";    
            }
            else
            {
                fuelSlot.personPopupScript.body = string.Format(LoadStationsString.GetKey("{0} characters are bringing {1}"), peopleComing, Inventory.instance.getItemData(building.data.fuelConsumed).displayName) + ":";
            }

            foreach (Character characterComing in building.peopleNamesComingToDepositFuel)
            {
                fuelSlot.personPopupScript.body += "\n<size=70%><color=grey>" + characterComing.charName + "</color></size>";  
                
                characterComing.speaker.ShowResourceChat(fuelSlot.itemData, Color.green, "+");
            }
        }

        if (building.data.buildingType == BuildingType.Underwater_Wreckage)
        {
            // The special button glows orange while the black box is still to be collected, and
            // again after salvage until the flare is obtained. Once the wreckage is depleted and
            // both items are collected, the button and glow are hidden.
            bool showGlow = (!Game.current.hasGottenBlackBoxFromWreckage) || (Game.current.hasSalvagedUnderwaterWreckage && !Game.current.hasObtainedFlareFromUnderwaterWreckage);
            interactBtnGlow.SetActive(showGlow);
            specialButton.image.sprite = showGlow ? SpriteCache.instance.button_orange : SpriteCache.instance.button_blue;

            if (building.isDepleted && Game.current.hasGottenBlackBoxFromWreckage && Game.current.hasObtainedFlareFromUnderwaterWreckage)
            {
                specialButton.gameObject.SetActive(false);
                interactBtnGlow.SetActive(false);
            }
        }
        else
        {
            // The glow object and the button sprite are shared by every building, so they are
            // reset here for non-wreckage buildings.
            interactBtnGlow.SetActive(false);
            specialButton.image.sprite = SpriteCache.instance.button_blue;
        }

        // Lists every character that failed to reach this building under the warning icon, in
        // grey. The icon is hidden when the list is empty.
        if (building.charactersThatCouldNotMoveHere.Count > 0)
        {
            unreachableWarningIcon.gameObject.SetActive(true);
            unreachableWarningIcon.body = LoadMessageStrings.GetKey("CharactersCannotReach") + "<color=grey>";
            foreach (Character character in building.charactersThatCouldNotMoveHere)
            {
                unreachableWarningIcon.body += "\n" + character.displayName;
            }
            unreachableWarningIcon.body += "</color>";
        }
        else
        {
            unreachableWarningIcon.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// True when the player's own character is currently interacting with this exact building.
    /// </summary>
    bool isPlayerInteractingWithThisBuilding()
    {
        return Toolbox.instance.player.character.interactedBuilding == building;
    }

    /// <summary>
    /// While the player is interacting, the interact button offers Stop. Otherwise the interact and
    /// special buttons share the building's interact text and the interact shortcut key. For a
    /// Human_Cannon, the item cost line is appended in both cases unless ITEM_COST is the
    /// (ItemType)(-1) value.
    /// </summary>
    public void updateInteractBtnText()
    {
        if (isPlayerInteractingWithThisBuilding())
        {
            interactButtonText.text = LoadBuildingStrings.GetKey("Stop");
        }
        else
        {
            interactButtonText.text = specialButtonText.text = building.data.interactBtnText;
            string text = SaveLoad.shortcutKeys.interactKey.ToString() ?? "";
            interactButtonShortcutKeyText.text = specialButtonShortcutKeyText.text = text;
        }

        if (building.buildingType == BuildingType.Human_Cannon && HumanCannon.ITEM_COST != (ItemType) (-1))
        {
            interactButtonText.text += "\n1 " + Item.GetSprite(HumanCannon.ITEM_COST);
        }
    }

    /// <summary>
    /// Rebuilds the panel for the building it is already showing. It does nothing if no building
    /// has been bound yet.
    /// </summary>
    public void Reselect()
    {
        if (building != null)
        {
            openPanel(building);
        }
    }

    /// <summary>
    /// Binds the building, activates the panel and rebuilds everything that depends on the
    /// building's type, data, level and upgrades. That covers description text, which buttons and
    /// slots exist, upgrade tooltips and costs, pipe icons and slot positions. Values that change
    /// per frame are left to LateUpdate, so openPanel has to run again after anything that changes
    /// the layout, as ClickedAddPipeButton and Reselect do.
    /// </summary>
    public void openPanel(BuildingScript building)
    {
        this.building = building;
        gameObject.SetActive(true);
        deleteButton.SetActive(building.data.isDeletable);

        buildingName = building.data.displayName;
        bodyText.text = building.data.displayDesc;
        bodyText2.text = "";
        bodyText3Popup.gameObject.SetActive(false);
        // The refill button is visible only in developer mode.
        refillButton.gameObject.SetActive(Game.current.developerMode);

        if (assignButtonPopupScript == null)
        {
            assignButtonPopupScript = assignButton.GetComponent<PopupScript>();
        }
        assignButtonPopupScript.body = "";

        priorityButton.gameObject.SetActive(building.data.canShowInPriorityList);

        // The storage panel is created once, as a child of this panel's parent, initialized with
        // this InfoPanel, and kept hidden until something shows it.
        if(storagePanel == null)
        {
            storagePanel = Instantiate(storagePanelPrefab, transform.parent);
            storagePanel.Initialize(this);
            storagePanel.gameObject.SetActive(false);
        }

        // On a single upgrade path, both buttons show the path sprite and are titled Upgrade Path
        // 1 and 2. Otherwise they get their startup sprites and the plain Upgrade title.
        upgradeButton.image.sprite = building.data.isSingleUpgradePath ? upgradePathSprite : defaultUpgradeSprite;
        upgradeButton2.image.sprite = building.data.isSingleUpgradePath ? upgradePathSprite : defaultUpgrade2Sprite;
        upgradeButton.GetComponent<PopupScript>().title = building.data.isSingleUpgradePath ? LoadGeneralStrings.GetKey("Upgrade Path 1") : LoadGeneralStrings.GetKey("Upgrade");
        upgradeButton2.GetComponent<PopupScript>().title = building.data.isSingleUpgradePath ?  LoadGeneralStrings.GetKey("Upgrade Path 2") : LoadGeneralStrings.GetKey("Upgrade");

        // Cycle arrows appear only when at least two buildings of this type exist. That matches
        // what CycleThroughBuildings can move between.
        cycleBuildingBtn.gameObject.SetActive(Toolbox.instance.buildingManager.GetBuildingCount(building.buildingType) >= 2);
        cycleBuildingBtnLeft.gameObject.SetActive(cycleBuildingBtn.gameObject.activeSelf);
        rotateButton.gameObject.SetActive(building.data.isRotatable);
        moveButton.gameObject.SetActive(building.data.isMovable);
        takeAllButton.gameObject.SetActive(building.currResources.Length != 0);
        int restIndex = 0;
        foreach (RestPanel restPanel in restPanels)
        {
            // One rest panel is shown per standHere spot, and only when the data allows settler
            // panels.
            bool show = restIndex < building.standHere.Length ? true : false;
            restPanel.SetActiveSelf(show && building.data.showSettlerPanels);
            restIndex++;
        }

        // When the building burns fuel, the rest panels move 150 down from the saved base to make
        // room for the fuel slot.
        restPanels[0].transform.parent.localPosition = building.data.fuelConsumed != ItemType.Empty ? restPanelsDefaultLocalPos + new Vector3(0, -150, 0) : restPanelsDefaultLocalPos;

        if (building.buildingType == BuildingType.Coop)
        {
            if (building.coopAnimal == ItemType.Chicken)
            {
                bodyText.text = LoadBuildingStrings.GetKey("PutChickensInHere");
            }
            else if (building.coopAnimal == ItemType.Chick)
            {
                bodyText.text = LoadBuildingStrings.GetKey("PutChicksInHere");
            }
        }
        else if (building.buildingType == BuildingType.Rock || building.buildingType == BuildingType.Condominium || building.buildingType == BuildingType.Homestead)
        {
            // These descriptions contain a base figure of 40 that grows by 20 per level, so the 40
            // in the text is swapped for the current value. Level 2 shows 80.
            bodyText.text = bodyText.text.Replace("40", (40 + building.level * 20).ToString());
        }
        else if (building.buildingType == BuildingType.Sushi_Fountain)
        {
            // The fountain text contains its base power and range figures. They are swapped for
            // this fountain's current speed percent and range.
            bodyText.text = bodyText.text.Replace(building.data.power.ToString(), building.fountainAdditiveSpeedPercent + "" ?? "");
            bodyText.text = bodyText.text.Replace(building.data.range.ToString(), building.fountainRange + "" ?? "");
        }
        else if (building.buildingType == BuildingType.Church || building.buildingType == BuildingType.Gazebo || building.buildingType == BuildingType.Bench)
        {
            // These buildings rebuild their text from rawDescription with a [power] placeholder,
            // which discards the displayDesc set above.
            bodyText.text = building.data.rawDescription.Replace("[power]", building.power + "" ?? "");
        }

        if (building.data.successChance < 100)
        {
            // When success can fail, the base chance number in the text is swapped for this
            // building's successRate.
            bodyText.text = bodyText.text.Replace(building.data.successChance.ToString(), building.successRate + "" ?? "");
        }

        botsUI.OnOpenInfoPanel(building);
        seagullItemSlot.OnOpenInfoPanel(building);

        // The title is set now and again whenever the building changes state. OnDisable removes
        // this handler when the panel hides.
        UpdateTitleText();
        building.onStateChanged += UpdateTitleText;

        // On a single upgrade path, upgrading one path locks the other: level2 above 0 locks path
        // 1, and level above 0 locks path 2.
        bool upgrade1IsLocked = building.data.isSingleUpgradePath && building.level2 > 0;
        bool upgrade2IsLocked = building.data.isSingleUpgradePath && building.level > 0;
        // A path is clickable while it is below its max level and not locked. Its tooltip then
        // shows the next upgrade's description and the cost stored at the current level's index.
        upgradeButton.interactable = building.level < building.data.maxLevel && !upgrade1IsLocked;
        upgradeButton2.interactable = building.level2 < building.data.maxLevel2 && !upgrade2IsLocked;
        powerUpgradeButton.interactable = building.powerLevel < building.data.powerUpgradeCosts.Length;
        upgradeButton.gameObject.SetActive(building.data.maxLevel > 0);
        upgradeButton2.gameObject.SetActive(building.data.maxLevel2 > 0);
        powerUpgradeButton.gameObject.SetActive(building.data.hasPowerUpgrade);

        if (upgradeButton.interactable)
        {
            // A research requirement disables the button even when the upgrade is otherwise
            // available, and the tooltip names the research to finish.
            if (building.isUpgradePath1LockedByResearch)
            {
                upgradeButton.GetComponent<PopupScript>().body = string.Format(LoadMessageStrings.GetKey("ResearchXToUnlock"), building.data.upgrade1Requirement.displayName);
                upgradeButton.interactable = false;
            }
            else
            {
                upgradeButton.GetComponent<PopupScript>().body = building.data.GetUpgradeDescriptionA(building.level) + "\n" + LoadGeneralStrings.GetKey("Cost") + ": " + building.data.UpgradeCosts[building.level].cost + " " + Item.GetNameAndSprite(building.data.UpgradeCosts[building.level].itemData.itemType);
            }

        }
        else
        {
            // A disabled path explains itself: either the other path was taken, or this path is
            // maxed.
            if (upgrade1IsLocked)
            {
                upgradeButton.GetComponent<PopupScript>().body = LoadMessageStrings.GetKey("Cannot upgrade as it was upgraded with something else.");
            }
            else
            {
                upgradeButton.GetComponent<PopupScript>().body = LoadMessageStrings.GetKey("Maxed");
            }
        }

        if (upgradeButton2.interactable)
        {
            if (building.isUpgradePath2LockedByResearch)
            {
                upgradeButton2.GetComponent<PopupScript>().body = string.Format(LoadMessageStrings.GetKey("ResearchXToUnlock"), building.data.upgrade2Requirement.displayName);
                upgradeButton2.interactable = false;
            }
            else
            {
                string description = building.data.GetUpgradeDescriptionB(building.level2);

                upgradeButton2.GetComponent<PopupScript>().body = description + "\n" + LoadGeneralStrings.GetKey("Cost") + ": " + building.data.UpgradeCosts2[building.level2].cost + " " + Item.GetNameAndSprite(building.data.UpgradeCosts2[building.level2].itemData.itemType);
            }

        }
        else
        {
            if (upgrade2IsLocked)
            {
                upgradeButton2.GetComponent<PopupScript>().body = LoadMessageStrings.GetKey("Cannot upgrade as it was upgraded with something else.");
            }
            else
            {
                upgradeButton2.GetComponent<PopupScript>().body = LoadMessageStrings.GetKey("Maxed");
            }
        }
        
        // powerLevel is below powerUpgradeCosts.Length whenever the button is interactable, so the
        // cost index is within range.
        if (powerUpgradeButton.interactable)
        {
            string description = building.data.GetPowerUpgradeDescription(building.powerLevel);
            powerUpgradeButton.GetComponent<PopupScript>().body = description + "\n" + LoadGeneralStrings.GetKey("Cost") + ": " + building.data.powerUpgradeCosts[building.powerLevel].cost + " " + Item.GetNameAndSprite(building.data.powerUpgradeCosts[building.powerLevel].itemData.itemType);
        }
        else
        {
            powerUpgradeButton.GetComponent<PopupScript>().body = LoadMessageStrings.GetKey("Maxed");
        }

        droneKitButton.OnOpenInfoPanel(building);

        // Goldify is offered only while goldenLevel is below 1, so at most one golden upgrade can
        // be bought from here.
        goldifyButton.gameObject.SetActive(building.data.canGoldify && building.goldenLevel < 1);

        addPipeButton.gameObject.SetActive(building.data.canAddPipe);
        if (addPipeButton.gameObject.activeSelf)
        {
            // Adding a pipe needs no existing pipe and offline mode. The cost of 10 in the tooltip
            // matches the amount ClickedAddPipeButton checks for.
            addPipeButton.button.interactable = (!building.hasPipe) && PhotonNetwork.OfflineMode;
            if (addPipeButton.button.interactable)
            {
                addPipeButton.popupScript.body = addPipeButton.tooltipReference.GetLocalizedString() + "\n" + LoadGeneralStrings.GetKey("Cost") + ": " + 10 + " " + Item.GetNameAndSprite(building.pipe.GetPipeItemTypeCost());
            }
            else if (!PhotonNetwork.OfflineMode)
            {
                addPipeButton.popupScript.body = LoadMessageStrings.GetKey("Not available in multiplayer");
            }
        }

        pipeDownIcon.gameObject.SetActive(building.hasPipe);
        if (pipeDownIcon.gameObject.activeSelf)
        {
            // The outgoing pipe icon shows the building's first produced resource.
            pipeDownIcon.sprite = Inventory.instance.getItemData(building.resourcesProduced[0]).icon;
        }

        int indexWithPipe = 0;
        // The incoming pipe icon shows when another building feeds this one by pipe and this one
        // consumes that supplier's first output. Its tooltip numbers every supplier from 1.
        // indexWithPipe records which input slot takes that liquid, defaulting to 0, so the icon
        // can be placed over it later.
        pipeUpIcon.gameObject.SetActive(building.buildingSupplyingLiquidByPipe != null && building.buildingSupplyingLiquidByPipe.resourcesProduced.Length > 0 && building.IsConsuming(building.buildingSupplyingLiquidByPipe.resourcesProduced[0]));
        if (pipeUpIcon.gameObject.activeSelf)
        {
            SmartData2 smartData = new SmartData2() { itemIcon = Item.GetSprite(building.buildingSupplyingLiquidByPipe.resourcesProduced[0]) };
            pipeUpIcon.body = Smart.Format(LoadMessageStrings.GetKey("ThisFacilityIsReceivingLiquidFromPipe"), smartData);
            for (int i = 0; i < building.buildingsSupplyingLiquidByPipe.Count; i++)
            {
                pipeUpIcon.body += string.Format("\n{0}. {1}",  i + 1, building.buildingsSupplyingLiquidByPipe[i].data.displayName);
            }

            for (int i = 0; i < building.resourcesConsumed.Length; i++)
            {
                if (building.resourcesConsumed[i] == building.buildingSupplyingLiquidByPipe.resourcesProduced[0])
                {
                    indexWithPipe = i;
                    break;
                }
            }
        }

        // Each button's shine child follows the button's final interactable state, so these lines
        // come after every interactable change above.
        upgradeButton.transform.Find("ShineMask*").gameObject.SetActive(upgradeButton.interactable);
        upgradeButton2.transform.Find("ShineMask*").gameObject.SetActive(upgradeButton2.interactable);
        addPipeButton.transform.Find("ShineMask*").gameObject.SetActive(addPipeButton.button.interactable);
        powerUpgradeButton.transform.Find("ShineMask*").gameObject.SetActive(powerUpgradeButton.interactable);
        droneKitButton.transform.Find("ShineMask*").gameObject.SetActive(droneKitButton.button.interactable);
        goldifyButton.transform.Find("ShineMask*").gameObject.SetActive(goldifyButton.interactable);

        // Reset recipe is offered once a recipe or seed has been chosen, except for buildings that
        // build a single recipe from their output. Storage hides it again below.
        resetRecipeButton.gameObject.SetActive((building.hasRecipe || building.hasChosenSeedToGrow) && !building.data.createSingleRecipeFromOutput);
        // The plain interact button is hidden whenever the building has a special button or its
        // data forces the button hidden.
        interactButton.gameObject.SetActive((building.requiresInteraction || building.data.isInteractable) && !building.data.hasSpecialButton && !building.data.forceHideInteractButton);
        specialButton.gameObject.SetActive(building.data.hasSpecialButton);
        assignButton.gameObject.SetActive(building.data.canAssignWorkers);
        fuelSlot.gameObject.SetActive(building.data.usesFuel);

        // Sets the range that LateUpdate's remaining-fuel value is measured against.
        fuelSlider.maxValue = building.data.fuelDuration;

        // The Distiller's fuel slot stays hidden until the microscope research is done.
        if (building.buildingType == BuildingType.Distiller && !Toolbox.instance.researchManager.CheckIfHasResearched(ResearchType.Research_Microscope))
        {
            fuelSlot.gameObject.SetActive(false);
        }

        if(building.data.isStorage)
        {
            resetRecipeButton.gameObject.SetActive(false);
            // Storage reset buttons show a plus icon where nothing is configured yet and a reset
            // icon where something is. A recipe slot counts as empty when it lies past
            // currResources or holds Empty.
            if (building.currConsumables.Length == 0)
            {
                resetStorageInput.ShowPlusIcon();
            }
            else
            {
                resetStorageInput.ShowResetIcon();
            }
            for (int i = 0; i < resetStorageRecipes.Length; i++)
            {
                if(building.currResources.Length <= i || building.resourcesProduced[i] == ItemType.Empty)
                {
                    resetStorageRecipes[i].ShowPlusIcon();
                }
                else
                {
                    resetStorageRecipes[i].ShowResetIcon();
                }
            }
        }

        // Called after the building is bound so the interact and special labels match it,
        // including Stop if the player is already using it.
        updateInteractBtnText();
        ItemSlot lastActiveInputItemSlot = inputItemSlots[0]; // setup as default just in case
        
        //init all ingredient/item slots here
        for (int i = 0; i < inputItemSlots.Length; i++)
        {
            // Input slots beyond the building's consumed resources are hidden. Each shown slot
            // gets the item's data and click instructions appended to its tooltip. The last one
            // shown is remembered so the progress bar can sit after it.
            if (i < building.resourcesConsumed.Length)
            {
                inputItemSlots[i].gameObject.SetActive(true);
                inputItemSlots[i].Initialize(Inventory.instance.getItemData(building.resourcesConsumed[i]));
                inputItemSlots[i].popupScript.body += "\n<color=yellow>" + LoadMessageStrings.GetKey("ClickToInsert") + "\n" + LoadMessageStrings.GetKey("ShiftClickToInsertMax") + "\n" + LoadMessageStrings.GetKey("RightClickToTakeOut") + "</color>";
                lastActiveInputItemSlot = inputItemSlots[i];
            }
            else
            {
                inputItemSlots[i].gameObject.SetActive(false);
            }

            if(building.buildingType == BuildingType.Storage_Box)
            {
                // A Storage_Box hides every input slot and uses the assign button's tooltip for
                // its own explanation.
                assignButtonPopupScript.body = LoadMessageStrings.GetKey("Storage Box Assign Button Tooltip");
                inputItemSlots[i].gameObject.SetActive(false);
            }

            // canTakeInputs follows cannotTakeInput for every slot, hidden or not.
            inputItemSlots[i].GetComponent<ClickableItemSlot>().canTakeInputs = !building.data.cannotTakeInput;
        }

        if (fuelSlot.gameObject.activeSelf)
        {
            ItemData fuelItemData = Inventory.instance.getItemData(building.data.fuelConsumed);
            fuelText.text = fuelItemData.displayName;
            
            fuelSlot.Initialize(fuelItemData);
            // The fuel tooltip uses the building's own fuelDesc when it is non-empty, and the fuel
            // item's description otherwise, followed by the click hints.
            fuelSlot.popupScript.body = (building.data.fuelDesc == "" ? fuelItemData.displayDesc : building.data.fuelDesc) + "\n<color=yellow>" + LoadMessageStrings.GetKey("ClickToInsert") + "\n" + LoadMessageStrings.GetKey("RightClickToTakeOut") + "</color>";

            // The optional label shows when the building can be used without fuel.
            fuelOptionalText.gameObject.SetActive(!building.data.requiresFuelToInteract);

        }

        for (int i = 0; i < outputSlots.Length; i++)
        {
            // Outputs that are Empty, Energy, Snow, Species_Data or Fish_Database get no slot.
            if (i < building.resourcesProduced.Length && building.resourcesProduced[i] != ItemType.Empty && building.resourcesProduced[i] != ItemType.Energy && building.resourcesProduced[i] != ItemType.Snow && building.resourcesProduced[i] != ItemType.Species_Data && building.resourcesProduced[i] != ItemType.Fish_Database)
            {
                outputSlots[i].gameObject.SetActive(true);
                outputSlots[i].Initialize(Inventory.instance.getItemData(building.resourcesProduced[i]));

                // Storage output slots accept clicks that insert items. Every other building's
                // output slots only take items out.
                if (building.data.isStorage)
                {
                    outputSlots[i].GetComponent<ClickableItemSlot>().canTakeOutputs = true;
                    outputSlots[i].popupScript.body += "\n" + "<color=yellow>" + LoadMessageStrings.GetKey("ClickToInsert") + "\n" + LoadMessageStrings.GetKey("ShiftClickToInsertMax") + "\n" + LoadMessageStrings.GetKey("RightClickToTakeOut") + "</color>";
                }
                else
                {
                    outputSlots[i].GetComponent<ClickableItemSlot>().canTakeOutputs = false;
                    outputSlots[i].popupScript.body += "\n" + "<color=yellow>" + LoadMessageStrings.GetKey("ClickToTakeOut") + "\n" + LoadMessageStrings.GetKey("ShiftClickToTakeOutAll") + "</color>";
                }
            }
            else
            {
                outputSlots[i].gameObject.SetActive(false);
            }
        }

        if(building.data.buildingType == BuildingType.Underwater_Wreckage)
        {
            // The wreckage's output slot appears only once the flare has been obtained.
            outputSlots[0].gameObject.SetActive(Game.current.hasObtainedFlareFromUnderwaterWreckage);
        }
        crossedOutputSlot.SetActive(building.buildingType == BuildingType.Water_Tank);
        bool alwaysShowBar = building.data.alwaysShowBar;
        // Timer and bar show while something is being produced or when the data always shows the
        // bar. alwaysHideBar overrides this for the bar only.
        timerText.gameObject.SetActive(building.isProducingSomething || alwaysShowBar);
        bar.gameObject.SetActive((building.isProducingSomething || alwaysShowBar) && !building.data.alwaysHideBar);

        // A farm with no seed, or a crafting building with no recipe, hides every input and output
        // slot along with the bar and timer.
        if (shouldHideInputOutputFuelSlots(building))
        {
            foreach (ItemSlot itemslot in inputItemSlots)
            {
                itemslot.gameObject.SetActive(false);
            }
            foreach (ItemSlot itemslot in outputSlots)
            {
                itemslot.gameObject.SetActive(false);
            }
            bar.gameObject.SetActive(false);
            timerText.gameObject.SetActive(false);
        }
        else
        {
            if (building.data.showSettlerPanels)
            {
                // With settler panels shown, input slot 0 moves 175 down from its saved base.
                inputItemSlots[0].transform.localPosition = inputSlot0DefaultLocalPos + new Vector3(0, -175f, 0);
            }
            else
            {
                inputItemSlots[0].transform.localPosition = inputSlot0DefaultLocalPos;
            }


            // The bar sits 117 to the right of the last shown input slot.
            bar.transform.localPosition = lastActiveInputItemSlot.transform.localPosition + new Vector3(117, 0, 0);

            if (building.buildingType == BuildingType.Storage_Box)
            {
                int index = 0;
                foreach (ItemSlot itemSlot in outputSlots)
                {
                    // Storage_Box inputs are all hidden, so each output slot takes the position of
                    // the input slot with the same index.
                    itemSlot.transform.localPosition = inputItemSlots[index].transform.localPosition;
                    index++;
                }
            }
            else if (building.buildingType != BuildingType.Storage)
            {
                int index = 0;
                // Ordinary buildings line their outputs up on slot 0's row, starting 117 past the
                // bar and spaced 66 apart. With the bar at x 117, the outputs go to 234, 300 and
                // 366.
                float yPos = inputItemSlots[0].transform.localPosition.y;
                foreach (ItemSlot itemSlot in outputSlots)
                {
                    itemSlot.transform.localPosition = new Vector3(bar.transform.localPosition.x + 117 + index * 66, yPos, 0);
                    index++;
                }
            }
            else
            {
                for (int i = 0; i < outputSlots.Length; i++)
                {
                    // Storage puts each output 240 to the right of the matching input. Its reset
                    // buttons start on the first slots and move 70 right when that side already
                    // holds a resource.
                    outputSlots[i].transform.localPosition = inputItemSlots[i].transform.localPosition + new Vector3(240, 0, 0);
                }
                storagePanel.resetStorageInputBtn.transform.localPosition = inputItemSlots[0].transform.localPosition;
                storagePanel.resetStorageOutputBtn.transform.localPosition = outputSlots[0].transform.localPosition;
                if (building.currConsumables.Length != 0)
                {
                    storagePanel.resetStorageInputBtn.transform.localPosition += new Vector3(70, 0, 0);
                }
                storagePanel.resetStorageOutputBtn.transform.localPosition = outputSlots[0].transform.localPosition;
                if (building.currResources.Length != 0)
                {
                    storagePanel.resetStorageOutputBtn.transform.localPosition += new Vector3(70, 0, 0);
                }
            }

            // With six or more inputs and outputs combined, the reset recipe button drops to the
            // fuel slot's row. Otherwise it sits on the first output's row.
            if (building.resourcesConsumed.Length + building.resourcesProduced.Length >= 6)
            {
                resetRecipeButton.transform.localPosition = new Vector3(resetRecipeButton.transform.localPosition.x, fuelSlot.transform.localPosition.y, resetRecipeButton.transform.localPosition.z);
            }
            else
            {
                resetRecipeButton.transform.localPosition = new Vector3(resetRecipeButton.transform.localPosition.x, outputSlots[0].transform.localPosition.y, resetRecipeButton.transform.localPosition.z);
            }
        }

        resetStorageInput.gameObject.SetActive(building.data.buildingType == BuildingType.Storage);
        resetStorageOutput.gameObject.SetActive(resetStorageInput.gameObject.activeSelf);


        if (pipeUpIcon.gameObject.activeSelf)
        {
            // Runs after the slot positions are final, so each pipe icon lines up horizontally
            // with the input or output slot it feeds.
            pipeUpIcon.transform.localPosition = new Vector3(inputItemSlots[indexWithPipe].transform.localPosition.x, pipeUpIcon.transform.localPosition.y, pipeUpIcon.transform.localPosition.z);
        }
        if (pipeDownIcon.gameObject.activeSelf)
        {
            pipeDownIcon.transform.localPosition = new Vector3(outputSlots[0].transform.localPosition.x, pipeDownIcon.transform.localPosition.y, pipeDownIcon.transform.localPosition.z);
        }
        for (int i = 0; i < resetStorageRecipes.Length; i++)
        {
            // Each recipe reset button sits 70 above its output slot. Only a Storage_Box shows
            // them, one for each of its storageSlots.
            resetStorageRecipes[i].transform.localPosition = outputSlots[i].transform.localPosition + new Vector3(0, 70, 0);
            resetStorageRecipes[i].gameObject.SetActive(building.data.buildingType == BuildingType.Storage_Box && i < building.data.storageSlots);
        }

        // Final reset visibility: the input reset is shown only for Storage, and the output reset
        // for Storage or Storage_Box.
        resetStorageInput.gameObject.SetActive(building.data.buildingType == BuildingType.Storage);
        resetStorageOutput.gameObject.SetActive(resetStorageInput.gameObject.activeSelf || building.data.buildingType == BuildingType.Storage_Box);

        if (building.buildingType == BuildingType.Distiller)
        {
            // The Distiller adds a tutorial line to its description. The Lighthouse shows only its
            // tutorial text until it has been fixed.
            bodyText.text += "\n" + LoadMessageStrings.GetKey("DistillerInfoPanelTutorial");
        }
        else if (building.buildingType == BuildingType.Lighthouse && !Game.current.fixedLighthouse)
        {
            bodyText.text = LoadMessageStrings.GetKey("LighthouseInfoPanelTutorial");
        }
        
        colorPalette.ShowColorSelectionPanel(building.data.canCustomizeColor);

        // Person popups start hidden on open. LateUpdate switches them back on as characters head
        // toward the slots.
        foreach (ItemSlot itemslot in inputItemSlots)
        {
            itemslot.personPopupScript.gameObject.SetActive(false);
        }
        foreach (ItemSlot itemslot in outputSlots)
        {
            itemslot.personPopupScript.gameObject.SetActive(false);
        }

        botsUI.UpdateBotCount();
        // Some buildings open their own window or dialog alongside the panel. For the
        // Pelican_Nest, this is the same dialog as its special button.
        if (building.buildingType == BuildingType.Item_Dropper)
        {
            ItemDropper.instance.OpenWindow();
        }
        else if(building.buildingType == BuildingType.Pelican_Nest)
        {
            TalkToInjuredBirdNest(false);
        } else if(building.buildingType == BuildingType.Condominium)
        {
            UIManager.instance.OpenHomesteadUI();
            UIManager.instance.condominiumUIContainer.popup.Open(building.GetComponent<Condominium>());
        }

        // Building options are opened last, then onOpen listeners are told which building is now
        // shown.
        buildingOptions.OpenUI(building);

        onOpen?.Invoke(building);
    }
    void UpdateTitleText()
    {
        // Uses the building's own buildingName, which can differ from the data's display name
        // captured in openPanel.
        titleText.text = building.buildingName;
    }
    /// <summary>
    /// True for a farm with no seed or a crafting building with no recipe. openPanel uses this to
    /// hide the item slots, bar and timer.
    /// </summary>
    public bool shouldHideInputOutputFuelSlots(BuildingScript building)
    {
        return (building.buildingType == BuildingType.Farm && building.seedData == null) || (building.data.canCraftItems && !building.hasRecipe);
    }

    public void ClickedResetRecipeButton()
    {
        building.ResetRecipe();
    }

    public void ClickedUpgradeButton()
    {
        building.TryToUpgrade();
    }

    public void ClickedUpgradeButton2()
    {
        building.TryToUpgrade2();
    }

    public void ClickedPowerUpgradeButton()
    {
        building.TryToUpgradeToElectricVersion();
    }

    public void ClickedDroneKitButton()
    {
        building.buildingUpgrades.TryToUpgradeDroneKit();
    }

    public void ClickedGoldifyButton()
    {
        building.buildingUpgrades.TryToGoldify();
    }

    public void ClickedAddPipeButton()
    {
        // Requires 10 of the pipe's cost item in the inventory before adding the pipe. Reopening
        // afterwards disables the add button and shows the pipe icons.
        if (Inventory.instance.CheckIfEnoughItems(building.pipe.GetPipeItemTypeCost(), 10))
        {
            building.AddPipe();

            // reopen info panel so it updates to show cost being spent
            openPanel(building);
        }
    }

    public void ClickedMoveButton()
    {
        // A building that cannot move gets a message instead of entering placement.
        if (!building.data.isMovable)
        {
            MessageScript.instance.DisplayMessageWithKey("Cannot move {0}", buildingName, "");
            return;
        }

        // These three fields are set before entering building mode, marking the placement as a
        // move of this building using its own data.
        bm.isMovingBuilding = true;
        bm.buildingBeingMoved = building;
        bm.buildingToBuild = building.data;

        // start the placement code to move the building
        bm.enterBuildingMode();
    }
    public void ClickedDeleteButton()
    {
        Toolbox.instance.buildingManager.deleteBuilding(building);
    }
    public void ClickedPriorityButton()
    {
        Toolbox.instance.menuPanelContainer.ToggleTab((int)MenuType.PriorityList);
    }
    public void close()
    {
        // Hiding the object triggers OnDisable, which unhooks the title handler before onClose
        // listeners run.
        gameObject.SetActive(false);
        onClose?.Invoke();
    }

    /// <summary>
    /// Takes the building as a parameter rather than using the bound one, and leaves all checks to
    /// it.
    /// </summary>
    public void TryToInsertFuel(BuildingScript building)
    {
        building.TryToInsertFuel();
    }

    /// <summary>
    /// Moves items from the inventory into input slot index and returns true only if something was
    /// moved. By default one item is moved; holding either Shift moves everything the player has.
    /// The amount is always clamped to the free space. Example: capacity 10, 7 loaded, 5 held:
    /// Shift moves 3, a plain click moves 1.
    /// </summary>
    public bool tryToInsertConsumablesIntoBuilding(int index, BuildingScript building)
    {
        if (building.data.cannotTakeInput)
        {
            ObjectPool.createTextWithKey("Cannot input directly");
            return false;
        }

        // Some buildings refuse new input while that slot still has output waiting and no input
        // loaded.
        if (building.data.mustCollectOutputBeforeInserting && building.currResources[index] > 0 && building.currConsumables[index] == 0)
        {
            ObjectPool.createTextWithKey("Collect output first before inserting");
            return false;
        }

        ItemType item = building.resourcesConsumed[index];
        // Returns quietly for an Empty input slot.
        if (item == ItemType.Empty)
        {
            return false;
        }

        int spaceLeft = building.consumeMax[index] - building.currConsumables[index];
        int itemNum = Toolbox.instance.inventory.getItemCount(item);
        
        if (itemNum > 1 && !Input.GetKey(KeyCode.LeftShift) && !Input.GetKey(KeyCode.RightShift))
        {
            itemNum = 1;
        }

        // An empty inventory is reported before a full slot. When both are true, the full-slot
        // message is the one shown, because this first check needs free space.
        if(itemNum == 0 && spaceLeft > 0) // in an empty inventory but the building requires more items, just return
        {
            ObjectPool.createTextWithKey("Not enough {0}", Item.GetSprite(item));  
            return false;
        }
        else if(spaceLeft == 0) // building storage is exactly at the max amount
        {
            ObjectPool.createTextWithKey("Cannot insert any more {0}", Item.GetSprite(item));
            return false;
        }

        // reduce number to add in the event that the machine does not have space to add that many consumables
        if (itemNum > spaceLeft)
        {
            itemNum = spaceLeft;
        }

        if (itemNum > 0)
        {
            // Items are taken from the inventory, then added through the building manager by the
            // building's index. A floating -N text and a sound confirm the move, and the game
            // records that an input slot has been used.
            Toolbox.instance.inventory.RemoveItem(item, itemNum);
            Toolbox.instance.buildingManager.addConsumablesInto(building.index, itemNum, index);
            ObjectPool.createText("-" + itemNum + " " + Item.GetSprite(item));
            AudioPlayer.PlaySound(insertTakeOutSnd);

            Game.current.hasClickedInputSlot = true;

            return true;
        }

        return false;
    }

    /// <summary>
    /// Tries every non-Empty output in turn and returns true if any of them gave something. A
    /// message is shown only when nothing came out. It names the last output that failed.
    /// </summary>
    public bool tryToTakeOutResourcesFromBuilding(BuildingScript building, bool takeOutAll)
    {
        // Buildings that refuse direct input or direct output cannot be emptied by hand.
        if (building.data.cannotTakeInput || building.data.cannotTakeOutput)
        {
            ObjectPool.createTextWithKey("Cannot collect directly.");
            return false;
        }

        bool couldTakeOutAtLeastOneResource = false;
        int cannotTakeOutItemTypeIndex = -1;
        for (int i = 0; i < building.resourcesProduced.Length; i++)
        {
            if (building.resourcesProduced[i] != ItemType.Empty)
            {
                if (building.TryToRemoveOutputResource(i, takeOutAll))
                {
                    couldTakeOutAtLeastOneResource = true;
                }
                else
                {
                    cannotTakeOutItemTypeIndex = i;
                }
            }
        }

        if (!couldTakeOutAtLeastOneResource && cannotTakeOutItemTypeIndex >= 0)
        {
            ObjectPool.createTextWithKey("No {0} to take out", Item.GetSprite(building.resourcesProduced[cannotTakeOutItemTypeIndex]));
        }

        return couldTakeOutAtLeastOneResource;
    }

    /// <summary>
    /// Checks run in order: not on the boat, then able to move unless already interacting here,
    /// then either already interacting or near enough. Clicking while interacting stops the
    /// interaction, with no distance check.
    /// </summary>
    public void Interact()
    {
        if (PlayerBoat.instance && PlayerBoat.instance.isRidingBoat)
        {
            ObjectPool.createTextWithKey("Cannot do this while riding boat");
        }
        else if (!Toolbox.instance.player.character.ableToMove && !isPlayerInteractingWithThisBuilding())
        {
            ObjectPool.createTextWithKey("Cannot move to do this");
        }
        else if (isPlayerInteractingWithThisBuilding() || Toolbox.instance.buildingManager.CheckIfNearbyBuilding(Toolbox.instance.player.transform.position, building, Toolbox.instance.player.interactionDistance))
        {
            if (isPlayerInteractingWithThisBuilding())
            {
                building.stopInteracting(Toolbox.instance.player.character);
            }
            else if (building.buildingType == BuildingType.Dining_Table && Inventory.instance.getItemCount(ItemType.Meal) < 1)
            {
                ObjectPool.createTextWithKey("You need a meal {0} to eat here.", Item.GetSprite(ItemType.Meal));
            }
            else if (building.buildingType == BuildingType.Water_Tank && building.water < 1)
            {
                ObjectPool.createTextWithKey("Cannot drink from an empty tank.");
            }
            else if (building.buildingType == BuildingType.Water_Tank && Toolbox.instance.player.character.thirst > 99)
            {
                ObjectPool.createTextWithKey("Too full to drink.");
            }
            else
            {
                building.Work(Toolbox.instance.player.character);

                // The Water_Slide and Ferris_Wheel deselect the building after starting work,
                // which closes this panel's selection.
                if (building.buildingType == BuildingType.Water_Slide || building.buildingType == BuildingType.Ferris_Wheel)
                {
                    BuildingManager.instance.deselectBuilding();
                }
            }
        }
        else
        {
            ObjectPool.createTextWithKey("Too far");
        }
    }

    public void ClickedSpecialButton()
    {
        SpecialInteraction(building);
    }

    /// <summary>
    /// Handles the special button for a few building types. The player must be able to interact and
    /// move, and must be near the building. Other types fall through with no effect.
    /// </summary>
    public void SpecialInteraction(BuildingScript building)
    {
        if (!Toolbox.instance.player.character.ableToInteract || !Toolbox.instance.player.character.ableToMove)
        {
            ObjectPool.createTextWithKey("Unable to interact");
        }
        else if (!Toolbox.instance.buildingManager.CheckIfNearbyBuilding(Toolbox.instance.player.transform.position, building, Toolbox.instance.player.interactionDistance))
        {
            ObjectPool.createTextWithKey("Too far");
        }
        else if (building.buildingType == BuildingType.Firework_Launcher)
        {
            // A firework fires only if every input holds at least its consume amount. Then all of
            // those amounts are removed before launch. The first input that falls short is named
            // in the message.
            bool canFire = true;
            int missingIndex = 0;
            for (int i = 0; i < building.consumeAmts.Length; i++)
            {
                if (building.currConsumables[i] < building.consumeAmts[i])
                {
                    canFire = false;
                    missingIndex = i;
                    break;
                }
            }

            if (canFire)
            {
                // Take out items needed
                for (int i = 0; i < building.consumeAmts.Length; i++)
                {
                    building.TakeOutConsumables(i, building.consumeAmts[i]);
                }

                Fireworks.instance.LaunchFirework(building);
            }
            else
            {
                ObjectPool.createTextWithKey("Not enough {0}", Item.GetSprite(building.resourcesConsumed[missingIndex]));
            }
        }
        else if (building.buildingType == BuildingType.Pelican_Nest)
        {
            TalkToInjuredBirdNest(true);
        }
        else if (building.buildingType == BuildingType.Town_Hall)
        {
            Toolbox.instance.menuPanelContainer.SelectTab((int)MenuType.Settings);
        }
        else if (building.buildingType == BuildingType.Human_Cannon)
        {
            HumanCannon humanCannon = building.GetComponent<HumanCannon>();

            // A launch must pass these checks in order: a landing pad must exist and be chosen and
            // not be too near (only when the game uses landing pads), a boat must be owned, and
            // the player must not be interacting or transformed. The item check passes at once
            // when ITEM_COST is the (ItemType)(-1) value.
            if(Toolbox.instance.landingPadManager.landingPads.Count == 0 && Main.instance.gameData.hasLandingPads)
            {
                MessageScript.instance.DisplayMessageWithKey("You must build a landing pad first!", "", "", 2f);
            }
            else if(humanCannon.landingPadTarget == null && Main.instance.gameData.hasLandingPads)
            {
                MessageScript.instance.DisplayMessageWithKey("Reselect the cannon and choose a landing pad to launch to first.", "", "", 2f);
            }
            else if(humanCannon.landingPadTarget != null && Main.instance.gameData.hasLandingPads && humanCannon.CheckIfThisCannonTooNearToTargetLandingPad(humanCannon.landingPadTarget))
            {
                MessageScript.instance.DisplayMessageWithKey("Landing pad is too near to the cannon", "", "", 2f);
            }
            else if (PlayerBoat.instance.GetHighestEngineBoatIndexOwned() == -1)
            {
                MessageScript.instance.DisplayMessageWithKey("You have not built a boat.", "", "", 2f);
            }
            else if (Toolbox.instance.player.character.isPlayerDoingSomethingFunny)
            {
                MessageScript.instance.DisplayMessageOnEnglishOnly("Cannot launch while interacting or transformed.", "", "");
            }
            else if (HumanCannon.ITEM_COST == (ItemType) (-1) || Inventory.instance.CheckIfEnoughItems(HumanCannon.ITEM_COST, 1))
            {
                humanCannon.Launch();

                // After a launch, the cannon is deselected.
                BuildingManager.instance.deselectBuilding();
            }
        }
        else if (building.buildingType == BuildingType.Underwater_Wreckage)
        {
            // Picks the dialog for the furthest wreckage progress reached. The checks run from the
            // latest step back to the start.
            if (Game.current.hasObtainedFlareFromUnderwaterWreckage)
            {
                Dialog.instance.Display(138);
            }
            else if (Game.current.hasSalvagedUnderwaterWreckage)
            {
                Dialog.instance.Display(133);
            }
            else if (Game.current.hasGottenBlackBoxFromWreckage)
            {
                Dialog.instance.Display(132);
            }
            else
            {
                Dialog.instance.Display(130);
            }
        }
        else if(building.buildingType == BuildingType.Rocket)
        {
            // The Rocket hands off to its own panel.
            UIManager.instance.OpenRocketPanel();
        }
    }

    /// <summary>
    /// Extra lines appended to the body text every frame. Only the Shanty_Shack has them; every
    /// other type returns an empty string.
    /// </summary>
    public string GetBuildingAdditionalDescription()
    {
        if(building.data.buildingType == BuildingType.Shanty_Shack)
        {
            int shantyShackLevel = BuildingManager.instance.GetBuildingByType(BuildingType.Shanty_Shack).level;
            // The build limit is 16 plus 8 per Shanty_Shack level, so level 2 allows 32. The level
            // is read from the first Shanty_Shack the manager returns.
            string additionalDesc = string.Format("{0}: {1}/{2}", LoadGeneralStrings.GetKey("Build limit"), BuildingManager.instance.GetBuildingCountOnIsland(7), 16 + 8 * shantyShackLevel);

            int plantBoxCount = BuildingManager.instance.GetBuildingCount(BuildingType.Plant_Box);
            // Each Plant_Box is listed as adding one village hope, so 3 boxes read as +3.
            additionalDesc += string.Format("\n\n{0} {1}: +{2} {3} {4}", plantBoxCount, BuildingManager.instance.GetBuildingData(BuildingType.Plant_Box).displayName, plantBoxCount, LoadGeneralStrings.GetKey("Village"), LoadMessageStrings.GetKey("Hope"));

            if (!Main.instance.gameData.hasFishingVillage)
            {
                // Without a fishing village, the whole extra description is dropped.
                additionalDesc = "";
            }

            return additionalDesc;
        }

        return "";
    }

    /// <summary>
    /// Shows one dialog when the player carries at least one Bird_Nest and another when they carry
    /// none.
    /// </summary>
    void TalkToInjuredBirdNest(bool clickedSpecialInteractButton)
    {
        if(Inventory.instance.getItemCount(ItemType.Bird_Nest) >= 1)
        {
            Dialog.instance.Display(163);
        }
        else
        {
            Dialog.instance.Display(162);
        }
    }


    void OnDisable()
    {
        // Pairs with the subscription in openPanel so that a hidden panel no longer rewrites the
        // title on state changes.
        building.onStateChanged -= UpdateTitleText;
    }
}
