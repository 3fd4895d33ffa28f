/*
 * Defines a Unity ScriptableObject asset that holds one building type's design data: costs,
 * upgrade paths, fuel and resource settings, power and mana values, placement flags and localized
 * text references. Many read-only properties derive behaviour flags from buildingType, so per-type
 * rules live in code while tunable numbers live in serialized fields. The text getters fetch
 * localized strings and then fill placeholders with live values from Game.current, Toolbox,
 * research and other singletons, so those objects must be set up before the getters are read. The
 * cost getters apply a trait-based substitution, the sandbox cost percentage and a demo multiplier
 * to the serialized itemCosts. The upgrade-cost getters trim or pad the serialized arrays
 * depending on GameData.hasRebalancingUpdate.
 */
using RoboRyanTron.SearchableEnum;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization.SmartFormat;
using System;
using WELRITRA;

/// <summary>
/// Each asset describes one building type. Several private serialized fields, such as itemCosts,
/// maxBuildCount and maximumCrafts, are exposed only through the adjusted getters further down,
/// which are the values that include research, sandbox and demo effects.
/// </summary>
[CreateAssetMenu(fileName = "Building", menuName = "ScriptableObjects/BuildingData")]
public class BuildingData : ScriptableObject
{
    /// <summary>
    /// Only the single resourceProduced slot makes a building count as producing here; productDatas
    /// choices are not considered.
    /// </summary>
    private bool producesResources => resourceProduced != ItemType.None;
    /// <summary>
    /// Builds a new array of zero or one element on every read, so callers can loop over it without
    /// a null check. Any resourceProduced other than None gives a one-element array, and None gives
    /// an empty one.
    /// </summary>
    public ItemType[] resourcesProduced => resourceProduced != ItemType.None ? new ItemType[] { resourceProduced } : new ItemType[] { };

    /// <summary>
    /// For a deck whose list is empty, the first read adds every deck listed in
    /// BuildingManager.instance.buildingDatas to the serialized list, including this asset if the
    /// manager lists it. Later reads then return that filled list unchanged. Non-deck assets return
    /// their configured list as it is, and it may be empty.
    /// </summary>
    public List<BuildingData> replaceableBuildingList { 
        get 
        {  
            // BuildingManager.instance must exist the first time a deck with an empty list is
            // read, because the loop below goes through its buildingDatas.
            if (isDeck && replaceableBuildings.Count == 0)
            {
                foreach (BuildingData data in BuildingManager.instance.buildingDatas)
                    if (data.isDeck)
                        replaceableBuildings.Add(data);
            }
            return replaceableBuildings; 
        } 
    }

    [Tooltip("If this is air deck and u add 'Fan', it means air decks can be built on fans.")]
    [SerializeField]
    private List<BuildingData> replaceableBuildings = new List<BuildingData>();
    /// <summary>
    /// Footprint in grid cells. rotatableAfterBeingBuilt compares the two components, so only
    /// square footprints can be rotated after placement.
    /// </summary>
    public Vector2Int size = new Vector2Int(1, 1);

    /// <summary>
    /// displayDesc substitutes these two constants into the Dance_Floor placeholders [hunger] and
    /// [happiness].
    /// </summary>
    public const float DanceFloorHungerPerSec = 0.5f;
    public const float DanceFloorHappinessPerSec = 0.5f;
    public const int TownHallHopeRequirement = 75;
    /// <summary>
    /// This field is static, so one value is shared by every BuildingData asset instead of being
    /// stored per asset, and Unity does not serialize it with the asset.
    /// </summary>
    public static int PlantHopeBoost = 0;
    [Tooltip("Enable if this building is only available on the full version. If true, its prefab MUST be in the Resources/PaidContent folder to load correctly")]
    public bool isFullVersion;
    /// <summary>
    /// outputDesc reads isFeeder from the BuildingData referenced here rather than from this asset
    /// itself.
    /// </summary>
    public BuildingData data;
    public AirEntityData airEntityData;
    [SearchableEnum]
    public BuildingType buildingType;
    [Tooltip("Output - What this building produces over time (e.g. Charcoal maker produces charcoal)")]
    [SearchableEnum]
    public ItemType resourceProduced = ItemType.None;
    [Tooltip("If true, we create a new recipe with the output, instead of using the output directly. E.g. for meteor magnets, the output is Meteorite, but we tick createRecipe to produce 3 outputs instead of 1, as the scriptableObject only lets u choose 1 output.")]
    public bool createSingleRecipeFromOutput;
    public Sprite icon;
    public Sprite icon2;
    public GameObject prefab;
    [Tooltip("The stat that this building's efficiency is affected by (e.g. for scuba stations, the stat is 'diving')")]
    public StatData statData;

    [SerializeField]
    string interactButtonText = "Interact";
    public UnityEngine.Localization.LocalizedString nameStringReference;
    public UnityEngine.Localization.LocalizedString descriptionStringReference;
    public UnityEngine.Localization.LocalizedString alternateDescriptionStringReference;
    /// <summary>
    /// The GetUpgrade description methods index these arrays by upgrade level, and a level past the
    /// end falls back to the last entry.
    /// </summary>
    public UnityEngine.Localization.LocalizedString[] upgradeA_StringReferences;
    public UnityEngine.Localization.LocalizedString[] upgradeB_StringReferences;
    public UnityEngine.Localization.LocalizedString[] powerUpgrade_StringReferences;

    [TextArea(3, 40)]
    [SerializeField]
    private string desc;


    [Header("Design Variables")]
    [Tooltip("The crafting duration for item makers, or grow duration for farms.")]
    public int duration = 15; //seconds
    [Tooltip("Measured in percent. E.g. 90 = 90%")]
    public int successChance = 100; //percent
    
    
    [Header("Costs")]
    [Tooltip("What item is required to build this? Does it cost wood?")]
    [SerializeField] CostData[] itemCosts;

    [Tooltip("Measured in percent. E.g. 8 = 8%")]
    public int injuryChance = 0;
    public int successAddedPerLevel = 0;
    /// <summary>
    /// Used as the base house capacity in displayDesc and as the [power] placeholder in every
    /// description.
    /// </summary>
    public int power = 0;
    public int powerPerLevel = 0;
    /// <summary>
    /// displayDesc replaces [range] with this value only for the Sushi_Fountain.
    /// </summary>
    public float range = 0;
    [Tooltip("How many of this building can u build? Default is 0 for infinite")]
    [SerializeField]
    private int maxBuildCount = 0;
    [SerializeField]
    int maximumCrafts = 0;
 
    [Tooltip("Optional. If blank, then it will use the description of the item instead.")]
    public UnityEngine.Localization.LocalizedString fuelDescStringReference;

    [Header("Fuel")]
    [Tooltip("Whether the building requires fuel to operate. Certain buildings like farms can consume optional resources like water to work faster.")]
    [SearchableEnum]
    public ItemType fuelConsumed = ItemType.None;
    [Tooltip("Input - What this building consumes over time (e.g. Charcoal maker takes in wood)")]
    [SearchableEnum]
    public ItemType[] resourcesConsumed;
    [Tooltip("How many resources to consume every x secs")]
    public int[] consumeAmts;
    [Tooltip("How many input consumable resources can this building store in its inventory")]
    public int[] consumeMax;
    [Tooltip("How many output resources can this building store in its inventory")]
    public int[] resourcesMax;
    public int maxFuel = 2;
    public float fuelDuration = 60; //extra seconds given by 1 unit of fuel
    [Tooltip("A value of 2 means the building works twice as fast when fueled")]
    public float fuelSpeedMult = 2;
    [Tooltip("How many resources to produce every x secs")]
    public int produceAmt = 1;

    public int maxCharactersAssigned = 1;
    public bool isRotatable = true;
    [Tooltip("Set to true for scavenging tent and mouse house, which lets the max characters assigned at this building increase every upgrade path A")]
    public bool upgradeAincreasesMaxCharactersAssigned = false;
    [Tooltip("Does this building show the assign button? Can u assign ppl to work here? Usually is true if 'requiresInteraction' is also true, except for the water tank as u shldnt assign ppl just to drink.")]
    public bool canAssignWorkers = false;
    [Tooltip("Does this object require the player's interaction to produce resources (e.g. Pump must be manually manned)")]
    public bool requiresInteraction = false;
    [Tooltip("True for igloo and mouse house. If true, the building will only work if it is assigned a worker. (e.g. True for Igloos as it requires a Penguin assigned to each igloo)")]
    public bool requiresAssignedAnimal = false;
    [Tooltip("If true, settler must walk close to interact, even for large buildings. True for School.")]
    public bool mustBeCloseToInteract = false;
    [Tooltip("Whether this building is disallowed to work. If true, it will always be Idle and cannot be set on fire. True for house, shelter, storage, workshop, net and Parrot House as they dont produce resources.")]
    public bool cannotWork = false;
    [Tooltip("If true, this building only functions during the day. At night, it's state will be 'No_Sunlight'. True for Solar Panel")]
    public bool needsSunlight = false;
    [Tooltip("If true, this building needs a Town Hall to be built first before it can be built. (e.g. School)")]
    public bool townHallRequired = false;
    [Tooltip("If true, only plays audio when someone is interacting, instead of if it's Working. True for Dance Floor and Church as they are always working")]
    public bool onlyPlayAudioWhenSomeoneInteracting = false;
    [Tooltip("True for sushi fountain and power plant. They dont produce things, but they consume resources for passive effect.")]
    public bool alwaysShowBar;
    [Tooltip("Whether to override show the Interact Button. True for House, Lighthouse, Boatyard, Workshop so player can enter it.")]
    public bool isInteractable;
    public bool hasSpecialButton;
    [Tooltip("If ticked, building won't work unless animals > 0. True for the Coop as it needs at least 1 chicken to lay eggs.")]
    public bool needsAnimalsToWork;
    [Tooltip("Whether to display rest panels showing settlers coming to this building. True for Rock, Church and Recharge Stn")]
    public bool showSettlerPanels = false;
    [Tooltip("If true, when building is selected, the infopanel shows duration remaining and bar goes down instead of up. True for recharge station to show duration left for the battery.")]
    public bool showCountdownBar = false;
    public CharacterType workerType;
    [Tooltip("False for all, even the mineral patch, as player might feel cheated that they hadn't mined the minerals remaining.")]
    public bool autoDestroyIfMaxCrafts = false;
    [Tooltip("true for houses that cn be built on top for more height")]
    public bool canStack = false;
    [Tooltip("Set to true for fans, nets. If true, they get added to decks list instead of buildings list.")]
    public bool isDeck = false;
    [Tooltip("True for nets and fans, as we dont want to move or build stuff on top of these decks")]
    public bool dontAllowBuildingOnTop = false;

    [Tooltip("If true, add items to inventory and check inventory when doing itemCount check")]
    public bool useInventoryForStorage = false;
    public bool isStorage = false;
    [Tooltip("If true, when the bar is filled, any outputs are sent to player's inventory instead of the building's output slots. True for coffee/cocoa plants.")]
    public bool autoCollectOutput = false;
    [Tooltip("True for cocoa and coffee trees on Bird Island")]
    public bool cannotTakeInput = false;
    [Tooltip("True for Josh's Grill. Prevents player from taking out building's resources")]
    public bool cannotTakeOutput = false;
    [Tooltip("Currently unused. If true, show None item type in outputs and apply a success rate to outputs.")]
    public bool isRandomOutput = false;
    [Tooltip("True for water tank and recharge stations. When true, resources are not deducted when the bar is filled.")]
    public bool dontConsumeWhenBarFilled = false;
    [Tooltip("True for mattresses, as they require settlers to bring medicine to them. (Medicine is a fuel for mattresses)")]
    public bool mustRefuel;
    [Tooltip("If true, a building can only choose upgrade1 or upgrade2. Making an upgrade disables the other.")]
    public bool isSingleUpgradePath = false;
    [Tooltip("If true, the last upgrade will make it so it doesnt require workers to operate and double duration")]
    public bool noWorkersRequiredAtMaxLevel = false;
    [Tooltip("True for mattress which requires 1 medicine in it for ppl to be able to rest in it.")]
    public bool requiresFuelToInteract;
    [Tooltip("True for mattress. Prevents players and ppl from interacting and spending medicine if u are not injured.")]
    public bool treatsInjuries;
    [Tooltip("True for facilities that restore hunger, thirst, health etc. If true, settlers wont stop working here if they fall below 10 stats.")]
    public bool canReplenishStats = false;
    public ItemData statRestored;
    [Tooltip("True for waterTank and Bars and SnackTables. If true, it checks that it must have minimum ingredients b4 ppl come here to consume.")]
    public bool peopleComeHereToDrink = false;
    [Tooltip("True for Scavenging Outpost, which can send up to 5 ppl out, and duration reduction is calculated separately.")]
    public bool dontSpeedUpIfMultipleWorkers = false;
    [Tooltip("True for the mouse house. Cheese depletes 3x as fast if u have 3 mice assigned. Not to be confused with worker interaction bonus. This speeds a building up even if the characters aren't using/interacting with the building!")]
    public bool workFasterIfAssignedWorkers = false;
    [Tooltip("True for no buildings atm cuz it annoys players. If true, u must harvest a building before inputting resources into it.")]
    public bool mustCollectOutputBeforeInserting = false;

    [Tooltip("True for Aquafarm. If true, when setting recipes, we always ask for max consumables and fill consumables to the max when a recipe is chosen.")]
    public bool requireMaxConsumables = false;
    [Tooltip("True for 'Coop'. Set to true if this building can insert animals. It makes the seedPanel show animals, and enables the InfoPanel animal UI, and will save/load animalCount to savefile")]
    public bool isCoop = false;
    [Tooltip("Set to true if building uses recipes for ingredients and converts one resource to another. If this is true, must set ResourceProduced to none so it knows to open the SeedPanel. This will also save building's items to craft. (e.g. Grill and Smelter). This also prevents building's elapsed from increasing if no recipe is set.")]
    public bool canCraftItems = false;
    /// <summary>
    /// Inserted into the Fan description as {0} and into an extra line of the Air_Engine
    /// description.
    /// </summary>
    public int uplift = 0;

    [Header("Mana")]
    public float manaProducedPerSec = 0;
    [Header("Air")]
    public int weight = 10;
    [Tooltip("A value of 2 means each regular upgrade doubles mana produced/used.")]
    public float manaProductionMultiplierPerUpgrade = 2f;
    [Tooltip("If true, upgrades become x2 x3 x4 instead of x2 x4 x8")]
    public bool isManaMultiplierAdditive = false;

    [Tooltip("Set to 0.1 for buildings that produce fractional power. This is a hack for the Party_Cube and Party_Light building to use 0.1 power.")]
    public float powerProductionMultiplier = 1f;
    [Header("Power")]
    [SerializeField]int powerProducedPerSec;
    public float pollution = 0;
    [Tooltip("A value of 0.5 means each regular upgrade additively +50% energy cost")]
    public float powerProductionAdditivePerUpgrade; //0.5 means each regular upgrade additively +50% energy cost
    [Tooltip("If true, consumes 0 power but increases with every character using this building (e.g. True for Recharge Stations)")]
    public bool multiplyPowerByCharacters = false; //if true, consumes 0 power but increases with every character using this building
    [Tooltip("A value of 2 means each regular upgrade doubles power produced/used.")]
    public float powerProductionMultiplierPerUpgrade = 2f;
    public bool isBuildableOnLand = true;
    public bool isBuildableUnderwater;
    public bool isBuildableInAir;
    public bool isBuildableInSpace;
    [Tooltip("100 means it adds +100 max power")]
    public int storageAmt = 0;

    public ResourceType storageType = ResourceType.None;
    [Tooltip("if isStorage, how many slots to show in the infoPanel and how many ingredients and outputs to set in SetStorageRecipe.\n1 for old storage, 5 for new storage box")]
    public int storageSlots = 1;
    public ResearchData upgrade1Requirement;
    [FormerlySerializedAs("upgrade2Requirements")]
    public ResearchData upgrade2Requirement;

    [SerializeField]
    public CostData[] upgradeCosts;

    [SerializeField]
    CostData[] upgradeCosts2;

    [Header("Production Choices")]
    public ItemData[] productDatas = new ItemData[0];

    [Tooltip("Used for coops. When set, this must be set to the same length as ProductDatas, and output must match those in productDatas")]
    public RecipeData[] recipeDatas = new RecipeData[0];

    [SerializeField]
    CostData[] droneKitCosts = new CostData[0];

    /// <summary>
    /// A non-empty array is what makes hasPowerUpgrade true.
    /// </summary>
    public CostData[] powerUpgradeCosts = new CostData[0];

    [HideInInspector]
    public int tab = 0;

    /// <summary>
    /// Returns the localized path A text for a level. For Homestead it adds research and trait
    /// bonuses to powerPerLevel and inserts the result into the {powerPerLevel} placeholder.
    /// </summary>
    public string GetUpgradeDescriptionA(int levelA)
    {
        // When no path A text is configured, the method logs an error and returns an empty string
        // rather than throwing.
        if (upgradeA_StringReferences.Length == 0)
        {
            Debug.LogError("upgradeDesc[0] doesnt exist!" + buildingType.ToString());
            return "";
        }
        // A level beyond the configured texts reuses the last one. For example, with three
        // entries, level 5 reads index 2.
        int currentLevel = levelA;
        if (currentLevel >= upgradeA_StringReferences.Length)
            currentLevel = upgradeA_StringReferences.Length - 1;
        // An entry that references no table entry is logged and turned into an empty string before
        // any lookup is made.
        if (upgradeA_StringReferences[currentLevel].IsEmpty)
        {
            Debug.LogError("LocalizationError:upgradeDesc[" + currentLevel + "] is empty!");
            return "";
        }
        string locaDesc = upgradeA_StringReferences[currentLevel].GetLocalizedString();
        // Storage_Box rewrites the figure 50 in the already localized text as "15 x 4", so the
        // replacement works in whatever language the text came back in.
        if (buildingType == BuildingType.Storage_Box)
        {
            // replace 50 with 15x4
            locaDesc = locaDesc.Replace("50", "15 x 4");
        }
        // Homestead adds 1 each for the Stone_Cutters and Solar_Berths research and 1 for the
        // Max_Aki trait, the same bonuses displayDesc adds to house capacity. For example,
        // powerPerLevel 2 with both researches and no trait shows 4.
        int power = this.powerPerLevel;
        if (buildingType == BuildingType.Homestead)
        {
            if (Game.current.CheckIfHasResearched(ResearchType.Stone_Cutters) == true)
            {
                power += 1;
            }
            if (Game.current.CheckIfHasResearched(ResearchType.Solar_Berths) == true)
            {
                power += 1;
            }
            if (Game.current.HasTrait(TraitType.Max_Aki))
            {
                power += 1;
            }
        }
        // The placeholder uses curly braces and is replaced as plain text rather than by
        // string.Format. The number is wrapped in a yellow rich-text colour tag.
        locaDesc = locaDesc.Replace("{powerPerLevel}", $"<color=yellow>{power}</color>");
        return locaDesc;
    }
    public string GetUpgradeDescriptionB(int levelB)
    {
        if (upgradeB_StringReferences.Length == 0)
        {
            Debug.LogError("upgradeDescB[0] doesnt exist!");
            return "";
        }
        // Uses the same clamp to the last entry as path A, but without the empty-entry check and
        // without any placeholder substitution.
        if (levelB >= upgradeB_StringReferences.Length)
            levelB = upgradeB_StringReferences.Length - 1;
        return upgradeB_StringReferences[levelB].GetLocalizedString();
    }

    public string GetPowerUpgradeDescription(int powerLevel)
    {
        if (powerUpgrade_StringReferences.Length == 0)
        {
            Debug.LogError("powerUpgrade_StringReferences[0] doesnt exist!");
            return "";
        }
        if (powerLevel >= powerUpgrade_StringReferences.Length)
            powerLevel = powerUpgrade_StringReferences.Length - 1;
        // The localized text's {0} is filled with the negated powerProducedPerSec, so a value of
        // -3 is shown as 3. Literal braces in that text have to be escaped for string.Format.
        return string.Format(powerUpgrade_StringReferences[powerLevel].GetLocalizedString(), -powerProducedPerSec);
    }

    /// <summary>
    /// The unsubstituted localized text. displayDesc is the version with its placeholders filled
    /// in.
    /// </summary>
    public string rawDescription => descriptionStringReference.GetLocalizedString();
    public string outputDesc
    {
        get
        {
            string text = "";
            // Output item types are collected in order: resourceProduced first, then the outputs
            // specific to the building type.
            List<ItemType> items = new List<ItemType>();
            if (resourceProduced != ItemType.None)
                items.Add(resourceProduced);
            if (buildingType == BuildingType.Trap)
            {
                // Trap outputs come from a temporary Recipe built for ItemType.Trap and are added
                // without a duplicate check.
                Recipe recipe = new Recipe(ItemType.Trap);
                foreach (ItemType itemType in recipe.trapOutputs)
                    items.Add(itemType);
            }
           
            else if (buildingType == BuildingType.Mana_Shrooms || buildingType == BuildingType.Mega_Mana_Shrooms)
                items.Add(ItemType.Mana_Gem);
            else if (buildingType == BuildingType.Farm)
            {
                // Farm lists a fixed set of six crops, so a farm always has at least six items and
                // always takes the sprites-only format below.
                items.Add(ItemType.Sunflower);
                items.Add(ItemType.Apple);
                items.Add(ItemType.Corn);
                items.Add(ItemType.Pumpkin);
                items.Add(ItemType.Potato);
                items.Add(ItemType.Tomato);
            }
            else if(!data.isFeeder)
            {
                // This branch is reached only for types other than Trap, the two mana shroom types
                // and Farm, and only when the referenced data asset is not a feeder. It skips any
                // item already in the list, including resourceProduced.
                if (productDatas.Length > 0)
                    foreach (ItemData data in productDatas)
                        if (!items.Contains(data.itemType))
                            items.Add(data.itemType);  //prevent duplicates
            }
            // One output shows its name and sprite. Two or more show only sprites separated by
            // spaces. With no outputs, the text stays empty.
            if (items.Count == 1)
                text = string.Format(LoadMessageStrings.GetKey("Produces"), Item.GetNameAndSprite(items[0]));
            else if (items.Count >= 2)
            {
                string allOutputs = "";
                foreach (ItemType itemType in items)
                    allOutputs += Item.GetSprite(itemType) + " ";
                text = string.Format(LoadMessageStrings.GetKey("Produces"), allOutputs);
            }
            // The "from" clause names only resourcesConsumed[0]. It is added for single-output
            // buildings and for farms, and nothing is added when no resources are consumed.
            if(items.Count == 1 || buildingType == BuildingType.Farm)
            {
                if (resourcesConsumed.Length > 0)
                    text = text + " " + LoadMessageStrings.GetKey("from") + " " + Item.GetNameAndSprite(resourcesConsumed[0]);
            }

          
            // Two line breaks separate this block from whatever follows it. An empty result gets
            // no breaks and stays empty.
            if (text != "")
                text += "\n\n";
            return text;
        }
    }

    public string displayDesc
    {
        get
        {
            // IsEmpty means no table entry is referenced, so an asset without a description
            // returns an empty string before any lookup is made.
            if (descriptionStringReference.IsEmpty)
                return "";
            var locaDesc = descriptionStringReference.GetLocalizedString();
            // A null lookup result becomes an empty string so the Replace calls below cannot fail
            // on it. The message is logged only when running in the editor.
            if (locaDesc == null)
            {
                locaDesc = "";
                if (Application.isEditor)
                    Debug.Log(buildingType.ToString() + " descripion is null");
            }
            // Substitution happens in a fixed order. At most one branch runs from the
            // Water_Tank/House/Basic_Net chain, the Dance_Floor check runs on its own, and at most
            // one branch runs from the Scuba_Station–Sprinkler chain. After that, the shared
            // [power], [successChance] and [duration] placeholders are filled for every type.
            if (buildingType == BuildingType.Water_Tank)
                locaDesc = locaDesc.Replace("[waterThirstRestored]", Toolbox.THIRST_RESTORED_PER_WATER.ToString());
            else if (buildingType == BuildingType.House || buildingType == BuildingType.Shanty_House)
            {
                // Capacity starts from power and gains 1 each for Stone_Cutters, Solar_Berths and
                // the Max_Aki trait. For example, power 4 with only Stone_Cutters researched gives
                // 5.
                int capacity = power;
                if (Game.current.CheckIfHasResearched(ResearchType.Stone_Cutters) == true)
                {
                    capacity += 1;
                }
                if (Game.current.CheckIfHasResearched(ResearchType.Solar_Berths) == true)
                {
                    capacity += 1;
                }
                if (Game.current.HasTrait(TraitType.Max_Aki))
                {
                    capacity += 1;
                }
                locaDesc = locaDesc.Replace("[capacity]", capacity.ToString());
            }
            else if (buildingType == BuildingType.Basic_Net)
                locaDesc += "\n\n" + LoadBuildingStrings.GetKey("Only you can collect from nets.");
            // Dance_Floor is a separate if statement, so it is checked whatever the chain above
            // chose.
            if(buildingType == BuildingType.Dance_Floor)
            {
                locaDesc = locaDesc.Replace("[happiness]", DanceFloorHappinessPerSec.ToString());
                locaDesc = locaDesc.Replace("[hunger]", DanceFloorHungerPerSec.ToString());
                locaDesc = locaDesc.Replace("[power]", power.ToString());
            }

            if (buildingType == BuildingType.Scuba_Station)
                locaDesc = locaDesc.Replace("[injuryChance]", injuryChance.ToString());
            else if (buildingType == BuildingType.Mini_Drill)
                locaDesc = locaDesc.Replace("[maxCrafts]", maxCrafts.ToString());
            else if (buildingType == BuildingType.Sushi_Fountain)
            {
                locaDesc = locaDesc.Replace("[power]", power.ToString());
                locaDesc = locaDesc.Replace("[range]", range.ToString());
            }
            else if (buildingType == BuildingType.Firework_Launcher)
            {
                // [minPpl] is Fireworks.instance.maxPeople divided by two, and [maxPpl] is the
                // full value. Fireworks.instance must exist whenever a Firework_Launcher
                // description is read.
                locaDesc = locaDesc.Replace("[minPpl]", (Fireworks.instance.maxPeople / 2).ToString());
                locaDesc = locaDesc.Replace("[maxPpl]", Fireworks.instance.maxPeople.ToString());
                locaDesc = locaDesc.Replace("[happiness]", Fireworks.instance.happinessGained.ToString());
            }
            else if(buildingType == BuildingType.Mechanical_Bull)
                locaDesc = locaDesc.Replace("[dayCooldown]", Mathf.RoundToInt(1440 / Sun.instance.dayNightCycleDuration).ToString());
            else if (buildingType == BuildingType.Fan)
                locaDesc = string.Format(locaDesc, uplift);
            else if (buildingType == BuildingType.Air_Engine)
                locaDesc = locaDesc + "\n" + string.Format(LoadBuildingStrings.GetBuildingDescription(71), uplift);
            else if (isUnderwaterDebris)
                locaDesc = string.Format(locaDesc, SaveLoad.shortcutKeys.deleteModeKey);
            else if (buildingType == BuildingType.Destroyed_Antenna)
            {
                // Builds one line per cost, each starting with "<br>" followed by the amount and
                // the item sprite. It uses finalItemCosts, so the sandbox and demo scaling are
                // reflected in the numbers. SmartFormat then inserts the result through the
                // rewardCountAndItem member of SmartData.
                string costs = "";
                foreach (CostData data in finalItemCosts)
                    costs += string.Format("<br>{0} {1}", data.cost, Item.GetSprite(data.itemType));
                {
                    SmartData smartData = new SmartData { rewardCountAndItem = costs };
                    locaDesc = Smart.Format(locaDesc, smartData);
                }
            }
            else if (buildingType == BuildingType.Sprinkler)
            {
                // Without the new frontal sprinklers sandbox option, the whole text is replaced by
                // the alternate description. That replacement still receives the shared
                // substitutions below.
                if (Game.current.sandboxData.isNewFrontalSprinklers == false)
                    locaDesc = alternateDescriptionStringReference.GetLocalizedString();
            }
            // [power] is filled here for every type. For Dance_Floor and Sushi_Fountain it was
            // already replaced above, so this second pass finds nothing to change.
            locaDesc = locaDesc.Replace("[power]", power.ToString());


            locaDesc = locaDesc.Replace("[successChance]", successChance.ToString());
            locaDesc = locaDesc.Replace("[duration]", duration.ToString());
            return locaDesc;
        }
    }

    public string costString
    {
        get
        {
            // The string starts with a separator rule and the localized Cost label. Entries whose
            // cost is 0 or less are skipped, so a building without positive costs returns only
            // that header.
            string costs = "\n________\n\n" + LoadGeneralStrings.GetKey("Cost") + ": ";
            for (int i = 0; i < finalItemCosts.Length; i++)
                if (finalItemCosts[i].cost > 0)
                    costs += Item.GetSprite(finalItemCosts[i].itemData.itemType) + " " + finalItemCosts[i].cost + "   ";
            return costs;
        }
    }



    /// <summary>
    /// Replaces the itemData of every upgrade cost, in both paths, with the ItemData that the
    /// scene's Toolbox inventory holds for the same item type, so the entries reference the
    /// inventory's objects. It needs a Toolbox in the loaded scene and a non-null itemData on every
    /// entry. itemCosts, droneKitCosts and powerUpgradeCosts are not touched.
    /// </summary>
    public void AssignCosts()
    {
        for (int i = 0; i < upgradeCosts.Length; i++)
        {
            // FindObjectOfType runs once for every entry, and each call searches the scene.
            upgradeCosts[i].itemData = FindObjectOfType<Toolbox>().inventory.getItemData(upgradeCosts[i].itemData.itemType);
        }
        for (int i = 0; i < upgradeCosts2.Length; i++)
        {
            upgradeCosts2[i].itemData = FindObjectOfType<Toolbox>().inventory.getItemData(upgradeCosts2[i].itemData.itemType);
        }
    }

    public bool canShowInPriorityList
    {
        get
        {
            // Checks run in order: Storage_Box is hidden until the game data unlocks it, Storage
            // and a fixed list of types are hidden, and any other building shows only if it
            // consumes resources, crafts, burns fuel, stores items or is the Snack_Stand.
            if (buildingType == BuildingType.Storage_Box)
            {
                if(Main.instance.gameData.hasStorageBox == false)
                    return false;
            }
            if (buildingType == BuildingType.Storage) //hide normal storage cuz has no functional use
                return false;
            if(buildingType == BuildingType.Clothes_Line || buildingType == BuildingType.Joshs_Grill || buildingType == BuildingType.Giant_Bird_Nest || buildingType == BuildingType.Moonforge || buildingType == BuildingType.Moon_Pit 
                || buildingType == BuildingType.Mineral_Patch || buildingType == BuildingType.Miner || buildingType == BuildingType.Coffea_Arabica || buildingType == BuildingType.Cocoa_Tree)
                return false;
            if (resourcesConsumed.Length > 0 || canCraftItems || fuelConsumed != ItemType.None || isStorage || buildingType == BuildingType.Snack_Stand) //show snack stand
                return true;
            return false;
        }
    }

    /// <summary>
    /// The serialized interactButtonText is treated as a key and looked up on every read.
    /// </summary>
    public string interactBtnText => LoadBuildingStrings.GetKey(interactButtonText);

    public string displayName
    {
        get
        {
            // A name with no table entry gives an empty string. Player_Statue text receives the
            // current save file name as {0}. If the lookup returns null, the enum name is returned
            // as written, underscores included.
            if (nameStringReference.IsEmpty)
                return "";
            string locaName = nameStringReference.GetLocalizedString();
            if(buildingType == BuildingType.Player_Statue)
            {
                locaName = string.Format(locaName, Game.current.savefileName);
            }
            if (locaName != null)
                return locaName;
            else
                return buildingType.ToString();
        }
    }

    //increase costs here make it easier to ensure that costs exceed sandboxCost
    public CostData[] finalItemCosts
    {
        get
        {
            // The trait swaps the first cost item to Spam in a copy, so the asset keeps its own
            // costs for games without the trait. It assumes itemCosts has at least one entry.
            CostData[] baseCosts = itemCosts;
            // The house types are the only ones whose first cost item changes with the Max_Aki
            // trait.
            if(buildingType == BuildingType.House || buildingType == BuildingType.Shanty_House)
            {
                if (Game.current.HasTrait(TraitType.Max_Aki )== true)
                {
                    baseCosts = System.Array.ConvertAll(itemCosts, c => c.Clone());
                    baseCosts[0].itemData = Inventory.instance.getItemData(ItemType.Spam);
                }
            }
            // Costs are scaled only when the sandbox cost percent is not 100 or the demo
            // multiplier is not 1; otherwise the base array is returned as it is. For example, a
            // cost of 10 at 150 percent with a multiplier of 0.25 becomes RoundToInt(3.75) = 4.
            if (Game.current.sandboxData.buildingCostPercent != 100 || costMultiplier != 1)
            {
                CostData[] newFinalCosts = new CostData[baseCosts.Length];
                for (int i = 0; i < newFinalCosts.Length; i++)
                {
                    // Each entry goes through Clone before its cost is changed, and the results go
                    // into a new array, so this scaling writes nothing back into itemCosts.
                    newFinalCosts[i] = baseCosts[i].Clone();
                    // Dividing by 100f keeps the percentage maths in floating point until the
                    // final rounding. A cost of 1 at 40 percent becomes 0.4 and rounds to 0.
                    newFinalCosts[i].cost = Mathf.RoundToInt(newFinalCosts[i].cost * Game.current.sandboxData.buildingCostPercent / 100f * costMultiplier);
                }
                return newFinalCosts;
            }
            else
                return baseCosts;
        }
    }
    /// <summary>
    /// Reads the first entry of the scaled costs, so itemCosts must contain at least one entry.
    /// </summary>
    public ItemType itemCost
    {
        get
        {
            return finalItemCosts[0].itemData.itemType;
        }
    }
    /// <summary>
    /// Reads the scaled amount of the first cost entry. It has the same one-entry requirement as
    /// itemCost.
    /// </summary>
    public int cost
    {
        get
        {
            return finalItemCosts[0].cost;
        }
    }

    //can reduce costs here with ease
    public float costMultiplier
    {
        get
        {
            // In the demo, Cookhouse, Dance_Floor, Bridge and Scuba_Station cost a quarter of
            // their normal price, and finalItemCosts applies this. Every other case returns 1.
            if (DemoManager.isDemo)
            {
                if (buildingType == BuildingType.Cookhouse || buildingType == BuildingType.Dance_Floor || buildingType == BuildingType.Bridge || buildingType == BuildingType.Scuba_Station)
                    return 0.25f;
                else
                    return 1f;

            }
            else
                return 1f;
        }
    }
    /// <summary>
    /// Returns the scaled cost of the first entry whose item type matches, or 0 when the building
    /// does not cost that item at all.
    /// </summary>
    public int GetSpecificItemCost(ItemType itemType)
    {
        foreach (CostData costData in finalItemCosts)
            if (costData.itemType == itemType)
                return costData.cost;
        return 0;
    }
    public int buildLimit
    {
        get
        {
            // Starts from maxBuildCount and adds research bonuses. Only one type branch runs, and
            // types that match no branch get the base value.
            int limit = maxBuildCount;
            if(buildingType == BuildingType.Beacon)
            {
                if(Toolbox.instance.researchManager.CheckIfHasResearched(ResearchType.Runic_Circle) == true)
                    limit += 1;
            }
            else
            if(buildingType == BuildingType.Mini_Drill)
            {
                if (Toolbox.instance.researchManager.CheckIfHasResearched(ResearchType.Runic_Circle) == true)
                    limit += 10;
            }
            else if(buildingType == BuildingType.Miner)
            {
                if (Toolbox.instance.researchManager.CheckIfHasResearched(ResearchType.Runic_Circle) == true)
                    limit += 1;
                // Miner can stack the Runic_Circle bonus of 1 with Mining_Dream's second power
                // value, which the cast truncates to a whole number.
                if (Toolbox.instance.researchManager.CheckIfHasResearched(ResearchType.Mining_Dream) == true)
                    limit += (int)Toolbox.instance.researchManager.GetTotalPower2OfResearch(ResearchType.Mining_Dream);
            }
            else if(buildingType == BuildingType.Crane)
            {
                // The cast applies only to the research power. The multiplication and the division
                // by 100 then run in integers. For example, power 3 at craneLimitPercent 50 gives
                // 150 / 100 = 1 extra crane.
                limit += (int) Toolbox.instance.researchManager.GetTotalPowerOfResearch(ResearchType.Mining_Dream) * Game.current.sandboxData.craneLimitPercent/100;

            }
            else if(buildingType == BuildingType.Oil_Rig)
            {
                // Oil rigs gain the total power of Oil_Rig_Extraction, truncated to a whole
                // number.
                limit += (int)Toolbox.instance.researchManager.GetTotalPowerOfResearch(ResearchType.Oil_Rig_Extraction);

            }
            return limit;
        }
    }
    public int maxCrafts
    {
        get
        {
            int crafts = maximumCrafts;
            if (buildingType == BuildingType.Mini_Drill)
            {
                // Each Mineral_Mastery level adds the research's power rounded to an integer. For
                // example, a base of 20 with level 2 and a power of 5.4 gives 20 + 2 × 5 = 30.
                crafts = crafts + ( Toolbox.instance.researchManager.GetResearchLevel(ResearchType.Mineral_Mastery) * Mathf.RoundToInt( Toolbox.instance.researchManager.GetData(ResearchType.Mineral_Mastery).power));
            }
            else if(GameData.hasRebalancingUpdate == false)
            {
                // Before the rebalancing update, uranium patches hold 30 fewer crafts, so a base
                // of 100 becomes 70.
                if (buildingType == BuildingType.Uranium_Ore_Patch)
                    crafts -= 30;
            }
            return crafts;
        }
    }
    public bool usesFuel => fuelConsumed != ItemType.None;
    public string fuelDesc
    {
        get
        {
            // The fuel description override is used only when it references a table entry;
            // otherwise this returns an empty string.
            if (!fuelDescStringReference.IsEmpty)
                return fuelDescStringReference.GetLocalizedString();
            return "";
        }
    }
    /// <summary>
    /// A produceAmt of zero gives an empty array, mirroring resourcesProduced. A new array is built
    /// on every read.
    /// </summary>
    public int[] produceAmts => produceAmt!= 0 ? new int[] { produceAmt } : new int[] { };
    public bool forceHideInteractButton
    {
        get
        {
            // Any worker type other than None or Human hides the interact button, whatever
            // isInteractable is set to.
            if(workerType != CharacterType.None && workerType != CharacterType.Human)
                return true;
            return false;
        }
    }

    public bool dontSyncResourcesInMultiplayer
    {
        get
        {
            // Resource syncing is skipped only when the building stores nothing, crafts nothing,
            // has no products, produces nothing, consumes nothing and uses no fuel. Any one of
            // these makes this false.
            if (isStorage == true || canCraftItems == true || productDatas.Length > 0 || resourcesProduced.Length > 0 || resourcesConsumed.Length > 0 || fuelConsumed != ItemType.None)
                return false;
            return true;
        }
    }
    public bool cannotAssignInjuredSettlersAndUnassignThemIfInjured
    {
        get
        {
            return buildingType== BuildingType.Scavenging_Tent;
        }
    }

    public bool immuneToLightningFires
    {
        get
        {
            return buildingType == BuildingType.Shelter;
        }
    }
    public bool alwaysHideClock
    {
        get
        {
            return buildingType == BuildingType.One_With_The_Force;
        }
    }
    public bool alwaysHideBar
    {
        get
        {
            // Feeders hide the bar as well as the Basic_Net; isFeeder is evaluated against this
            // asset's own buildingType.
            return buildingType == BuildingType.Basic_Net || isFeeder;
        }
    }
    public bool isFeeder
    {
        get
        {
            return buildingType == BuildingType.Seagull_Feeder || buildingType == BuildingType.Clownfish_Feeder;
        }
    }
    public bool requiresFreeSpotToInteract
    {
        get
        {
            return buildingType != BuildingType.Basic_Net;
        }
    }
    public bool rotatableAfterBeingBuilt
    {
        get
        {
            // A 2x2 footprint can be rotated after placement, while a 2x1 cannot.
            return size.x == size.y;
        }
    }
    public bool isUnderwaterDebris
    {
        get
        {
            return buildingType == BuildingType.Underwater_Debris || buildingType == BuildingType.Hard_Debris;
        }
    }
    public bool isMovable
    {
        get
        {
            // Depends on the serialized isDeletable field as well as the type, so clearing
            // isDeletable also makes a building unmovable.
            return buildingType != BuildingType.Steel_Factory && isDeletable == true;
        }
    }
    public bool canHaveOtherBuildingsOnTop
    {
        get
        {
            return buildingType == BuildingType.Rich_Iron_Deposit;
        }
    }
    public bool isFatBuilding
    {
        get
        {
            return buildingType == BuildingType.Farm || buildingType == BuildingType.Church || buildingType == BuildingType.House || buildingType == BuildingType.Shanty_House || buildingType == BuildingType.Basic_Net || buildingType == BuildingType.Homestead;
        }
    }
    
    public bool canCustomizeColor
    {
        get
        {
            return buildingType == BuildingType.Ground_Light || buildingType == BuildingType.Stone_Lantern || buildingType == BuildingType.Fairy_Light_Controller;
        }
    }
    [Tooltip("If disabled, does not show the move/delete buttons and doesn't allow shortcut keys to execute those. Disabled for Lighthouse, MineralPatch and Boatyard")]
    public bool isDeletable = true;
    public bool canOnlyBeBuiltOnAllowedGrids
    {
        get
        {
            return buildingType == BuildingType.Steel_Factory;
        }
    }
    /// <summary>
    /// The getter ignores buildingType and returns true for every asset.
    /// </summary>
    [Tooltip("True for mattress, Church, Recharge Station as it takes a long time to cure someone and freeSpot is only 1. Ticking this prevents 2 ppl walking to the same mattress and the other has to wait for finish. Although we can tick this for DanceFloor and Church, even if have to wait, the buildings' interaction durations are short enough that it doesn't matter.")]
    public bool reserveSpotWhenNpcWalksTowardBuilding
    {
        get
        {return true;}
    }
    [Tooltip("If true, prevent building these in multiplayer. Trying to click on these building buttons will show a message to user that its not available in MP.")]
    public bool notAvailableInMultiplayer
    {
        get
        {
            return buildingType == BuildingType.Storage_Box || buildingType == BuildingType.Crane;
        }
    }
    public bool isWildShrubAndCannotDeliverResourcesToIt
    {
        get
        {
            return buildingType == BuildingType.Coffea_Arabica || buildingType == BuildingType.Cocoa_Tree;
        }
    }
    public bool canGoldify
    {
        get
        {
            // Only Farm and Cookhouse qualify, and only when the game data has golden buildings
            // enabled.
            return (buildingType == BuildingType.Farm || buildingType == BuildingType.Cookhouse) && Main.instance.gameData.hasGoldenBuildings;
        }
    }
    public bool cannotBeBuiltUpstairs
    {
        get
        {
            return buildingType == BuildingType.Pump || buildingType == BuildingType.Scuba_Station;
        }
    }
    public bool isRock
    {
        get
        {
            return buildingType == BuildingType.Rock || buildingType == BuildingType.Bench || buildingType == BuildingType.Condominium || buildingType == BuildingType.Homestead;
        }
    }
    public bool requiresRanchAnimalToWork
    {
        get
        {
            return buildingType == BuildingType.Ranch;
        }
    }
    public bool isRanchOrCoralReef
    {
        get
        {
            return buildingType == BuildingType.Ranch || buildingType == BuildingType.Coral_Reef;
        }
    }
    public ItemType ranchAnimal
    {
        get
        {
            // Returns Cow for Ranch and Crabby_Chance for Coral_Reef, and falls back to Cow for
            // every other type. A Cow result alone therefore does not mean the building is a
            // ranch; isRanchOrCoralReef tells them apart.
            if (buildingType == BuildingType.Ranch)
                return ItemType.Cow;
            else if (buildingType == BuildingType.Coral_Reef)
                return ItemType.Crabby_Chance;
            return ItemType.Cow;
        }
    }
    public int powerProduction
    {
        get
        {
            return powerProducedPerSec;
        }
    }

    public bool usesOrProducesPower
    {
        get
        {
            // Non-zero in either direction counts, so both power producers and power consumers
            // return true.
            return powerProduction != 0;
        }
    }
    public bool canAddPipe
    {
        get
        {
            return buildingType == BuildingType.Pump || buildingType == BuildingType.Distiller || buildingType == BuildingType.Oil_Rig || buildingType == BuildingType.Desalination_Plant;
        }
    }
    public bool isDiningTable
    {
        get
        {
            return buildingType == BuildingType.Dining_Table || buildingType == BuildingType.Dining_Table_FV;
        }
    }
    bool usesStorage => storageType != ResourceType.None;

    public int maxLevel
    {
        get
        {
            // Counts the entries of the adjusted UpgradeCosts, not the serialized array. Before
            // the rebalancing update, for example, a Grill reports 2 levels whatever the asset
            // holds.
            if (UpgradeCosts != null)
                return UpgradeCosts.Length;
            else
                return 0;
        }
    }
    public int maxLevel2
    {
        get
        {
            // Counts the entries of UpgradeCosts2, so it is 0 for Refinery before the rebalancing
            // update.
            if (UpgradeCosts2 != null)
                return UpgradeCosts2.Length;
            else
                return 0;
        }
    }

    public CostData[] UpgradeCosts
    {
        get
        {
            // Before the rebalancing update, Birdhouse, Charcoal_Maker, Mill and Grill get a fixed
            // upgrade count, and Array.Resize cuts the array to that count or pads it with default
            // entries. For example, a Charcoal_Maker with four costs exposes only the first, and
            // Mill ends up with an empty array. Other types keep their full length, but they still
            // receive a new array on every read.
            if (GameData.hasRebalancingUpdate == false)
            {
                int numUpgrades = upgradeCosts.Length;
                switch (buildingType)
                {
                    case BuildingType.Birdhouse:
                        numUpgrades = 3;
                        break;
                    case BuildingType.Charcoal_Maker:
                        numUpgrades = 1;
                        break;
                    case BuildingType.Mill:
                        numUpgrades = 0;
                        break;
                    case BuildingType.Grill:
                        numUpgrades = 2;
                        break;
                }
                CostData[] newCosts = upgradeCosts.Clone() as CostData[];
                Array.Resize<CostData>(ref newCosts, numUpgrades);
                return newCosts;
            }
            else
            { 
                // With the rebalancing update but without Astro Island, Grill exposes only its
                // first three upgrades. If the asset has fewer, Array.Resize pads the array with
                // default entries.
                if (GameData.hasRebalancingUpdate == true && Main.instance.gameData.hasAstroIsland == false)
                {
                    if (buildingType == BuildingType.Grill)
                    {
                        CostData[] newCosts = upgradeCosts.Clone() as CostData[];
                        Array.Resize<CostData>(ref newCosts, 3);
                        return newCosts;
                    }
                }
                // In this branch the serialized array itself is returned, so changes made through
                // it reach the asset.
                return upgradeCosts;
            }

        }
    }
    // The deck sandbox's names for the same data.
    public CostData[] costs => finalItemCosts;
    public RecipeData[] recipes => recipeDatas;
    public CostData[] upgradeCostsB => UpgradeCosts2;
    public int maxLevelB => maxLevel2;
    public float speedMultPerUpgrade = 2f;

    public CostData[] UpgradeCosts2
    {
        get
        {
            if (GameData.hasRebalancingUpdate == false)
            {
                // Before the rebalancing update, Refinery has no path B, so maxLevel2 becomes 0
                // for it.
                if (buildingType == BuildingType.Refinery) //refinery only had 1 path
                    return new CostData[] { };
            }
            return upgradeCosts2;
        }
    }
    public ResearchType droneResearchRequired
    {
        get
        {
            // Only five building types map to a drone research, and every other type gets None,
            // which canDroneKit treats as "no drone kit".
            switch (buildingType)
            {
                case BuildingType.Cookhouse:
                    return ResearchType.Crate_Drones;
                case BuildingType.Mill:
                    return ResearchType.Drill_Drones;
                case BuildingType.Storage_Box:
                    return ResearchType.Storage_Box;
                case BuildingType.Refinery:
                    return ResearchType.Cargo_Drones;
                case BuildingType.Coffee_Maker:
                    return ResearchType.Coffee_Drones;

                default:
                    return ResearchType.None;
            }
        }
    }
    public bool canDroneKit
    {
        get
        {
            // Drone kits need the game data's drone flag and a building type that maps to a drone
            // research.
            if (Main.instance.gameData.hasDrones == false)
                return false;
            return droneResearchRequired != ResearchType.None;
        }
    }
    public CostData[] DroneKitCosts => droneKitCosts;
    public bool hasPowerUpgrade
    {
        get
        {
            // True as soon as powerUpgradeCosts has at least one entry; the entries' amounts are
            // not checked.
            return powerUpgradeCosts.Length > 0;
        }
    }
    public static string GetBuildingName(BuildingType buildingType)
    {
        // With localization on, the enum's integer value is used as the lookup index. Otherwise
        // underscores become spaces, so Scuba_Station becomes "Scuba Station".
        if (Game.useLocalization)
            return LoadBuildingStrings.GetBuildingName((int)buildingType);
        else
            return buildingType.ToString().Replace("_", " ");
    }

    public int cranePriority
    {
        get
        {
            // Storage buildings get priority 1 and all others get 0.
            return isStorage ? 1 : 0;
        }
    }
}
