using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps every building and deck in the world, the build grid, the building being placed (its
/// ghost) and the selected building. Buildings add themselves through initialize (AddBuilding /
/// decks.Add); this class builds, moves and deletes them, keeps their indexes, and saves them into
/// Game.current.buildingSaveDatas.
/// </summary>
public class BuildingManager : MonoBehaviour
{
    public static BuildingManager instance;

    [Header("Data")]
    [Tooltip("Every building's data, one per BuildingType, in the order of the enum.")]
    public BuildingData[] buildingDatas = new BuildingData[0];

    [Header("Lists")]
    public List<BuildingScript> buildings = new List<BuildingScript>();
    public List<Deck> decks = new List<Deck>();
    [Tooltip("Decks placed in the scene rather than built; they are never saved.")]
    public List<Deck> worldDecks = new List<Deck>();
    public List<BuildingScript> sushiFountains = new List<BuildingScript>();
    public List<BuildingScript> runes = new List<BuildingScript>();
    public List<BuildingScript> homesteads = new List<BuildingScript>();
    public List<BuildingScript> seagullPerches = new List<BuildingScript>();
    public List<BuildingScript> clownfishPerches = new List<BuildingScript>();
    public List<ParrotHouse> parrotHouses = new List<ParrotHouse>();
    public List<ParrotHouse> seagullFeeders = new List<ParrotHouse>();
    public List<ParrotHouse> clownfishFeeders = new List<ParrotHouse>();
    public BuildingListCache buildingListCache;

    [Header("Grid")]
    public GameObject gridGroups;
    public GridButton[] gridButtons = new GridButton[0];
    public bool canBuildOnBridges;
    public bool canBuildAnywhere;

    [Header("Construction")]
    public bool inBuildingMode;
    public BuildingData buildingToBuild;
    public BuildingScript ghost;
    public bool isMovingBuilding;
    public BuildingScript buildingBeingMoved;
    [Tooltip("Off while saved buildings are being loaded, so each one does not save all buildings again.")]
    public bool saveBuildingsAndUpdateNavMesh = true;
    public int buildingsBuilt;
    public bool hasStarted;

    [Header("Selection")]
    public BuildingScript selectedBuilding;
    public BuildingScript nearestBuilding;
    public BoxWireframe selectionWireframeBox;
    public bool buildingOptionsEnabled = true;

    [Header("UI")]
    public BuildingButtons buildingButtons;
    public BuildMode buildMode;
    public BuildingPlacer buildingPlacer;

    [Header("Sounds")]
    public AudioClip buildDeckSnd;
    public AudioClip buildStructureSnd;
    public AudioClip upgradeSnd;
    public AudioClip addPipeSnd;
    public AudioClip deleteSnd;

    public delegate void OnBuiltBuilding(BuildingScript bs);
    public OnBuiltBuilding onBuiltBuilding;

    public delegate void OnMovedBuilding(BuildingScript bs);
    public OnMovedBuilding onMovedBuilding;

    public delegate void OnAboutToDeleteBuilding(BuildingScript bs);
    public OnAboutToDeleteBuilding onAboutToDeleteBuilding;

    public delegate void OnDeletedBuilding(BuildingData data);
    public OnDeletedBuilding onDeletedBuilding;

    public delegate void OnUpgradedBuilding();
    public OnUpgradedBuilding onUpgradedBuilding;

    public delegate void OnEnterBuildMode();
    public OnEnterBuildMode onEnterBuildMode;

    public delegate void OnExitBuildMode();
    public OnExitBuildMode onExitBuildMode;

    public delegate void OnMarkRocksForDeletion();
    public OnMarkRocksForDeletion onMarkRocksForDeletion;

    #region Building names

    public string Home => BuildingData.GetBuildingName(BuildingType.House);
    public string Booze_Barrel => BuildingData.GetBuildingName(BuildingType.Booze_Barrel);
    public string Cookhouse => BuildingData.GetBuildingName(BuildingType.Cookhouse);
    public string WaterTank => BuildingData.GetBuildingName(BuildingType.Water_Tank);
    public string Mattress => BuildingData.GetBuildingName(BuildingType.Mattress);
    public string RechargeStation => BuildingData.GetBuildingName(BuildingType.Recharge_Station);
    public string SunflowerPot => BuildingData.GetBuildingName(BuildingType.Sunflower_Pot);
    public string Air_Engine => BuildingData.GetBuildingName(BuildingType.Air_Engine);
    public string Workshop => BuildingData.GetBuildingName(BuildingType.Workshop);

    #endregion

    private void Awake()
    {
        instance = this;
        // Grids are collected first thing, because scene decks look their grids up in their own
        // Awake.
        if (gridGroups != null)
        {
            gridButtons = gridGroups.GetComponentsInChildren<GridButton>(true);
        }
    }

    private void Start()
    {
        hasStarted = true;
        // The grid only shows while building.
        if (!inBuildingMode && gridGroups != null)
        {
            gridGroups.SetActive(false);
        }
    }

    /// <summary>
    /// Registers the scene's decks in the position cache (those not registered yet).
    /// </summary>
    public void Initialize()
    {
        instance = this;
        if (buildingListCache.buildingManager == null)
        {
            buildingListCache.buildingManager = this;
        }
        AssignWorldDecks();
    }

    /// <summary>
    /// Puts each scene deck into the position cache (unless it is there already) and onto its grid
    /// cell.
    /// </summary>
    public void AssignWorldDecks()
    {
        foreach (Deck deck in worldDecks)
        {
            if (buildingListCache.GetDeckAtPosition(deck.transform.position) != deck)
            {
                buildingListCache.AddDeck(deck);
            }
            GridButton grid = getGridAtPosition(deck.transform.position);
            if (grid != null)
            {
                grid.SetDeck(deck);
            }
        }
    }

    private void Update()
    {
        UpdateNearestBuilding();
    }

    #region Data and counts

    public BuildingData GetBuildingData(BuildingType buildingType)
    {
        foreach (BuildingData data in buildingDatas)
        {
            if (data != null && data.buildingType == buildingType)
            {
                return data;
            }
        }
        Debug.LogError("BuildingManager: no BuildingData for " + buildingType);
        return null;
    }

    public BuildingData GetData(BuildingType buildingType)
    {
        return GetBuildingData(buildingType);
    }

    /// <summary>
    /// Number of built buildings of this type; deck types count decks.
    /// </summary>
    public int GetBuildingCount(BuildingType buildingType)
    {
        int count = 0;
        foreach (BuildingScript bs in buildings)
        {
            if (bs.buildingType == buildingType)
            {
                count++;
            }
        }
        return count + GetDeckCount(buildingType);
    }

    public int GetDeckCount(BuildingType buildingType)
    {
        int count = 0;
        foreach (Deck deck in decks)
        {
            if (deck.buildingScript != null && deck.buildingScript.buildingType == buildingType)
            {
                count++;
            }
        }
        return count;
    }

    public int GetBuildingCountOnIsland(int island)
    {
        int count = 0;
        foreach (BuildingScript bs in buildings)
        {
            if (bs.island == island)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Sum over the buildings of this type of their level, counting the base level as 1.
    /// </summary>
    public int GetBuildingTotalLevels(BuildingType buildingType)
    {
        int total = 0;
        foreach (BuildingScript bs in buildings)
        {
            if (bs.buildingType == buildingType)
            {
                total += bs.level + 1;
            }
        }
        return total;
    }

    /// <summary>
    /// Counts the buildings and decks the player built (not those placed by default).
    /// </summary>
    public void UpdateBuildingCount()
    {
        int count = 0;
        foreach (BuildingScript bs in buildings)
        {
            if (!bs.isBuiltByDefault)
            {
                count++;
            }
        }
        foreach (Deck deck in decks)
        {
            if (deck.buildingScript != null && !deck.buildingScript.isBuiltByDefault)
            {
                count++;
            }
        }
        Game.current.buildingCount = count;
    }

    /// <summary>
    /// Shows a message and returns true when this type has reached its build limit (0 is no limit).
    /// </summary>
    public bool HasHitBuildLimit(BuildingData buildingData)
    {
        int limit = buildingData.buildLimit;
        if (limit > 0 && GetBuildingCount(buildingData.buildingType) >= limit)
        {
            MessageScript.instance.DisplayMessageWithKey("Build limit reached: {0}", limit.ToString());
            return true;
        }
        return false;
    }

    public BuildingScript GetBuildingByType(BuildingType buildingType)
    {
        foreach (BuildingScript bs in buildings)
        {
            if (bs.buildingType == buildingType)
            {
                return bs;
            }
        }
        return null;
    }

    public BuildingScript GetRandomBuildingByType(BuildingType buildingType)
    {
        List<BuildingScript> matches = new List<BuildingScript>();
        foreach (BuildingScript bs in buildings)
        {
            if (bs.buildingType == buildingType)
            {
                matches.Add(bs);
            }
        }
        if (matches.Count == 0)
        {
            return null;
        }
        return matches[Random.Range(0, matches.Count)];
    }

    #endregion

    #region Lookups by position

    /// <summary>
    /// The grid cell at this position (within a tenth of a unit), or null.
    /// </summary>
    public GridButton getGridAtPosition(Vector3 position)
    {
        foreach (GridButton grid in gridButtons)
        {
            if (grid == null)
            {
                continue;
            }
            Vector3 gridPosition = grid.transform.position;
            if (Mathf.Abs(gridPosition.x - position.x) < 0.1f && Mathf.Abs(gridPosition.y - position.y) < 0.1f && Mathf.Abs(gridPosition.z - position.z) < 0.1f)
            {
                return grid;
            }
        }
        return null;
    }

    public Deck getDeckAtPos(Vector3 position)
    {
        return buildingListCache.GetDeckAtPosition(position);
    }

    /// <summary>
    /// Looks through every building's cells; GetBuildingAtPositionImproved asks the position cache
    /// instead.
    /// </summary>
    public BuildingScript GetBuildingAtPosition(Vector3 position)
    {
        foreach (BuildingScript bs in buildings)
        {
            if (bs.gridPositions == null || bs.gridPositions.Length == 0)
            {
                if (IsSameCell(bs.position, position))
                {
                    return bs;
                }
                continue;
            }
            foreach (Vector3 cell in bs.gridPositions)
            {
                if (IsSameCell(cell, position))
                {
                    return bs;
                }
            }
        }
        return null;
    }

    public BuildingScript GetBuildingAtPositionImproved(Vector3 position)
    {
        return buildingListCache.GetBuildingAtPosition(position);
    }

    public bool checkIfGridHasBuilding(Vector3 position)
    {
        return GetBuildingAtPositionImproved(position) != null;
    }

    public bool checkIfGridHasDeck(Vector3 position)
    {
        return getDeckAtPos(position) != null;
    }

    private static bool IsSameCell(Vector3 a, Vector3 b)
    {
        return Mathf.RoundToInt(a.x) == Mathf.RoundToInt(b.x)
            && Mathf.RoundToInt(a.y * BuildingListCache.MULTIPLIER_FOR_Y_POSITION_COMPARISON_CHECKS) == Mathf.RoundToInt(b.y * BuildingListCache.MULTIPLIER_FOR_Y_POSITION_COMPARISON_CHECKS)
            && Mathf.RoundToInt(a.z) == Mathf.RoundToInt(b.z);
    }

    /// <summary>
    /// True when position is within distance of any cell of the building, measured flat. With
    /// mustBeOnSameFloor, the height difference must also be under 2.
    /// </summary>
    public bool CheckIfNearbyBuilding(Vector3 position, BuildingScript bs, float distance, bool mustBeOnSameFloor = true)
    {
        if (bs == null)
        {
            return false;
        }
        return GetFlatDistanceToBuilding(position, bs, mustBeOnSameFloor) <= distance;
    }

    private float GetFlatDistanceToBuilding(Vector3 position, BuildingScript bs, bool mustBeOnSameFloor)
    {
        Vector3[] cells = bs.gridPositions != null && bs.gridPositions.Length > 0 ? bs.gridPositions : new Vector3[] { bs.transform.position };
        float nearest = float.MaxValue;
        foreach (Vector3 cell in cells)
        {
            if (mustBeOnSameFloor && Mathf.Abs(cell.y - position.y) >= 2f)
            {
                continue;
            }
            float dx = cell.x - position.x;
            float dz = cell.z - position.z;
            float d = Mathf.Sqrt(dx * dx + dz * dz);
            if (d < nearest)
            {
                nearest = d;
            }
        }
        return nearest;
    }

    /// <summary>
    /// The nearest building of this type the character can use: at least minimumProducts of
    /// itemType inside (of its outputs when itemType is None; a kind such as Beverage_Lv1 counts
    /// every item of that kind), a free spot if required, and not one the character already failed
    /// to reach.
    /// </summary>
    public BuildingScript getNearestSpot(BuildingType buildingType, Character character, int minimumProducts, bool requiresFreeStandHereSpot, ItemType itemType = ItemType.None)
    {
        BuildingScript nearest = null;
        float nearestDistanceSq = float.MaxValue;
        Vector3 characterPosition = character.transform.position;
        foreach (BuildingScript bs in buildings)
        {
            if (bs.buildingType != buildingType || bs.isOnFire)
            {
                continue;
            }
            if (requiresFreeStandHereSpot && bs.freeSpots <= 0)
            {
                continue;
            }
            int products = itemType != ItemType.None ? CountOfKind(bs, itemType) : TotalOutputs(bs);
            if (products < minimumProducts)
            {
                continue;
            }
            if (bs.charactersThatCouldNotMoveHere.Contains(character))
            {
                continue;
            }
            float distanceSq = (bs.position - characterPosition).sqrMagnitude;
            if (distanceSq < nearestDistanceSq)
            {
                nearestDistanceSq = distanceSq;
                nearest = bs;
            }
        }
        return nearest;
    }

    /// <summary>
    /// How many of an item a building holds. The kinds the settlers look for by the stat they need
    /// (Food_Lv1 hunger, Beverage_Lv1 thirst, Coffee_Lv1 rest) count every held item that restores it.
    /// </summary>
    private static int CountOfKind(BuildingScript bs, ItemType kind)
    {
        System.Func<ItemData, float> stat = kind == ItemType.Food_Lv1 ? d => d.HungerRestored
            : kind == ItemType.Beverage_Lv1 ? d => d.ThirstRestored
            : kind == ItemType.Coffee_Lv1 ? d => d.RestRestored : (System.Func<ItemData, float>)null;
        if (stat == null) return bs.GetItemCount(kind);
        int count = 0;
        var held = new HashSet<ItemType>(bs.resourcesConsumed);
        held.UnionWith(bs.resourcesProduced);
        foreach (ItemType type in held)
        {
            ItemData data = Inventory.instance.getItemData(type);
            if (data != null && stat(data) > 0) count += bs.GetItemCount(type);
        }
        return count;
    }

    private static int TotalOutputs(BuildingScript bs)
    {
        int total = 0;
        foreach (int amount in bs.currResources)
        {
            total += amount;
        }
        return total;
    }

    /// <summary>
    /// The building nearest to the player, within range, that is not on fire.
    /// </summary>
    public BuildingScript GetNearestBuildingThatIsNotOnFire(float range)
    {
        Vector3 playerPosition = Toolbox.instance.player.transform.position;
        BuildingScript nearest = null;
        float nearestDistance = float.MaxValue;
        foreach (BuildingScript bs in buildings)
        {
            if (bs.isOnFire)
            {
                continue;
            }
            float d = GetFlatDistanceToBuilding(playerPosition, bs, false);
            if (d <= range && d < nearestDistance)
            {
                nearestDistance = d;
                nearest = bs;
            }
        }
        return nearest;
    }

    private void UpdateNearestBuilding()
    {
        if (Toolbox.instance == null || Toolbox.instance.player == null)
        {
            nearestBuilding = null;
            return;
        }
        Vector3 playerPosition = Toolbox.instance.player.transform.position;
        float range = Toolbox.instance.player.interactionDistance;
        BuildingScript nearest = null;
        float nearestDistance = float.MaxValue;
        foreach (BuildingScript bs in buildings)
        {
            float d = GetFlatDistanceToBuilding(playerPosition, bs, true);
            if (d <= range && d < nearestDistance)
            {
                nearestDistance = d;
                nearest = bs;
            }
        }
        nearestBuilding = nearest;
    }

    #endregion

    #region Lists and indexes

    public void AddBuilding(BuildingScript bs)
    {
        buildings.Add(bs);
        buildingListCache.Add(bs);
    }

    public void AddGrid(GridButton grid)
    {
        GridButton[] newGrids = new GridButton[gridButtons.Length + 1];
        gridButtons.CopyTo(newGrids, 0);
        newGrids[gridButtons.Length] = grid;
        gridButtons = newGrids;
    }

    /// <summary>
    /// Numbers the buildings and the decks by their place in their list, which RPCs refer to them by.
    /// A saved building's saveIndex is its place among the saved ones (those placed by default are not
    /// saved), which is its place in the list when loading rebuilds them; saved characters refer to
    /// buildings by it.
    /// </summary>
    public void updateAllBuildingIndexes()
    {
        int saved = 0;
        for (int i = 0; i < buildings.Count; i++)
        {
            buildings[i].index = i;
            buildings[i].arrayIndex = i;
            buildings[i].saveIndex = buildings[i].isBuiltByDefault ? -1 : saved++;
        }
        for (int i = 0; i < decks.Count; i++)
        {
            if (decks[i].buildingScript != null)
            {
                decks[i].buildingScript.index = i;
                decks[i].buildingScript.arrayIndex = i;
            }
        }
    }

    /// <summary>
    /// Permanently hides the grid cell here, so nothing can be built on it.
    /// </summary>
    public void SetGridAsUnbuildable(Vector3 position)
    {
        GridButton grid = getGridAtPosition(position);
        if (grid != null)
        {
            grid.DeactivatePermanently();
        }
    }

    public void DeleteAllWorldDecksLocally()
    {
        foreach (Deck deck in worldDecks)
        {
            if (deck == null)
            {
                continue;
            }
            buildingListCache.RemoveDeck(deck);
            GridButton grid = getGridAtPosition(deck.transform.position);
            if (grid != null && grid.deck == deck)
            {
                grid.SetDeck(null);
            }
            Destroy(deck.gameObject);
        }
        worldDecks.Clear();
    }

    public void UpdateAllBuildingRecipes()
    {
        foreach (BuildingScript bs in buildings)
        {
            bs.RecalculateRecipe();
        }
    }

    public void UpdateAllBuildingMaxResources()
    {
        foreach (BuildingScript bs in buildings)
        {
            bs.RecalculateMaxResources();
        }
    }

    /// <summary>
    /// Puts amount items into input slot slotIndex of the building with this index.
    /// </summary>
    public void addConsumablesInto(int buildingIndex, int amount, int slotIndex)
    {
        buildings[buildingIndex].insertInputItem(slotIndex, amount);
    }

    #endregion

    #region Build

    /// <summary>
    /// Places a new building of this type. The building registers itself while it initializes;
    /// level upgrades are then applied and onBuiltBuilding is called.
    /// </summary>
    public BuildingScript Build(BuildingType buildingType, Vector3 position, int rotationY = 0, int level = 0)
    {
        BuildingData data = GetBuildingData(buildingType);
        GameObject obj = Instantiate(data.prefab, position, Quaternion.Euler(0f, rotationY, 0f));
        BuildingScript bs = obj.GetComponent<BuildingScript>();
        for (int i = 0; i < level; i++)
        {
            bs.upgrade();
        }
        if (!data.isDeck)
        {
            buildingsBuilt++;
        }
        onBuiltBuilding?.Invoke(bs);
        return bs;
    }

    /// <summary>
    /// Only places the saved building's model, for scenes that show a base without running it.
    /// </summary>
    public BuildingScript SimpleBuild(BuildingSaveData bsd)
    {
        BuildingData data = GetBuildingData(bsd.buildingType);
        GameObject obj = Instantiate(data.prefab, new Vector3(bsd.xPos, bsd.yPosition, bsd.zPos), Quaternion.Euler(0f, bsd.rotationY, 0f));
        return obj.GetComponent<BuildingScript>();
    }

    public void enterBuildingMode()
    {
        if (buildingToBuild == null)
        {
            return;
        }
        if (ghost != null)
        {
            Destroy(ghost.gameObject);
        }
        inBuildingMode = true;

        // Made far away so it skips initializing; a hovered grid cell moves it into place.
        ghost = Instantiate(buildingToBuild.prefab, new Vector3(9999f, 9999f, 9999f), Quaternion.identity).GetComponent<BuildingScript>();
        ghost.name = "Ghost(" + buildingToBuild.buildingType + ")";
        if (isMovingBuilding && buildingBeingMoved != null)
        {
            ghost.level = buildingBeingMoved.level;
            ghost.setRotationY(buildingBeingMoved.rotationY);
        }
        ghost.ConvertToGhost();
        ghost.gameObject.SetActive(false);

        if (gridGroups != null)
        {
            gridGroups.SetActive(true);
        }
        UpdateEachDeckGridActiveSelf();
        onEnterBuildMode?.Invoke();
    }

    public void ExitBuildingMode()
    {
        bool wasInBuildingMode = inBuildingMode;
        inBuildingMode = false;
        if (ghost != null)
        {
            Destroy(ghost.gameObject);
        }
        foreach (GridButton grid in gridButtons)
        {
            if (grid != null)
            {
                grid.SetActive(false);
            }
        }
        if (gridGroups != null)
        {
            gridGroups.SetActive(false);
        }
        isMovingBuilding = false;
        buildingBeingMoved = null;
        buildingToBuild = null;
        if (wasInBuildingMode)
        {
            onExitBuildMode?.Invoke();
        }
    }

    /// <summary>
    /// Shows the grid cells the building being placed could go on, and hides the rest.
    /// </summary>
    public void UpdateEachDeckGridActiveSelf()
    {
        if (!inBuildingMode)
        {
            return;
        }
        foreach (GridButton grid in gridButtons)
        {
            if (grid != null)
            {
                grid.SetActive(ShouldShowGrid(grid));
            }
        }
    }

    private bool ShouldShowGrid(GridButton grid)
    {
        if (buildingToBuild == null)
        {
            return false;
        }
        bool isPier = buildingToBuild.buildingType == BuildingType.Pier;
        if (grid.pierOnly != isPier && !canBuildAnywhere)
        {
            return false;
        }
        if (grid.bridgesOnly && buildingToBuild.buildingType != BuildingType.Bridge && !(canBuildOnBridges && !buildingToBuild.isDeck) && !canBuildAnywhere)
        {
            return false;
        }
        Vector3 position = grid.transform.position;
        if (buildingToBuild.isDeck)
        {
            return !checkIfGridHasDeck(position);
        }
        return !grid.requiresDeck || checkIfGridHasDeck(position);
    }

    /// <summary>
    /// Builds the building being placed at position, or moves the building being moved there.
    /// Returns false, after a message, when the cells are taken or the costs cannot be paid.
    /// </summary>
    public bool tryToBuildSelectedBuildingHere(Vector3 position)
    {
        if (buildingToBuild == null || ghost == null)
        {
            return false;
        }

        ghost.transform.position = position;
        ghost.updateGridPositions();

        if (isMovingBuilding)
        {
            if (!CheckIfCellsAreFree(ghost, buildingBeingMoved, out _))
            {
                return false;
            }
            BuildingScript moved = buildingBeingMoved;
            moved.move(position, ghost.rotationY);
            saveBuildings();
            onMovedBuilding?.Invoke(moved);
            return true;
        }

        if (HasHitBuildLimit(buildingToBuild))
        {
            return false;
        }

        BuildingScript stackOn;
        if (!CheckIfCellsAreFree(ghost, null, out stackOn))
        {
            return false;
        }

        if (stackOn != null)
        {
            if (!Inventory.instance.CheckIfEnoughItems(buildingToBuild.finalItemCosts, true))
            {
                return false;
            }
            stackOn.increaseHeight();
            saveBuildings();
            return true;
        }

        if (!Inventory.instance.CheckIfEnoughItems(buildingToBuild.finalItemCosts, true))
        {
            return false;
        }

        Build(buildingToBuild.buildingType, position, ghost.rotationY);
        UpdateEachDeckGridActiveSelf();
        return true;
    }

    /// <summary>
    /// Checks every cell the ghost covers. ignore is the building being moved, whose own cells count
    /// as free. stackOn is set when the one building in the way is a stackable one of the same type
    /// with room for another storey.
    /// </summary>
    private bool CheckIfCellsAreFree(BuildingScript ghostBuilding, BuildingScript ignore, out BuildingScript stackOn)
    {
        stackOn = null;
        BuildingData data = ghostBuilding.data;
        foreach (Vector3 cell in ghostBuilding.gridPositions)
        {
            GridButton grid = getGridAtPosition(cell);
            if (grid == null && !canBuildAnywhere)
            {
                MessageScript.instance.DisplayMessageWithKey("Cannot build here");
                return false;
            }
            if (grid != null)
            {
                if (grid.isPaidOnly && DemoManager.isDemo)
                {
                    MessageScript.instance.DisplayMessageWithKey("Only available in paid version.");
                    return false;
                }
                if (!grid.CanBuildSpecifiedBuildingTypeHere(data))
                {
                    MessageScript.instance.DisplayMessageWithKey("Cannot build {0} here", data.displayName);
                    return false;
                }
                if (data.isFatBuilding && grid.noFatBuildings)
                {
                    MessageScript.instance.DisplayMessageWithKey("Blocking the path");
                    return false;
                }
            }

            if (data.isDeck)
            {
                Deck deck = getDeckAtPos(cell);
                if (deck != null && (ignore == null || deck.buildingScript != ignore))
                {
                    return false;
                }
                continue;
            }

            if (grid != null && grid.requiresDeck && !checkIfGridHasDeck(cell))
            {
                MessageScript.instance.DisplayMessageWithKey("Build a deck first");
                return false;
            }
            BuildingScript existing = GetBuildingAtPositionImproved(cell);
            if (existing == null || existing == ignore)
            {
                continue;
            }
            bool canStackHere = ignore == null && data.canStack && existing.buildingType == data.buildingType
                && existing.house != null && existing.house.height < House.MAX_HEIGHT - 1;
            if (!canStackHere)
            {
                MessageScript.instance.DisplayMessageWithKey("Overlapping with other building: {0}", existing.data.displayName);
                return false;
            }
            stackOn = existing;
        }
        return true;
    }

    #endregion

    #region Delete

    /// <summary>
    /// Deletes the building and refunds what it cost. Returns false, after a message, when it
    /// cannot be deleted or is a deck with a building on it.
    /// </summary>
    public bool deleteBuilding(BuildingScript bs)
    {
        if (!bs.data.isDeletable)
        {
            MessageScript.instance.DisplayMessageWithKey("Cannot destroy {0}", bs.data.displayName);
            return false;
        }
        if (bs.data.isDeck)
        {
            foreach (Vector3 cell in bs.gridPositions)
            {
                if (checkIfGridHasBuilding(cell))
                {
                    MessageScript.instance.DisplayMessageWithKey("Cannot destroy bridge with building on it");
                    return false;
                }
            }
        }
        ForcefullyDeleteBuilding(bs, true);
        return true;
    }

    /// <summary>
    /// Deletes every building the player built (not decks), refunding everything.
    /// </summary>
    public void DeleteAllBuildings()
    {
        for (int i = buildings.Count - 1; i >= 0; i--)
        {
            BuildingScript bs = buildings[i];
            if (!bs.isBuiltByDefault && bs.data.isDeletable)
            {
                ForcefullyDeleteBuilding(bs, true);
            }
        }
    }

    public void ForcefullyDeleteBuilding(BuildingScript bs, bool refundResources = true)
    {
        if (refundResources)
        {
            RefundAllSpentResources(bs);
        }
        ForcefullyDeleteBuildingLocallyWithoutRefunding(bs);
    }

    public void ForcefullyDeleteBuildingLocallyWithoutRefunding(BuildingScript bs)
    {
        ForcefullyDeleteBuildingLocally(bs);
    }

    /// <summary>
    /// Removes the building from the world and from every list, then saves.
    /// </summary>
    public void ForcefullyDeleteBuildingLocally(BuildingScript bs)
    {
        BuildingData data = bs.data;
        onAboutToDeleteBuilding?.Invoke(bs);

        if (selectedBuilding == bs)
        {
            deselectBuilding();
        }
        if (isMovingBuilding && buildingBeingMoved == bs)
        {
            ExitBuildingMode();
        }

        UnassignAllJobsAtThisBuilding(bs);
        bs.UnassignAllAssignedCharacters();
        bs.stopInteractingEveryone();

        if (bs.gridPositions != null)
        {
            foreach (Vector3 cell in bs.gridPositions)
            {
                GridButton grid = getGridAtPosition(cell);
                if (grid == null)
                {
                    continue;
                }
                if (data.isDeck)
                {
                    grid.SetDeck(null);
                }
                else if (grid.building == bs)
                {
                    grid.SetBuilding(null);
                }
            }
        }

        if (data.isDeck)
        {
            Deck deck = bs.deck;
            List<Deck> adjacentDecks = deck.GetListOfAdjacentDecks();
            decks.Remove(deck);
            buildingListCache.RemoveDeck(deck);
            foreach (Deck adjacent in adjacentDecks)
            {
                adjacent.recalculateFences(false);
            }
        }
        else
        {
            buildingListCache.Remove(bs);
            buildings.Remove(bs);
            sushiFountains.Remove(bs);
            runes.Remove(bs);
            homesteads.Remove(bs);
            seagullPerches.Remove(bs);
            clownfishPerches.Remove(bs);
            if (bs.parrotHouse != null)
            {
                parrotHouses.Remove(bs.parrotHouse);
                seagullFeeders.Remove(bs.parrotHouse);
                clownfishFeeders.Remove(bs.parrotHouse);
            }
        }
        if (bs.light != null && Sun.instance != null)
        {
            Sun.instance.lights.Remove(bs.light);
        }

        updateAllBuildingIndexes();
        bs.onDelete?.Invoke();
        bs.doDestroyUniqueOperations();
        Destroy(bs.gameObject);

        if (saveBuildingsAndUpdateNavMesh)
        {
            saveBuildings();
            if (Toolbox.instance != null && Toolbox.instance.hasStarted)
            {
                AudioPlayer.PlaySound(deleteSnd);
                if (bs.position.y < -5f)
                {
                    Toolbox.instance.navMeshManagerUnderwater.updateNavMesh();
                }
                else
                {
                    Toolbox.instance.navMeshManager.updateNavMesh();
                }
            }
        }

        onDeletedBuilding?.Invoke(data);
    }

    /// <summary>
    /// Gives back the build cost, every upgrade bought on both paths, and what is inside.
    /// </summary>
    private void RefundAllSpentResources(BuildingScript bs)
    {
        foreach (CostData cost in bs.data.finalItemCosts)
        {
            Inventory.instance.AddItem(cost.itemType, cost.amount, false);
        }
        CostData[] upgradeCosts = bs.data.UpgradeCosts;
        for (int i = 0; i < bs.level && i < upgradeCosts.Length; i++)
        {
            Inventory.instance.AddItem(upgradeCosts[i].itemType, upgradeCosts[i].amount, false);
        }
        CostData[] upgradeCosts2 = bs.data.UpgradeCosts2;
        for (int i = 0; i < bs.level2 && i < upgradeCosts2.Length; i++)
        {
            Inventory.instance.AddItem(upgradeCosts2[i].itemType, upgradeCosts2[i].amount, false);
        }
        RefundItemsInInputAndOutputSlots(bs);
    }

    /// <summary>
    /// Moves everything in the building's input, output and fuel slots to the inventory.
    /// </summary>
    public void RefundItemsInInputAndOutputSlots(BuildingScript bs)
    {
        for (int i = 0; i < bs.currConsumables.Length && i < bs.resourcesConsumed.Length; i++)
        {
            if (bs.currConsumables[i] > 0 && bs.resourcesConsumed[i] != ItemType.None)
            {
                Inventory.instance.AddItem(bs.resourcesConsumed[i], bs.currConsumables[i], false);
            }
            bs.currConsumables[i] = 0;
        }
        for (int i = 0; i < bs.currResources.Length && i < bs.resourcesProduced.Length; i++)
        {
            if (bs.currResources[i] > 0 && bs.resourcesProduced[i] != ItemType.None)
            {
                Inventory.instance.AddItem(bs.resourcesProduced[i], bs.currResources[i], false);
            }
            bs.currResources[i] = 0;
        }
        if (bs.currFuel > 0 && bs.data.fuelConsumed != ItemType.None)
        {
            Inventory.instance.AddItem(bs.data.fuelConsumed, bs.currFuel, false);
        }
        bs.currFuel = 0;
    }

    /// <summary>
    /// Cancels the carrying jobs that take from or bring to this building; with a resourceIndex,
    /// only those for that slot.
    /// </summary>
    public void UnassignAllJobsAtThisBuilding(BuildingScript bs, int resourceIndex = -1)
    {
        JobManager jobManager = Toolbox.instance != null ? Toolbox.instance.jobManager : null;
        if (jobManager == null)
        {
            return;
        }
        List<Job> ongoingJobs = new List<Job>(jobManager.ongoingJobs);
        foreach (Job job in ongoingJobs)
        {
            bool takesFromThisSlot = job.source == bs && (resourceIndex < 0 || job.resourceIndexToPickup == resourceIndex);
            bool bringsToThisSlot = job.destination == bs && (resourceIndex < 0 || (!job.isFuel && job.GetInputSlotIndexToInsertInto() == resourceIndex));
            if ((takesFromThisSlot || bringsToThisSlot) && job.c != null && job.c.doJobs != null)
            {
                job.c.doJobs.unassignJob();
            }
        }
        jobManager.availableJobs.RemoveAll(job => (job.source == bs && (resourceIndex < 0 || job.resourceIndexToPickup == resourceIndex))
            || (job.destination == bs && resourceIndex < 0));
    }

    #endregion

    #region Selection

    public void SelectBuilding(BuildingScript bs)
    {
        if (bs == null)
        {
            return;
        }
        if (selectedBuilding != null && selectedBuilding != bs)
        {
            selectedBuilding.Deselect();
        }
        selectedBuilding = bs;
        bs.Select();
        if (Toolbox.instance != null)
        {
            Toolbox.instance.infoPanel.openPanel(bs);
            // A farm with no seed offers the seeds; a crafting building with no recipe its recipes.
            if (bs.buildingType == BuildingType.Farm && !bs.hasChosenSeedToGrow)
            {
                Toolbox.instance.seedPanelContainer.openPanel(PanelType.SeedPanel);
            }
            else
            {
                bs.CheckIfCanShowGrillPanel();
            }
        }
        if (selectionWireframeBox != null)
        {
            UpdateWireframeBoxPositionRotationScale(bs, selectionWireframeBox.gameObject);
            selectionWireframeBox.SetActive(true);
        }
    }

    /// <summary>
    /// Opens the selected building's panel again so it shows its current state.
    /// </summary>
    public void ReselectSelectedBuilding()
    {
        if (selectedBuilding != null)
        {
            SelectBuilding(selectedBuilding);
        }
    }

    public void deselectBuilding()
    {
        if (selectedBuilding != null)
        {
            selectedBuilding.Deselect();
        }
        selectedBuilding = null;
        if (Toolbox.instance != null && Toolbox.instance.infoPanel != null)
        {
            Toolbox.instance.infoPanel.close();
        }
        if (selectionWireframeBox != null)
        {
            selectionWireframeBox.SetActive(false);
        }
    }

    public void DeselectBuilding()
    {
        deselectBuilding();
    }

    /// <summary>
    /// Fits box around the building's collider.
    /// </summary>
    public void UpdateWireframeBoxPositionRotationScale(BuildingScript bs, GameObject box)
    {
        BoxCollider collider = bs.boxCollider;
        Transform colliderTransform = collider.transform;
        Vector3 size = Vector3.Scale(collider.size, colliderTransform.lossyScale);
        // The box's pivot is at its base, so it is placed at the bottom of the collider.
        box.transform.position = colliderTransform.TransformPoint(collider.center) - colliderTransform.up * (size.y / 2f);
        box.transform.rotation = colliderTransform.rotation;
        box.transform.localScale = size;
    }

    public void UpdateWireframeBoxPositionAndRotation()
    {
        if (selectedBuilding != null && selectionWireframeBox != null)
        {
            UpdateWireframeBoxPositionRotationScale(selectedBuilding, selectionWireframeBox.gameObject);
        }
    }

    #endregion

    #region Save and load

    /// <summary>
    /// Writes every built deck, then every building in list order, to Game.current. Buildings placed
    /// by default and scene decks are not saved. Loading rebuilds them in this order before the scene's
    /// default ones register, so each building's saveIndex still points at it after loading.
    /// </summary>
    public void saveBuildings()
    {
        List<BuildingSaveData> saveDatas = new List<BuildingSaveData>();
        foreach (Deck deck in decks)
        {
            BuildingScript bs = deck.buildingScript;
            if (bs == null || bs.isBuiltByDefault || worldDecks.Contains(deck))
            {
                continue;
            }
            saveDatas.Add(GetSaveData(bs));
        }
        foreach (BuildingScript bs in buildings)
        {
            if (bs.isBuiltByDefault)
            {
                continue;
            }
            saveDatas.Add(GetSaveData(bs));
        }
        Game.current.buildingSaveDatas = saveDatas.ToArray();
    }

    public void SaveBuildings()
    {
        saveBuildings();
    }

    private BuildingSaveData GetSaveData(BuildingScript bs)
    {
        Vector3 position = bs.transform.position;
        BuildingSaveData bsd = new BuildingSaveData();
        bsd.buildingType = bs.buildingType;
        bsd.xPos = Mathf.RoundToInt(position.x);
        bsd.yPosition = position.y;
        bsd.zPos = Mathf.RoundToInt(position.z);
        bsd.rotationY = bs.rotationY;
        bsd.level = bs.level;
        bsd.elapsed = bs.elapsed;
        bsd.var1 = GetVar1(bs);
        bsd.recipeIndex = bs.recipe != null ? bs.recipe.recipeID : -1;
        bsd.missionIndex = bs.mission != null ? bs.mission.index : -1;
        bsd.currentResources = bs.currResources != null ? (int[])bs.currResources.Clone() : new int[0];
        int inputCount = bs.currConsumables != null ? bs.currConsumables.Length : 0;
        bsd.inputCounts = new long[inputCount];
        for (int i = 0; i < inputCount; i++)
        {
            bsd.inputCounts[i] = bs.currConsumables[i];
        }
        return bsd;
    }

    /// <summary>
    /// A farm's seed type, or a cannon's target landing pad; -1 for none.
    /// </summary>
    private static int GetVar1(BuildingScript bs)
    {
        if (bs.buildingType == BuildingType.Human_Cannon)
        {
            HumanCannon cannon = bs.GetComponent<HumanCannon>();
            return cannon != null && cannon.landingPadTarget != null ? cannon.landingPadTarget.id : -1;
        }
        return bs.seedData != null ? (int)bs.seedData.seedType : -1;
    }

    /// <summary>
    /// Rebuilds the saved buildings, in the saved order, with their level, seed, recipe and slot
    /// contents.
    /// </summary>
    public void loadBuildings()
    {
        BuildingSaveData[] saveDatas = Game.current.buildingSaveDatas;
        if (saveDatas == null)
        {
            return;
        }
        saveBuildingsAndUpdateNavMesh = false;
        foreach (BuildingSaveData bsd in saveDatas)
        {
            BuildingScript bs = Build(bsd.buildingType, new Vector3(bsd.xPos, bsd.yPosition, bsd.zPos), bsd.rotationY, bsd.level);
            bs.buildingSaveData = bsd;

            if (bsd.var1 >= 0 && bs.farm != null)
            {
                bs.setFarmSeedRpc(bsd.var1, false);
            }
            if (bsd.recipeIndex >= 0 && bs.recipe == null)
            {
                bs.SetRecipe(new Recipe(bsd.recipeIndex), false);
            }
            // A tent's mission recipe has no ID; RaidManager rebuilds the mission with its settlers once they are loaded.
            if (bsd.missionIndex >= 0 && bs.buildingType == BuildingType.Scavenging_Tent)
            {
                bs.mission = new Mission(bsd.missionIndex, bs.assignedCharacters);
                bs.SetRecipe(bs.mission.recipe, false);
            }
            if (bsd.inputCounts != null)
            {
                for (int i = 0; i < bs.currConsumables.Length && i < bsd.inputCounts.Length; i++)
                {
                    bs.currConsumables[i] = (int)bsd.inputCounts[i];
                }
            }
            if (bsd.currentResources != null)
            {
                for (int i = 0; i < bs.currResources.Length && i < bsd.currentResources.Length; i++)
                {
                    bs.currResources[i] = bsd.currentResources[i];
                }
            }
            bs.elapsed = bsd.elapsed;
            bs.justLoaded();
        }
        saveBuildingsAndUpdateNavMesh = true;
        updateAllBuildingIndexes();
        // Cannons aim at their saved pads once every pad is back.
        if (Toolbox.instance != null && Toolbox.instance.landingPadManager != null)
        {
            Toolbox.instance.landingPadManager.LoadAllCannonTargets();
        }
    }

    public void LoadBuildings()
    {
        loadBuildings();
    }

    #endregion
}
