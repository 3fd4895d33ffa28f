/*
 * Runs one placed building: it sizes parallel input, output and fuel slot arrays from BuildingData
 * or the chosen Recipe, and each frame Update picks a BuildingState, advances elapsed toward
 * duration and, when the bar fills, calls FilledTheBarRpc to create outputs and use up inputs.
 * Characters enter through interact and interactRpc and leave through stopInteracting and
 * stopInteractingRpc, which park them on StandHere spots and start or stop stat gains. Most
 * changes go through a public wrapper that calls the matching Rpc method directly in offline mode
 * and otherwise broadcasts it through photonView, while OnPhotonSerializeView streams slot
 * contents to other clients. Awake caches components and calls initialize, which builds the arrays
 * and registers the grid cells; Start then hooks events. SetRecipeLocally and RecalculateRecipe
 * reshape every slot array together, so code that indexes a slot must read all parallel arrays
 * after the same recipe change.
 */
using Photon.Pun;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.AI;
using System;
using UnityEngine.UI;
using System.Linq;

[SelectionBase]
public partial class BuildingScript : BuildingEntity, IPunObservable
{
    /// <summary>
    /// Read almost everywhere for base values. Awake already reads buildingType through it, so it
    /// must be assigned on the prefab before the component wakes.
    /// </summary>
    public BuildingData data;
    /// <summary>
    /// Child that carries the visible yaw. Awake moves the root's rotation onto it, and rectangular
    /// buildings take their grid axes from it.
    /// </summary>
    public Transform buildingObj;
    [Tooltip("If the AI cannot navigate to DepositHere[0], StandHere[0], it will try these backup destination in order, to prevent them getting stuck")]
    public Transform[] backupAiDestinations;
    /// <summary>
    /// Awake overwrites this with every StandHere child, including inactive ones. interactRpc falls
    /// back to standHere[0], so an interactable building needs at least one entry.
    /// </summary>
    public StandHere[] standHere;
    /// <summary>
    /// Awake fills this with active DrinkHere children only. freeDrinkSpots and the bar seating
    /// methods scan it in order and take the first free spot.
    /// </summary>
    public DrinkHere[] drinkHere;
    /// <summary>
    /// Awake searches children for these only when the inspector array is empty, so a hand-filled
    /// array is kept.
    /// </summary>
    public DepositHere[] depositHere;
    public BlockEntity blockEntity;
    public ShootEntity shootEntity;
    /// <summary>
    /// GetChances supplies per-slot percentages for recipe outputs in InstantlyProduceOutput, and a
    /// weight table for one-slot picks in FilledTheBarRpc.
    /// </summary>
    public RarityEntity rarityEntity;
    public AddConsumables addConsumables;
    /// <summary>
    /// Receives an effect index after each kind of upgrade: 0 for level, 1 for level2, 3 for the
    /// electric upgrade and 4 for a pipe.
    /// </summary>
    public BuildingUpgradeVisuals buildingUpgradeVisuals;
    public BuildingUpgrades buildingUpgrades;
    /// <summary>
    /// Scaled every frame in Update while active. It is shown on Select when data.range is above
    /// zero and for ghosts in Start.
    /// </summary>
    public SpriteRenderer rangeCircle;
    public SpriteRenderer arrow;
    public Transform waitingSpot;
    [Tooltip("Light that gets activated at night (e.g. Ground Light)")]
    public Light light;
    [Tooltip("These objects are activated if the building is operational, and deactivated when it isn't (e.g. the fire in charcoal maker)")]
    public GameObject[] activatableObjs;
    [Tooltip("Opposite of activatableObjs, are deactivated when building is working")]
    public GameObject[] deactivatableObjs;
    [Tooltip("These are enabled when refinery is working")]
    public Animator[] animatableObjs;
    [Tooltip("These objects are shown when building is selected (eg interior furniture)")]
    public GameObject[] objsActivatedOnSelect;
    [Tooltip("These objects are hidden when building is selected (eg exterior walls)")]
    public GameObject[] objsDeactivatedOnSelect;
    [Header("Default")]
    public Material ghostMatBlue;
    public Material ghostMatRed;
    /// <summary>
    /// Each renderer shows the first ingredient of the current recipe. SetRecipeLocally sets the
    /// sprites, SetRecipeToNull clears them and SetRendering toggles them.
    /// </summary>
    public SpriteRenderer[] inputIcons;
    /// <summary>
    /// Each renderer shows the first output of the current recipe, handled the same way as
    /// inputIcons.
    /// </summary>
    public SpriteRenderer[] icons;
    /// <summary>
    /// Left out of the ghost material swaps in ConvertToGhost and setGhostColor, and shown on
    /// ghosts only when data.isRotatable.
    /// </summary>
    public MeshRenderer arrowMesh;
    /// <summary>
    /// Awake replaces this with the first BoxCollider in the children. Its size and center at that
    /// moment are cached, and setRotationY rebuilds both from that cache.
    /// </summary>
    public BoxCollider boxCollider;
    public AudioSource audioSource;
    /// <summary>
    /// The inspector volume captured in Awake. Update fades the source up toward this value and
    /// never above it.
    /// </summary>
    private float maxAudioVolume;
    /// <summary>
    /// Awake takes the root's obstacle first and falls back to buildingObj. setRotationY sizes it
    /// to 80 percent of the collider.
    /// </summary>
    public NavMeshObstacle navMeshObstacle;
    /// <summary>
    /// Copied from the grid cell under the building in initialize and again after each move. It is
    /// left unchanged when no cell is found.
    /// </summary>
    public int island;
    /// <summary>
    /// Level on the second upgrade path, raised by Upgrade2Rpc up to data.maxLevel2. When
    /// data.isSingleUpgradePath is set, a nonzero value here blocks the first path, and the reverse
    /// also holds.
    /// </summary>
    public int level2;
    [Tooltip("level 0 = default. level 1 = upgraded to require power")]
    public int powerLevel;
    public Parrot seagull;
    /// <summary>
    /// Increments once per finished bar that produced something, and once per AI rest on a rock.
    /// isDepleted compares it with data.maxCrafts, and it is synced only when maxCrafts is above
    /// zero.
    /// </summary>
    public int timesCrafted;
    /// <summary>
    /// Set when an interaction with a Player_Statue begins.
    /// </summary>
    public bool hasBeenWorshippedToday;
    [Tooltip("Whether this debris is marked to be removed by bots.")]
    public bool isMarkedForDeletion;
    [Header("Fire")]
    public GameObject fireObj;
    /// <summary>
    /// isOnFire is true while this is above zero, and Update then reports On_Fire ahead of every
    /// later check.
    /// </summary>
    public float fireDuration;
    public bool goingToSetNearbyBuildingsOnFire;
    public float timeFractionBeforeSettingAdjacentBuildingsOnFire;
    [Header("UI")]
    public GameObject bubble;
    public Image bubbleIcon;
    public Image clock;
    /// <summary>
    /// Its fill runs from 1 down to 0 as elapsed approaches duration, and its parent shows only
    /// while the state is Working.
    /// </summary>
    public Image clockBlackFill;
    [Header("Birdhouse")]
    public SpriteRenderer[] poopSprites;
    [Header("Spore Makers")]
    public SporeParticleSystem sporeParticleSystem;
    [Header("Light Cube")]
    public int lightCubeColorIndex;
    [Header("Farm")]
    public SeedData seedData;
    [HideInInspector]
    public int animalsToSpawnInStart;
    /// <summary>
    /// Seconds of work done toward duration. Update clamps it at duration, FilledTheBarRpc and
    /// SetRecipeLocally reset it, and RecalculateElapsedDuration rescales it when duration changes.
    /// </summary>
    public float elapsed;
    /// <summary>
    /// Count per input slot of characters on their way to deliver. It runs parallel to
    /// currConsumables, and currConsumablesWithJobs adds it so deliveries already booked are
    /// counted as stock.
    /// </summary>
    public int[] peopleComingToDeposit;
    /// <summary>
    /// Count per output slot of characters on their way to collect. currResourcesWithJobs subtracts
    /// it so the same items are not promised twice.
    /// </summary>
    public int[] peopleComingToTake;
    public int[] resourcesBookedByAvailableJobs;
    public int[] resourcesDeliveredByAvailableJobs;
    /// <summary>
    /// Shares its index with currResources, resourcesMax, baseProduceAmt, bonusProduceAmt and
    /// peopleComingToTake. isOutputFull loops over this length and indexes the others, so the
    /// lengths must match.
    /// </summary>
    public ItemType[] resourcesProduced;
    [Tooltip("No. of resources in the output slots")]
    public int[] currResources;
    /// <summary>
    /// Shares its index with currConsumables, consumeAmts, consumeMax and peopleComingToDeposit.
    /// </summary>
    public ItemType[] resourcesConsumed;
    public int[] currConsumables;
    /// <summary>
    /// Per-slot amount needed before Update lets work start, and the amount removed, times the
    /// multiplier, each time the bar fills.
    /// </summary>
    public int[] consumeAmts;
    /// <summary>
    /// Capacity of each input slot. It is rebuilt from recipe ingredient counts times a per-type
    /// batch count in RecalculateRecipe.
    /// </summary>
    public int[] consumeMax;
    public int[] resourcesMax;
    /// <summary>
    /// The total made per slot each cycle is produceAmts(i), which is this value plus
    /// bonusProduceAmt[i].
    /// </summary>
    public int[] baseProduceAmt;
    /// <summary>
    /// Miners and Beacons set slot 0 to their level, so each upgrade adds one unit per cycle.
    /// </summary>
    public int[] bonusProduceAmt;
    /// <summary>
    /// Whole units of fuel. While this is above zero, fuelElapsed counts seconds, and each full
    /// data.fuelDuration removes one unit through DecreaseFuel.
    /// </summary>
    public int currFuel;
    public float fuelElapsed;
    public int peopleComingToDepositFuel;
    public int fuelDeliveredByAvailableJobs;
    public Inventory inventory;
    /// <summary>
    /// Set in Awake from Toolbox.getIndex(name). initialize renames the object to the prefab name
    /// plus this value after the manager renumbers its buildings.
    /// </summary>
    public int index;
    public int arrayIndex;
    public int saveIndex;
    public Mission mission;
    /// <summary>
    /// Null means no recipe. Assigning one through SetRecipeLocally resizes every slot array,
    /// whereas SetRecipeOnly stores it without doing so.
    /// </summary>
    public Recipe recipe;
    public BuildingSaveData buildingSaveData;
    /// <summary>
    /// All of these event fields are invoked with ?., so a field with no subscribers is null and is
    /// simply skipped.
    /// </summary>
    public OnRecipeChanged onRecipeChanged;
    public OnResourcesChanged onResourcesAmountChanged;
    public OnInputIncreased onInputIncreased;
    public OnInputDecreased onInputDecreased;
    public OnOutputIncreased onOutputIncreased;
    public OnOutputDecreased onOutputDecreased;
    public OnFuelAmountChanged onFuelAmountChanged;
    public OnFuelDecreased onFuelDecreased;
    public OnAddPipe onAddPipe;
    public OnMove onMove;
    public OnRotate onRotate;
    public OnDelete onDelete;
    public OnBeforeMove onBeforeMove;
    public OnStateChanged onStateChanged;
    public float freeWater;
    /// <summary>
    /// Subtracted in freeDrinkSpots and waterWithJobs, so characters already heading here count as
    /// occupying a spot and a unit.
    /// </summary>
    public int peopleComingHereForWater;
    [Tooltip("Note: This is currently unreliable. It can go to tons of negative numbers and never recover. It doesnt break mattresses since injured ppl cant work anyway so they can hog the mattress for all i care.")]
    public int peopleComingHereToInteract;
    /// <summary>
    /// Fetched in Awake for Houses and for buildings with data.canStack. Its height multiplies the
    /// housing power removed on destroy and is synced over the network.
    /// </summary>
    public House house;
    /// <summary>
    /// When present, item models are shown or hidden as inputs, outputs and fuel change.
    /// </summary>
    public Grill grill;
    /// <summary>
    /// The first RotateScript in the children, skipped for Air_Engine. Update enables it only while
    /// the state is Working, or always for a Party_Cube.
    /// </summary>
    private RotateScript wheel;
    /// <summary>
    /// Awake sets this for Mills and Desalination Plants as the second RotateScript found in the
    /// children. Update mirrors its enabled flag from wheel.
    /// </summary>
    private RotateScript wheel2;
    /// <summary>
    /// The first Animator found under a direct child of buildingObj. The search stops at the first
    /// child that has one.
    /// </summary>
    private Animator animator;
    /// <summary>
    /// Taken before Awake applies any rotation. setRotationY derives every rotated size and center
    /// from these two values.
    /// </summary>
    private Vector3 boxCollOriginalSize;
    private Vector3 boxCollOriginalCenter;
    public GameObject eButton;
    /// <summary>
    /// One world position per occupied grid cell. updateGridPositions fills cell (i, j) at index i
    /// * size.y + j.
    /// </summary>
    public Vector3[] gridPositions;
    [HideInInspector]
    public BuiltByDefault builtByDefault;
    /// <summary>
    /// Set in Awake to true when a Farm component exists, which Awake checks only for Farm and
    /// Aquafarm types.
    /// </summary>
    private bool isFarm;
    public ParrotHouse parrotHouse;
    public PopupScript pathNotFoundWarning;
    [HideInInspector]
    public Dove dove;
    public GridButton gridButton;
    public GridButton ghostGridButton;
    public bool hasNoGridButton;
    /// <summary>
    /// Filled on first use of the deck property.
    /// </summary>
    private Deck _deck;
    /// <summary>
    /// Set on trigger entry by a Player-tagged collider only when the box collider measures at
    /// least 0.5 on every axis. Any Player exit clears it.
    /// </summary>
    public bool isOverlappingWithPlayer;
    public Pipe pipe;
    public int pipeLevel;
    public int droneKitLevel;
    /// <summary>
    /// Computed in Start and after each move. When true, Scuba Station and Fisherman's Dock
    /// durations are divided by 1.1.
    /// </summary>
    private bool isAdjacentToOcean;
    public GameObject markedForDeletionCross;
    public OnSelect onSelect;
    public OnDeselect onDeselect;
    /// <summary>
    /// Offset of the most recent character from the building when it began interacting. Every stop
    /// puts the character back at this offset, and each new interaction overwrites it.
    /// </summary>
    private Vector3 characterPreviousPosition;
    /// <summary>
    /// Set per interaction for rest, happiness and recharge buildings, as the stat gained per
    /// second.
    /// </summary>
    public float restPerSec;
    public OnInteract onInteract;
    /// <summary>
    /// Cached by SetRendering on first use. Farms fetch the renderers again on every call.
    /// </summary>
    private MeshRenderer[] meshes;
    public Canvas buildingCanvas;
    /// <summary>
    /// Yaw in degrees stored by setRotationY. RotateInPlace adds 90 each time without wrapping, so
    /// the value can grow past 360.
    /// </summary>
    public int rotationY;
    public BuildingState state;
    /// <summary>
    /// Update compares the current state with this, so the object toggles and onStateChanged run
    /// once per change, not every frame.
    /// </summary>
    private BuildingState previousFrameState;
    /// <summary>
    /// While set, Update returns before any state or progress work. The PowerUp coroutines clear it
    /// once the condition has passed.
    /// </summary>
    private bool isTemporarilyPoweredDown;
    /// <summary>
    /// Clock fade factor: 0 at about 1.25 units from the player and 1 at 2 units.
    /// </summary>
    public float ratio;
    [HideInInspector]
    public bool isCraneAndIdle;
    /// <summary>
    /// Sampled at elapsed / duration, so the clock colour follows progress.
    /// </summary>
    public Gradient clockGradientColor;
    /// <summary>
    /// One timer shared by both desync scans in Update. It resets to zero whenever an entry is
    /// removed.
    /// </summary>
    private float durationDesynced;
    public OnFilledBar onFilledBar;
    public bool isWriting;

    public BuildingScript()
    {
    }

    public bool hasAddConsumables
    {
        get
        {
            return addConsumables != null;
        }
    }

    /// <summary>
    /// Housing or effect strength. It starts at data.power plus powerPerLevel per level. For
    /// example, power 2, powerPerLevel 1 and level 2 give 4.
    /// </summary>
    public int power
    {
        get
        {

            // Homesteads drop this level term and are scaled by level afterwards.
            int power = data.power + level * data.powerPerLevel;

            if (data.buildingType == BuildingType.Homestead)
            {
                power = data.power;
            }

            // Housing types get one extra point each from two researchLevels entries and from the
            // PowerfulSnail trait, so up to +3.
            if (data.buildingType == BuildingType.House || data.buildingType == BuildingType.Shanty_House || data.buildingType == BuildingType.Homestead)
            {
                if (Game.current.researchLevels[6] >= 1)
                {
                    power += 1;
                }

                if (Game.current.researchLevels[80] >= 1)
                {
                    power += 1;
                }

                if (Game.current.HasTrait(TraitType.PowerfulSnail))
                {
                    power += 1;
                }
            }

            // Homesteads multiply after the flat bonuses, so the bonuses scale too. For example,
            // power 3 with one bonus at level 1 gives (3 + 1) * 2 = 8.
            if (data.buildingType == BuildingType.Homestead)
            {
                power *= (level + 1);
            }

            return power;
        }
    }
    public BuildingType buildingType
    {
        get
        {
            return data.buildingType;
        }
    }
    public Vector2Int size
    {
        get
        {
            return data.size;
        }
    }
    public Vector3 doveLandingPosition
    { // this method is needed cause some house are on the ground, some are on a deck
        get
        {
            if (data.buildingType == BuildingType.Farm)
            {
                // Farms get a fixed corner offset, raised 0.2 unless Smaller_Farms is researched.
                // Decks and ground lights pick a new random spot within ±0.45 on each read.
                return position + new Vector3(0.45f, Game.current.CheckIfHasResearched(ResearchType.Smaller_Farms) ? 0f : 0.2f, 0.45f);
            }
            else if (data.isDeck || data.buildingType == BuildingType.Ground_Light)
            {
                return position + new Vector3(UnityEngine.Random.Range(-.45f, .45f), 0f, UnityEngine.Random.Range(-.45f, .45f));
            }
            else
            {
                return position;
            }
        }
    }

    public ItemType resourceProduced
    {
        // Both accessors use slot 0, so they need at least one output slot.
        get { return resourcesProduced[0]; }
        set { resourcesProduced[0] = value; }
    }

    public int animalCount
    {
        get
        {
            return animals.Count;
        }
    }
    public int maxAnimals
    {
        get
        {
            // Coops hold three animals at level 0 and one more per level.
            return 3 + level;
        }
    }
    /// <summary>
    /// A percentage that FilledTheBarRpc compares with a roll from 0 to 99. For example, a success
    /// chance of 50 plus 10 per level at level 2 gives 70, so rolls 0 to 69 succeed.
    /// </summary>
    public float successRate
    {
        get
        {
            if (mission == null)
            {
                return data.successChance + (data.successAddedPerLevel * level);
            }
            else
            {
                return mission.successRate;
            }
        }
    }
    public bool isBeingUsed
    {
        get
        {
            return characters.Count > 0;
        }
    }
    public bool hasAssignedAnimal
    {
        get
        {
            // True only when the first assigned character is not Human. Update reports No_Worker
            // from this for data.requiresAssignedAnimal buildings.
            return assignedCharacter != null && assignedCharacter.characterType != CharacterType.Human;
        }
    }
    public bool requiresInteraction
    {
        get
        {
            // Buildings flagged to need no workers at max level stop requiring interaction there.
            // This affects duration, the No_Worker state and the clock display.
            if (data.noWorkersRequiredAtMaxLevel && level == data.maxLevel)
            {
                return false;
            }
            return data.requiresInteraction;
        }
    }
    public bool isOnFire
    {
        get
        {
            return fireDuration > 0f;
        }
    }
    public bool immuneToFire
    {
        get
        {
            if (!isOnLand)
            {
                return true; // underwater &  air buildings are immune to fire
            }
            if (isBuiltByDefault)
            {
                return true; // buildings built by default are immune to fire
            }
            if (data.size.x != 1 || data.size.y != 1)
            {
                return true; // non 1x1 buildings are immune to fire
            }
            return false;
        }
    }
    public float fountainAdditiveSpeedPercent
    {
        get
        {
            // Adds 10 percentage points per level, as a float.
            return data.power + level * (float)10;
        }
    }
    public float fountainRange
    {
        get
        {
            // Grows by half a unit per level.
            return data.range + level * 0.5f;
        }
    }
    public float shelterRange
    {
        get
        {
            // Shelters cover nothing until upgraded once and then use the full data.range; later
            // levels do not add more.
            if (level <= 0)
            {
                return 0f;
            }
            return data.range;
        }
    }
    public float range
    {
        get
        {
            // Grows by 50 percent per level. For example, range 4 at level 2 gives 4 * 2 = 8.
            return data.range * (1f + (level * 0.5f));
        }
    }
    public bool hasChosenSeedToGrow
    {
        get
        {
            return seedData != null;
        }
    }

    /// <summary>
    /// Seconds per production cycle, recomputed on every read. It starts from baseDuration or the
    /// seed grow time, then divides by speed factors in turn, so a larger divisor means a faster
    /// building.
    /// </summary>
    public float duration
    {
        get
        {
            if (seedData != null)
            {
                // This write replaces baseDuration itself, not just the local value, so the seed
                // time persists after the seed is cleared until a recipe or initialize sets it
                // again.
                baseDuration = seedData.growDuration;
            }

            float duration = baseDuration;

            // Fuel processing speed
            if (currFuel > 0 && data.usesFuel)
            {
                // Fuel speeds up every fuelled building. For example, fuelSpeedMult 2 halves the
                // cycle while currFuel is above zero.
                duration /= data.fuelSpeedMult;
            }

            if (data.buildingType == BuildingType.Grill)
            {
                // Doubles speed per level. For example, 20 seconds at level 2 gives 20 / 4 = 5.
                duration /= Mathf.Pow(2, level);
            }
            else if (data.buildingType == BuildingType.Smelter)
            {
                duration /= Mathf.Pow(2, level);
            }
            else if (data.buildingType == BuildingType.Plankton_Net)
            {
                duration /= Mathf.Pow(3, level);
            }
            else if (data.buildingType == BuildingType.Mini_Drill && Game.current.CheckIfHasResearched((int)ResearchType.Mini_Drills_3))
            {
                // Divides by the research's power2 raised to its research level, so each research
                // level compounds.
                duration /= Mathf.Pow(Toolbox.instance.researchManager.GetData(ResearchType.Mini_Drills_3).power2, Toolbox.instance.researchManager.GetResearchLevel(ResearchType.Mini_Drills_3));
            }
            else if (data.buildingType == BuildingType.Refinery)
            {
                // Research first shortens the time by a flat fraction per research level. The
                // building level then halves it per level, and level2 divides by 1 plus 0.1 per
                // level.
                duration *= (1f - (Toolbox.instance.researchManager.GetData(ResearchType.Refinery_2).power2 * Toolbox.instance.researchManager.GetResearchLevel(ResearchType.Refinery_2)));
                duration /= Mathf.Pow(2, level);
                duration /= (1f + (level2 * 0.1f));
            }
            else if (data.buildingType == BuildingType.Coop || buildingType == BuildingType.Haymaker || buildingType == BuildingType.Incubator)
            {
                // Linear speed-up of 20 percent per level. For example, level 3 divides by 1.6.
                duration /= (1f + (0.2f * level));
            }
            else if (data.buildingType == BuildingType.Water_Tank)
            {
                duration /= (level + 1);
            }
            else if (data.buildingType == BuildingType.Birdhouse)
            {
                duration /= (1f + (0.5f * level));
            }
            else if (data.buildingType == BuildingType.Igloo)
            {
                duration /= (1f + (0.5f * level));
            }
            else if (data.buildingType == BuildingType.Charcoal_Maker)
            {
                duration /= (1f + (0.25f * level));
            }
            else if (data.buildingType == BuildingType.Scuba_Station)
            {
                // Both upgrade paths compound, at 2.5 per level and at 1.25 per level2.
                duration /= Mathf.Pow(2.5f, level);
                duration /= Mathf.Pow(1.25f, level2);
            }
            else if (data.buildingType == BuildingType.Cookhouse)
            {
                // These multiply instead of divide, cutting the time by 10 or 20 percent per
                // level.
                duration *= (1f - (0.1f * level));
            }
            else if (data.buildingType == BuildingType.Chemical_Plant)
            {
                duration *= (1f - (0.2f * level));
            }
            else if (data.buildingType == BuildingType.Oil_Rig)
            {
                duration /= Mathf.Pow(2, level);
            }
            else if (data.buildingType == BuildingType.Power_Plant && Toolbox.instance.researchManager.CheckIfHasResearched(ResearchType.Power_Plants))
            {
                // With Power_Plants researched, the burn cycle becomes 20 percent longer.
                duration *= 1.2f;
            }
            else if (data.buildingType == BuildingType.Coffee_Maker)
            {
                duration /= (1f + (0.5f * level));
            }
            else if (data.buildingType == BuildingType.Cauldron)
            {
                duration /= Mathf.Pow(2, level);
            }
            else if (data.buildingType == BuildingType.Scavenging_Tent)
            {
                if (mission != null)
                {
                    // This branch returns early, so missions and tents skip every later modifier,
                    // including buffs, traits and sandbox speed. Without a mission, the time is
                    // split across assigned characters.
                    duration = mission.duration;
                }
                else
                {
                    duration /= assignedCharacters.Count;
                }
                return duration;
            }
            else if (data.buildingType == BuildingType.Library)
            {
                duration /= Mathf.Pow(2, level);
            }
            else if (data.buildingType == BuildingType.Coffea_Arabica || buildingType == BuildingType.Cocoa_Tree)
            {
                // Divided by the global harvest speed bonus from inventory.
                duration /= InventoryBonuses.instance.harvestSpeedMult;
            }
            else if (data.buildingType == BuildingType.Forge)
            {
                duration /= Mathf.Pow(2, level);
            }
            else if (data.buildingType == BuildingType.Mouse_House && Toolbox.instance.researchManager.CheckIfHasResearched(ResearchType.Alchemy))
            {
                // After Alchemy research, Mouse House cycles take twice as long.
                duration *= 2f;
            }
            else if (data.buildingType == BuildingType.Desalination_Plant)
            {
                duration /= Mathf.Pow(2, level);
            }
            else if (data.buildingType == BuildingType.Steel_Factory)
            {
                int levelCache = level;
                // At max level the last level is not counted. For example, with maxLevel 3 at
                // level 3, the divisor is 1.5^2 = 2.25.
                if (level == data.maxLevel)
                {
                    levelCache -= 1;
                }
                duration /= Mathf.Pow(1.5f, levelCache);
            }
            else if (data.buildingType == BuildingType.Booze_Barrel)
            {
                // Flat cuts per level, 20 and 60 seconds.
                duration -= 20 * level;
            }
            else if (data.buildingType == BuildingType.Hadron_Collider)
            {
                duration -= 60 * level;
            }
            else if (data.buildingType == BuildingType.Fishermans_Dock)
            {
                duration /= Mathf.Pow(1.25f, level);
            }
            else if (data.buildingType == BuildingType.Moon_Bunny_Statue)
            {
                duration /= Mathf.Pow(1.25f, level);
            }
            else if (data.buildingType == BuildingType.Mana_Converter)
            {
                duration /= Mathf.Pow(2, level);
            }
            else if (data.buildingType == BuildingType.Meteor_Magnet)
            {
                duration /= Mathf.Pow(1.5f, level2);
                // The static multiplier set by a Large Antenna in Start is applied here.
                duration /= ResearchBonuses.MeteorMagnetSpeedMultFromLargeAntenna;
            }
            else if (data.buildingType == BuildingType.Smasher)
            {
                duration /= Mathf.Pow(1.5f, level);
            }
            else if (data.buildingType == BuildingType.Air_Extractor)
            {
                duration /= Mathf.Pow(1.5f, level);
            }
            else if (data.buildingType == BuildingType.Aquarium)
            {
                duration /= Mathf.Pow(1.5f, level);
            }
            else if (data.buildingType == BuildingType.Oyster_Catcher)
            {
                duration /= Mathf.Pow(2f, level);
            }
            else if (data.buildingType == BuildingType.Mill)
            {
                duration /= Mathf.Pow(1.25f, level);
            }

            if (isFarm)
            {
                // Farms and Aquafarms share the trait farm speed multiplier.
                duration /= (TraitBonuses.FarmSpeedMult);
            }

            if (powerLevel > 0 && Game.current.power > 0f && data.buildingType == BuildingType.Incubator)
            {
                // Electric Incubators double speed per powerLevel, but only while the grid has
                // power stored.
                duration /= Mathf.Pow(2, powerLevel);
            }

            if (data.statData != null)
            {
                // Each assigned character adds its stat times data.statData.power percent. For
                // example, stat 5 with power 10 gives a divisor of 1.5.
                float statMult = 1f;

                foreach (Character c in assignedCharacters)
                {
                    statMult += c.equipEffects.stats[(int)(data.statData.statType)] * data.statData.power / 100f;
                }

                duration /= statMult;
            }

            if (data.buildingType == BuildingType.Mouse_House || data.buildingType == BuildingType.Sushi_Fountain || data.buildingType == BuildingType.Sprinkler || data.buildingType == BuildingType.Power_Plant)
            {
                // For these types the global building speed buff multiplies the time instead of
                // dividing it.
                duration *= (BuffManager.instance == null) ? 1f : BuffManager.instance.buildingSpeedMult;
            }
            else
            {
                duration /= (BuffManager.instance == null) ? 1f : BuffManager.instance.buildingSpeedMult;
            }

            if (data.buildingType == BuildingType.Power_Plant)
            {
                // Any first-path level speeds up Power Plants by 1.5, and any second-path level
                // makes the cycle twice as long.
                if (level > 0)
                {
                    duration /= 1.5f;
                }
                if (level2 > 0)
                {
                    duration *= 2f;
                }
            }

            if (data.buildingType == BuildingType.Farm && island != 0)
            {
                // Farms away from island 0 use the kewi manager's farm speed.
                duration /= Toolbox.instance.birdManager.kewiManager.farmSpeed;
            }
            else if (data.buildingType == BuildingType.Dust_Maker)
            {
                duration /= Toolbox.instance.birdManager.kewiManager.dustCollectorSpeed;
            }

            if (isFarm && (Game.current.pollution >= Toolbox.instance.underwater.maxPollution))
            {
                // At or above the maximum pollution, farms take twice as long.
                duration *= 2f;
            }

            if (!requiresInteraction)
            {
                // Automatic buildings run at double speed while someone who is neither
                // replenishing stats nor an animal worker stands at them.
                if ((data.canAssignWorkers || data.isInteractable) && (!data.requiresAssignedAnimal && characters.Count > 0 && !data.canReplenishStats))
                {
                    duration /= 2f;
                }
            }

            if (requiresInteraction && characters.Count > 0 && !data.peopleComeHereToDrink && !data.canReplenishStats && !data.dontSpeedUpIfMultipleWorkers)
            {
                // Buildings that need interaction split the work across everyone currently
                // standing there. For example, 3 workers make it 3 times faster.
                duration /= characters.Count;
            }

            if (data.workFasterIfAssignedWorkers && assignedCharacters.Count > 0)
            {
                duration /= assignedCharacters.Count;
            }

            // Type bonuses compound once per character. The first character with a spell, a
            // productive buff or a nonzero workSpeed applies that factor and ends the loop, so
            // characters after it add nothing.
            foreach (Character c in characters)
            {
                if (data.buildingType == BuildingType.Haymaker)
                {
                    duration /= (1 + (c.traitEffects.haymakerSpeedBonus / 100f));
                }
                else if (data.buildingType == BuildingType.Scuba_Station)
                {
                    duration /= (1 + (c.traitEffects.scubaStationSpeedBonus / 100f));
                }
                else if (data.buildingType == BuildingType.Pump)
                {
                    duration /= (1 + (c.traitEffects.pumpSpeedBonus / 100f));
                }
                else if (data.buildingType == BuildingType.Cookhouse)
                {
                    duration /= (1 + (c.traitEffects.cookSpeedBonus / 100f));
                }
                else if (data.buildingType == BuildingType.Bar || data.buildingType == BuildingType.Coffee_Maker)
                {
                    duration /= (1 + (c.traitEffects.barSpeedBonus / 100f));
                }
                else if (data.buildingType == BuildingType.Smelter || data.buildingType == BuildingType.Refinery || buildingType == BuildingType.Forge)
                {
                    duration /= (1 + (c.traitEffects.smeltSpeedBonus / 100f));
                }
                else if (data.buildingType == BuildingType.Fishermans_Dock)
                {
                    duration /= (1 + (c.traitEffects.fisherSpeedBonus / 100f));
                }

                if (c.traitEffects.daySpeedBonus != 0f && Toolbox.instance.sun.isDay)
                {
                    duration /= (1 + (c.traitEffects.daySpeedBonus / 100f));
                }

                if (c.traitEffects.nightSpeedBonus != 0f && !Toolbox.instance.sun.isDay)
                {
                    duration /= (1 + (c.traitEffects.nightSpeedBonus / 100f));
                }

                if (c.wizardSpeedSpellDuration > 0f)
                {
                    duration /= ((100f + c.wizardSpellProductivityMult) / 100f);
                    break;
                }
                else if (c.productiveBuffDuration > 0f)
                {
                    duration /= ((100f + ResearchBonuses.ProductiveBuffPercentBonus) / 100f);
                    break;
                }
                else if (c.workSpeed != 0f)
                {
                    duration /= c.workSpeed;
                    break;
                }
            }

            if (((bool)BuffManager.instance))
            {
                // Checked with a Unity bool conversion, so a destroyed BuffManager is skipped.
                duration /= BuffManager.instance.buildingFrenzyWorkMult;
            }

            if (data.buildingType == BuildingType.Mattress)
            {
                float healSpeedPercent = 100f;

                // Every Doctor trait on every character in the manager adds its heal bonus,
                // whether or not that character is here. For example, two doctors at 50 each give
                // a divisor of 2.
                foreach (Character c in CharacterManager.instance.characters)
                {
                    foreach (Trait t in c.traits)
                    {
                        if (t.traitType == TraitType.Doctor)
                        {
                            healSpeedPercent += c.traitEffects.healSpeedBonus;
                        }
                    }
                }
                duration /= (healSpeedPercent / 100f);
            }
            else if (data.buildingType == BuildingType.Scuba_Station || data.buildingType == BuildingType.Fishermans_Dock)
            {
                // Ocean neighbours speed Scuba Stations and Docks by 10 percent.
                duration = (isAdjacentToOcean) ? duration / 1.1f : duration;
            }

            if (data.needsAnimalsToWork)
            {
                if (coopAnimal != ItemType.Baby_Snail)
                {
                    // Coop work is split across the animals, with at least 1 as divisor. Snail
                    // coops are exempt.
                    duration /= Mathf.Max(1, animalCount);
                }
            }

            if (DemoManager.isDemo)
            {
                // Demo builds double all speeds, and Distillers and Farms double again.
                duration /= 2f;
                if (data.buildingType == BuildingType.Distiller || data.buildingType == BuildingType.Farm)
                {
                    duration /= 2f;
                }
            }

            if (!GameData.hasRebalancingUpdate && data.buildingType == BuildingType.Iron_Ore_Patch)
            {
                duration *= 2f;
            }

            // Sandbox speed percent is applied last. For example, 200 percent halves the final
            // time.
            duration /= (Game.current.sandboxData.buildingSpeedPercent / 100f);

            return duration;
        }
    }
    public string buildingName
    {
        get
        {
            // Editor builds add the index and state. Electric versions wrap the name in a
            // localized format, and the level line shows level plus level2 plus one.
            string built = data.displayName;
            if (UnityEngine.Application.isEditor)
            {
                built += " <size=70%>" + index + "</size>" + " (" + state + ")";
            }
            if (powerLevel > 0)
            {
                built = string.Format(LoadBuildingStrings.GetKey("Electric {0}"), built);
            }
            if (data.maxLevel > 0)
            {
                built += "\n<size=70%>" + LoadGeneralStrings.GetKey("Lv") + " " + (level + level2 + 1).ToString() + "</size>";
            }
            return built;
        }
    }
    public float powerProductionWithoutRecipe
    {
        get
        {
            // Removes the recipe's power multiplier again, so the result reflects only the
            // building and its upgrades.
            return powerProduction / powerProductionMult;
        }
    }
    /// <summary>
    /// Signed power per second: positive means generation and negative means consumption. Update
    /// adds it to Game.current.power every Working frame.
    /// </summary>
    public float powerProduction
    {
        get
        {
            // The local level hides the field. For buildings with a power upgrade it becomes
            // powerLevel - 1, and they produce nothing until the electric upgrade.
            int level = this.level;
            if (data.hasPowerUpgrade)
            {
                level = powerLevel - 1;
                if (powerLevel == 0)
                {
                    return 0f;
                }
            }

            // The multiplier per upgrade compounds and the additive part grows linearly. For
            // example, 2^2 * 5 * 1 * 1 = 20, and with 0.1 additive 20 * 1.2 = 24.
            float powerProduction = Mathf.Pow(data.powerProductionMultiplierPerUpgrade, level) * data.powerProduction * data.powerProductionMultiplier * powerProductionMult;
            powerProduction *= (1f + level * data.powerProductionAdditivePerUpgrade);

            if (droneKitLevel > 0)
            {
                // Drone kits subtract a doubling amount: 1 at kit level 1, 2 at level 2, 4 at
                // level 3.
                powerProduction -= Mathf.Pow(2, droneKitLevel - 1);
            }

            if (buildingType == BuildingType.Turbine && Game.current.CheckIfHasResearched((int)ResearchType.Turbine_3))
            {
                powerProduction *= 1.1f;
            }

            if (buildingType == BuildingType.Mana_Shrooms || buildingType == BuildingType.Mega_Mana_Shrooms)
            {
                powerProduction *= ResearchBonuses.ManaShroomPowerConsumptionMultiplier;
            }
            else if (buildingType == BuildingType.Meteor_Magnet)
            {
                powerProduction *= ResearchBonuses.MeteorMagnetsPowerMult;
            }

            if (powerProduction > 0)
            {
                // The trait multiplier boosts generation only, never consumption.
                powerProduction *= TraitBonuses.PowerProductionMult;
            }

            if (data.multiplyPowerByCharacters)
            {
                // Scales power by how many characters are present, so an empty building gives
                // zero.
                powerProduction *= characters.Count;
            }

            return powerProduction;
        }
    }
    public float manaProduction
    {
        get
        {
            // The research mana multiplier applies only to producers. Additive mode grows linearly
            // and otherwise the factor compounds. For example, with 0.5 per upgrade, 10 per second
            // and level 2, additive gives 20 and compounding gives 2.5.
            float multiplier = data.manaProducedPerSec > 0f ? ResearchBonuses.ManaMultiplier : 1f;
            if (data.isManaMultiplierAdditive)
            {
                return (data.manaProductionMultiplierPerUpgrade * level + 1f) * data.manaProducedPerSec * multiplier;
            }
            else
            {
                return (Mathf.Pow(data.manaProductionMultiplierPerUpgrade, level)) * data.manaProducedPerSec * multiplier;
            }
        }
    }
    public float pollution
    {
        get
        {
            // Uses the rounded compound power factor and an additive factor over both upgrade
            // paths. Polluters pay 1.2 times until Pollution_Controls is researched. The recipe
            // multiplier and the trait cleaning multiplier then apply, the latter to negative
            // values only.
            return (data.pollution * Mathf.RoundToInt(Mathf.Pow(data.powerProductionMultiplierPerUpgrade, level)) * (1f + (data.powerProductionAdditivePerUpgrade * (level + level2))))
                    * ((data.pollution > 0f && !Toolbox.instance.researchManager.CheckIfHasResearched(ResearchType.Pollution_Controls)) ? 1.2f : 1f)
                    * pollutionMult * traitPollutionMult;
        }
    }
    private float traitPollutionMult
    {
        get
        {
            // Only negative pollution, which means cleaning, is scaled by the trait cleaning rate.
            return (data.pollution < 0f) ? TraitBonuses.PollutionCleaningRateMult : 1f;
        }
    }
    public int currResource
    {
        get
        {
            // Buildings with no output slots read as 0 instead of failing.
            if (currResources.Length == 0)
            {
                return 0;
            }
            return currResources[0];
        }
    }
    public bool doesNotProduceResources
    {
        get
        {
            return currResources.Length == 0;
        }
    }
    /// <summary>
    /// Output not yet claimed by characters coming to take it. The print only logs the array
    /// lengths when index is out of range; the subtraction still runs afterwards.
    /// </summary>
    public int currResourcesWithJobs(int index)
    {
        if (index >= currResources.Length || index >= peopleComingToTake.Length)
        {
            print(name + ":" + index + "/" + currResources.Length + "||" + peopleComingToTake.Length);
        }
        return currResources[index] - peopleComingToTake[index];
    }
    public int resourceMax
    {
        get { return resourcesMax[0]; }
        set { resourcesMax[0] = value; }
    }
    public int produceAmts(int i)
    {
        return baseProduceAmt[i] + bonusProduceAmt[i];
    }
    /// <summary>
    /// Input stock including deliveries already on the way.
    /// </summary>
    public int currConsumablesWithJobs(int index)
    {
        return currConsumables[index] + peopleComingToDeposit[index];
    }
    public float storageAmt
    {
        get
        {
            // Storage capacity doubles per level. For example, 50 at level 3 gives 400.
            return Mathf.Pow(2, level) * data.storageAmt;
        }
    }
    public int currFuelWithJobs
    {
        get
        {
            return currFuel + peopleComingToDepositFuel;
        }
    }
    /// <summary>
    /// The first assigned character, or null when none are assigned.
    /// </summary>
    public Character assignedCharacter
    {
        get
        {
            if (assignedCharacters.Count <= 0)
            {
                return null;
            }
            return assignedCharacters[0];
        }
    }
    public bool hasRecipe
    {
        get
        {
            return recipe != null;
        }
    }
    public int water
    {
        // Alias for input slot 0, so both accessors need at least one input slot.
        get
        {
            return currConsumables[0];
        }
        set
        {
            currConsumables[0] = value;
        }
    }
    public int waterWithJobs
    {
        get
        {
            // Water still free for newcomers. Bars count their drink output, others count input
            // slot 0, and both subtract current users and those on their way. For example, 5
            // units, 1 user and 2 incoming leave 2.
            int charactersCount = characters.Count;
            if (buildingType == BuildingType.Bar)
            {
                return currResource - charactersCount - peopleComingHereForWater;
            }
            return currConsumables[0] - charactersCount - peopleComingHereForWater;
        }
    }
    public int freeSpots
    {
        get
        {
            // Counts spots that are unoccupied and active in the hierarchy, minus characters
            // already heading here, so the result can be negative.
            int free = 0;
            foreach (StandHere spot in standHere)
            {
                if (!spot.isOccupied && spot.gameObject.activeInHierarchy)
                {
                    free++;
                }
            }
            return free - peopleComingHereToInteract;
        }
    }
    public int freeDrinkSpots
    {
        get
        {
            int free = 0;
            foreach (DrinkHere spot in drinkHere)
            {
                if (!spot.isOccupied && spot.gameObject.activeInHierarchy)
                {
                    free++;
                }
            }
            return free - peopleComingHereForWater;
        }
    }
    /// <summary>
    /// Returns the first unoccupied, active spot in array order, or null when every spot is taken
    /// or inactive.
    /// </summary>
    public StandHere GetAvailableStandHereSpot()
    {
        foreach (StandHere spot in standHere)
        {
            if (!spot.isOccupied && spot.gameObject.activeInHierarchy)
            {
                return spot;
            }
        }
        return null;
    }
    public Vector3[] gridLocalPositions
    {
        get
        {
            // Converts each cell into the airship's local frame through Air.instance, which must
            // exist.
            Vector3[] gridLocalPositions = new Vector3[gridPositions.Length];
            for (int i = 0; i < gridLocalPositions.Length; i++)
            {
                gridLocalPositions[i] = Air.instance.airBuildings.InverseTransformPoint(gridPositions[i]);
            }
            return gridLocalPositions;
        }
    }

    public Vector3 CenterPosition
    {
        get
        {
            // A 1x1 building uses its position. Larger ones average their cells; for example, a
            // 2x2 at (0,0), (1,0), (0,1), (1,1) gives (0.5, 0, 0.5).
            if (size.x == 1 && size.y == 1)
            {
                return position;
            }

            Vector3 gridAvg = Vector3.zero;
            for (int i = 0; i < gridPositions.Length; i++)
            {
                gridAvg += gridPositions[i];
            }
            gridAvg /= gridPositions.Length;
            return gridAvg;
        }
    }

    public bool isBuiltByDefault
    {
        get
        {
            return builtByDefault != null;
        }
    }

    public bool isAFarmAndNextToSprinkler
    {
        get
        {
            // For Farm types this dereferences farm, which Awake fills from the Farm component.
            return data.buildingType == BuildingType.Farm && farm.sprinklers.Count > 0;
        }
    }

    /// <summary>
    /// Awake assigns each of these only for its matching building type, so they are null on every
    /// other type.
    /// </summary>
    public Farm farm { get; private set; }
    public Sprinkler sprinkler { get; private set; }
    public Teleporter teleporter { get; private set; }
    public Homestead homestead { get; private set; }

    /// <summary>
    /// Records each character once. ResetUnreachableCharacterList empties the record whenever the
    /// building moves or rotates, or research completes.
    /// </summary>
    [ContextMenu("ShowPathNotFoundWarning")]
    public void ShowPathNotFoundWarning(Character c)
    {
        if (!charactersThatCouldNotMoveHere.Contains(c))
        {
            charactersThatCouldNotMoveHere.Add(c);
        }
    }

    public void AddFatalErrorWarning()
    {
    }

    private void ResetUnreachableCharacterList()
    {
        // Assigns a new list, so other holders of the old list keep the old contents.
        charactersThatCouldNotMoveHere = new List<Character>();
    }

    /// <summary>
    /// Caches components, moves the root yaw onto buildingObj, reparents air buildings, then
    /// registers the building unless it is a ghost, sits in a non-game scene or has a position x of
    /// 9000 or more. The boxCollider must be cached before setRotationY runs, because that method
    /// reads the cached original size.
    /// </summary>
    private void Awake()
    {
        index = Toolbox.getIndex(name);
        boxCollider = GetComponentInChildren<BoxCollider>();

        navMeshObstacle = GetComponent<NavMeshObstacle>();
        if (navMeshObstacle == null)
        {
            navMeshObstacle = buildingObj.GetComponent<NavMeshObstacle>();
        }

        standHere = GetComponentsInChildren<StandHere>(true);
        drinkHere = GetComponentsInChildren<DrinkHere>();
        blockEntity = GetComponent<BlockEntity>();
        shootEntity = GetComponent<ShootEntity>();
        addConsumables = GetComponentInChildren<AddConsumables>();

        if (depositHere.Length == 0)
        {
            depositHere = GetComponentsInChildren<DepositHere>();
        }

        builtByDefault = GetComponent<BuiltByDefault>();
        // Looks only at direct children of buildingObj, taking the first Animator found inside one
        // of them.
        foreach (Transform t in buildingObj)
        {
            animator = t.GetComponentInChildren<Animator>();
            if (animator != null)
            {
                break;
            }
        }
        if (buildingType != BuildingType.Air_Engine)
        {
            wheel = GetComponentInChildren<RotateScript>();
        }
        if (buildingType == BuildingType.Mill || buildingType == BuildingType.Desalination_Plant)
        {
            // Indexes the second RotateScript, so Mills and Desalination Plants must contain at
            // least two.
            this.wheel2 = (GetComponentsInChildren<RotateScript>() [1]);
        }
        // Captured before setRotationY below, so rotated sizes are always derived from the
        // unrotated prefab box.
        this.boxCollOriginalSize = boxCollider.size;
        this.boxCollOriginalCenter = boxCollider.center;

        if (buildingType == BuildingType.Farm || buildingType == BuildingType.Aquafarm)
        {
            this.farm = GetComponent<Farm>();
        }
        this.isFarm = this.farm != null;

        if (buildingType == BuildingType.Sprinkler)
        {
            this.sprinkler = GetComponent<Sprinkler>();
        }

        if (buildingType == BuildingType.Teleporter)
        {
            teleporter = GetComponent<Teleporter>();
        }
        if (buildingType == BuildingType.Homestead)
        {
            homestead = GetComponent<Homestead>();
        }
        if (buildingType == BuildingType.House || data.canStack)
        {
            house = GetComponent<House>();
        }
        if (Scenes.isMainMenu && this.audioSource != null)
        {
            this.audioSource.enabled = false;
        }

        if (this.audioSource != null)
        {
            maxAudioVolume = this.audioSource.volume;
        }
        // The yaw is kept on buildingObj and the root is reset, so the root axes used by square
        // grid and neighbour lookups stay unrotated.
        setRotationY(Mathf.RoundToInt(transform.eulerAngles.y));
        transform.rotation = Quaternion.identity;
        // Air buildings are parented to the airship, pinned to local height 0 and given its
        // rotation.
        if (isInAir && !isGhost)
        {
            transform.SetParent(Air.instance.airBuildings);
            transform.localPosition = new Vector3(transform.localPosition.x, 0f, transform.localPosition.z);
            transform.rotation = Air.instance.airBuildings.rotation;
        }

        if (!Scenes.isMainMenu && !Scenes.isTDIsland && !Scenes.isBuildPlayerBaseOrRocketCinematic && !isGhost && transform.position.x < 9000)
        {
            // Buildings placed with skipInitialize only compute their cells and are not registered
            // with grids or manager lists.
            if (isBuiltByDefault && builtByDefault.skipInitialize)
            {
                updateGridPositions();
            }
            else
            {
                initialize();
            }
            // Loads default options. Saved options, if any, are applied by a later call with a
            // list.
            LoadOptions(null);
        }

        if (isInAir && !isGhost && BuildingManager.instance.inBuildingMode && data.isDeck)
        { //when it is about to initialize the deck in mid game
            BuildingManager.instance.UpdateEachDeckGridActiveSelf();
        }
    }

    /// <summary>
    /// Disables itself in cinematic scenes, reparents under the manager when online, caches ocean
    /// adjacency and subscribes the reset handlers. Decks and built-by-default buildings with
    /// disableUpdate turn off Update entirely.
    /// </summary>
    private void Start()
    {
        if (Scenes.isBuildPlayerBaseOrRocketCinematic)
        {
            enabled = false;
            return;
        }

        if (!PhotonNetwork.OfflineMode && BuildingManager.instance != null)
        {
            transform.SetParent(BuildingManager.instance.transform);
        }
        isAdjacentToOcean = CheckIfAdjancentToOcean();

        if (data.isDeck)
        {
            enabled = false;
        }
        if (isBuiltByDefault && builtByDefault.disableUpdate)
        {
            enabled = false;
        }
        if (data.range > 0f && isGhost)
        {
            rangeCircle.gameObject.SetActive(true);
        }

        // Moving or rotating clears the unreachable-character list, so characters get another
        // chance to path here.
        onRotate += ResetUnreachableCharacterList;
        onMove += ResetUnreachableCharacterList;

        // Storage capacity is recalculated here only after the toolbox has started, which covers
        // buildings placed during play.
        if (Toolbox.instance.hasStarted)
        {
            if (data.storageType == ResourceType.Power)
            {
                Toolbox.instance.underwater.RecalculateMaxPower();
            }
            else if (data.storageType == ResourceType.Mana)
            {
                WizardManager.instance.RecalculateMaxMana();
            }
        }

        if (Scenes.isGameScene)
        {
            Toolbox.instance.researchManager.onResearchComplete += ResetUnreachableCharacterList;
        }

        if (!isGhost)
        {
            if (data.buildingType == BuildingType.Giant_Bird_Nest)
            {
                onOutputIncreased += Toolbox.instance.storyObjects.giantBirdNest.UpdateVisualBirdCount;
                onOutputDecreased += Toolbox.instance.storyObjects.giantBirdNest.UpdateVisualBirdCount;
                // The nest pushes visual updates on every output change and gets a back reference
                // to this building.
                Toolbox.instance.storyObjects.giantBirdNest.bs = this;
            }
            else if (data.buildingType == BuildingType.Christmas_Tree && !Game.current.hasBuiltChristmasTreeBefore)
            {
                Game.current.hasBuiltChristmasTreeBefore = true;
                SnowManager.instance.EnableSnow();
            }
            else if (data.buildingType == BuildingType.Fairy_Light_Controller && !Game.current.hasBuiltFairyLightControllerBefore)
            {
                Game.current.hasBuiltFairyLightControllerBefore = true;
                FaerieLightManager.instance.ToggleFairyLights();
            }
            else if (data.buildingType == BuildingType.Large_Antenna)
            {
                // A single static value: power 25 gives 1.25. Deleting any antenna sets it back to
                // 1.
                ResearchBonuses.MeteorMagnetSpeedMultFromLargeAntenna = (100 + (float)data.power) / 100f;
                onDelete += () =>
                {
                    ResearchBonuses.MeteorMagnetSpeedMultFromLargeAntenna = 1f;
                };
            }
        }
    }

    /// <summary>
    /// Sizes every slot array from data. Outputs are empty when nothing is produced, or when a
    /// crafter has no recipe yet. Input arrays are new copies, so per-building changes to capacity
    /// leave the shared BuildingData untouched.
    /// </summary>
    public void initializeArrays()
    {
        if (data.resourceProduced == ItemType.None && !data.canCraftItems)
        {
            resourcesProduced = new ItemType[0];
        }
        else if (data.canCraftItems && !hasRecipe)
        {
            resourcesProduced = new ItemType[0];
        }
        else
        {
            resourcesProduced = new ItemType[] { data.resourceProduced };
        }

        baseProduceAmt = new int[data.produceAmts.Length];
        bonusProduceAmt = new int[data.produceAmts.Length];
        // produceAmts values go into the base array, and the bonus array starts at zero.
        for (int i = 0; i < data.produceAmts.Length; i++)
        {
            baseProduceAmt[i] = data.produceAmts[i];
        }

        ResetMaxResourcesToDefault();
        RecalculateMaxResources();

        resourcesConsumed = new ItemType[data.resourcesConsumed.Length];
        consumeAmts = new int[data.consumeAmts.Length];
        consumeMax = new int[data.consumeMax.Length];
        Array.Copy(data.resourcesConsumed, resourcesConsumed, data.resourcesConsumed.Length);
        Array.Copy(data.consumeAmts, consumeAmts, data.consumeAmts.Length);
        Array.Copy(data.consumeMax, consumeMax, data.consumeMax.Length);
        currConsumables = new int[resourcesConsumed.Length];
        peopleComingToDeposit = new int[resourcesConsumed.Length];
        // One fresh list per input slot, parallel to peopleComingToDeposit.
        peopleNamesComingToDeposit = new List<Character>[peopleComingToDeposit.Length];
        for (int i = 0; i < peopleNamesComingToDeposit.Length; i++)
        {
            peopleNamesComingToDeposit[i] = new List<Character>();
        }

        currResources = new int[resourcesProduced.Length];
        peopleComingToTake = new int[resourcesProduced.Length];
        peopleNamesComingToTake = new List<Character>[peopleComingToTake.Length];
        for (int i = 0; i < peopleNamesComingToTake.Length; i++)
        {
            peopleNamesComingToTake[i] = new List<Character>();
        }

        // Buildings with one fixed output get a recipe built from it, which resizes the arrays
        // again through SetRecipeLocally.
        if (data.createSingleRecipeFromOutput)
        {
            SetRecipeLocally(new Recipe(data.resourceProduced), false);
        }

        if (light != null)
        {
            // The light joins the Sun's list and is turned on only at night when placed during
            // play.
            Sun.instance.lights.Add(light);
            if (Scenes.isGameScene && Toolbox.instance.hasStarted)
            {
                light.gameObject.SetActive(!Sun.instance.isDay);
            }
        }
    }

    public string GetStateString()
    {
        // For No_Animals, ranch and reef types name their ranch animal. Other types name
        // coopAnimal in yellow. Any other state uses its enum name as a localization key.
        if (state == BuildingState.No_Animals)
        {
            if (data.isRanchOrCoralReef)
            {
                return string.Format(LoadMessageStrings.GetKey("No {0}"), Item.GetNameAndSprite(data.ranchAnimal));
            }
            return "<color=yellow>" + string.Format(LoadMessageStrings.GetKey("No {0}"), Item.GetNameAndSprite(coopAnimal)) + "</color>";
        }
        return LoadMessageStrings.GetKey(state.ToString());
    }

    public bool hasAvailableJobToDeliverInputsHere
    {
        get
        {
            // True when any open job delivers here, whatever the item.
            foreach (Job j in Toolbox.instance.jobManager.availableJobs)
            {
                if (j.destination == this)
                {
                    return true;
                }
            }
            return false;
        }
    }

    private void ResetMaxResourcesToDefault()
    {
        // Copies data.resourcesMax into a new array, so later per-building edits do not change the
        // shared data.
        resourcesMax = new int[data.resourcesMax.Length];
        for (int i = 0; i < data.resourcesMax.Length; i++)
        {
            resourcesMax[i] = data.resourcesMax[i];
        }
    }
    public bool hasAvailableInputs
    {
        get
        {
            // True when any input slot is below capacity. With no input slots it returns false.
            for (int i = 0; i < currConsumables.Length; i++)
            {
                if (currConsumables[i] < consumeMax[i])
                {
                    return true;
                }
            }
            return false;
        }
    }

    public void RecalculateMaxResources()
    {
        if (buildingType == BuildingType.Oil_Rig)
        {
            // Only Oil Rigs are recalculated: back to the default, then ten times larger after
            // Oil_Rig_3 research.
            ResetMaxResourcesToDefault();
            if (Toolbox.instance.researchManager.CheckIfHasResearched(ResearchType.Oil_Rig_3))
            {
                resourcesMax[0] *= 10;
            }
        }
    }

    public Deck deck
    {
        get
        {
            // Looked up on first use and then reused.
            if (this._deck == null)
            {
                _deck = GetComponent<Deck>();
            }
            return this._deck;
        }
    }

    private void SetGridButton()
    {
        // Finds the grid cell at the current position; the result is null when no cell matches.
        gridButton = BuildingManager.instance.getGridAtPosition(position);
    }

    /// <summary>
    /// Builds the arrays, finds the cell and island, then claims grid cells and joins manager
    /// lists. Afterwards it renames itself, saves and rebuilds the navmesh. It must run after the
    /// transform holds its final position, because cells are computed from it.
    /// </summary>
    public void initialize()
    {
        initializeArrays();
        // A recipe set during initializeArrays has already set baseDuration through
        // RecalculateRecipe, so the data value only applies without one.
        if (!hasRecipe)
        {
            baseDuration = data.duration;
        }

        BuildingManager bm = BuildingManager.instance;

        if (buildingType == BuildingType.Farm)
        {
            bubbleIcon.sprite = Inventory.instance.getItemData(ItemType.Seeds).icon;
            bubble.SetActive(true);
        }
        else if (buildingType == BuildingType.Aquafarm)
        {
            bubbleIcon.sprite = Inventory.instance.getItemData(ItemType.Kelp).icon;
            bubble.SetActive(true);
        }

        position = transform.position;
        SetGridButton();

        if (gridButton != null)
        {
            island = gridButton.island;
        }
        else
        {
            // A missing cell is logged and flagged, and island keeps its previous value.
            Debug.LogError(name + " has no grid at " + position.ToString() + "\nIsland may be set incorrectly");
            hasNoGridButton = true;
        }

        if (data.isDeck)
        {
            // Decks register as decks on their cell and rebuild fences. Bridges turn to face
            // across their cell.
            bm.decks.Add(deck);
            bm.buildingListCache.AddDeck(deck);
            gridButton.SetDeck(deck);
            if (buildingType == BuildingType.Bridge)
            {
                deck.transform.eulerAngles = new Vector3(0f, gridButton.transform.eulerAngles.y - 90f, 0f);
            }
            deck.recalculateFences(true);
            updateGridPositions();
        }
        else
        {
            updateGridPositions();
            // Every covered cell points at this building, so lookups on any cell of a large
            // building find it.
            foreach (Vector3 v in this.gridPositions)
            {
                bm.getGridAtPosition(v).SetBuilding(this);
            }
            bm.AddBuilding(this);
            if (buildingType == BuildingType.Sushi_Fountain)
            {
                bm.sushiFountains.Add(this);
            }
            else if (buildingType == BuildingType.Rune)
            {
                bm.runes.Add(this);
            }
            else if (buildingType == BuildingType.Homestead)
            {
                bm.homesteads.Add(this);
            }
            else if (buildingType == BuildingType.Seagull_Perch)
            {
                bm.seagullPerches.Add(this);
            }
            else if (buildingType == BuildingType.Anemone)
            {
                bm.clownfishPerches.Add(this);
            }
            else if (buildingType == BuildingType.Parrot_House)
            {
                // These three branches add the parrotHouse field, not this building, to their
                // lists.
                bm.parrotHouses.Add(parrotHouse);
            }
            else if (buildingType == BuildingType.Seagull_Feeder)
            {
                bm.seagullFeeders.Add(parrotHouse);
            }
            else if (buildingType == BuildingType.Clownfish_Feeder)
            {
                bm.clownfishFeeders.Add(parrotHouse);
            }
            else if (buildingType == BuildingType.House || buildingType == BuildingType.Shanty_House || buildingType == BuildingType.Homestead)
            {
                Toolbox.instance.houseManager.RecalculateMaxHousing();
            }
            else if (buildingType == BuildingType.Bone_Altar)
            {
                // The game flag guards this, so the witch trader spawns only the first time a Bone
                // Altar is placed.
                if (!Game.current.hasMetEnchantedWitch)
                {
                    Game.current.hasMetEnchantedWitch = true;
                    Toolbox.instance.boatManager.SpawnWitchTrader();
                }
            }
            else if (buildingType == BuildingType.Watchtower && !Game.current.hasBuiltWatchtower)
            {
                Game.current.hasBuiltWatchtower = true;
                // Creates the wizard island if it is missing, then plays its cinematic once.
                if (Toolbox.instance.wizardIsland == null)
                {
                    Toolbox.instance.onTriggerEnterInstantiateWizardIsland.InstantiateObj();
                }
                Toolbox.instance.wizardIsland.wizardIslandCinematic.PlayCinematic();
            }
        }

        // Indexes are renumbered before the name is built, so the name carries the updated index.
        bm.updateAllBuildingIndexes();
        name = data.prefab.name + "-" + index;

        if (bm.saveBuildingsAndUpdateNavMesh)
        {
            bm.saveBuildings();
            if (Toolbox.instance.hasStarted)
            {
                // No build sound for these three types.
                if (data.buildingType != BuildingType.Giant_Bird_Nest && data.buildingType != BuildingType.Moon_Pit && data.buildingType != BuildingType.Moonforge)
                {
                    AudioPlayer.PlaySound(data.isDeck ? bm.buildDeckSnd : bm.buildStructureSnd);
                }
                // Below a height of -5 only the underwater navmesh is rebuilt; otherwise only the
                // surface one.
                if (position.y < -5f)
                {
                    Toolbox.instance.navMeshManagerUnderwater.updateNavMesh();
                }
                else
                {
                    Toolbox.instance.navMeshManager.updateNavMesh();
                }
            }
        }
    }

    /// <summary>
    /// Keeps the same fraction done when duration changes. For example, half done at 20 seconds,
    /// with the duration then dropping to 10, leaves elapsed at 5. progress starts at -1, so
    /// nothing changes before the first Update.
    /// </summary>
    public void RecalculateElapsedDuration()
    {
        if (progress >= 0f)
        {
            elapsed = progress * duration;
        }
    }

    /// <summary>
    /// Lists one world position per cell. Square buildings step along the unrotated root axes, and
    /// rectangular ones along buildingObj's rotated axes. For example, a 2x1 turned 90 degrees gets
    /// its position and its position plus (0, 0, -1).
    /// </summary>
    public void updateGridPositions()
    {
        position = transform.position;
        gridPositions = new Vector3[size.x * size.y];
        for (int i = 0; i < size.x; i++)
        {
            for (int j = 0; j < size.y; j++)
            {
                if (size.x == size.y)
                {
                    gridPositions[i * size.y + j] = position + (transform.right * i) + (transform.forward * j);
                }
                else
                {
                    gridPositions[i * size.y + j] = position + (buildingObj.transform.right * i) + (buildingObj.transform.forward * j);
                }
            }
        }
    }

    /// <summary>
    /// Looks one unit along each root axis. A building that covers more than one of these cells is
    /// added once per cell.
    /// </summary>
    public List<BuildingScript> Get4AdjacentBuildings(BuildingType buildingTypeToLookFor = BuildingType.None)
    {
        List<BuildingScript> availableAdjBuildings = new List<BuildingScript>();

        BuildingScript buildingCache = BuildingManager.instance.GetBuildingAtPositionImproved(position + transform.right);
        if (buildingCache != null)
        {
            availableAdjBuildings.Add(buildingCache);
        }
        buildingCache = BuildingManager.instance.GetBuildingAtPositionImproved(position - transform.right);
        if (buildingCache != null)
        {
            availableAdjBuildings.Add(buildingCache);
        }
        buildingCache = BuildingManager.instance.GetBuildingAtPositionImproved(position + transform.forward);
        if (buildingCache != null)
        {
            availableAdjBuildings.Add(buildingCache);
        }
        buildingCache = BuildingManager.instance.GetBuildingAtPositionImproved(position - transform.forward);
        if (buildingCache != null)
        {
            availableAdjBuildings.Add(buildingCache);
        }

        if (buildingTypeToLookFor != BuildingType.None)
        {
            // Filters backwards so RemoveAt does not skip the entry that moves into the freed
            // index.
            for (int i = availableAdjBuildings.Count - 1; i >= 0; i--)
            {
                if (availableAdjBuildings[i].buildingType != buildingTypeToLookFor)
                {
                    availableAdjBuildings.RemoveAt(i);
                }
            }
        }

        return availableAdjBuildings;
    }

    public List<BuildingScript> Get8AdjacentBuildings(BuildingType buildingTypeToLookFor = BuildingType.None)
    {
        // Starts from the unfiltered four neighbours, adds the diagonals and then applies the type
        // filter once to all eight.
        List<BuildingScript> availableAdjBuildings = new List<BuildingScript>(Get4AdjacentBuildings());
        BuildingScript buildingCache = BuildingManager.instance.GetBuildingAtPositionImproved(position + transform.right + transform.forward);
        if (buildingCache != null)
        {
            availableAdjBuildings.Add(buildingCache);
        }
        buildingCache = BuildingManager.instance.GetBuildingAtPositionImproved(position - transform.right + transform.forward);
        if (buildingCache != null)
        {
            availableAdjBuildings.Add(buildingCache);
        }
        buildingCache = BuildingManager.instance.GetBuildingAtPositionImproved(position + transform.right - transform.forward);
        if (buildingCache != null)
        {
            availableAdjBuildings.Add(buildingCache);
        }
        buildingCache = BuildingManager.instance.GetBuildingAtPositionImproved(position - transform.right - transform.forward);
        if (buildingCache != null)
        {
            availableAdjBuildings.Add(buildingCache);
        }

        if (buildingTypeToLookFor != BuildingType.None)
        {
            for (int i = availableAdjBuildings.Count - 1; i >= 0; i--)
            {
                if (availableAdjBuildings[i].buildingType != buildingTypeToLookFor)
                {
                    availableAdjBuildings.RemoveAt(i);
                }
            }
        }

        return availableAdjBuildings;
    }




    public void showEbutton(bool isActive)
    {
        eButton.SetActive(isActive);
    }

    /// <summary>
    /// Fills inputs and fuel to capacity and fires the matching events, so listeners refresh as if
    /// real items had been added.
    /// </summary>
    public void RefillInputResourcesDebug()
    {
        for (int i = 0; i < currConsumables.Length; i++)
        {
            currConsumables[i] = consumeMax[i];
        }
        onResourcesAmountChanged?.Invoke();
        onInputIncreased?.Invoke();

        currFuel = data.maxFuel;
        onFuelAmountChanged?.Invoke();
    }

    public void RefillOutputResourcesDebug()
    {
        for (int i = 0; i < currResources.Length; i++)
        {
            currResources[i] = resourcesMax[i];
        }
        onResourcesAmountChanged?.Invoke();
        onOutputIncreased?.Invoke();
    }

    public void justLoaded()
    {
    }

    /// <summary>
    /// Removes the effects of a building being destroyed. Houses remove their power, times stack
    /// height plus one, from the maximum of resource bar 1. Power and mana storages trigger a
    /// recalculation. Every assigned drone is removed.
    /// </summary>
    public void doDestroyUniqueOperations()
    {
        if (buildingType == BuildingType.House || buildingType == BuildingType.Shanty_House || buildingType == BuildingType.Homestead)
        {
            int power = (house == null) ? this.power : this.power * (house.height + 1);
            ResourceManager.instance.resourceBars[1].barScript.decreaseMaxValue(power);
            Toolbox.instance.houseManager.RecalculateMaxHousing();
        }
        else if (data.storageType == ResourceType.Power)
        {
            Toolbox.instance.underwater.RecalculateMaxPower();
        }
        else if (data.storageType == ResourceType.Mana)
        {
            WizardManager.instance.RecalculateMaxMana();
        }
        DeleteDrones();
    }

    private void DeleteDrones()
    {
        foreach (Parrot p in assignedDrones)
        {
            Toolbox.instance.birdManager.droneManager.RemoveParrot(p);
        }
        // A new list is assigned after each drone has been removed from the drone manager.
        assignedDrones = new List<Parrot>();
    }

    /// <summary>
    /// Produces one cycle of every output slot, times productionMultiplier. With a recipe, each
    /// slot rolls separately against its percentage from rarityEntity. Feeder outputs spawn
    /// creatures using the recipe index instead of adding items.
    /// </summary>
    public void InstantlyProduceOutput(int productionMultiplier = 1)
    {
        for (int i = 0; i < resourcesProduced.Length; i++)
        {
            bool canProduceResourceAtThisIndex = true;
            if (recipe != null)
            {
                canProduceResourceAtThisIndex = UnityEngine.Random.Range(0, 100) < rarityEntity.GetChances()[i];
            }
            if (canProduceResourceAtThisIndex)
            {
                if (resourcesProduced[i] == ItemType.Seagull_Feeder)
                {
                    for (int j = 0; j < produceAmts(i) * productionMultiplier; j++)
                    {
                        Toolbox.instance.birdManager.seagullManager.SpawnNewParrot(position + new Vector3(0f, 1f, 0f), recipe.index);
                    }
                }
                else if (resourcesProduced[i] == ItemType.Clownfish_Feeder)
                {
                    for (int j = 0; j < produceAmts(i) * productionMultiplier; j++)
                    {
                        Toolbox.instance.birdManager.clownfishManager.SpawnNewParrot(position + new Vector3(0f, 1f, 0f), recipe.index);
                    }
                }
                else
                {
                    insertOutputResource(i, produceAmts(i) * productionMultiplier);
                }
            }
        }
    }

    /// <summary>
    /// Checks inputs first, then outputs, then fuel, returning the first match. Length guards cover
    /// slot arrays that are shorter than the type arrays.
    /// </summary>
    public int GetItemCount(ItemType itemType)
    {
        int index = 0;
        foreach (ItemType consumableType in resourcesConsumed)
        {
            if (consumableType == itemType && currConsumables.Length > index)
            {
                return currConsumables[index];
            }
            index++;
        }

        index = 0;

        foreach (ItemType resourceType in resourcesProduced)
        {
            if (resourceType == itemType && currResources.Length > index)
            {
                return currResources[index];
            }
            index++;
        }

        if (currFuel > 0 && itemType == data.fuelConsumed)
        {
            return currFuel;
        }

        return 0;
    }

    /// <summary>
    /// Only output slots are checked, and the first slot of that type wins.
    /// </summary>
    public int GetItemCountInOutputs(ItemType itemType)
    {
        int index = 0;
        foreach (ItemType resourceType in resourcesProduced)
        {
            if (resourceType == itemType)
            {
                return currResources[index];
            }
            index++;
        }
        return 0;
    }

    public bool isUpgradePath1LockedByResearch
    {
        get
        {
            return data.upgrade1Requirement != null && !Toolbox.instance.researchManager.CheckIfHasResearched(data.upgrade1Requirement.researchType);
        }
    }

    public bool isUpgradePath2LockedByResearch
    {
        get
        {
            return data.upgrade2Requirement != null && !Toolbox.instance.researchManager.CheckIfHasResearched(data.upgrade2Requirement.researchType);
        }
    }

    /// <summary>
    /// Raises the first path after checking path exclusivity, research, maximum level and cost. The
    /// cost uses the current level, so level 0 pays UpgradeCosts[0]. maxLevel 0 means the building
    /// cannot be upgraded.
    /// </summary>
    public bool TryToUpgrade()
    {
        if (data.isSingleUpgradePath && level2 > 0)
        {
            MessageScript.instance.DisplayMessageWithKey("Cannot upgrade as it was upgraded with something else.", "", "", 2f);
            return false;
        }
        if (isUpgradePath1LockedByResearch)
        {
            MessageScript.instance.DisplayMessageWithKey("ResearchXToUnlock", data.upgrade1Requirement.displayName, "", 2f);
            return false;
        }

        if (data.maxLevel - level > 0)
        {
            CostData costData = data.UpgradeCosts[level];
            if (Inventory.instance.CheckIfEnoughItems(costData.itemData.itemType, costData.cost, true))
            {
                upgrade();
                UpdateInfoPanelIfSelectedThis();
                return true;
            }
            else
            {
                return false;
            }
        }
        else if (data.maxLevel == 0)
        {
            ObjectPool.createTextWithKey("Cannot be upgraded");
            return false;

        }
        else
        {
            ObjectPool.createTextWithKey("Upgrade maxed");
            return false;
        }
    }

    /// <summary>
    /// Same flow as TryToUpgrade for the second path, using level2, maxLevel2 and UpgradeCosts2.
    /// </summary>
    public bool TryToUpgrade2()
    {
        if (data.isSingleUpgradePath && level > 0)
        {
            MessageScript.instance.DisplayMessageWithKey("Cannot upgrade as it was upgraded with something else.", "", "", 2f);
            return false;
        }
        if (isUpgradePath2LockedByResearch)
        {
            MessageScript.instance.DisplayMessageWithKey("ResearchXToUnlock", data.upgrade2Requirement.displayName, "", 2f);
            return false;
        }

        if (data.maxLevel2 - level2 > 0)
        {
            CostData costData = data.UpgradeCosts2[level2];
            if (Inventory.instance.CheckIfEnoughItems(costData.itemData.itemType, costData.cost, true))
            {
                Upgrade2();
                UpdateInfoPanelIfSelectedThis();
                return true;
            }
            else
            {
                return false;
            }
        }
        else if (data.maxLevel2 == 0)
        {
            ObjectPool.createTextWithKey("Cannot be upgraded");
            return false;

        }
        else
        {
            ObjectPool.createTextWithKey("Upgrade maxed");
            return false;
        }
    }

    /// <summary>
    /// Broadcasts to every client, including this one.
    /// </summary>
    public void Upgrade2()
    {
        if (PhotonNetwork.OfflineMode)
        {
            Upgrade2Rpc();
        }
        else
        {
            photonView.RPC("Upgrade2Rpc", RpcTarget.All, new object[] { });
        }
    }

    [PunRPC]
    private void Upgrade2Rpc()
    {
        // Checked again on the receiving side, so repeated or late RPCs cannot push level2 past
        // its maximum.
        if (level2 >= data.maxLevel2)
        {
            return;
        }
        level2 += 1;
        if (buildingType == BuildingType.Distiller)
        {
            // Distillers double input and output capacity per level2. If a recipe is set,
            // RecalculateRecipe inside JustUpgradedBuilding then rebuilds these from the recipe.
            consumeMax[0] *= 2;
            resourcesMax[0] *= 2;
        }

        JustUpgradedBuilding();
        buildingUpgradeVisuals.InstantiateUpgradeVisualEffect(1);
    }

    /// <summary>
    /// Buys the next electric level. Its cost is powerUpgradeCosts[powerLevel], and the array
    /// length is the number of electric levels.
    /// </summary>
    public bool TryToUpgradeToElectricVersion()
    {
        if (data.powerUpgradeCosts.Length - powerLevel > 0)
        {
            CostData costData = data.powerUpgradeCosts[powerLevel];
            if (Inventory.instance.CheckIfEnoughItems(costData.itemData.itemType, costData.cost, true))
            {
                UpgradeToElectricVersion();
                UpdateInfoPanelIfSelectedThis();
                return true;
            }
            else
            {
                return false;
            }
        }
        else if (data.powerUpgradeCosts.Length == 0)
        {
            ObjectPool.createTextWithKey("Cannot be upgraded");
            return false;

        }
        else
        {
            ObjectPool.createTextWithKey("Upgrade maxed");
            return false;
        }
    }

    public void UpgradeToElectricVersion()
    {
        if (PhotonNetwork.OfflineMode)
        {
            UpgradeToElectricVersionRpc();
        }
        else
        {
            photonView.RPC("UpgradeToElectricVersionRpc", RpcTarget.All, new object[] { });
        }
    }

    [PunRPC]
    private void UpgradeToElectricVersionRpc()
    {
        // The guard against the cost array length also caps repeated RPCs.
        if (powerLevel >= data.powerUpgradeCosts.Length)
        {
            return;
        }
        powerLevel += 1;
        JustUpgradedBuilding();
        buildingUpgradeVisuals.InstantiateUpgradeVisualEffect(3);
    }

    public void upgrade()
    {
        if (PhotonNetwork.OfflineMode)
        {
            upgradeRpc();
        }
        else
        {
            photonView.RPC("upgradeRpc", RpcTarget.All, new object[] { });
        }
    }

    /// <summary>
    /// Raises the level, applies per-type capacity or timing changes and then runs the shared
    /// refresh. The guard makes extra RPCs harmless once the maximum is reached.
    /// </summary>
    [PunRPC]
    private void upgradeRpc()
    {
        if (level >= data.maxLevel)
        {
            return;
        }
        level += 1;

        if (buildingType == BuildingType.Pump)
        {
            // A Pump that needs no workers at max level doubles its cycle at that level. Otherwise
            // each level adds 2 capacity and takes 1 second off.
            if (data.noWorkersRequiredAtMaxLevel && level == data.maxLevel)
            {
                baseDuration *= 2;
            }
            else
            {
                resourcesMax[0] += 2;
                baseDuration -= 1;
            }
        }
        else if (buildingType == BuildingType.Birdhouse)
        {
            resourcesMax[0] = 4 + level * 2;
        }
        else if (buildingType == BuildingType.Distiller)
        {
            baseDuration /= 2;
        }
        else if (buildingType == BuildingType.Incubator)
        {
            // Incubators gain input and output capacity only up to level 3.
            if (level <= 3)
            {
                resourcesMax[0] += 1;
                consumeMax[0] += 1;
            }
        }
        else if (buildingType == BuildingType.Charcoal_Maker)
        {
            consumeMax[0] += 6;
            resourcesMax[0] += 12;
        }
        else if (buildingType == BuildingType.Plankton_Net)
        {
            resourcesMax[0] *= 3;
        }
        else if (buildingType == BuildingType.Steel_Factory && GameData.hasRebalancingUpdate)
        {
            resourcesMax[0] += 4;
        }
        else if (buildingType == BuildingType.Mana_Converter)
        {
            resourcesMax[0] += 4;
        }
        // Runs after the per-type edits. With a recipe, those edits may be replaced, because the
        // refresh rebuilds capacities from it.
        JustUpgradedBuilding();

        buildingUpgradeVisuals.InstantiateUpgradeVisualEffect(0);

        if (level >= data.maxLevel)
        {
            if (data.buildingType == BuildingType.Gazebo)
            {
                AchievementManager.instance.GainAchievement(AchievementType.MaxedGazeboUpgrade);
            }
        }
    }

    /// <summary>
    /// Reapplies upgrade-based limits after recipe capacities have been rebuilt. For example, a
    /// Miner with data maximum 10 at level 2 gets 30 and 2 extra output per cycle.
    /// </summary>
    private void RecalculateAndApplyUpgradeEffects()
    {
        if (buildingType == BuildingType.Beacon || buildingType == BuildingType.Miner)
        {
            for (int i = 0; i < resourcesMax.Length; i++)
            {
                resourcesMax[i] = data.resourcesMax[i] * (level + 1);
            }
            bonusProduceAmt[0] = level;
        }
        else if (buildingType == BuildingType.Coop && hasRecipe && coopAnimal == ItemType.Baby_Snail)
        {
            for (int i = 0; i < consumeMax.Length; i++)
            {
                // Snail coops hold 4 batches plus one item per level.
                consumeMax[i] = recipe.ingredientCounts[i] * 4 + level;
            }
        }
        else if (buildingType == BuildingType.Booze_Barrel)
        {
            resourcesMax[0] = 4 + level * 2;
        }
        else if (buildingType == BuildingType.Seagull_Feeder || buildingType == BuildingType.Clownfish_Feeder)
        {
            for (int i = 0; i < consumeMax.Length; i++)
            {
                // Feeders hold 3 batches of each ingredient.
                consumeMax[i] = recipe.ingredientCounts[i] * 3;
            }
        }
        else if (buildingType == BuildingType.Clownfish_Feeder)
        {
            for (int i = 0; i < consumeMax.Length; i++)
            {
                consumeMax[i] = recipe.ingredientCounts[i] * level * data.powerPerLevel;
            }
        }
    }


    /// <summary>
    /// Rebuilds recipe capacities, then applies upgrade limits on top, then rescales elapsed with
    /// the new duration. Swapping the first two would let the recipe rebuild overwrite the upgrade
    /// limits.
    /// </summary>
    public void JustUpgradedBuilding()
    {
        RecalculateRecipe();
        RecalculateAndApplyUpgradeEffects();
        RecalculateElapsedDuration();

        if (Toolbox.instance.hasStarted)
        {
            AudioPlayer.PlaySound(BuildingManager.instance.upgradeSnd);
        }

        if (data.storageType == ResourceType.Power)
        {
            Toolbox.instance.underwater.RecalculateMaxPower();
        }
        else if (data.storageType == ResourceType.Mana)
        {
            Toolbox.instance.wizardManager.RecalculateMaxMana();
        }

        onUpgraded?.Invoke();
        BuildingManager.instance.onUpgradedBuilding?.Invoke();
    }

    public void increaseHeight()
    {
        // Only Houses stack, through their House component.
        if (buildingType == BuildingType.House)
        {
            house.increaseHeight();
        }
    }

    public int GetAvailableSpaceAtInputSlotIndex(int inputSlotIndex)
    {
        // Free room in the slot; negative when the slot is over capacity.
        return consumeMax[inputSlotIndex] - currConsumables[inputSlotIndex];
    }
    public int GetAvailableSpaceAtOutputSlotIndex(int outputSlotIndex)
    {
        return resourcesMax[outputSlotIndex] - currResources[outputSlotIndex];
    }
    public bool IsInputSlotFull(int inputSlotIndex)
    {
        // Returns true while the slot still holds less than its capacity.
        return currConsumables[inputSlotIndex] < consumeMax[inputSlotIndex];
    }

    public bool hasPipe
    {
        get
        {
            // Needs a pipe object that is active.
            return pipe != null && pipe.isActiveSelf;
        }
    }
    public BuildingScript buildingSupplyingLiquidByPipe
    {
        get
        {
            // The first supplier in the list, or null when there is none.
            if (buildingsSupplyingLiquidByPipe.Count <= 0)
            {
                return null;
            }
            return buildingsSupplyingLiquidByPipe[0];
        }
    }
    public void AddPipe()
    {
        // Does nothing when the building has no pipe object.
        if (pipe)
        {
            pipeLevel = 1;
            pipe.Activate();
            onAddPipe?.Invoke();
            if (Toolbox.instance.hasStarted)
            {
                AudioPlayer.PlaySound(BuildingManager.instance.addPipeSnd);
            }
            buildingUpgradeVisuals.InstantiateUpgradeVisualEffect(4);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && boxCollider && boxCollider.size.x >= 0.5f && boxCollider.size.y >= 0.5f && boxCollider.size.z >= 0.5f)
        {
            this.isOverlappingWithPlayer = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            this.isOverlappingWithPlayer = false;
        }
    }

    /// <summary>
    /// The parameter can be any item type. The answer is whether any input slot takes it.
    /// </summary>
    public bool IsConsuming(ItemType water)
    {
        for (int i = 0; i < resourcesConsumed.Length; i++)
        {
            if (resourcesConsumed[i] == water)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True when any of the four world-axis neighbour cells has no deck.
    /// </summary>
    public bool CheckIfAdjancentToOcean()
    {
        BuildingManager bm = BuildingManager.instance;
        if (!bm.checkIfGridHasDeck(position + new Vector3(1f, 0f, 0f)))
        {
            return true;
        }
        if (!bm.checkIfGridHasDeck(position + new Vector3(-1f, 0f, 0f)))
        {
            return true;
        }
        if (!bm.checkIfGridHasDeck(position + new Vector3(0f, 0f, 1f)))
        {
            return true;
        }
        if (!bm.checkIfGridHasDeck(position + new Vector3(0f, 0f, -1f)))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Checks all eight neighbouring cells along world axes, comparing the building found there
    /// with bs.
    /// </summary>
    public bool CheckIfAdjacentToBuilding(BuildingScript bs)
    {
        BuildingManager bm = BuildingManager.instance;
        if (bm.GetBuildingAtPosition(position + new Vector3(1f, 0f, 0f)) == bs)
        {
            return true;
        }
        if (bm.GetBuildingAtPosition(position + new Vector3(-1f, 0f, 0f)) == bs)
        {
            return true;
        }
        if (bm.GetBuildingAtPosition(position + new Vector3(0f, 0f, 1f)) == bs)
        {
            return true;
        }
        if (bm.GetBuildingAtPosition(position + new Vector3(0f, 0f, -1f)) == bs)
        {
            return true;
        }
        if (bm.GetBuildingAtPosition(position + new Vector3(1f, 0f, 1f)) == bs)
        {
            return true;
        }
        if (bm.GetBuildingAtPosition(position + new Vector3(-1f, 0f, 1f)) == bs)
        {
            return true;
        }
        if (bm.GetBuildingAtPosition(position + new Vector3(1f, 0f, -1f)) == bs)
        {
            return true;
        }
        if (bm.GetBuildingAtPosition(position + new Vector3(-1f, 0f, -1f)) == bs)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Sends the seed as its enum integer so every client can look it up.
    /// </summary>
    public void setFarmSeed(SeedData seedData, bool insertFourSeeds)
    {
        if (PhotonNetwork.OfflineMode)
        {
            setFarmSeedRpc((int)seedData.seedType, insertFourSeeds);
        }
        else
        {
            photonView.RPC("setFarmSeedRpc", RpcTarget.All, new object[] { (int)seedData.seedType, insertFourSeeds });
        }
    }

    [PunRPC]
    public void setFarmSeedRpc(int seedType, bool insertFourSeeds)
    {
        // Loads the seed and optionally adds four seeds to slot 0. It then sets the input type and
        // recomputes farm capacities.
        this.seedData = Toolbox.instance.seedPanelContainer.getSeedData((SeedType)seedType);
        if (insertFourSeeds)
        {
            currConsumables[0] += 4;
        }
        resourcesConsumed[0] = seedData.consumableRequired;
        RecalculateFarm();
        updateFarmVisuals();
        UpdateInfoPanelIfSelectedThis();
    }

    /// <summary>
    /// Per harvest, each slot makes the seed's product amount, with Pines gaining 1 after
    /// Cake_Decorations. Output holds four harvests and doubles when golden. For example, 3 per
    /// harvest gives 12, or 24 when golden. Input is a single slot of 4, or 8 when golden.
    /// </summary>
    public void RecalculateFarm()
    {
        if (isFarm)
        {
            if (seedData != null)
            {
                for (int i = 0; i < baseProduceAmt.Length; i++)
                {
                    baseProduceAmt[i] = seedData.productAmts;
                    if (seedData.seedType == SeedType.Pine && Toolbox.instance.researchManager.CheckIfHasResearched(ResearchType.Cake_Decorations))
                    {
                        baseProduceAmt[i] = Mathf.RoundToInt(baseProduceAmt[i] + 1);
                    }
                    resourcesMax[i] = 4 * baseProduceAmt[i];
                    if (goldenLevel > 0)
                    {
                        resourcesMax[i] *= 2;
                    }
                }
            }
            consumeMax = new int[] { goldenLevel > 0 ? 8 : 4 };
        }
    }

    public void UpdateInfoPanelIfSelectedThis()
    {
        // Refreshes the info panel only when this building is the selected one.
        if (Toolbox.instance && Toolbox.instance.buildingManager.selectedBuilding == this)
        {
            Toolbox.instance.infoPanel.openPanel(this);
        }
    }

    public void updateFarmVisuals()
    {
        farm.UpdateFarmVisuals();
    }

    /// <summary>
    /// Warns about matching input and output only when asked to and the type is not None, then
    /// routes the change through the RPC.
    /// </summary>
    public void SetStorage(ItemType input, ItemType output, int resourceIndex, bool allowShowWarning)
    {
        if (input == output && input != ItemType.None && allowShowWarning)
        {
            PopupBox.instance.OpenPopupDirectly("You have specified the same input and output resource on this storage.\n\nThe storage will automatically send inputs to the outputs so they can be picked up automatically.", "", "Okay", "", "", 1f);
        }
        if (PhotonNetwork.OfflineMode)
        {
            SetStorageRpc((int)input, (int)output, resourceIndex);
        }
        else
        {
            photonView.RPC("SetStorageRpc", RpcTarget.All, new object[] { (int)input, (int)output, resourceIndex });
        }
    }


    [PunRPC]
    private void SetStorageRpc(int inputInt, int outputInt, int resourceIndex)
    {
        // Ignores slot indexes outside the building's storage slots.
        if (resourceIndex < 0 || resourceIndex >= data.storageSlots)
        {
            return;
        }
        Recipe recipeUsed = recipe;
        // Plain Storage always starts from a new recipe, while others edit the current recipe
        // object in place.
        if (buildingType == BuildingType.Storage || recipeUsed == null)
        {
            recipeUsed = new Recipe();
        }

        ItemType input = (ItemType)inputInt;
        ItemType output = (ItemType)outputInt;
        if (buildingType != BuildingType.Storage_Box)
        {

            if (input != ItemType.None)
            {
                // A fresh array of storageSlots is made with only the chosen slot set, so other
                // input slots return to the enum's default value.
                recipeUsed.ingredients = new ItemType[data.storageSlots];
                recipeUsed.ingredientCounts = new int[data.storageSlots];
                recipeUsed.ingredients[resourceIndex] = input;
            }
            else
            {
                recipeUsed.ingredients = new ItemType[] { };
                recipeUsed.ingredientCounts = new int[] { };
            }
        }

        if (buildingType == BuildingType.Storage_Box)
        {
            // Storage boxes grow their outputs to every slot, filling with None, then mirror
            // outputs into ingredients so each slot takes in what it gives out.
            if (recipeUsed.outputs.Length < data.storageSlots)
            {
                recipeUsed.outputs = new ItemType[data.storageSlots];
                for (int i = 0; i < data.storageSlots; i++)
                {
                    recipeUsed.outputs[i] = ItemType.None;
                }
            }
            recipeUsed.outputs[resourceIndex] = output;
            recipeUsed.outputCounts = new int[recipeUsed.outputs.Length];
            recipeUsed.ingredients = new ItemType[recipeUsed.outputs.Length];
            recipeUsed.ingredientCounts = new int[recipeUsed.outputs.Length];
            for (int i = 0; i < recipeUsed.ingredients.Length; i++)
            {
                recipeUsed.ingredients[i] = recipeUsed.outputs[i];
            }
        }
        else if (output != ItemType.None)
        {
            recipeUsed.outputs = new ItemType[data.storageSlots];
            recipeUsed.outputCounts = new int[data.storageSlots];
            recipeUsed.outputs[resourceIndex] = output;
        }
        else
        {
            recipeUsed.outputs = new ItemType[] { };
            recipeUsed.outputCounts = new int[] { };
        }

        // Counts are saved first because SetRecipeLocally creates new zeroed arrays. They are
        // restored only when the slot count is unchanged.
        int[] previousConsumables = new int[currConsumables.Length];
        for (int i = 0; i < previousConsumables.Length; i++)
        {
            previousConsumables[i] = currConsumables[i];
        }

        int[] previousResources = new int[currResources.Length];
        for (int i = 0; i < previousResources.Length; i++)
        {
            previousResources[i] = currResources[i];
        }

        SetRecipeLocally(recipeUsed, false);

        // Jobs tied to the changed slot are cancelled, since their item may no longer fit it.
        Toolbox.instance.buildingManager.UnassignAllJobsAtThisBuilding(this, resourceIndex);

        if (previousConsumables.Length == currConsumables.Length)
        {
            currConsumables = previousConsumables;
        }
        if (previousResources.Length == currResources.Length)
        {
            currResources = previousResources;
        }
    }

    /// <summary>
    /// Stores the recipe without resizing arrays or resetting progress.
    /// </summary>
    public void SetRecipeOnly(Recipe recipe)
    {
        this.recipe = recipe;
    }

    public void SetFirstDefaultRecipe()
    {
        // Uses the first product in data, so productDatas must not be empty.
        SetRecipe(new Recipe(data.productDatas[0].itemType), true);
    }

    public void SetRecipe(Recipe recipe, bool insertResources)
    {
        if (PhotonNetwork.OfflineMode)
        {
            SetRecipeLocally(recipe, insertResources);
        }
        else
        {
            // Only the recipe ID crosses the network. Receivers rebuild the recipe with new
            // Recipe(recipeID), while offline play passes the object itself.
            photonView.RPC("SetRecipeRpc", RpcTarget.All, new object[] { recipe.recipeID, insertResources });
        }
    }

    [PunRPC]
    public void SetRecipeRpc(int recipeID, bool insertResources)
    {
        SetRecipeLocally(new Recipe(recipeID), insertResources);
    }

    /// <summary>
    /// Resets progress, rebuilds capacities from the recipe and creates new zeroed slot arrays. It
    /// then optionally prefills inputs and updates icons, models and per-type multipliers. Any
    /// items that were in the slots are dropped, so callers that keep them must save and restore
    /// the counts.
    /// </summary>
    private void SetRecipeLocally(Recipe recipe, bool insertResources)
    {
        this.recipe = recipe;
        progress = elapsed = 0f;
        RecalculateRecipe();
        currConsumables = new int[recipe.ingredients.Length];
        peopleComingToDeposit = new int[recipe.ingredients.Length];
        peopleNamesComingToDeposit = new List<Character>[peopleComingToDeposit.Length];
        for (int i = 0; i < peopleNamesComingToDeposit.Length; i++)
        {
            peopleNamesComingToDeposit[i] = new List<Character>();
        }

        currResources = new int[recipe.outputs.Length];
        peopleComingToTake = new int[recipe.outputs.Length];
        peopleNamesComingToTake = new List<Character>[peopleComingToTake.Length];
        for (int i = 0; i < peopleNamesComingToTake.Length; i++)
        {
            peopleNamesComingToTake[i] = new List<Character>();
        }
        if (data.requireMaxConsumables)
        {
            // Buildings that need full inputs start filled to capacity. Otherwise insertResources
            // adds one batch per slot.
            for (int i = 0; i < currConsumables.Length; i++)
            {
                currConsumables[i] = consumeMax[i];
            }
        }
        else if (insertResources)
        {
            for (int i = 0; i < currConsumables.Length; i++)
            {
                currConsumables[i] += consumeAmts[i];
            }
            onResourcesAmountChanged?.Invoke();
            onInputIncreased?.Invoke();
        }

        onRecipeChanged?.Invoke();

        // Every icon shows the first output only, even for recipes with several outputs.
        for (int i = 0; i < icons.Length; i++)
        {
            if (recipe.outputs.Length != 0)
            {
                icons[i].sprite = Inventory.instance.getItemData(recipe.outputs[0]).icon;
            }
            else
            {
                icons[i].sprite = null;
            }
        }
        for (int i = 0; i < inputIcons.Length; i++)
        {
            if (recipe.ingredients.Length != 0)
            {
                inputIcons[i].sprite = Inventory.instance.getItemData(recipe.ingredients[0]).icon;
            }
            else
            {
                inputIcons[i].sprite = null;
            }
        }

        if (grill)
        {
            if (grill.showOutputs)
            {
                for (int i = 0; i < currResources.Length; i++)
                {
                    if (currResources[i] >= 1)
                    {
                        grill.showItem(recipe.outputs[i]);
                    }
                }
            }
            if (grill.showIngredients)
            {

                for (int i = 0; i < currConsumables.Length; i++)
                {
                    if (currConsumables[i] >= 1)
                    {
                        grill.showItem(recipe.ingredients[i]);
                    }
                }
            }
        }
        if (buildingType == BuildingType.Power_Plant)
        {
            // Power Plant pollution by fuel: oil 1, ghost fuel 0, anything else 3. The power
            // multiplier comes from the recipe. This branch reads ingredient 0, so the recipe
            // needs at least one ingredient.
            if (recipe.ingredients[0] == ItemType.Oil)
            {
                pollutionMult = 1f;
            }
            else if (recipe.ingredients[0] == ItemType.Ghost_Fuel)
            {
                pollutionMult = 0f;
            }
            else
            {
                pollutionMult = 3f;
            }
            powerProductionMult = recipe.powerPlantPowerProductionMult;
        }
        else if (buildingType == BuildingType.Smasher)
        {
            UpdatePollutionMultiplierAfterResearchOrRecipeSet();

            if (recipe.ingredients.Length != 0)
            {
                // The Smasher's first activatable object gets a light colour based on the ore.
                switch (recipe.ingredients[0])
                {
                    case ItemType.Copper_Ore:
                        this.activatableObjs[0].GetComponent<Light>().color = new Color(1f, 0.5f, 0f);
                        break;
                    case ItemType.Granite:
                        this.activatableObjs[0].GetComponent<Light>().color = new Color(0f, 0.5f, 1f);
                        break;
                    case ItemType.Coal:
                        this.activatableObjs[0].GetComponent<Light>().color = new Color(1f, 0f, 0f); break;
                }
            }
        }
        else if (!Game.current.hasProducedSushiBefore && resourcesProduced.Length != 0 && resourcesProduced[0] == ItemType.Sushi)
        {
            // Adds a handler that sets the flag on the next output increase. Each qualifying
            // recipe change adds another one.
            onOutputIncreased += () =>
            {
                Game.current.hasProducedSushiBefore = true;
            };
        }

        UpdateInfoPanelIfSelectedThis();
        Toolbox.instance.jobManager.RecalculateBuildingPriorityList();

        // The achievement triggers for a recipe whose only ingredient is Beef.
        if (recipe.ingredients.Length == 1 && recipe.ingredients[0] == ItemType.Beef)
        {
            AchievementManager.instance.GainAchievement(AchievementType.GrowAHamburger);
        }
    }

    public void UpdatePollutionMultiplierAfterResearchOrRecipeSet()
    {
        if (buildingType == BuildingType.Smasher)
        {
            this.pollutionMult = ResearchBonuses.SmasherPollutionMultiplier;
        }
    }

    /// <summary>
    /// Flips the deletion mark and its cross marker. Unmarking is refused once a bot is assigned.
    /// </summary>
    public void ToggleMarkForDeletion()
    {
        if (isMarkedForDeletion && assignedCharacters.Count > 0)
        {
            ObjectPool.createTextWithKey("Cannot cancel as a bot is already on its way here.");
            return;
        }
        isMarkedForDeletion = !isMarkedForDeletion;
        markedForDeletionCross.SetActive(isMarkedForDeletion);
        BuildingManager.instance.onMarkRocksForDeletion?.Invoke();
    }

    /// <summary>
    /// Fills options, where index 0 turns the building on or off and index 5 picks the output-full
    /// rule. With options disabled globally, six true values are appended and nothing is loaded.
    /// </summary>
    public void LoadOptions(List<bool> _options)
    {
        if (!BuildingManager.instance.buildingOptionsEnabled)
        {
            this.options.Add(true);
            this.options.Add(true);
            this.options.Add(true);
            this.options.Add(true);
            this.options.Add(true);
            this.options.Add(true);
            return;
        }

        int buildingOptionLength = Toolbox.instance.infoPanel.buildingOptions.buildingOptions.Length;
        // A saved list is copied, so later changes do not change the caller's list. Without one,
        // the defaults are copied.
        if (_options != null)
        {
            List<bool> savedBools = _options;
            options = new List<bool>();
            foreach (bool b in savedBools)
            {
                options.Add(b);
            }
        }
        else
        {
            options = new List<bool>(Toolbox.instance.infoPanel.buildingOptions.defaultBools);
        }
        // Older or shorter lists are padded from the defaults up to the current option count.
        if (options.Count < buildingOptionLength)
        {
            for (int i = options.Count; i < buildingOptionLength; i++)
            {
                options.Add(Toolbox.instance.infoPanel.buildingOptions.defaultBools[i]);
            }
        }
    }

    /// <summary>
    /// Rebuilds duration, types and capacities from the current recipe. resourcesConsumed,
    /// consumeAmts and baseProduceAmt end up as the recipe's own arrays, so writing to them also
    /// changes the recipe. Does nothing without a recipe.
    /// </summary>
    public void RecalculateRecipe()
    {
        if (!hasRecipe)
        {
            return;
        }

        if (data.buildingType == BuildingType.Grill)
        {
            // An upgraded Grill flags the recipe to drop charcoal, which Reinitialize can use to
            // shorten the ingredient list.
            if (level2 > 0)
            {
                recipe.doesNotRequireCharcoal = true;
            }
        }
        recipe.Reinitialize();
        baseDuration = recipe.duration;

        // baseDuration has just changed, so elapsed is rescaled to keep the same fraction done.
        RecalculateElapsedDuration();

        resourcesConsumed = recipe.ingredients;
        consumeAmts = recipe.ingredientCounts;
        consumeMax = new int[recipe.ingredientCounts.Length];

        resourcesMax = new int[recipe.outputCounts.Length];
        resourcesProduced = new ItemType[recipe.outputs.Length];
        baseProduceAmt = new int[recipe.outputCounts.Length];
        bonusProduceAmt = new int[recipe.outputCounts.Length];

        // When the ingredient count changes, the deposit-side arrays are cut to the new length,
        // keeping their leading entries.
        if (recipe.doesNotRequireCharcoal && currConsumables.Length != recipe.ingredients.Length)
        {
            Debug.Log(currConsumables.Length + " != " + recipe.ingredients.Length + " (currConsumables.Length != recipe.ingredients.Length)\nSetting recipe.");
            int[] tempCurrConsumables = new int[recipe.ingredients.Length];
            for (int i = 0; i < tempCurrConsumables.Length; i++)
            {
                tempCurrConsumables[i] = currConsumables[i];
            }
            currConsumables = tempCurrConsumables;

            ItemType[] tempResourcesConsumed = new ItemType[recipe.ingredients.Length];
            for (int i = 0; i < tempResourcesConsumed.Length; i++)
            {
                tempResourcesConsumed[i] = resourcesConsumed[i];
            }
            resourcesConsumed = tempResourcesConsumed;

            int[] tempPeopleComingToDeposit = new int[recipe.ingredients.Length];
            for (int i = 0; i < tempPeopleComingToDeposit.Length; i++)
            {
                tempPeopleComingToDeposit[i] = peopleComingToDeposit[i];
            }
            peopleComingToDeposit = tempPeopleComingToDeposit;

            List<Character>[] tempPeopleList = new List<Character>[recipe.ingredients.Length];
            for (int i = 0; i < tempPeopleList.Length; i++)
            {
                tempPeopleList[i] = peopleNamesComingToDeposit[i];
            }
            peopleNamesComingToDeposit = tempPeopleList;

            print(resourcesConsumed.Length);

            UpdateInfoPanelIfSelectedThis();
        }

        // Number of batches each slot holds; capacity is this times the recipe count. For example,
        // a level 2 Grill gets 5 batches, so an ingredient count of 2 gives 10.
        int maxConsumables = 4;
        if (buildingType == BuildingType.Grill || buildingType == BuildingType.Smelter)
        {
            maxConsumables = 1 + level * 2;
        }
        else if (buildingType == BuildingType.Refinery)
        {
            if (Game.current.CheckIfHasResearched((int)ResearchType.Refinery_2))
            {
                maxConsumables *= 2;
            }
            if (level2 > 0)
            {
                maxConsumables *= 2;
            }
        }
        else if (buildingType == BuildingType.Scuba_Station)
        {
            maxConsumables = 5;
            if (level == 1)
            {
                // Mathf.RoundToInt rounds halves to even, so level 1 gives 12 from 12.5. level2 at
                // 1 then gives 15, or 6 from 6.25 at level 0.
                maxConsumables = Mathf.RoundToInt(maxConsumables * 2.5f);
            }
            if (level2 == 1)
            {
                maxConsumables = Mathf.RoundToInt(maxConsumables * 1.25f);
            }
        }
        else if (buildingType == BuildingType.Snack_Stand)
        {
            // Snack Stands hold 20 batches per level plus one.
            maxConsumables = 20 * (level + 1);
        }
        else if (buildingType == BuildingType.Trap)
        {
            maxConsumables = 1;
        }
        else if (buildingType == BuildingType.Bar)
        {
            maxConsumables = 8;
        }
        else if (buildingType == BuildingType.Miner)
        {
            // Miners use their data output maximum times level plus one as the batch count.
            maxConsumables = data.resourcesMax[0] * (level + 1);
        }
        else if (buildingType == BuildingType.Power_Plant)
        {
            // Wood-fired Power Plants hold 200 batches; any other fuel holds 10.
            if (recipe.ingredients[0] == ItemType.Wood)
            {
                maxConsumables = 200;
            }
            else
            {
                maxConsumables = 10;
            }
        }
        else if (buildingType == BuildingType.Chemical_Plant)
        {
            maxConsumables = 4 + level;
        }
        else if (buildingType == BuildingType.Cookhouse)
        {
            maxConsumables = 4 + level2 * 4;
        }
        else if (buildingType == BuildingType.Desalination_Plant && Game.current.CheckIfHasResearched(ResearchType.Desalination_Plants_3))
        {
            maxConsumables *= 5;
        }
        else if (buildingType == BuildingType.Fishermans_Dock)
        {
            maxConsumables += level;
            maxConsumables += level2;
        }

        for (int i = 0; i < consumeMax.Length; i++)
        {
            consumeMax[i] = recipe.ingredientCounts[i] * maxConsumables;
        }
        for (int i = 0; i < resourcesProduced.Length; i++)
        {
            resourcesProduced[i] = recipe.outputs[i];
            resourcesMax[i] = recipe.outputCounts[i] * maxConsumables;
        }

        // From here, produce amounts are the recipe's own array.
        this.baseProduceAmt = recipe.outputCounts;
        if (buildingType == BuildingType.Cookhouse)
        {
            // Cookhouse slot 0 output is capped at 5 plus 5 per level2, replacing the batch rule.
            resourceMax = 5 + level2 * 5;
        }
        else if (buildingType == BuildingType.Storage || buildingType == BuildingType.Storage_Box)
        {
            // new storages
            int[] maxAmts = { 2560, 1280, 256, 51200 };
            // Storage capacity per slot comes from a four-entry table indexed by level, so level
            // must stay below 4.
            if (buildingType == BuildingType.Storage_Box)
            {
                maxAmts = new int[] { 26112, 53504, 11776, 41984 };
            }
            // Storage sizes both capacity arrays by slot count, not by recipe length.
            consumeMax = new int[data.storageSlots];
            resourcesMax = new int[data.storageSlots];
            for (int i = 0; i < consumeMax.Length; i++)
            {
                consumeMax[i] = maxAmts[level];
            }
            for (int i = 0; i < resourcesMax.Length; i++)
            {
                resourcesMax[i] = maxAmts[level];
            }
        }
        else if (buildingType == BuildingType.Desalination_Plant)
        {
            // Desalination Plants cap their second output at the first one's limit.
            if (resourcesMax.Length >= 2)
            {
                resourcesMax[1] = resourcesMax[0];
            }
        }
        // Upgrade limits are applied last so they take priority over batch capacities.
        RecalculateAndApplyUpgradeEffects();
    }

    /// <summary>
    /// Adds to the first input slot of that type. Returns false when no slot takes it.
    /// </summary>
    public bool InsertInputItem(ItemType itemToInput, int quantity)
    {
        for (int i = 0; i < resourcesConsumed.Length; i++)
        {
            if (resourcesConsumed[i] == itemToInput)
            {
                insertInputItem(i, quantity);
                return true;
            }
        }
        return false;
    }

    public void insertInputItem(int consumableIndex, int quantity)
    {
        // Negative indexes, which lookups use to mean not found, are ignored.
        if (consumableIndex >= 0)
        {
            currConsumables[consumableIndex] += quantity;
            justInsertedItem(resourcesConsumed[consumableIndex]);
        }
    }

    /// <summary>
    /// Moves items from the player's inventory into an output slot. With Shift held it moves as
    /// many as fit, otherwise one. For example, 7 held with 5 free moves 5 with Shift and 1
    /// without. The cannotTakeInput message does not stop the insert.
    /// </summary>
    public void TryToInsertOutputResources(int resourceIndex)
    {
        if (data.cannotTakeInput)
        {
            ObjectPool.createTextWithKey("Cannot take outputs directly");
        }
        bool getKeyDown = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
        int available = resourcesMax[resourceIndex] - currResources[resourceIndex];
        int itemCount = Inventory.instance.getItemCount(resourcesProduced[resourceIndex]);
        int min = Mathf.Min(itemCount, available);
        if (!getKeyDown && min > 1)
        {
            min = 1;
        }

        if (available <= 0)
        {
            ObjectPool.createTextWithKey("Output full");
        }
        else if (itemCount == 0)
        {
            if (resourceIndex != -1)
            {
                ObjectPool.createTextWithKey("Not enough {0}", Item.GetSprite(resourcesProduced[resourceIndex]));
            }
        }
        else if (min > 0)
        {
            ObjectPool.createText("+" + min + " " + Item.GetSprite(resourcesProduced[resourceIndex]));
            Inventory.instance.RemoveItem(resourcesProduced[resourceIndex], min, true);
            insertOutputResource(resourceIndex, min);
        }
    }

    /// <summary>
    /// Moves one unit, or the whole slot, from an output to the player. Bunnies spawn a rabbit at
    /// the center instead of going to the inventory. The slot is then emptied by the amount through
    /// harvest, which also tells other clients.
    /// </summary>
    public bool TryToRemoveOutputResource(int resourceIndex, bool takeOutAll)
    {
        if (data.cannotTakeOutput)
        {
            ObjectPool.createTextWithKey("Cannot take outputs directly");
            return false;
        }
        int amountToRemove = currResources[resourceIndex];
        if (!takeOutAll)
        {
            amountToRemove = Mathf.Min(amountToRemove, 1);
        }
        if (amountToRemove > 0)
        {
            if (resourcesProduced[resourceIndex] == ItemType.Bunny)
            {
                RabbitManager.instance.SpawnNewRabbit(CenterPosition);
            }
            else
            {
                Toolbox.instance.inventory.AddItem(resourcesProduced[resourceIndex], amountToRemove, true);
                ObjectPool.createText("+" + amountToRemove + " " + Item.GetSprite(resourcesProduced[resourceIndex]));
                UIManager.instance.CreateFlyToInventoryObject(resourcesProduced[resourceIndex]);
            }
            harvest(resourceIndex, amountToRemove);
            AudioPlayer.PlaySound(10);
            Game.current.hasClickedOutputSlot = true;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Adds to the first output slot of that type, or returns false.
    /// </summary>
    public bool insertOutputResource(ItemType itemToInput, int quantity)
    {
        for (int i = 0; i < resourcesProduced.Length; i++)
        {
            if (resourcesProduced[i] == itemToInput)
            {
                insertOutputResource(i, quantity);
                return true;
            }
        }
        return false;
    }

    public void insertOutputResource(int resourceIndex, int quantity)
    {
        // Spore_Spawn outputs are never stored.
        if (resourcesProduced[resourceIndex] == ItemType.Spore_Spawn)
        {
            return;
        }
        // The amount is added without checking resourcesMax.
        currResources[resourceIndex] += quantity;
        if (grill)
        {
            grill.showItem(resourcesProduced[resourceIndex]);
        }
        onResourcesAmountChanged?.Invoke();
        onOutputIncreased?.Invoke();
    }

    /// <summary>
    /// Sends the position and yaw to every client.
    /// </summary>
    public void move(Vector3 position, int rotationY)
    {
        if (PhotonNetwork.OfflineMode)
        {
            moveRpc(position, rotationY);
        }
        else
        {
            photonView.RPC("moveRpc", RpcTarget.All, new object[] { position, rotationY });
        }
    }

    /// <summary>
    /// Frees the old cells, moves and rotates, then claims the new cells. Characters on the
    /// building are carried along and AIs heading here get new paths. updateGridPositions runs
    /// first so the cells freed are the ones for the current position.
    /// </summary>
    [PunRPC]
    private void moveRpc(Vector3 position, int rotationY)
    {
        updateGridPositions();

        // Neighbouring decks are collected before the move so their fences can be rebuilt after
        // this deck leaves.
        List<Deck> decksToUpdate = new List<Deck>();
        if (data.isDeck)
        {
            decksToUpdate = deck.GetListOfAdjacentDecks();
        }

        foreach (Vector3 posArray in gridPositions)
        {
            if (data.isDeck)
            {
                Toolbox.instance.buildingManager.getGridAtPosition(posArray).SetDeck(null);
            }
            else
            {
                Toolbox.instance.buildingManager.getGridAtPosition(posArray).SetBuilding(null);
            }
        }

        if (data.isDeck)
        {
            BuildingManager.instance.buildingListCache.RemoveDeck(deck);
        }
        else
        {
            BuildingManager.instance.buildingListCache.Remove(this);
        }


        // Listeners run while the building still stands at its old position.
        onBeforeMove?.Invoke();

        transform.position = this.position = position;

        setRotationY(rotationY);
        updateGridPositions();
        SetGridButton();

        if (data.isDeck)
        {
            BuildingManager.instance.buildingListCache.AddDeck(deck);
        }
        else
        {
            BuildingManager.instance.buildingListCache.Add(this);
        }

        if (data.isDeck)
        {
            deck.recalculateFences(true);
            foreach (Deck d in decksToUpdate)
            {
                d.recalculateFences(false);
            }
        }

        isAdjacentToOcean = CheckIfAdjancentToOcean();

        if (data.buildingType == BuildingType.Scuba_Station)
        {
            GetComponentInChildren<SetWorldPosition>().UpdatePosition();
        }
        foreach (Vector3 posArray in gridPositions)
        {
            if (data.isDeck)
            {
                Toolbox.instance.buildingManager.getGridAtPosition(posArray).SetDeck(deck);
            }
            else
            {
                Toolbox.instance.buildingManager.getGridAtPosition(posArray).SetBuilding(this);
            }
        }
        // Characters standing or drinking here are teleported back onto their spots, which have
        // moved with the building.
        foreach (Character c in characters)
        {
            c.Teleport(c.standHere.transform.position);
            c.transform.rotation = c.standHere.transform.rotation;
        }
        foreach (Character c in charactersDrinking)
        {
            c.Teleport(c.drinkHere.transform.position);
            c.transform.rotation = c.drinkHere.transform.rotation;
        }
        foreach (Character c in Toolbox.instance.characterManager.characters)
        {
            // AIs already heading here are given a new path to the moved building.
            if (c.agentAi.currentDestination == this)
            {
                c.agentAi.MoveToBuilding(this);
            }
        }
        if (Toolbox.instance.buildingManager.selectedBuilding == this)
        {
            Toolbox.instance.buildingManager.ReselectSelectedBuilding();
        }
        // A move made from building mode ends that mode.
        if (Toolbox.instance.buildingManager.isMovingBuilding)
        {
            Toolbox.instance.buildingManager.ExitBuildingMode();
            Toolbox.instance.buildingManager.isMovingBuilding = false;
        }

        if (gridButton != null)
        {
            island = gridButton.island;
        }

        onMove?.Invoke();
    }

    /// <summary>
    /// Shows the item on a Grill that displays ingredients and fires the input events.
    /// </summary>
    public void justInsertedItem(ItemType itemType)
    {
        if (grill && grill.showIngredients)
        {
            grill.showItem(itemType);
        }
        onResourcesAmountChanged?.Invoke();
        onInputIncreased?.Invoke();
    }

    /// <summary>
    /// Hides every output model on a Grill, not just the one removed, and fires the output events.
    /// </summary>
    public void justRemovedItem()
    {
        if (grill)
        {
            foreach (ItemType type in resourcesProduced)
            {
                if (type != ItemType.None)
                {
                    grill.hideItem(type);
                }
            }
        }
        onResourcesAmountChanged?.Invoke();
        onOutputDecreased?.Invoke();
    }

    /// <summary>
    /// Turns the building into a placement preview. It is drawn in the blue ghost material, moved
    /// to layer 0, has its colliders made triggers and its navmesh obstacle disabled, and shows its
    /// arrow only when it can be rotated.
    /// </summary>
    public void ConvertToGhost()
    {
        isGhost = true;
        MeshRenderer[] tempMeshes = GetComponentsInChildren<MeshRenderer>();
        for (int i = 0; i < tempMeshes.Length; i++)
        {
            MeshRenderer msh = tempMeshes[i];
            if (msh.name != "DepositHere" && msh != arrowMesh)
            {
                // One ghost material per slot of the renderer's shared materials, so
                // multi-material meshes are fully covered.
                Material[] mats = new Material[msh.sharedMaterials.Length];
                for (int j = 0; j < mats.Length; j++)
                {
                    mats[j] = this.ghostMatBlue;
                }
                msh.materials = mats;
            }
        }
        if (this.audioSource != null)
        {
            this.audioSource.enabled = false;
        }
        GameObject test = buildingObj.gameObject;
        gameObject.layer = test.layer = 0;

        arrowMesh.gameObject.SetActive(data.isRotatable);

        if (data.isDeck)
        {
            // Bridges keep their top and bottom fences; other decks hide all four.
            if (deck.topFence != null && data.buildingType != BuildingType.Bridge)
            {
                deck.topFence.SetActive(false);
            }
            if (deck.btmFence != null && data.buildingType != BuildingType.Bridge)
            {
                deck.btmFence.SetActive(false);
            }
            if (deck.leftFence != null)
            {
                deck.leftFence.SetActive(false);
            }
            if (deck.rightFence != null)
            {
                deck.rightFence.SetActive(false);
            }
        }
        if (data.buildingType == BuildingType.Rune)
        {
            GetComponentInChildren<SetRuneColor>().ForceSetColorAndDisableAnimator(new Color(1f, 1f, 1f, 0.5f));
        }

        Collider[] cols = GetComponentsInChildren<Collider>();

        // Watchtowers and Gazebos keep solid colliders as ghosts; other types turn all colliders
        // into triggers.
        if (data.buildingType != BuildingType.Watchtower && data.buildingType != BuildingType.Gazebo)
        {
            foreach (Collider col in cols)
            {
                col.isTrigger = true;
            }
        }

        if (navMeshObstacle != null)
        {
            navMeshObstacle.enabled = false;
        }

        buildingUpgradeVisuals.UpdateLevelMeshesDisplayedAfterUpgrade();
    }

    public void ClickedBubble()
    {
        // Selects the building only when the player is within interaction distance.
        if (Toolbox.instance.buildingManager.CheckIfNearbyBuilding(Toolbox.instance.player.transform.position, this, Toolbox.instance.player.interactionDistance))
        {
            Toolbox.instance.buildingManager.SelectBuilding(this);
        }
        else
        {
            ObjectPool.createTextWithKey("Too far");
            AudioPlayer.PlaySound(4);
        }
    }

    public void RotateInPlace()
    {
        // Rectangular buildings that cannot rotate after placement show a message. Reselection
        // runs in both cases so the UI refreshes.
        if (data.isRotatable)
        {
            if (data.rotatableAfterBeingBuilt)
            {
                setRotationY(rotationY + 90);
            }
            else
            {
                MessageScript.instance.DisplayMessageWithKey("Rectangular buildings cannot be rotated after being placed.", "", "", 2f);
            }
            Toolbox.instance.buildingManager.ReselectSelectedBuilding();
        }
    }

    /// <summary>
    /// Shows the range circle and interior objects, hides the exterior ones and opens the School or
    /// raid panel for those types.
    /// </summary>
    public void Select()
    {
        if (data.range > 0f)
        {
            rangeCircle.gameObject.SetActive(true);
        }
        foreach (GameObject go in objsActivatedOnSelect)
        {
            go.SetActive(true);
        }
        foreach (GameObject go in objsDeactivatedOnSelect)
        {
            go.SetActive(false);
        }

        if (data.buildingType == BuildingType.School)
        {
            School.instance.OpenPanel(this);
        }
        else if (data.buildingType == BuildingType.Scavenging_Tent)
        {
            RaidUIContainer.instance.OpenPanel();
        }
        onSelect?.Invoke();
    }

    public void Deselect()
    {
        rangeCircle.gameObject.SetActive(false);
        foreach (GameObject go in objsActivatedOnSelect)
        {
            go.SetActive(false);
        }
        foreach (GameObject go in objsDeactivatedOnSelect)
        {
            go.SetActive(true);
        }
        onDeselect?.Invoke();
    }

    /// <summary>
    /// For buildings that need work, returns true when the state is Lack_input or Output_full.
    /// Messages are shown to the local player only, but the result is the same for everyone.
    /// </summary>
    private bool checkIfNotEnoughInputOrOutputFull(Character c)
    {
        if (requiresInteraction || data.canAssignWorkers)
        {
            if (state == BuildingState.Lack_input || state == BuildingState.Output_full)
            {
                if (c.isPlayer && c.isLocalPlayer)
                {
                    if (data.cannotTakeInput)
                    {
                        ObjectPool.createTextWithKey("Not ripe enough to harvest");
                    }
                    else if (state == BuildingState.Lack_input)
                    {
                        ObjectPool.createTextWithKey("Not enough ingredients");
                    }
                    else
                    {
                        ObjectPool.createTextWithKey("{0} is full", data.displayName);
                    }
                }
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Returns true for any state other than Working or Idle, showing the fuel or state message to
    /// the local player.
    /// </summary>
    private bool CheckIfBuildingNotWorkingState(Character c)
    {
        if (requiresInteraction || data.canAssignWorkers)
        {
            if (state != BuildingState.Working && state != BuildingState.Idle)
            {
                if (c.isPlayer && c.isLocalPlayer)
                {
                    if (state == BuildingState.No_Fuel)
                    {
                        ObjectPool.createTextWithKey("No {0}", Item.GetName(data.fuelConsumed));
                    }
                    else
                    {
                        ObjectPool.createText(GetStateString());
                    }
                }
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Lighthouse interactions run locally even online, both in interact and in stopInteracting.
    /// </summary>
    private bool isLighthouse
    {
        get
        {
            return data.buildingType == BuildingType.Lighthouse;
        }
    }

    public bool Work(Character character)
    {
        return interact(character);
    }

    /// <summary>
    /// Refuses with no fuel when fuel is needed to interact, then goes through the same checks as
    /// interact.
    /// </summary>
    public bool BeginInteract(Character character)
    {
        if (data.requiresFuelToInteract && currFuel == 0)
        {
            return false;
        }
        return interact(character);
    }

    /// <summary>
    /// Checks the worker type, ability, building conditions and realm, then a free spot, then slot
    /// states, which block only the player. If all pass it sends the encoded character to
    /// interactRpc: -1 for the local player offline, the AI index, or an online player's
    /// ActorNumber plus 1000.
    /// </summary>
    public bool interact(Character character)
    {
        // Special case for house with height because we wanna handle if browsing via AI
        if (buildingType == BuildingType.House && character == Toolbox.instance.player.character && character.isOnLand)
        {
            // Entering a House teleports the player into the interior instead of working. The
            // number of adjacent Houses, 1 or 2 or more, picks the layout.
            int numberOfAttachedBuildings = house.buildingScript.Get4AdjacentBuildings(BuildingType.House).Count;
            Toolbox.instance.buildingInteriors.interiors[0].TeleportIntoHouse(house.height, numberOfAttachedBuildings >= 1, numberOfAttachedBuildings >= 2);
            return true;
        }


        if (data.workerType != character.characterType)
        {
            if (character == Toolbox.instance.player.character)
            {
                ObjectPool.createTextWithKey("Only {0} can work here!", LoadMessageStrings.GetCharacterOrAnimalString(data.workerType));
            }
            else
            {
                print(character.name + " was trying to work at " + name + " but it is a " + character.characterType + " not a " + data.workerType);
            }
            return false;
        }

        if (!character.ableToInteract)
        {
            if (character == Toolbox.instance.player.character)
            {
                ObjectPool.createTextWithKey("You don't have arms to do this.");
            }
            return false;
        }
        if (buildingType == BuildingType.Lighthouse && !Game.current.fixedLighthouse)
        {
            ObjectPool.createTextWithKey("Fix the lighthouse first!");
            return false;
        }
        // A nearly full tank of thirst, at 99 or more, refuses water.
        if (buildingType == BuildingType.Water_Tank && character.thirst >= 99f)
        {
            return false;
        }
        if (data.treatsInjuries && !character.isInjured)
        {
            if (character.isPlayer)
            {
                ObjectPool.createTextWithKey("You have full health, no need to rest!");
            }
            return false;
        }
        if (isDepleted)
        {
            ObjectPool.createTextWithKey("{0} depleted", data.displayName);
            return false;
        }
        if (character == Toolbox.instance.player.character)
        {
            // The player must be in the same realm as the building: land, air or underwater.
            if (Toolbox.instance.player.character.isOnLand != isOnLand || Toolbox.instance.player.character.isInAir != isInAir || Toolbox.instance.player.character.isUnderwater != isUnderwater)
            {
                ObjectPool.createTextWithKey("Too far");
                return false;
            }
        }

        bool workIsPossible = false;

        if (data.requiresFreeSpotToInteract)
        {
            foreach (StandHere spot in standHere)
            {
                if (!spot.isOccupied)
                {
                    workIsPossible = true;
                    break;
                }
            }
        }
        else
        {
            workIsPossible = true;
        }

        // AI characters pass even when inputs are short or outputs are full; only the player is
        // turned away.
        if (checkIfNotEnoughInputOrOutputFull(character) && character == Toolbox.instance.player.character)
        {
            return false;
        }

        if (!workIsPossible)
        {
            if (character.isPlayer)
            {
                ObjectPool.createTextWithKey("No free space here!");
            }
            return false;
        }

        if (character.isInteracting)
        {
            // The player leaves the current building first, while an AI that is already busy is
            // refused.
            if (character.isPlayer)
            {
                character.interactedBuilding.stopInteracting(character);
            }
            else
            {
                return false;
            }
        }

        if (PhotonNetwork.OfflineMode || isLighthouse)
        {
            if (character.isPlayer)
            {
                interactRpc(-1);
            }
            else
            {
                interactRpc(character.index);
            }
        }
        else
        {
            int rpcData = character.index;
            if (character.isPlayer)
            {
                rpcData = character.photonPlayer.ActorNumber + 1000;
            }
            photonView.RPC("interactRpc", RpcTarget.All, new object[] { rpcData });
        }
        return true;
    }
    /// <summary>
    /// Resolves the encoded index and locks the character in: movement off, AI state set,
    /// teleported onto a free spot and parented to it. It then starts the type's animation and stat
    /// gain and adds the character to characters.
    /// </summary>
    [PunRPC]
    public void interactRpc(int characterIndex)
    {
        // -1 index is always YOU, the player.
        // 0/1/2/3 are AI
        // 1000 - 1999 are MP
        Character character = null;
        // Values 0 to 998 look up an AI by index. Anything else means the local player offline or
        // at a lighthouse, or a networked player found by ActorNumber after subtracting 1000.
        if (characterIndex >= 0 && characterIndex < 999)
        { // singleplayer AI character or player
            foreach (Character c in CharacterManager.instance.characters)
            {
                if (c.index == characterIndex)
                {
                    character = c;
                    break;
                }
            }
        }
        else if (PhotonNetwork.OfflineMode || isLighthouse)
        { // actual player
            character = Toolbox.instance.player.character;
        }
        else
        { // MP players
            foreach (Character c in Toolbox.instance.photonManager.players)
            {
                if (c.photonPlayer.ActorNumber == characterIndex - 1000)
                {
                    character = c;
                    break;
                }
            }
        }

        if (character == null)
        {
            Debug.LogError("Null character! " + characterIndex);
            return;
        }

        character.isInteracting = true;
        if (character.isPlayer)
        {
            character.disableMovement();
        }
        else
        {
            character.agent.enabled = false;
            if (character.agentAi)
            {
                character.agentAi.state = CharState.Interacting_With_Building;
            }
        }
        // Stores the offset so stopInteractingRpc can put the character back where it came from.
        characterPreviousPosition = character.transform.position - transform.position;
        StandHere standHereSelected = standHere[0];

        if (data.requiresFreeSpotToInteract)
        {
            foreach (StandHere spot in standHere)
            {
                if (!spot.isOccupied)
                {
                    standHereSelected = spot;
                    break;
                }
            }
        }
        standHereSelected.Occupy(true, character);
        character.standHere = standHereSelected;

        character.Teleport(standHereSelected.transform.position);
        character.transform.rotation = standHereSelected.transform.rotation;

        character.interactedBuilding = this;

        // Spot scales outside 0.9 to 1.1 resize the character to match.
        if (standHereSelected.transform.localScale.x > 1.1f || standHereSelected.transform.localScale.x < 0.9f)
        {
            character.SetScale(standHereSelected.transform.localScale.x);
        }

        // Parenting to the spot makes the character follow when the building moves or the airship
        // travels.
        character.transform.SetParent(standHereSelected.transform);


        onInteract?.Invoke(character);

        // Animation

        if (buildingType == BuildingType.Destroyed_Antenna || buildingType == BuildingType.Pump || buildingType == BuildingType.Mill || buildingType == BuildingType.Coffee_Maker || buildingType == BuildingType.Shooty || buildingType == BuildingType.Lucky_Cat)
        {
            character.animator.Play("Driving", -1, 0f);
        }
        else if (buildingType == BuildingType.Air_Engine)
        {
            character.animator.Play("Driving", -1, 0f);
            if (character.isPlayer)
            {
                Air.instance.ToggleAirshipMovement(true);
            }
        }
        else if (buildingType == BuildingType.Scuba_Station)
        {
            character.animator.Play("SwimScubaStation", -1, 0f);
        }
        else if (buildingType == BuildingType.One_With_The_Force)
        {
            character.animator.Play("High_Rhythm_Dance_05", -1, 0f);
            character.accessoryManager.headAccessories.stormtrooperHelmet.SetActive(true);
            character.weapons.lightsaber.SetActive(true);
        }
        else if (buildingType == BuildingType.Mineral_Patch || buildingType == BuildingType.Iron_Ore_Patch)
        {
            // Mining starts its clip at the building's own progress, shifted by a fixed fraction
            // and wrapped into 0 to 1.
            character.animator.Play("Pickaxe-Mining01", -1, ((elapsed / duration) + 0.6122f) % 1f);
            character.weapons.pickaxe.SetActive(true);
        }
        else if (buildingType == BuildingType.Recharge_Station)
        {
            // Recharge rate is 30 per second plus 50 percent per level. For example, level 2 gives
            // 60.
            float restReplenishRatePerSecond = 30f * (1f + level * 0.5f);
            restPerSec = restReplenishRatePerSecond;
            character.GainElectricityTillFull(restReplenishRatePerSecond);
        }
        else if (buildingType == BuildingType.Haymaker)
        {
            character.animator.Play("Farm-Working01", -1, 0f);
            character.weapons.hayfork.SetActive(true);
        }
        else if (buildingType == BuildingType.Bench)
        { // "Game Table"
            character.animator.Play("Checking Dice", -1, 0f);
            if (character.isLocalPlayer)
            {
                Toolbox.instance.setCamera(5, false, true);
            }
            // Passes 15 plus 5 per level as the first stat argument and the building's power as
            // the third.
            float mind = 15 + level * 5;
            character.gainStat(mind, ItemType.Dice, power, true);
        }
        else if (buildingType == BuildingType.Piano)
        {
            character.animator.Play("Checking Dice", -1, 0f);
            if (character.isLocalPlayer)
            {
                character.GetComponent<PlayerUser>().PlayPianoMusic(true);
            }
        }
        else if (data.isRock)
        { // Rock + Rock Moss
            if (standHereSelected.index == 0 && data.buildingType == BuildingType.Rock)
            {
                character.animator.Play("SleepingOnRock", -1, 0f);
            }
            else
            {
                character.animator.Play("Sleeping", -1, 0f);
            }

            float restInSeconds;
            float maxRest = 100f;

            // Rock rest speed grows by half per level on each path, and the restorable amount is
            // capped at 40 plus 20 per level. For example, rest 30 at level 1 needs 70, is capped
            // at 60 and at 1.5 per second takes 40 seconds.
            restPerSec = (1f + 0.5f * level) * (1f + 0.5f * level2);

            float restNeeded = maxRest - character.rest;

            float maxCanRestTo = 40 + level * 20;

            // After this research with homesteads enabled, rocks give 4 per second and up to 80.
            if (Main.instance.gameData.hasHomesteads && Game.current.CheckIfHasResearched(ResearchType.Idle_Rock_Speedrun))
            {
                restPerSec = 4f;
                maxCanRestTo = 80f;
            }

            if (restNeeded > maxCanRestTo)
            {
                restNeeded = maxCanRestTo;
            }

            restInSeconds = restNeeded / restPerSec;

            // The player rests without limit: 999 seconds with no target amount, so only leaving
            // ends it. AI rests count toward timesCrafted.
            if (character.isPlayer)
            {
                restInSeconds = 999f;
                restNeeded = 0f;
            }
            else
            {
                timesCrafted += 1;
            }

            character.gainStat(restInSeconds, ItemType.Dice, restNeeded, true);

            character.accessoryManager.UpdateHelmetVisibility();
        }
        else if (buildingType == BuildingType.Refinery || buildingType == BuildingType.Forge)
        {
            character.animator.Play("Hammer-Working03", -1, 0f);
            character.weapons.hammer.SetActive(true);
        }
        else if (buildingType == BuildingType.Smelter)
        {
            character.animator.Play("Hammer-Working04_B", -1, 0f);
            character.weapons.hammer.SetActive(true);
        }
        else if (buildingType == BuildingType.Coral_Reef)
        {
            character.animator.Play("Villager@Gathering02", -1, 0f);
        }
        else if (buildingType == BuildingType.Coffea_Arabica || buildingType == BuildingType.Cocoa_Tree)
        {
            character.animator.Play("Gathering03", -1, 0f);
        }
        else if (buildingType == BuildingType.Cauldron)
        {
            character.animator.Play("Villager@Cooking01 - Loop", -1, 0f);
            character.weapons.ladle.SetActive(true);
        }
        else if (buildingType == BuildingType.Library)
        {
            character.animator.Play("Checking Dice", -1, 0f);
        }
        else if (buildingType == BuildingType.Workshop)
        {
            character.animator.Play("Checking Dice", -1, 0f);
            if (character.isLocalPlayer)
            {
                Toolbox.instance.setCamera(5, false, true);
                Toolbox.instance.researchPanelContainer.open();
            }
        }
        else if (buildingType == BuildingType.Boatyard)
        {
            if (character.isLocalPlayer)
            {
                Toolbox.instance.setCamera(5, false, true);
                Toolbox.instance.boatyard.OpenPanel();
            }
        }
        else if (buildingType == BuildingType.Church)
        {
            character.animator.Play("Stand To Sit Church", -1, 0f);
            // Prayer grants happiness equal to power over data.duration and adds 300 to the prayer
            // cooldown.
            float multiplerXp = this.power;
            character.gainStat(data.duration, ItemType.Happiness, multiplerXp, true);
            character.prayCooldown += 300f;
            restPerSec = multiplerXp / data.duration;
        }
        else if (buildingType == BuildingType.Ferris_Wheel)
        {
            character.animator.Play("Stand To Sit Church", -1, 0f);

            // The local player only watches the Ferris Wheel; others gain happiness and a slide
            // cooldown.
            if (!character.isLocalPlayer)
            {
                character.gainStat(data.duration, ItemType.Happiness, power, true);
                character.slideCooldown += 960f;
                restPerSec = power / data.duration;
            }
        }
        else if (buildingType == BuildingType.Water_Slide)
        {
            character.animator.Play("WaterSlide", -1, 0f);
            character.gainStat(data.duration, ItemType.Happiness, power, true);
            character.slideCooldown += 960f;
            restPerSec = power / data.duration;
        }
        else if (buildingType == BuildingType.Dance_Floor || buildingType == BuildingType.Gazebo)
        {
            character.dancer.PlayDanceAnimation(true);
            character.gainStat(data.duration, ItemType.Happiness, power, true);

            if (buildingType == BuildingType.Gazebo)
            {
                character.gazeboCooldown += 48f;
            }
            else
            {
                character.danceCooldown += 960f;
            }

            // Randomise the rotation of the poor soul doing it, as it will stand in place
            character.transform.eulerAngles = new Vector3(0f, UnityEngine.Random.Range(0, 360), 0f);
        }
        else if (buildingType == BuildingType.Mechanical_Bull)
        {
            character.animator.Play("HorseRide", -1, 0f);
            character.gainStat(data.duration, ItemType.Happiness, power, true);
            character.rideBullCooldown += 1440f;
        }
        else if (buildingType == BuildingType.Mattress)
        {
            character.animator.Play("Sleeping", -1, 0f);
            character.gainStat(duration, ItemType.Health, power, true);
        }
        else if (buildingType == BuildingType.Player_Statue)
        {
            character.animator.Play("Praying", -1, 0f);
            this.hasBeenWorshippedToday = true;
        }
        else if (buildingType == BuildingType.Deck_Chair)
        {
            character.animator.Play("Sleeping", -1, 0f);
        }
        else if (buildingType == BuildingType.Water_Tank)
        {
            character.drink(this);
            character.animator.Play("Drinking Fountain", -1, 0f);
            if (character.isLocalPlayer)
            {
                Toolbox.instance.setCamera(7, false, true);
            }
        }
        else if (buildingType == BuildingType.Snack_Stand)
        {
            // A character is marked as eating, drinking or gaining happiness from whichever stats
            // the stocked snack restores. The stats themselves are applied in FilledTheBarRpc.
            if (resourcesConsumed.Length != 0 && currConsumables[0] > 0)
            {
                character.animator.Play("Checking Dice", -1, 0f);
                ItemData sushiData = Inventory.instance.getItemData(resourcesConsumed[0]);
                float hunger = sushiData.HungerRestored;
                float thirst = sushiData.ThirstRestored;
                float happiness = sushiData.happinessRestored;
                character.isEating = hunger > 0f;
                character.isDrinking = thirst > 0f;
                character.isGainingHappiness = happiness > 0f;
            }
            else if (UnityEngine.Application.isEditor)
            {
                Debug.LogError(character.charName + " is going away because no food in " + name + "\nresourcesConsumed.Length: " + resourcesConsumed.Length);
            }
        }
        else if (data.isDiningTable)
        {
            character.eat(this);
            character.animator.Play("Checking Dice", -1, 0f);

            if (character.isLocalPlayer)
            {
                Toolbox.instance.setCamera(7, false, true);
            }

            string message = "";
            if (SaveLoad.settings.SinglishMode)
            {
                // Picks one of six lines. The localized key pads the number to three digits, so 3
                // becomes speaker_eat_003.
                int r = UnityEngine.Random.Range(0, 6);
                switch (r)
                {
                    case 0:
                        message = "Sibei shiok, finally can eat man";
                        break;
                    case 1:
                        message = "Wah you all should try limpei's food";
                        break;
                    case 2:
                        message = "Aiseh dam nice la!";
                        break;
                    case 3:
                        message = "Taste like my mother's chicken rice";
                        break;
                    case 4:
                        message = "I love <sprite name=Hunger>";
                        break;
                    case 5:
                        message = "Sibei delicious~";
                        break;
                }
            }
            else
            {

                int r = UnityEngine.Random.Range(0, 6);
                message = LoadMessageStrings.GetKey("speaker_eat_" + r.ToString("D3"));
            }
            character.speaker.speak(message);

            // Show the food the character is holding on the table
            ItemType foodtype = character.carryItem.itemTypeCarried;
            // A character carrying nothing is only logged; the lookup below still runs with None.
            if (foodtype == ItemType.None)
            {
                Debug.LogError(name + ":BuildingScript.cs: foodData is null because character.carryItem.itemTypeCarried is None for some reason. resetting it to teriyaki to prevent null errors when displaying visuals.", gameObject);
            }
            ItemData foodData = Inventory.instance.getItemData(foodtype);
            // The table spot's first object displays the carried food's mesh and material, so that
            // object needs a MeshFilter and a MeshRenderer.
            standHereSelected.objsToActivate[0].GetComponent<MeshFilter>().mesh = foodData.mesh;
            standHereSelected.objsToActivate[0].GetComponent<MeshRenderer>().material = foodData.material;
        }
        else if (buildingType == BuildingType.Lighthouse && character.isLocalPlayer)
        {
            Toolbox.instance.setCamera(8, false, true);
            GetComponent<Lighthouse>().SetAllowTransparency(false);
        }
        else if (buildingType == BuildingType.Cookhouse || buildingType == BuildingType.Bar || buildingType == BuildingType.Coffee_Maker || buildingType == BuildingType.Desert_Stand)
        {
            character.animator.Play("Bartending", -1, 0f);

            if (character.isLocalPlayer)
            {
                Toolbox.instance.setCamera(7, false, true);
            }
        }
        else if (character.animator != null)
        {
            character.animator.Play("Checking Dice", -1, 0f);
        }
        // Added only after all setup, so duration, which depends on this count, changes from this
        // point.
        characters.Add(character);


        if (this == BuildingManager.instance.selectedBuilding)
        {
            Toolbox.instance.infoPanel.updateInteractBtnText();
        }

        // Duration may have just changed with the new character count, so elapsed is rescaled to
        // keep the same fraction done.
        RecalculateElapsedDuration();
    }

    public void stopInteractingEveryone()
    {
        // Walks backwards because stopping removes entries from the list.
        for (int i = characters.Count - 1; i >= 0; i--)
        {
            stopInteracting(characters[i]);
        }
    }
    /// <summary>
    /// Passes each drinker, last first, to stopInteracting.
    /// </summary>
    public void stopDrinkingEveryone()
    {
        for (int i = charactersDrinking.Count - 1; i >= 0; i--)
        {
            stopInteracting(charactersDrinking[i]);
        }
    }

    /// <summary>
    /// Needs a drink in stock and a free seat. The RPC carries the plain character index.
    /// </summary>
    public bool SitInBarAndDrink(Character c, bool consumeDrink)
    {
        if (currResource <= 0)
        {
            return false;
        }
        foreach (DrinkHere dh in drinkHere)
        {
            if (!dh.isOccupied)
            {
                if (PhotonNetwork.OfflineMode)
                {
                    SitInBarAndDrinkRpc(c.index, consumeDrink);
                }
                else
                {
                    photonView.RPC("SitInBarAndDrinkRpc", RpcTarget.All, new object[] { c.index, consumeDrink });
                }
                return true;
            }
        }
        return false;
    }

    [PunRPC]
    public void SitInBarAndDrinkRpc(int characterIndex, bool consumeDrink)
    {
        // Indexes outside the character list are ignored.
        if (characterIndex < 0 || characterIndex >= Toolbox.instance.characterManager.characters.Count)
        {
            return;
        }
        Character character = Toolbox.instance.characterManager.characters[characterIndex];
        foreach (DrinkHere dh in drinkHere)
        {
            if (!dh.isOccupied)
            {
                dh.Occupy(true);
                character.drinkHere = dh;
                character.Teleport(dh.transform.position);
                character.transform.rotation = dh.transform.rotation;
                break;
            }
        }
        charactersDrinking.Add(character);
        // One drink is removed per seating unless the cheat is active or there are no output
        // slots.
        if (consumeDrink && !Cheats.instance.dontDepleteResources && currResources.Length > 0)
        {
            currResources[0]--;
        }

        character.animator.Play("DrinkingSeated");
        character.isDrinkingAtBar = true;
        character.interactedBar = this;
        character.agent.enabled = false;

        // The local data, an ItemData, hides the BuildingData field from here on. Each nonzero
        // stat on the drink is granted over one cycle duration.
        ItemData data = Inventory.instance.getItemData(resourceProduced);
        if (data.HungerRestored > 0)
        {
            character.gainStat(duration, ItemType.Hunger, data.HungerRestored, true);
        }
        if (data.ThirstRestored > 0)
        {
            character.gainStat(duration, ItemType.Thirst, data.ThirstRestored, true);
        }
        if (data.happinessRestored > 0)
        {
            character.gainStat(duration, ItemType.Happiness, data.happinessRestored, true);
        }
        if (data.healthRestored > 0)
        {
            character.gainStat(duration, ItemType.Health, data.healthRestored, true);
        }
        if (data.SleepRestored > 0)
        {
            character.gainStat(duration, ItemType.Dice, data.SleepRestored, true);
        }
        // A fixed cooldown of 150 is set for every bar visit.
        character.barCooldown = 150f;
    }
    public void StopDrinkingAtBar(Character c)
    {
        if (PhotonNetwork.OfflineMode)
        {
            StopDrinkingAtBarRpc(c.index);
        }
        else
        {
            photonView.RPC("StopDrinkingAtBarRpc", RpcTarget.All, new object[] { c.index });
        }
    }

    [PunRPC]
    public void StopDrinkingAtBarRpc(int characterIndex)
    {
        // Frees the seat, gives the character back to its agent in the Idle state and resets the
        // next progress multiplier.
        if (characterIndex < 0 || characterIndex >= Toolbox.instance.characterManager.characters.Count)
        {
            return;
        }
        Character character = Toolbox.instance.characterManager.characters[characterIndex];
        character.isDrinkingAtBar = false;
        character.interactedBar = null;
        character.agent.enabled = true;
        character.agentAi.state = CharState.Idle;

        if (character.drinkHere != null)
        {
            character.drinkHere.Occupy(false);
        }
        character.drinkHere = null;
        character.nextInteractionProgressMultiplier = 1f;
        if (character.isHuman)
        {
            character.animator.Play("Grounded", -1, 0f);
        }
        charactersDrinking.Remove(character);
    }
    /// <summary>
    /// Shows or hides meshes, UI, icons, status icons, spores and, for non-decks, the collider, as
    /// a group. Missing renderers are warned about in the editor and missing icons are logged.
    /// </summary>
    public void SetRendering(bool isRendering)
    {
        if (meshes == null || meshes.Length == 0 || isFarm)
        {
            meshes = buildingObj.GetComponentsInChildren<MeshRenderer>(true);
        }

        foreach (MeshRenderer mr in meshes)
        {
            if (mr == null)
            {
                if (Application.isEditor)
                {
                    Debug.LogWarning(name + " has null child mesh!\nDid you delete a child mesh object after instantiating this building?");
                }
            }
            else
            {
                mr.enabled = isRendering;
            }
        }
        if (isFarm)
        {
            bubble.GetComponent<Image>().enabled = isRendering;
            bubbleIcon.enabled = isRendering;
        }
        buildingCanvas.enabled = isRendering;

        foreach (SpriteRenderer sr in icons)
        {
            if (sr != null)
            {
                sr.enabled = isRendering;
            }
            else
            {
                Debug.LogError(name + " has null icon");
            }
        }
        foreach (SpriteRenderer sr in inputIcons)
        {
            if (sr != null)
            {
                sr.enabled = isRendering;
            }
            else
            {
                Debug.LogError(name + " has null icon");
            }
        }
        GetComponentInChildren<BuildingStatusIcon>(true).SetObjsActive(isRendering);

        if (sporeParticleSystem)
        {
            sporeParticleSystem.gameObject.SetActive(isRendering);
        }

        if (!data.isDeck)
        {
            boxCollider.enabled = isRendering;
        }
    }
    /// <summary>
    /// Turns buildingObj and rebuilds the collider from its unrotated size. Odd quarter turns swap
    /// x and z and each turn mirrors the center differently. For example, 270 is quadrant 3 and 450
    /// is quadrant 1. Negative angles give a negative remainder and use the unrotated branch.
    /// </summary>
    public void setRotationY(int eulerAnglesY)
    {
        rotationY = eulerAnglesY;
        this.buildingObj.localEulerAngles = new Vector3(0, eulerAnglesY, 0);

        if (((eulerAnglesY / 90) % 4) == 1)
        {
            boxCollider.size = new Vector3(boxCollOriginalSize.z, boxCollOriginalSize.y, boxCollOriginalSize.x);
            boxCollider.center = new Vector3(-boxCollOriginalCenter.z, boxCollOriginalCenter.y, -boxCollOriginalCenter.x);
        }
        else if (((eulerAnglesY / 90) % 4) == 2)
        {
            boxCollider.size = boxCollOriginalSize;
            boxCollider.center = new Vector3(-boxCollOriginalCenter.x, boxCollOriginalCenter.y, -boxCollOriginalCenter.z);
        }
        else if (((eulerAnglesY / 90) % 4) == 3)
        {
            boxCollider.size = new Vector3(boxCollOriginalSize.z, boxCollOriginalSize.y, boxCollOriginalSize.x);
            boxCollider.center = new Vector3(boxCollOriginalCenter.z, boxCollOriginalCenter.y, boxCollOriginalCenter.x);
        }
        else
        {
            boxCollider.size = boxCollOriginalSize;
            boxCollider.center = boxCollOriginalCenter;
        }

        // Square buildings, except Snack Stands, keep their original center.
        if (size.x == size.y && buildingType != BuildingType.Snack_Stand)
        {
            boxCollider.center = boxCollOriginalCenter;
        }

        if (navMeshObstacle != null)
        {
            // The obstacle follows the collider at 80 percent, and a smaller farm takes a further
            // 70 percent, 56 percent in all.
            navMeshObstacle.size = boxCollider.size;
            navMeshObstacle.center = boxCollider.center;
            navMeshObstacle.size *= 0.8f;
            if (makeThisFarmSmaller)
            {
                navMeshObstacle.size *= 0.7f;
            }
        }

        // Applied after the obstacle was sized, so the collider shrinks only once.
        if (makeThisFarmSmaller)
        {
            boxCollider.size *= 0.7f;
        }

        // Characters on spots are snapped back onto their spots, which turned with buildingObj.
        foreach (Character c in characters)
        {
            c.Teleport(c.standHere.transform.position);
            c.transform.rotation = c.standHere.transform.rotation;
        }
        foreach (Character c in charactersDrinking)
        {
            c.Teleport(c.drinkHere.transform.position);
            c.transform.rotation = c.drinkHere.transform.rotation;
        }

        onRotate?.Invoke();
    }

    public bool makeThisFarmSmaller
    {
        get
        {
            // Needs the game-data switch and the research together.
            return buildingType == BuildingType.Farm && Main.instance.gameData.smallerFarms && Game.current.CheckIfHasResearched(ResearchType.Smaller_Farms);
        }
    }

    /// <summary>
    /// Null is ignored. The character is encoded the same way as in interact.
    /// </summary>
    public void stopInteracting(Character character)
    {
        if (character == null)
        {
            return;
        }
        if (PhotonNetwork.OfflineMode || isLighthouse)
        {
            if (character.isPlayer)
            {
                stopInteractingRpc(-1);
            }
            else
            {
                stopInteractingRpc(character.index);
            }
        }
        else
        {
            int index = character.index;
            if (character.isPlayer)
            {
                index = character.photonPlayer.ActorNumber + 1000;
            }
            photonView.RPC("stopInteractingRpc", RpcTarget.All, new object[] { index });
        }
    }

    /// <summary>
    /// Offline shortcut that always uses spot 0. It moves the agent's transform directly and skips
    /// the RPC path and stat setup.
    /// </summary>
    public void InteractSimpleSingleplayer(Character character)
    {
        character.agent.enabled = false;

        characterPreviousPosition = character.agent.transform.position - transform.position;

        character.agent.transform.position = standHere[0].transform.position;
        character.agent.transform.rotation = standHere[0].transform.rotation;
        character.SetScale(standHere[0].transform.localScale.x);
        character.standHere = standHere[0];
        standHere[0].Occupy(true, character);
        character.interactedBuilding = this;
        if (buildingType == BuildingType.Deck_Chair)
        {
            character.animator.Play("Sleeping", -1, 0f);
        }
        characters.Add(character);
    }

    /// <summary>
    /// Undoes InteractSimpleSingleplayer: agent back on, normal scale, saved offset restored, spots
    /// freed.
    /// </summary>
    public void StopInteractingSimpleSingleplayer(Character character)
    {
        character.agent.enabled = true;

        character.SetScale(1f);
        character.agent.transform.position = transform.position + characterPreviousPosition;
        character.agent.transform.rotation = Quaternion.identity;
        if (character.standHere != null)
        {
            character.standHere.Occupy(false, null);
        }
        if (character.drinkHere != null)
        {
            character.drinkHere.Occupy(false);
        }
        character.animator.Play("Grounded", -1, 0f);
        characters.Remove(character);
    }

    /// <summary>
    /// Decodes the character, puts it back at the saved offset, clears animations, props and stat
    /// gains, and hands control back to the player or the AI. It then frees spots and rescales
    /// elapsed. -1 and lighthouse calls resolve to the local player.
    /// </summary>
    [PunRPC]
    public void stopInteractingRpc(int characterIndex)
    {
        // -1 index is always YOU, the player.
        // 0/1/2/3 are AI
        // 1000 - 1999 are MP
        Character character = null;
        if (characterIndex == -1 || isLighthouse)
        { // player
            character = Toolbox.instance.player.character;
        }
        else if (PhotonNetwork.OfflineMode || (characterIndex >= 0 && characterIndex < 999))
        { //singleplayer character or player
            foreach (Character c in CharacterManager.instance.characters)
            {
                if (c.index == characterIndex)
                {
                    character = c;
                    break;
                }
            }
        }
        else
        { // actual player
            foreach (Character c in Toolbox.instance.photonManager.players)
            {
                if (c.photonPlayer.ActorNumber == characterIndex - 1000)
                {
                    character = c;
                    break;
                }
            }
        }

        if (character == null)
        {
            Debug.LogError("character[" + characterIndex + "] null in stopInteractingRpc!");
            return;
        }
        // In the editor, stopping a character that is not interacting only prints a warning;
        // cleanup still runs.
        if (!character.isInteracting && Application.isEditor)
        {
            print(character.charName + " was called to stopInteracting() with " + this.name + ", but hes not interacting!\nBug only happens in multiplayer, possibly due to de-sync when u load the characters WITHOUT setting their interactedBuilding. Returning.");
        }

        // resets the buton text
        if (this == BuildingManager.instance.selectedBuilding)
        {
            Toolbox.instance.infoPanel.interactButtonText.text = data.interactBtnText;
        }

        character.Teleport(transform.position + characterPreviousPosition);
        character.transform.rotation = Quaternion.identity;

        if (character.isHuman)
        {
            character.animator.Play("Grounded", -1, 0f);
            character.animator.SetBool("isDancing1", false);
            character.animator.SetBool("isDancing2", false);
        }
        if (character.weapons)
        {
            character.weapons.DeactivateWeapons();
        }

        if (character.accessoryManager && character.accessoryManager.headAccessories && character.accessoryManager.headAccessories.stormtrooperHelmet)
        {
            character.accessoryManager.headAccessories.stormtrooperHelmet.SetActive(false);
        }

        character.stopEating();
        character.stopDrinking();
        character.StopGainingStat();
        character.isInteracting = false;
        character.interactedBuilding = null;
        character.nextInteractionProgressMultiplier = 1f;
        character.transform.SetParent(CharacterManager.instance.personSpawner.transform);
        character.SetScale(1f);
        character.isEating = character.isDrinking = character.isGainingHappiness = false;
        if (character.isPlayer)
        {
            character.enableMovement();
            // The camera and interact button reset only when a building camera is active for the
            // local player.
            if (Toolbox.instance.currentCam != 0 && (character == Toolbox.instance.player.character))
            {
                Toolbox.instance.infoPanel.updateInteractBtnText();
                if (buildingType == BuildingType.Workshop)
                {
                    Toolbox.instance.researchPanelContainer.close();
                }
                Toolbox.instance.resetCamera();
            }
        }
        else
        {
            character.agent.enabled = true;
            if (character.agentAi != null)
            {
                character.agentAi.interactCooldown = 0f;
                character.agentAi.state = CharState.Idle;
            }
        }

        if (buildingType == BuildingType.Lighthouse)
        {
            GetComponent<Lighthouse>().SetAllowTransparency(true);
        }
        else if (buildingType == BuildingType.Air_Engine)
        {
            if (character.isPlayer)
            {
                Air.instance.ToggleAirshipMovement(false);
            }
        }
        else if (buildingType == BuildingType.Player_Statue)
        {
            // Each stop at a Player_Statue adds one mana.
            Game.current.mana++;
        }
        else if (this.buildingType == BuildingType.Piano && character.isPlayer)
        {
            character.GetComponent<PlayerUser>().PlayPianoMusic(false);
        }
        else if (buildingType == BuildingType.Water_Tank && state == BuildingState.Lack_input && character.isPlayer)
        {
            ObjectPool.createTextWithKey("Not enough ingredients");
        }

        // Spots are freed after the character is moved so nobody takes them while it is still
        // standing there.
        if (character.standHere != null)
        {
            character.standHere.Occupy(false, null);
        }
        if (character.drinkHere != null)
        {
            character.drinkHere.Occupy(false);
        }
        characters.Remove(character);
        // The character count just dropped, so elapsed is rescaled to the new duration.
        RecalculateElapsedDuration();
    }

    /// <summary>
    /// Paints every mesh except DepositHere ones and the arrow blue or red, one material per slot.
    /// </summary>
    public void setGhostColor(bool isBlue)
    {
        MeshRenderer[] tempMeshes = GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer msh in tempMeshes)
        {
            if (msh.name != "DepositHere" && msh != arrowMesh)
            {
                Material[] mats = new Material[msh.sharedMaterials.Length];
                for (int j = 0; j < mats.Length; j++)
                {
                    mats[j] = isBlue ? this.ghostMatBlue : this.ghostMatRed;
                }
                msh.materials = mats;
            }
        }
    }
    public void TakeOutResources(int outputIndex, int amtToRemove)
    {
        if (PhotonNetwork.OfflineMode)
        {
            TakeOutResourcesRpc(outputIndex, amtToRemove);
        }
        else
        {
            photonView.RPC("TakeOutResourcesRpc", RpcTarget.All, new object[] { outputIndex, amtToRemove });
        }
    }

    /// <summary>
    /// Returns one animal, or all of them, to the inventory and despawns the same number through
    /// the chicken manager. Does nothing when there are no animals.
    /// </summary>
    public void RemoveAnimal(bool removeAllAnimals)
    {
        if (animalCount > 0)
        {
            Inventory.instance.AddItem(coopAnimal, removeAllAnimals ? animalCount : 1, true);
            if (!removeAllAnimals)
            {
                Toolbox.instance.chickenManager.RemoveChickenRpc(animals[0].index);
            }
            else
            {
                // Removes from the last animal first, so the list shrinks from its end.
                for (int i = animals.Count - 1; i >= 0; i--)
                {
                    Toolbox.instance.chickenManager.RemoveChickenRpc(animals[i].index);
                }
            }

            UpdateInfoPanelIfSelectedThis();
        }
    }

    public bool IsOutputEmpty()
    {
        for (int i = 0; i < currResources.Length; i++)
        {
            if (currResources[i] > 0)
            {
                return false;
            }
        }
        return true;
    }

    [PunRPC]
    public void TakeOutResourcesRpc(int outputIndex, int amtToRemove)
    {
        // Bad indexes and negative amounts are ignored.
        if (outputIndex < 0 || outputIndex >= currResources.Length || amtToRemove < 0)
        {
            return;
        }
        currResources[outputIndex] -= amtToRemove;
        justRemovedItem();
    }

    /// <summary>
    /// Takes out the whole slot with Shift or when forced, otherwise one unit. The inventory gain
    /// happens on the calling client while the slot change is broadcast.
    /// </summary>
    public void TryToRemoveInputResource(int index, bool forceRemoveAll = false)
    {
        if (currConsumables[index] > 0)
        {
            int amt = (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift) || forceRemoveAll) ? currConsumables[index] : 1;
            TakeOutConsumables(index, amt);

            Inventory.instance.AddItem(resourcesConsumed[index], amt, true);
            ObjectPool.createText(string.Format("+{0} {1}", amt, Item.GetSprite(resourcesConsumed[index])));
        }
        else
        {
            ObjectPool.createTextWithKey("No {0} to take out", Item.GetSprite(resourcesConsumed[index]));
        }
    }

    public void TakeOutConsumables(int index, int amtToRemove)
    {
        if (PhotonNetwork.OfflineMode)
        {
            TakeOutConsumablesRpc(index, amtToRemove);
        }
        else
        {
            photonView.RPC("TakeOutConsumablesRpc", RpcTarget.All, new object[] { index, amtToRemove });
        }
    }

    [PunRPC]
    private void TakeOutConsumablesRpc(int index, int amtToRemove)
    {
        // Ignores bad indexes and negative amounts. The grill model is hidden even if units
        // remain.
        if (index < 0 || index >= currConsumables.Length || index >= resourcesConsumed.Length || amtToRemove < 0)
        {
            return;
        }
        currConsumables[index] -= amtToRemove;
        onResourcesAmountChanged?.Invoke();
        onInputDecreased?.Invoke();
        if (grill)
        {
            grill.hideItem(resourcesConsumed[index]);
        }
    }

    /// <summary>
    /// Applies locally right away, then tells the other clients. Only Others receive it, so this
    /// client does not remove the items twice.
    /// </summary>
    public void harvest(int resourceIndex, int amt)
    {
        HarvestLocally(resourceIndex, amt);

        if (!PhotonNetwork.OfflineMode)
        {
            photonView.RPC("harvestRpc", RpcTarget.Others, new object[] { resourceIndex, PhotonNetwork.LocalPlayer.ActorNumber, amt });
        }
    }

    [PunRPC]
    private void harvestRpc(int resourceIndex, int playerWhoHarvested, int amt)
    {
        if (resourceIndex < 0 || resourceIndex >= currResources.Length || amt < 0)
        {
            return;
        }
        HarvestLocally(resourceIndex, amt);

        // Floating text shows what remains in each slot, near the harvesting player.
        Vector3 position = Toolbox.instance.photonManager.GetPlayerCharacter(playerWhoHarvested).transform.position;

        for (int i = 0; i < resourcesProduced.Length; i++)
        {
            if (currResources[i] > 0)
            {
                ObjectPool.createText(string.Format("{0} {1}", currResources[i], Item.GetSprite(resourcesProduced[i])), position + new Vector3(0f, 0.7f, 0f));
            }
        }
    }

    private void HarvestLocally(int resourceIndex, int amtToTakeOut)
    {
        // Removes at most what the slot holds. For example, asking for 999 from 6 removes 6.
        int amtTakenOut = amtToTakeOut;
        if (amtTakenOut > currResources[resourceIndex])
        {
            amtTakenOut = currResources[resourceIndex];
        }
        if (currResources[resourceIndex] >= amtTakenOut)
        { // should be redundant
            currResources[resourceIndex] -= amtTakenOut;
            justRemovedItem();
            bubble.SetActive(false);
        }
    }

    /// <summary>
    /// AI Hubs deploy a bot for one Crude_Parts, limited to data.power per hub and, unless the
    /// Walhart trait is present, to no more bots than humans. Coops add one animal of their type,
    /// up to maxAnimals.
    /// </summary>
    public void TryToInsertAnimalOrBot()
    {
        if (buildingType == BuildingType.AI_Hub)
        {
            int maxAmountOfBots = BuildingManager.instance.GetBuildingCount(this.buildingType) * data.power;
            int botAmount = Toolbox.instance.characterManager.botCount;
            int humanCount = Toolbox.instance.characterManager.humanCount;
            if (botAmount >= humanCount && !Game.current.HasTrait(TraitType.Walhart))
            {
				MessageScript.instance.DisplayMessageWithKey("LimitReachedCannotHaveMoreBots", botAmount.ToString(), humanCount.ToString(), 2f);
			}
            else
            {
                if (botAmount < maxAmountOfBots)
                {
                    if (Inventory.instance.CheckIfEnoughItems(ItemType.Crude_Parts, 1))
                    {
                        Toolbox.instance.characterManager.SpawnNewBot(standHere[0].transform.position);
                    }
                }
                else
                {
                    MessageScript.instance.DisplayMessageWithKey("Build another {0} to deploy more bots.", data.displayName, "", 2f);
                }
            }
        }
        else if (buildingType == BuildingType.Coop)
        {
            if (animalCount >= maxAnimals)
            {
                MessageScript.instance.DisplayMessageWithKey("Upgrade to hold more animals.", "", "", 2f);
            }
            else if (Inventory.instance.CheckIfEnoughItems(coopAnimal, 1))
            {
                Toolbox.instance.chickenManager.SpawnChicken(this, coopAnimal);
            }
        }
        if (Toolbox.instance.buildingManager.selectedBuilding == this)
        {
            Toolbox.instance.infoPanel.botsUI.UpdateBotCount();
        }
    }

    /// <summary>
    /// Moves fuel from the inventory, clamped to free space. For example, 10 held with maxFuel 8
    /// and 5 loaded moves 3. With alwaysInsertMax false, only one unit moves unless Shift is held.
    /// </summary>
    public void TryToInsertFuel(bool alwaysInsertMax = true)
    {
        ItemType fuelType = data.fuelConsumed;
        int availableFuelCount = Inventory.instance.getItemCount(fuelType);
        if (!alwaysInsertMax && availableFuelCount > 1 && !Input.GetKey(KeyCode.LeftShift) && !Input.GetKey(KeyCode.RightShift))
        {
            availableFuelCount = 1;
        }

        if (availableFuelCount == 0)
        {
            ObjectPool.createTextWithKey("Not enough {0}", Item.GetSprite(fuelType));
            return;
        }

        int spaceForFuel = data.maxFuel - currFuel;
        if (spaceForFuel == 0)
        {
            ObjectPool.createTextWithKey("Cannot insert any more {0}", Item.GetSprite(fuelType));
            return;
        }

        if (availableFuelCount > spaceForFuel)
        {
            availableFuelCount = spaceForFuel;
        }

        if (availableFuelCount > 0)
        {
            Toolbox.instance.inventory.RemoveItem(fuelType, availableFuelCount, true);
            InsertFuel(availableFuelCount);
            ObjectPool.createText("-" + availableFuelCount + " " + Item.GetSprite(fuelType));
        }
    }

    public void InsertFuel(int quantity)
    {
        if (PhotonNetwork.OfflineMode)
        {
            InsertFuelRpc(quantity);
        }
        else
        {
            photonView.RPC("InsertFuelRpc", RpcTarget.All, new object[] { quantity });
        }
    }

    [PunRPC]
    public void InsertFuelRpc(int quantity)
    {
        // Negative amounts are ignored.
        if (quantity < 0)
        {
            return;
        }
        currFuel += quantity;

        // Fuel changes duration, so elapsed is rescaled to keep the same fraction done.
        RecalculateElapsedDuration();

        if (grill && currFuel >= 1 && grill.showFuel)
        {
            grill.showItem(data.fuelConsumed);
        }
        onFuelAmountChanged?.Invoke();
    }

    /// <summary>
    /// Adds a fraction of one fuel unit over the network.
    /// </summary>
    public void insertFuelPartially(float quantity)
    {
        if (PhotonNetwork.OfflineMode)
        {
            InsertFuelPartiallyRpc(quantity);
        }
        else
        {
            photonView.RPC("InsertFuelPartiallyRpc", RpcTarget.All, new object[] { quantity });
        }
    }

    [PunRPC]
    private void InsertFuelPartiallyRpc(float quantity)
    {
        // An empty building gets one unit whose timer is set so only the fraction remains. For
        // example, 0.25 with fuelDuration 40 sets fuelElapsed to 30, leaving 10 seconds. Otherwise
        // the timer is moved back and may go below zero, making the current unit last longer.
        if (currFuel == 0)
        {
            currFuel++;
            fuelElapsed = (1f - quantity) * data.fuelDuration;
        }
        else
        {
            fuelElapsed -= quantity * data.fuelDuration;
        }

        RecalculateElapsedDuration();

        if (grill && currFuel >= 1 && grill.showFuel)
        {
            grill.showItem(data.fuelConsumed);
        }
        onFuelAmountChanged?.Invoke();
    }

    public bool isDepleted
    {
        get
        {
            // Buildings with no craft limit never deplete.
            if (data.maxCrafts <= 0)
            {
                return false;
            }
            if (timesCrafted >= data.maxCrafts)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Pearl recipes keep oysters, index 0 plain oysters and others blueberry oysters. Any other
    /// recipe means snails, and no recipe means None.
    /// </summary>
    public ItemType coopAnimal
    {
        get
        {
            if (hasRecipe)
            {
                if (this.recipe.outputs[0] == ItemType.Pearl)
                {
                    if (this.recipe.index == 0)
                    {
                        return ItemType.Oyster;
                    }
                    return ItemType.Blueberry_Oyster;
                }
                return ItemType.Baby_Snail;
            }
            return ItemType.None;
        }
    }

    /// <summary>
    /// With options[5] on, one full slot counts as full; otherwise every slot must be full. Slots
    /// with zero capacity never count. For example, two slots with one full give true with the
    /// option on and false with it off. With no slots and the option off, the result is true.
    /// </summary>
    private bool isOutputFull
    {
        get
        {
            if (Application.isEditor && Main.instance.enterPlayModeData.debugLog)
            {
                if (currResources.Length != resourcesProduced.Length || resourcesProduced.Length != resourcesMax.Length)
                {
                    Debug.Log(name + ":" + currResources.Length + "/" + resourcesProduced.Length + "/" + resourcesMax.Length, this);
                }
            }

            int fullCount = 0;
            for (int i = 0; i < resourcesProduced.Length; i++)
            {
                if (currResources[i] >= resourcesMax[i] && resourcesMax[i] > 0)
                {
                    fullCount += 1;
                    if (this.options[5])
                    {
                        return true;
                    }
                }
            }
            return !options[5] && !(fullCount < resourcesProduced.Length);
        }
    }

    /// <summary>
    /// Each frame it scales the range circle and resolves the state by a priority chain where the
    /// first match wins. It ejects characters who cannot work, fades the clock and audio, advances
    /// elapsed, fuel, power, pollution and mana while Working, completes the cycle, updates visuals
    /// and cleans desynced lists.
    /// </summary>
    void Update()
    {
        if (rangeCircle.gameObject.activeSelf)
        {
            if (data.buildingType == BuildingType.Shelter)
            {
                rangeCircle.transform.localScale = new Vector3(shelterRange, shelterRange, shelterRange);
            }
            else if (data.buildingType == BuildingType.Sushi_Fountain)
            {
                rangeCircle.transform.localScale = new Vector3(fountainRange, fountainRange, fountainRange);
            }
            else
            {
                rangeCircle.transform.localScale = new Vector3(range, range, range);
            }
        }
        if (isInAir)
        {
            // Air buildings recompute their cells while the airship moves or changes height, so
            // lookups track it.
            if (Air.instance.isMoving || Air.instance.isHeightChanging)
            {
                updateGridPositions();
            }
        }

        if (isTemporarilyPoweredDown || isGhost)
        {
            return;
        }
        if (data.isDeck)
        {
            return;
        }

        // Reset each frame and left as Working when no check below matches.
        state = BuildingState.Working;

        // checking input
        bool isAbleToConsume = true;
        // All input slots need at least one batch; with no slots, this check passes.
        for (int i = 0; i < currConsumables.Length; i++)
        {
            if (currConsumables[i] < consumeAmts[i])
            {
                isAbleToConsume = false;
            }
        }

        // checking whether flag is on, and whether its required
        bool needsDaylightToWork = data.needsSunlight;
        if (isFarm && TraitBonuses.farmsOnlyWorkInTheDay)
        {
            needsDaylightToWork = true;
        }

        if (!options[0])
        {
            state = BuildingState.Deactivated;
        }
        else if (needsDaylightToWork && !Sun.instance.isDay)
        {
            state = BuildingState.No_Sunlight;
        }
        else if (isOnFire)
        {
            state = BuildingState.On_Fire;
        }
        else if (isGhost || (!isProducingSomething && data.canCraftItems) || data.cannotWork || isCraneAndIdle)
        {
            state = BuildingState.Idle;
        }
        else if (!isAbleToConsume)
        {
            state = BuildingState.Lack_input;
        }
        else if (isOutputFull)
        {
            state = BuildingState.Output_full;
        }
        else if (data.needsAnimalsToWork && animalCount == 0 && coopAnimal != ItemType.Baby_Snail)
        {
            state = BuildingState.No_Animals;
        }
        else if (data.isRanchOrCoralReef && seagull == null && data.requiresRanchAnimalToWork)
        {
            state = BuildingState.No_Animals;
        }
        else if (data.requiresFuelToInteract && currFuel <= 0)
        {
            state = BuildingState.No_Fuel;
        }
        else if (data.requiresAssignedAnimal && !hasAssignedAnimal)
        {
            state = BuildingState.No_Worker;
        }
        else if (requiresInteraction && !isBeingUsed)
        {
            state = BuildingState.No_Worker;
        }
        else if (isDepleted)
        {
            state = BuildingState.Depleted;
        }
        // If this building has negative power, and their is no power in the grid, then it's object become deactivated
        else if (powerProduction < 0 && Game.current.power <= 0f && powerLevel == 0)
        {
            state = BuildingState.No_Power;
            isTemporarilyPoweredDown = true;
            StartCoroutine(PowerUpWhenEnoughPowerToLastOneSecCR());
        }
        else if (manaProduction < 0 && Game.current.mana <= 0f)
        {
            state = BuildingState.No_Mana;
            isTemporarilyPoweredDown = true;
            StartCoroutine(PowerUpWhenEnoughManaToLastOneSecCR());
        }
        else if (manaProduction > 0 && Game.current.mana >= WizardManager.instance.maxMana)
        {
            state = BuildingState.Full_Mana;
            isTemporarilyPoweredDown = true;
            StartCoroutine(PowerUpWhenEnoughManaToLastOneSecCR());
            if (characters.Count > 0 && characters[0] == Toolbox.instance.player.character)
            {
                ObjectPool.createText(LoadMessageStrings.GetKey("Mana is full"));
            }
        }
        else if (powerProduction > 0 && isConsumingSomething && (Game.current.power >= Toolbox.instance.underwater.maxPower))
        {
            state = BuildingState.Full_Power;
            isTemporarilyPoweredDown = true;
            StartCoroutine(PowerUpAfterOneSecCR());
        }
        else if (pollution < 0 && Game.current.pollution < Toolbox.instance.underwater.minPollution)
        {
            state = BuildingState.No_Pollution;
            isTemporarilyPoweredDown = true;
            StartCoroutine(PowerUpAfterOneSecCR());
        }
        else if(data.isRock && characters.Count == 0)
        {
            state = BuildingState.Idle;
        }
        else if (buildingType == BuildingType.Sprinkler && Toolbox.instance.dayNightManager.isRaining)
        {
            state = BuildingState.Paused_Due_To_Rain;
        }
        else if (buildingType == BuildingType.Sprinkler && !sprinkler.HasWorkingAdjacentFarmThatNeedsWater())
        {
			state = BuildingState.Idle;
		}
        float duration = this.duration;

        // When characters are present, the first character is checked, and on failure everyone
        // leaves. Water tanks are exempt.
        if (characters.Count > 0 && buildingType != BuildingType.Water_Tank)
        {
            if (checkIfNotEnoughInputOrOutputFull(characters[0]) || CheckIfBuildingNotWorkingState(characters[0]))
            {
                stopInteractingEveryone();
            }
        }

        if (characters.Count > 0 && state == BuildingState.No_Fuel)
        {
            if (data.requiresFuelToInteract)
            {
                stopInteractingEveryone();
            }
        }

        for (int i = characters.Count - 1; i >= 0; i--)
        {
            // Characters who are overworked or low-powered bots leave, unless they are on a
            // mission or not counted as working.
            if (characters[i].hasMinimumStats && characters[i].isOverworked || (characters[i].agentAi != null && characters[i].agentAi.isBotAtLowEnoughPowerToStopWorking))
            {
                if (!characters[i].isOnMission && characters[i].isWorking)
                {
                    stopInteracting(characters[i]);
                }
            }
        }

        // Clock for all buildings
        if (requiresInteraction && PlayerManager.LocalPlayerInstance != null && !data.alwaysHideClock)
        {
            // Both limits are squared distances, for 1.25 and 2 units. For example, a player 1.5
            // units away gives (2.25 - 1.5625) / 2.4375 ≈ 0.28, so the clock shows at about 72
            // percent opacity.
            float minimumDistanceToShowClock = 1.5625f;
            float maxDistanceToShowClock = 4f;
            ratio = (((PlayerManager.LocalPlayerInstance.transform.position - CenterPosition).sqrMagnitude) - minimumDistanceToShowClock) / (maxDistanceToShowClock - minimumDistanceToShowClock);
            float opacity = 1f - ratio;

            BuildingManager.instance.CheckIfNearbyBuilding(PlayerManager.LocalPlayerInstance.transform.position, this, 3f);

            Color newClockColor = clockGradientColor.Evaluate(elapsed / duration);

            newClockColor.a = opacity;
            clock.color = newClockColor;

            clockBlackFill.transform.parent.gameObject.SetActive(state == BuildingState.Working && opacity > 0f);

            clockBlackFill.fillAmount = 1f - elapsed / duration;
        }
        if (audioSource != null)
        {
            bool playAudio = false;
            if (data.onlyPlayAudioWhenSomeoneInteracting)
            {
                playAudio = characters.Count > 0;
            }
            else
            {
                playAudio = state == BuildingState.Working;
            }
            if (MusicPlayer.instance.getCurrentBGMindex() == 8)
            {
                playAudio = false;
            }
            if (playAudio)
            {
                audioSource.enabled = true;
                // Fades in over half a second and out at 2 volume units per second. The source
                // turns off at zero so silent buildings cost nothing.
                audioSource.volume += Time.deltaTime / 0.5f * (maxAudioVolume);
                if (audioSource.volume > maxAudioVolume)
                {
                    audioSource.volume = maxAudioVolume;
                }
            }
            else
            {
                audioSource.volume -= Time.deltaTime / 0.5f;
            }
            if (audioSource.volume <= 0f)
            {
                audioSource.enabled = false;
            }
        }

        // Taken before this frame's progress is added, so it lags one frame;
        // RecalculateElapsedDuration uses it.
        progress = elapsed / duration;

        if (state == BuildingState.Working)
        {
            float gainSpeedBuildingSpecific = 1f;
            if (buildingType == BuildingType.Recharge_Station)
            {
                gainSpeedBuildingSpecific = 0f;
            }
            // Recharge Stations never advance their bar.
            elapsed += Time.deltaTime * gainSpeed * gainSpeedBuildingSpecific;
            if (elapsed > duration)
            {
                elapsed = duration;
            }

            bool fuelBurnConditionsMet = true;
            if (buildingType == BuildingType.Farm && Toolbox.instance.dayNightManager.isRaining)
            {
                fuelBurnConditionsMet = false;
            }
            // Farms burn no fuel while it rains. Every full fuelDuration of Working time removes
            // one unit.
            if (currFuel > 0 & fuelBurnConditionsMet)
            {
                fuelElapsed += Time.deltaTime;
                if (fuelElapsed >= data.fuelDuration)
                {
                    fuelElapsed = 0f;
                    DecreaseFuel();
                }
            }
            if (powerProduction != 0f)
            {
                // Power, pollution and mana are added per second of Working time. Buffs boost only
                // positive power and mana. Pollution is divided by 1 minus the extra power buff,
                // so a 1.2 buff makes it 25 percent higher.
                Game.current.power += powerProduction * Time.deltaTime * ((BuffManager.instance == null || powerProduction < 0f) ? 1f : BuffManager.instance.powerMult);
            }
            if (pollution != 0f && Game.current.sandboxData.pollution)
            {
                Game.current.pollution += pollution * Time.deltaTime / ((BuffManager.instance == null || pollution < 0f) ? 1f : (1f - (BuffManager.instance.powerMult - 1f)));
            }
            if (manaProduction != 0f)
            {
                Game.current.mana += manaProduction * Time.deltaTime * ((BuffManager.instance == null || manaProduction < 0f) ? 1f : BuffManager.instance.manaMult);
            }

            if (elapsed >= duration)
            {
                // Offline, the cycle completes at once. Online, only the master client broadcasts
                // it, and other clients hold elapsed at duration until the RPC arrives.
                if (PhotonNetwork.OfflineMode)
                {
                    FilledTheBarRpc();
                }
                else if (PhotonNetwork.IsMasterClient)
                {
                    photonView.RPC("FilledTheBarRpc", RpcTarget.All, new object[] { });
                }
            }
        }

        if (!isGhost)
        {
            if (animator != null)
            {
                if (buildingType == BuildingType.Mechanical_Bull)
                {
                    animator.enabled = characters.Count > 0;
                }
                else if (buildingType == BuildingType.Air_Engine)
                {
                    // Air engines drive all their animators, collected the first time they are
                    // needed.
                    if (airEngineAnimators.Length == 0)
                    {
                        airEngineAnimators = buildingObj.GetComponentsInChildren<Animator>();
                    }
                    foreach (Animator animator in airEngineAnimators)
                    {
                        animator.enabled = (state == BuildingState.Working);
                    }
                }
                else
                {
                    animator.enabled = (state == BuildingState.Working);
                }
            }
            if (wheel != null)
            {
                wheel.enabled = (state == BuildingState.Working || buildingType == BuildingType.Party_Cube);

                if (wheel2 != null)
                {
                    wheel2.enabled = wheel.enabled;
                }
            }
            else
            {
                if (this.buildingType == BuildingType.Birdhouse)
                {
                    SpriteRenderer primary = this.poopSprites[0];
                    SpriteRenderer front = this.poopSprites[1];

                    // Droppings fade in with the output fill. For example, 3 of 6 gives half
                    // alpha.
                    Color b = new Color(this.poopSprites[0].color.r, this.poopSprites[0].color.g, this.poopSprites[0].color.b, ((float)this.currResource / (float)this.resourceMax));
                    front.color = b;
                    primary.color = b;
                }
            }
        }

        // Object toggles and the event fire only on frames where the state changed.
        if (state != previousFrameState)
        {
            previousFrameState = state;
            foreach (GameObject go in activatableObjs)
            {
                go.SetActive(state == BuildingState.Working);
            }
            foreach (GameObject go in deactivatableObjs)
            {
                go.SetActive(!(state == BuildingState.Working));
            }
            foreach (Animator animator in animatableObjs)
            {
                animator.enabled = state == BuildingState.Working;
                if (state == BuildingState.Lack_input || state == BuildingState.Output_full)
                {
                    // Lack_input and Output_full rewind the animators to their first frame.
                    animator.Play(0, -1, 0f);
                }
            }

            onStateChanged?.Invoke();
        }

        // Characters whose target or current building no longer matches are counted against one
        // shared timer. After 3 seconds one is removed from the list and the timer resets.
        if (Main.instance.gameData.refreshCharacterListEveryFewFrames)
        {
            for (int i = charactersComingToInteract.Count - 1; i >= 0; i--)
            {
                Character c = charactersComingToInteract[i];
                if (c.agentAi.currentDestination != this)
                {
                    durationDesynced += Time.deltaTime;

                    if (durationDesynced > 3f)
                    {
                        Debug.LogError("There is a desync in charactersComingToInteract!!!\nRecommend removing character:" + c.name + "@" + name + ". This can cause major error in AI!", gameObject);

                        if (Main.instance.gameData.refreshCharacterListEveryFewFrames)
                        {
                            peopleComingHereToInteract -= 1;
                            charactersComingToInteract.Remove(c);
                        }
                        durationDesynced = 0f;
                    }
                }
            }
            for (int i = characters.Count - 1; i >= 0; i--)
            {
                Character c = characters[i];
                if (c.interactedBuilding != this)
                {
                    durationDesynced += Time.deltaTime;

                    if (durationDesynced > 3f)
                    {
                        Debug.LogError("There is a desync in characters!!!\nRecommend removing character:" + c.name + "@" + name + ". This can cause major error in AI!", gameObject);

                        if (Main.instance.gameData.refreshCharacterListEveryFewFrames)
                        {
                            if (c.standHere != null)
                            {
                                c.standHere.Occupy(false, null);
                            }
                            if (c.drinkHere != null)
                            {
                                c.drinkHere.Occupy(false);
                            }
                            characters.Remove(c);
                        }
                        durationDesynced = 0f;
                    }
                }
            }

            if (Application.isEditor)
            {
                for (int i = 0; i < standHere.Length; i++)
                {
                    if (standHere[i].isOccupied && standHere[i].character == null)
                    {
                        Debug.LogError("Desync in editor in " + name + "'s standHereSpots[" + i + "]. This can cause major error in AI!");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only pollution and power are handled; other stats log an error and return 0.
    /// </summary>
    public float GetStat(ItemType stat)
    {
        switch (stat)
        {
            case ItemType.Pollution:
                return pollution;
            case ItemType.Power:
                return powerProduction;
        }
        Debug.LogError(stat + " not handled.");
        return 0f;
    }

    /// <summary>
    /// Takes one unit of fuel back to the player's inventory.
    /// </summary>
    public void TryToDecreaseFuel()
    {
        if (currFuel > 0)
        {
            DecreaseFuel();
            ObjectPool.createText("+1 " + Item.GetSprite(data.fuelConsumed));
            Inventory.instance.AddItem(data.fuelConsumed, 1, true);
        }
    }

    /// <summary>
    /// Online, only the master client broadcasts the fuel drop; other clients wait for it.
    /// </summary>
    private void DecreaseFuel()
    {
        if (PhotonNetwork.OfflineMode)
        {
            DecreaseFuelRpc();
        }
        else
        {
            if (PhotonNetwork.IsMasterClient)
            {
                photonView.RPC("DecreaseFuelRpc", RpcTarget.All, new object[] { });
            }
        }
    }

    [PunRPC]
    private void DecreaseFuelRpc()
    {
        currFuel -= 1;
        if (grill)
        {
            grill.hideItem(data.fuelConsumed);
        }

        onFuelAmountChanged?.Invoke();
        onFuelDecreased?.Invoke();
    }

    [ContextMenu("Print Chances")]
    private void PrintChances()
    {
        print(rarityEntity.GetChances());
        for (int i = 0; i < recipe.chances.Length; i++)
        {
            print("[" + i + "]" + recipe.chances[i]);
        }
    }

    /// <summary>
    /// Counts neighbours of the given type in four or eight directions.
    /// </summary>
    public int GetCountOfAdjacentBuildingsOfType(BuildingType buildingType, bool isEightDirections)
    {
        List<BuildingScript> stuff = new List<BuildingScript>();
        if (isEightDirections)
        {
            stuff = Get8AdjacentBuildings(buildingType);
        }
        else
        {
            stuff = Get4AdjacentBuildings(buildingType);
        }
        return stuff.Count;
    }

    /// <summary>
    /// Completes a cycle. It rolls success and any bonus multiplier, creates outputs or picks one
    /// by weight, auto-collects where set, uses up the inputs and rolls for injury. It then counts
    /// the craft and deletes debris or antennas that are finished.
    /// </summary>
    [PunRPC]
    private void FilledTheBarRpc()
    {
        progress = elapsed = 0f;
        int multiplier = 1;
        if (mission != null)
        {
            mission.RecalculateStats();
        }

        bool success = false;
        bool getPointsForEachEvent = false;
        if (isProducingSomething)
        {
            success = true;
            if (!data.isRandomOutput)
            {

                if (buildingType == BuildingType.Coop && coopAnimal == ItemType.Baby_Snail)
                {
                    // Snail coops use up one animal per cycle.
                    Toolbox.instance.chickenManager.RemoveChickenRpc(animals[0].index);
                }
                else if (buildingType == BuildingType.Snack_Stand)
                {
                    int sushiAmt = 0;
                    // Feeds each present character, last first, at most as many as there are
                    // snacks. Characters at 50 hunger or more leave. The number fed becomes the
                    // consumption multiplier.
                    for (int i = characters.Count - 1; i >= 0; i--)
                    {
                        Character c = characters[i];
                        ItemData sushiData = Inventory.instance.getItemData(resourcesConsumed[0]);
                        float hunger = sushiData.HungerRestored;
                        float thirst = sushiData.ThirstRestored;
                        float happiness = sushiData.happinessRestored;
                        c.hunger += hunger;
                        c.thirst += thirst;
                        c.happiness += happiness;
                        c.health += sushiData.healthRestored;
                        c.rest += sushiData.SleepRestored;
                        sushiAmt++;
                        if (c.hunger >= 50f)
                        {
                            stopInteracting(c);
                        }
                        if (sushiAmt >= currConsumables[0])
                        {
                            break;
                        }
                    }
                    multiplier = sushiAmt;
                }
            }

            // Random.Range with integers returns 0 to 99, so a rate of 70 fails on 70 and above.
            if (UnityEngine.Random.Range(0, 100) >= successRate)
            {
                success = false;
            }

            int multiplierBonus = 1;
            // Any character's trait roll sets a double output, and later rolls cannot raise it
            // further.
            foreach (Character c in characters)
            {
                if (buildingType == BuildingType.Cookhouse || buildingType == BuildingType.Desert_Stand)
                {
                    if (UnityEngine.Random.Range(0, 100) < c.traitEffects.doubleFoodChance)
                    {
                        multiplierBonus = 2;
                    }
                }
                if (buildingType == BuildingType.Bar || buildingType == BuildingType.Coffee_Maker)
                {
                    if (UnityEngine.Random.Range(0, 100) < c.traitEffects.doubleDrinkChance)
                    {
                        multiplierBonus = 2;
                    }
                }
                if (buildingType == BuildingType.Library && UnityEngine.Random.Range(0, 100) < c.traitEffects.doubleBookChance)
                {
                    multiplierBonus = 2;
                }
                if (buildingType == BuildingType.Cauldron && UnityEngine.Random.Range(0, 100) < (c.equipEffects.magic * 5))
                {
                    multiplierBonus = 2;
                }
            }

            if (buildingType == BuildingType.Igloo && level2 > 0)
            {
                if (UnityEngine.Random.Range(0, 100) < 30)
                {
                    multiplierBonus = 2;
                }
            }
            else if (buildingType == BuildingType.Fishermans_Dock || buildingType == BuildingType.Moon_Bunny_Statue)
            {
                if (level2 > 0)
                {
                    int chanceToDouble = level2 * 10;
                    if (UnityEngine.Random.Range(0, 100) < chanceToDouble)
                    {
                        multiplierBonus = 2;
                    }
                }
            }
            else if (buildingType == BuildingType.Aquafarm)
            {
                // Aquafarms have a 20 percent chance per level, plus research power, of four times
                // output. For example, level 2 gives 40.
                int chanceToAdd = level * 20;
                if (Toolbox.instance.researchManager.CheckIfHasResearched(ResearchType.Aquafarms_3))
                {
                    chanceToAdd += (int)Toolbox.instance.researchManager.GetData(ResearchType.Aquafarms_3).power;
                }
                if (UnityEngine.Random.Range(0, 100) < chanceToAdd)
                {
                    multiplierBonus = 4;
                }
            }
            // Power and Hunger outputs skip item creation, since those effects are applied
            // elsewhere.
            if (resourceProduced != ItemType.Power && resourceProduced != ItemType.Hunger)
            {
                if (success && multiplierBonus > 0)
                {
                    if (recipe != null && recipe.isAbsoluteChances)
                    { // recipe will not get altered if using random chance
                        // Absolute-chance recipes make exactly one slot, chosen by weight, instead
                        // of rolling each slot.
                        int index = TrashSpawner.Choose(rarityEntity.GetChances());
                        insertOutputResource(index, produceAmts(index) * multiplierBonus);
                    }
                    else
                    {
                        InstantlyProduceOutput(multiplierBonus);
                    }
                    // Auto-collect adds one cycle's output straight to the inventory. If the local
                    // player is working here, slot 0 is also emptied through harvest.
                    if (data.autoCollectOutput)
                    {
                        for (int i = 0; i < resourcesProduced.Length; i++)
                        {
                            int amt = produceAmts(i) * multiplierBonus;
                            Inventory.instance.AddItem(resourcesProduced[i], amt, true);
                            UIManager.instance.CreateFlyToInventoryObject(resourcesProduced[i], true);
                            ObjectPool.createText("+" + amt + " " + Item.GetSprite(resourcesProduced[i]), transform.position);
                            if (resourcesProduced[i] == ItemType.Cocoa_Pod)
                            {
                                Game.current.hasHarvestedCocoaPod = true;
                            }
                            if (resourcesProduced[i] == ItemType.Coffee_Beans)
                            {
                                Game.current.hasHarvestedCoffeeBean = true;
                            }
                        }
                        foreach (Character c in characters)
                        {
                            if (c == Toolbox.instance.player.character)
                            {
                                harvest(0, 999);
                            }
                        }
                    }

                    for (int i = 0; i < resourcesProduced.Length; i++)
                    {
                        if (resourcesProduced[i] == ItemType.Mooncake_Earrings)
                        {
                            Game.current.mooncakeEarringsCrafted += 1;
                        }
                        if (resourcesProduced[i] == ItemType.Moon_Bunny_Costume)
                        {
                            Game.current.moonBunnyCostumesCrafted += 1;
                            getPointsForEachEvent = true;

                        }
                    }
                }
            }
        }

        if (requiresInteraction)
        {
            // Set by any building that needs interaction, not only pumps.
            Game.current.hasGainedSeawaterFromPumpBefore = true;
        }

        if (!data.dontConsumeWhenBarFilled)
        {
            if (Cheats.instance == null || !Cheats.instance.dontDepleteConsumables)
            {
                for (int i = 0; i < currConsumables.Length; i++)
                {
                    // Inputs drop by one batch times the multiplier, which for Snack Stands is the
                    // number fed.
                    currConsumables[i] -= consumeAmts[i] * multiplier;
                    if (grill && grill.showIngredients)
                    {
                        if (currConsumables[i] <= 0)
                        {
                            grill.hideItem(resourcesConsumed[i]);
                        }
                    }
                }
                onResourcesAmountChanged?.Invoke();
                onInputDecreased?.Invoke();
            }
        }

        if (getPointsForEachEvent)
        {
            RecalculateRecipe();
        }

        float injuryChance = data.injuryChance;
        if (buildingType == BuildingType.Scuba_Station)
        {
            Game.current.timesCompletedDiving += 1;
            // Scuba dives cannot injure during the first 50 and always injure on the 51st. Fuel
            // removes the risk. Otherwise level multiplies it by 1.5, or, at level 0, level2
            // multiplies it by 0.75.
            if (Game.current.timesCompletedDiving <= 50)
            {
                injuryChance = 0f;
            }
            else if (Game.current.timesCompletedDiving == 51)
            {
                injuryChance = 100f;
            }
            if (currFuel > 0)
            {
                injuryChance = 0f;
            }
            else if (level > 0)
            {
                injuryChance *= 1.5f;
            }
            else if (level2 > 0)
            {
                injuryChance *= 0.75f;
            }
        }

        if (mission != null)
        {
            injuryChance = mission.injuryChance;
        }
        // One roll per cycle injures at most one non-Luminous character, checked from the end of
        // the list. Everyone then stops working.
        if (injuryChance > 0 && UnityEngine.Random.Range(0, 100) < injuryChance && characters.Count > 0)
        {
            bool injureOneSettler = true;
            bool punishSettler = data.cannotAssignInjuredSettlersAndUnassignThemIfInjured;
            for (int i = characters.Count - 1; i >= 0; i--)
            {
                Character c = characters[i];
                if (!c.HasTrait(TraitType.Luminous))
                {
                    c.SetIsInjured(true);
                    Chat.instance.displayMessage(0, Chat.MessageType.Injury, new string[] { c.charName, data.displayName });
                    Toolbox.instance.objectivesManager.PinCustomObjectiveChain(3);
                    Game.current.injuries += 1;
                    stopInteracting(c);
                    if (punishSettler)
                    {
                        // Some buildings also unassign the injured character. A tent left without
                        // workers ends its mission.
                        c.unassignBuilding();
                        if (assignedCharacters.Count == 0 && buildingType == BuildingType.Scavenging_Tent)
                        {
                            if (mission != null)
                            {// only do this when an actual mission was sent out
                                StopMission();
                            }
                        }
                    }
                    if (injureOneSettler)
                    {
                        break; // to get out of the loop and have no more injuries
                    }
                }
            }
            stopInteractingEveryone();
        }
        // Only producing cycles count toward depletion. Reaching the limit unassigns and ejects
        // everyone.
        if (isProducingSomething)
        {
            this.timesCrafted += 1;

            if (isDepleted)
            {
                UnassignAllAssignedCharacters();
                stopInteractingEveryone();
            }
        }

        UpdateInfoPanelIfSelectedThis();

        // Underwater debris removes itself after one cycle without a refund.
        if (data.isUnderwaterDebris)
        {
            BuildingManager.instance.ForcefullyDeleteBuildingLocallyWithoutRefunding(this);
        }

        if (data.buildingType == BuildingType.Destroyed_Antenna)
        {
            if (characters.Count > 0)
            {
                if (characters[0] == Toolbox.instance.player.character)
                {
                    BuildingManager.instance.ForcefullyDeleteBuilding(this, true);
                }
            }
        }
        onFilledBar?.Invoke();
    }

    /// <summary>
    /// Clears the recipe first, then the mission.
    /// </summary>
    public void StopMission()
    {
        ResetRecipe();
        mission = null;
    }

    public bool isConsumingSomething
    {
        get
        {
            return resourcesConsumed.Length > 0;
        }
    }

    /// <summary>
    /// True when some slot has a real item and a positive produce amount.
    /// </summary>
    public bool isProducingSomething
    {
        get
        {
            for (int i = 0; i < resourcesProduced.Length; i++)
            {
                if (resourcesProduced[i] != ItemType.None)
                {
                    if (produceAmts(i) > 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }

    [ContextMenu("Delete Building")]
    void EditorDelete()
    {
        Toolbox.instance.buildingManager.deleteBuilding(this);
    }

    /// <summary>
    /// Reselects the building afterwards so its panel shows the cleared state.
    /// </summary>
    public void ResetRecipe()
    {
        if (PhotonNetwork.OfflineMode)
        {
            ResetRecipeRpc();
        }
        else
        {
            photonView.RPC("ResetRecipeRpc", RpcTarget.All, new object[] { });
        }

        Toolbox.instance.buildingManager.SelectBuilding(this);
    }

    [PunRPC]
    void ResetRecipeRpc()
    {
        // Items are refunded before the arrays are cleared; the refund reads the current counts.
        Toolbox.instance.buildingManager.RefundItemsInInputAndOutputSlots(this);

        SetRecipeToNull();
        // Farms rebuild their default arrays from data after the recipe is cleared.
        if (buildingType == BuildingType.Farm)
        {
            initializeArrays();
        }
        stopInteractingEveryone();
        UpdateInfoPanelIfSelectedThis();
    }

    /// <summary>
    /// Empties every slot array and both recipe and seed, then clears jobs here. Assigned
    /// characters are copied first and restored after UnassignAllJobsAtThisBuilding, so clearing
    /// jobs does not remove their assignment.
    /// </summary>
    void SetRecipeToNull()
    {
        progress = elapsed = 0f;
        currResources = new int[0];
        peopleComingToTake = new int[0];
        peopleNamesComingToTake = new List<Character>[0];
        resourcesProduced = new ItemType[0];
        resourcesMax = new int[0];
        currConsumables = new int[0];
        peopleComingToDeposit = new int[0];
        peopleNamesComingToDeposit = new List<Character>[0];
        resourcesConsumed = new ItemType[0];
        foreach (SpriteRenderer sr in icons)
        {
            sr.sprite = null;
        }
        foreach (SpriteRenderer sr in inputIcons)
        {
            sr.sprite = null;
        }
        if (grill)
        {
            grill.HideAllItems();
        }
        recipe = null;
        seedData = null;
        onRecipeChanged?.Invoke();
        onResourcesAmountChanged?.Invoke();
        List<Character> newCharacters = new List<Character>();
        foreach (Character c in assignedCharacters)
        {
            newCharacters.Add(c);
        }
        Toolbox.instance.buildingManager.UnassignAllJobsAtThisBuilding(this);
        assignedCharacters = newCharacters;

        foreach (Character c in assignedCharacters)
        {
            c.assignedBuilding = this;
        }
    }

    public int maxCharactersAssigned
    {
        get
        {
            // When data says upgrades add capacity, each level allows one more assigned character.
            if (!data.upgradeAincreasesMaxCharactersAssigned)
            {
                return data.maxCharactersAssigned;
            }
            else
            {
                return data.maxCharactersAssigned + level;
            }
        }
    }

    /// <summary>
    /// Drops the last slot from five deposit-side arrays; consumeMax keeps its length. LINQ Take
    /// with a negative count returns an empty array.
    /// </summary>
    public void DecreaseInputConsumablesArraySizeByOne()
    {
        int tempLength = currConsumables.Length - 1;
        currConsumables = currConsumables.Take(tempLength).ToArray();
        consumeAmts = consumeAmts.Take(tempLength).ToArray();
        peopleComingToDeposit = peopleComingToDeposit.Take(tempLength).ToArray();
        peopleNamesComingToDeposit = peopleNamesComingToDeposit.Take(tempLength).ToArray();
        resourcesConsumed = resourcesConsumed.Take(tempLength).ToArray();
    }

    /// <summary>
    /// Cancels every ongoing job for this item across all buildings, not only jobs here. The index
    /// steps back after each cancellation.
    /// </summary>
    public void UnassignPeopleComingToDeliverOrTake(ItemType itemType)
    {
        for (int i = 0; i < Toolbox.instance.jobManager.ongoingJobs.Count; i++)
        {
            Job j = Toolbox.instance.jobManager.ongoingJobs[i];
            if (j.itemType == itemType)
            {
                j.c.doJobs.unassignJob();
                i--;
            }
        }
    }

    /// <summary>
    /// Lists each nonzero input, output and fuel amount as CostData.
    /// </summary>
    public List<CostData> GetItemsInBuilding()
    {
        List<CostData> itemsToTake = new List<CostData>();

        for (int i = 0; i < currConsumables.Length; i++)
        {
            if (currConsumables[i] > 0)
            {
                itemsToTake.Add(new CostData(resourcesConsumed[i], currConsumables[i]));
            }
        }
        for (int i = 0; i < currResources.Length; i++)
        {
            if (currResources[i] > 0)
            {
                itemsToTake.Add(new CostData(resourcesProduced[i], currResources[i]));
            }
        }
        if (currFuel > 0 )
        {
            itemsToTake.Add(new CostData(data.fuelConsumed, currFuel));
        }

        return itemsToTake;
    }

    /// <summary>
    /// Checks once per second until stored mana covers one second of use, then lets Update resume.
    /// </summary>
    IEnumerator PowerUpWhenEnoughManaToLastOneSecCR()
    {
        while (Game.current.mana < Mathf.Abs(manaProduction))
        {
            yield return new WaitForSeconds(1f);
        }
        isTemporarilyPoweredDown = false;
    }

    IEnumerator PowerUpWhenEnoughPowerToLastOneSecCR()
    {
        while (Game.current.power < Mathf.Abs(powerProduction))
        {
            yield return new WaitForSeconds(1f);
        }
        isTemporarilyPoweredDown = false;
    }

    /// <summary>
    /// Waits at least one second, then until stored power reaches this building's production.
    /// </summary>
    IEnumerator PowerUpAfterOneSecCR()
    {
        yield return new WaitForSeconds(1f);
        while (Game.current.power < powerProduction)
        {
            yield return new WaitForSeconds(1f);
        }
        isTemporarilyPoweredDown = false;
    }

    public bool hasNoResources()
    {
        for (int i = 0; i < currResources.Length; i++)
        {
            if (currResources[i] > 0)
            {
                return false;
            }
        }
        return true;
    }

	/// <summary>
	/// Opens the snack, feed or produce panel when the building still needs that choice. Returns
	/// true if a panel was opened.
	/// </summary>
	public bool CheckIfCanShowGrillPanel()
	{
        if (data.peopleComeHereToDrink && resourcesConsumed.Length == 0 && buildingType == BuildingType.Snack_Stand)
        {
            Toolbox.instance.seedPanelContainer.openPanel(PanelType.SnackPanel);
            return true;
        }
        if (resourcesConsumed.Length == 0 && data.isFeeder)
        {
            Toolbox.instance.seedPanelContainer.openPanel(PanelType.FeedPanel);
            return true;
        }
        if (data.canCraftItems && !hasRecipe && hasNoResources() && !isProducingSomething && data.productDatas.Length != 0)
        {
            Toolbox.instance.seedPanelContainer.openPanel(PanelType.ProducePanel);
            return true;
        }
        return false;

	}

    public bool hasNoConsumables()
    {
        for (int i = 0; i < currConsumables.Length; i++)
        {
            if (currConsumables[i] > 0)
            {
                return false;
            }
        }
        return true;
    }

    public void UnassignAllAssignedCharacters()
    {
        // Walks backwards so the list can shrink during the loop.
        for (int i = assignedCharacters.Count - 1; i >= 0; i--)
        {
            assignedCharacters[i].unassignBuilding();
        }
    }

    /// <summary>
    /// Streams slot state. Writes and reads must follow the same order, and each optional field
    /// depends only on data, so both sides agree on which ones exist. Decks and buildings flagged
    /// as unsynced send nothing.
    /// </summary>
    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (data.isDeck || data.dontSyncResourcesInMultiplayer)
        {
            return;
        }
        isWriting = stream.IsWriting;
        if (stream.IsWriting)
        {
            if (data.fuelConsumed != ItemType.None)
            {
                stream.SendNext(currFuel);
            }
            stream.SendNext((int)state);
            stream.SendNext(currConsumables);
            stream.SendNext(currResources);
            stream.SendNext(Array.ConvertAll<ItemType, int>(resourcesConsumed, item => (int)item));
            stream.SendNext(Array.ConvertAll<ItemType, int>(resourcesProduced, item => (int)item));
            if (data.maxCrafts > 0)
            {
                stream.SendNext(timesCrafted);
            }
            if (buildingType == BuildingType.Farm)
            {
                if (seedData == null)
                {
                    // -1 stands for no seed, as an integer.
                    stream.SendNext(-1);
                }
                else
                {
                    stream.SendNext((int)seedData.seedType);
                }
            }
            else if (data.canStack)
            {
                stream.SendNext(house.height);
            }
            if (data.canCraftItems)
            {
                if (!hasRecipe)
                {
                    stream.SendNext(-1);
                }
                else
                {
                    stream.SendNext(recipe.recipeID);
                }
            }
        }
        else
        {
            if (data.fuelConsumed != ItemType.None)
            {
                currFuel = (int)stream.ReceiveNext();
            }
            state = (BuildingState)(int)stream.ReceiveNext();
            currConsumables = (int[])stream.ReceiveNext();
            currResources = (int[])stream.ReceiveNext();
            resourcesConsumed = (ItemType[])stream.ReceiveNext();
            resourcesProduced = (ItemType[])stream.ReceiveNext();
            if (data.maxCrafts > 0)
            {
                timesCrafted = (int)stream.ReceiveNext();
            }
            if (buildingType == BuildingType.Farm)
            {
                SeedType receivedSeedType = (SeedType)(int)stream.ReceiveNext();
                if (receivedSeedType != SeedType.None)
                {
                    SeedData receivedSeedData = Toolbox.instance.seedPanelContainer.getSeedData(receivedSeedType);
                    if (seedData != receivedSeedData)
                    {
                        setFarmSeedRpc((int)receivedSeedData.seedType, false);
                    }
                }
            }
            else if (data.canStack)
            {
                // Stacks only grow from the stream; a lower remote height leaves the local House
                // unchanged.
                int heightDifference = (int)stream.ReceiveNext() - house.height;
                for (int i = 0; i < heightDifference; i++)
                {
                    house.increaseHeight();
                }
            }
            if (data.canCraftItems)
            {
                int recipeID = (int)stream.ReceiveNext();
                // A recipe ID of 1 or more applies only when none is set, and -1 clears one. A
                // different ID while a recipe is set is ignored.
                if (!hasRecipe && recipeID >= 1)
                {
                    SetRecipeRpc(recipeID, false);
                }
                else if (hasRecipe && recipeID == -1)
                {
                    SetRecipeToNull();
                }
            }
        }
    }

    [Header("Animals")]
    public List<Animal> animals = new List<Animal>();
    public ItemType itemToCook = ItemType.None;

    [Header("Resource Generation")]
    public float gainSpeed = 1f;
    /// <summary>
    /// Default cycle length, replaced from data in initialize, from the recipe, or by a seed's grow
    /// time.
    /// </summary>
    float baseDuration = 60f;

    /// <summary>
    /// -1 until the first Update, so RecalculateElapsedDuration leaves elapsed alone before then.
    /// </summary>
    float progress = -1f;
    /// <summary>
    /// Set by Power Plant recipes. powerProductionWithoutRecipe divides it back out.
    /// </summary>
    public float powerProductionMult = 1f;
    public float pollutionMult = 1f;
    /// <summary>
    /// One list of incoming characters per slot, parallel to the peopleComingTo count arrays.
    /// </summary>
    public List<Character>[] peopleNamesComingToDeposit = new List<Character>[] { };
    public List<Character>[] peopleNamesComingToTake = new List<Character>[] { };
    public List<Character> charactersComingToInteract = new List<Character>();
    public List<Character> peopleNamesComingToDepositFuel = new List<Character>();
    public List<Character> assignedCharacters = new List<Character>();
    public List<Character> charactersThatCouldNotMoveHere = new List<Character>();
    public List<Parrot> assignedDrones = new List<Parrot>();
    public List<BuildingScript> buildingsSupplyingLiquidByPipe = new List<BuildingScript>();
    /// <summary>
    /// Characters currently standing and working here. Their count feeds duration, power and the
    /// No_Worker check.
    /// </summary>
    public List<Character> characters = new List<Character>();
    public List<Character> charactersDrinking = new List<Character>();
    /// <summary>
    /// Index 0 switches the building on and index 5 picks the output-full rule. Entries are filled
    /// by LoadOptions.
    /// </summary>
    public List<bool> options = new List<bool>();
    private float prevCurrResources = -1f;

    private Animator[] airEngineAnimators = new Animator[0];

    public delegate void OnRecipeChanged();
    public delegate void OnResourcesChanged();
    public delegate void OnInputIncreased();
    public delegate void OnInputDecreased();
    public delegate void OnOutputIncreased();
    public delegate void OnOutputDecreased();
    public delegate void OnFuelAmountChanged();
    public delegate void OnFuelDecreased();
    public delegate void OnAddPipe();
    public delegate void OnMove();
    public delegate void OnRotate();
    public delegate void OnDelete();
    public delegate void OnBeforeMove();
    public delegate void OnStateChanged();
    public delegate void OnSelect();
    public delegate void OnDeselect();
    public delegate void OnInteract(Character c);
    public delegate void OnFilledBar();

    /// <summary>
    /// Update assigns these through a fixed priority order each frame. Only Working advances
    /// progress, and Working or Idle let characters keep working.
    /// </summary>
    public enum BuildingState
    {
        Idle,
        Working,
        Lack_input,
        Output_full,
        No_Worker,
        No_Power,
        Depleted,
        No_Fuel,
        No_Animals,
        Deactivated,
        Full_Power,
        No_Pollution,
        No_Sunlight,
        On_Fire,
        No_Mana,
        Full_Mana,
        Paused_Due_To_Rain
    }
}
