/*
 * Represents one build slot in the world. It classifies itself by height, checks a click against
 * the building currently chosen for placement and asks the building manager to place it, and
 * positions the ghost preview when hovered. It also stores the deck and the building standing on
 * it; the building changes only through SetBuilding, so onSetBuilding listeners hear of every
 * change. ClickedButton runs its checks in a fixed order (content gating, height band, then bridge
 * and pier rules) and stops with a message at the first one that fails. SetActive cannot bring
 * back a slot that was deactivated permanently.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using System.Collections.Generic;
using RoboRyanTron.SearchableEnum;

public class GridButton : MonoBehaviour
{
    public delegate void OnSetBuilding();

    /// <summary>
    /// Built objects and the ghost sit this far below the slot's own height.
    /// </summary>
    public const float OFFSET_Y = -0.001f;
    public int island;
    [Tooltip("If true, player cannot build on this grid in the demo.")]
    [FormerlySerializedAs("isEarlyAccessOnly")]
    public bool isPaidOnly;
    [Tooltip("If true, this grid only show up when player is trying to build a Pier. u cant build anything else on these grids")]
    public bool pierOnly;
    [Tooltip("If true, these grids only show up when player is trying to build bridges. u cant build decks on these grids")]
    public bool bridgesOnly;
    [Tooltip("If true, shows a long wooden pole below this deck. Valid for some decks on cow island (island2)")]
    public bool showLongStand;
    [Tooltip("Cannot build buildings. True for placings connected to important pathways")]
    public bool noFatBuildings;
    [Header("Auto Assigned When Inactive")]
    public bool isPermanentlyDeactivated;
    public bool isHidden;
    public bool isHouseFloorDeck;
    public Image image;
    public Deck deck;
    public int index;
    [Tooltip("If true, these grids require decks before buildings can be placed. Put false for underwater as we dont need decks there.")]
    public bool requiresDeck = true;
    public List<BuildingType> buildingTypesAllowed = new List<BuildingType>();
    [Header("For debugging in Test Scene Only")]
    public bool autoAddToBuildingManagerGridArray;

    public bool hasDeck => deck != null;

    [Tooltip("If true, the deck will not show the pole below it. True if the grid is at a high floor.")]
    public bool noStand => transform.position.y >= 0.99f;

    public bool hasBuilding => building != null;

    /// <summary>
    /// Height bands: underwater is y &lt;= -5, land is -5 &lt; y &lt; 8, air is 8 &lt;= y &lt; 90
    /// and space is y &gt;= 90, so each height falls in exactly one band.
    /// </summary>
    public bool isUnderwater => transform.position.y <= -5f;

    public bool isOnLand => transform.position.y > -5f && transform.position.y < 8f;

    public bool isInAir => transform.position.y >= 8f && transform.position.y < 90;

    public bool isInSpace => transform.position.y >= 90;

    public bool isInSameStateAsPlayer
    {
        get
        {
            // True when the slot's band matches the band of the player's character; a slot at y
            // 10, for example, matches only a player in the air.
            if ((isOnLand && Toolbox.instance.player.character.isOnLand) || (isUnderwater && Toolbox.instance.player.character.isUnderwater) || (isInAir && Toolbox.instance.player.character.isInAir) || (isInSpace && Toolbox.instance.player.character.isInSpace))
            {
                return true;
            }
            return false;
        }
    }

    public OnSetBuilding onSetBuilding;
    /// <summary>
    /// The private setter routes every change through SetBuilding, which fires onSetBuilding.
    /// </summary>
    public BuildingScript building { get; private set; }

    private void Awake()
    {
        // The index is derived from the object's name.
        index = Toolbox.getIndex(base.name);
    }

    private void Start()
    {
        // Slots with this flag register themselves with the building manager.
        if (autoAddToBuildingManagerGridArray)
        {
            BuildingManager.instance.AddGrid(this);
        }
    }

    public void ClickedButton()
    {
        // Island content is gated first: any island above 0 needs the islands content, and island
        // 7 also needs the fishing village.
        if (island > 0 && !Main.instance.gameData.hasIslands)
        {
            ObjectPool.createTextWithKey("Coming soon.");
            return;
        }
        else if (island == 7 && !Main.instance.gameData.hasFishingVillage)
        {
            ObjectPool.createTextWithKey("Coming soon.");
            return;
        }
        // The free version rejects every island from 1 upward.
        if (Game.isFreeVers || !Main.instance.gameData.hasIslands)
        {
            if (island >= 1)
            {
                ObjectPool.createTextWithKey("Only available in paid version.");
                return;
            }
        }
        if (BuildingManager.instance.buildingToBuild == null)
        {
            Debug.LogError("GridButton.cs: buildingToBuild is null!");
            return;
        }
        // canBuildAnywhere bypasses the band checks and both bridge checks, but not the pier check
        // below.
        if (isUnderwater && !BuildingManager.instance.buildingToBuild.isBuildableUnderwater && !BuildingManager.instance.canBuildAnywhere)
        {
            MessageScript.instance.DisplayMessageWithKey("Cannot be built underwater", "", "", 2f);
            return;
        }
        if (isOnLand && !BuildingManager.instance.buildingToBuild.isBuildableOnLand && !BuildingManager.instance.canBuildAnywhere)
        {
            MessageScript.instance.DisplayMessageWithKey("Cannot be built on land", "", "", 2f);
            return;
        }
        if (isInAir && !BuildingManager.instance.buildingToBuild.data.isBuildableInAir && !BuildingManager.instance.canBuildAnywhere)
        {
            MessageScript.instance.DisplayMessageWithKey("Cannot be built in air", "", "", 2f);
            return;
        }
        if (isInSpace && !BuildingManager.instance.buildingToBuild.data.isBuildableInSpace && !BuildingManager.instance.canBuildAnywhere)
        {
            MessageScript.instance.DisplayMessageWithKey("Cannot be built in air", "", "", 2f);
            return;
        }
        // Rejects non-bridge buildings on bridgesOnly slots. When canBuildOnBridges is on, a
        // non-deck building is allowed there, but a deck is still refused.
        if (!(BuildingManager.instance.canBuildOnBridges && !BuildingManager.instance.buildingToBuild.data.isDeck) && BuildingManager.instance.buildingToBuild.buildingType != BuildingType.Bridge && bridgesOnly && !BuildingManager.instance.canBuildAnywhere)
        {
            MessageScript.instance.DisplayMessageWithKey("Water too deep. BuildBridge.", "", "", 2f);
            return;
        }
        // The opposite case: a bridge is refused on any slot not marked bridgesOnly.
        if (BuildingManager.instance.buildingToBuild.buildingType == BuildingType.Bridge && !bridgesOnly && !BuildingManager.instance.canBuildAnywhere)
        {
            MessageScript.instance.DisplayMessageWithKey("Water too shallow. BuildDeck", "", "", 2f);
            return;
        }
        if (BuildingManager.instance.buildingToBuild.buildingType == BuildingType.Pier && !pierOnly)
        {
            MessageScript.instance.DisplayMessageWithKey("Pier must be built near land.", "", "", 2f);
            return;
        }
        bool isDeck = BuildingManager.instance.buildingToBuild.data.isDeck;
        // Placement happens just below the slot. If it succeeds with a deck on a slot that already
        // holds a farm, the farm hides the new deck beneath it.
        if (BuildingManager.instance.tryToBuildSelectedBuildingHere(new Vector3(transform.position.x, transform.position.y + OFFSET_Y, transform.position.z)) && 
            isDeck && building != null && (bool)building.farm)
            building.farm.HideDeckUnderneathFarm();
        //Hide the ghost on top of this grid if possible. Otherwise, place the ghost at the top of the building instead.
        PointerEnter();
    }

    public void SetDeck(Deck _deck)
    {
        // Handles null: a null deck, or a deck without a building script, clears the house-floor
        // flag.
        isHouseFloorDeck = _deck != null && _deck.buildingScript != null && _deck.buildingScript.data.buildingType == BuildingType.House_Floor;
        deck = _deck;
    }

    public void SetBuilding(BuildingScript bs)
    {
        building = bs;
        // SetGridToBuildingTypeOnly listens here and switches its clickable layer when a building
        // is set or cleared.
        if (onSetBuilding != null)
            onSetBuilding.Invoke();
    }

    public void SetActive(bool activeSelf)
    {
        // A permanently deactivated slot stays off even when asked to show.
        if (!activeSelf || isPermanentlyDeactivated)
        {
            Deactivate();
            return;
        }
        gameObject.SetActive(true);
    }

    public void Deactivate()
    {
        gameObject.SetActive(false);
    }

    public void DeactivatePermanently()
    {
        isPermanentlyDeactivated = true;
        Deactivate();
    }

    public bool HasAdjacentDeck()
    {
        // Checks the four neighbours one unit away along the slot's local up and right axes and
        // returns at the first one that has a deck.
        if (BuildingManager.instance.checkIfGridHasDeck(transform.position - transform.up))
        {
            return true;
        }
        if (BuildingManager.instance.checkIfGridHasDeck(transform.position + transform.up))
        {
            return true;
        }
        if (BuildingManager.instance.checkIfGridHasDeck(transform.position - transform.right))
        {
            return true;
        }
        if (BuildingManager.instance.checkIfGridHasDeck(transform.position + transform.right))
        {
            return true;
        }
        return false;
    }

    [ContextMenu("PrintStuff")]
    private void PrintStuff()
    {
        print(hasBuilding && BuildingManager.instance.buildingToBuild.isDeck && BuildingManager.instance.buildingToBuild.dontAllowBuildingOnTop);
        if (building != null)
        {
            Debug.Log("Building:" + building.name);
        }
        else
        {
            Debug.Log("Building:null");
        }
    }

    public void ShowGhostOnTopOfCurrentHouseHeight()
    {
        float num = transform.position.y + OFFSET_Y;
        // Ghost height is the slot height plus the offset, plus house height times the roof rise
        // per upgrade, plus one. House height 2 with 0.5 per upgrade on a slot at y 0 gives 1.999.
        // building.house must be set.
        BuildingManager.instance.ghost.transform.position = new Vector3(transform.position.x, num + (building.house.height * building.house.roofHeightIncreasePerUpgrade + 1f), transform.position.z);
    }

    // The deck sandbox's names.
    public Vector3 position => transform.position;

    public void OnPointerEnter(UnityEngine.EventSystems.PointerEventData eventData)
    {
        PointerEnter();
    }

    public void PointerEnter()
    {
        float num = transform.position.y + OFFSET_Y;
        BuildingManager.instance.ghost.gameObject.SetActive(true);
        // A stackable building of the ghost's type moves the ghost onto its roof. A deck ghost
        // over a deck, or a building ghost over a building, is hidden. Otherwise the ghost snaps
        // to the slot.
        if (hasBuilding && building.data.canStack && BuildingManager.instance.ghost.buildingType == building.buildingType)
        {
            ShowGhostOnTopOfCurrentHouseHeight();
            BuildingManager.instance.ghost.ghostGridButton = this;
        }
        else if (BuildingManager.instance.ghost.data.isDeck && BuildingManager.instance.checkIfGridHasDeck(transform.position))
        {
            BuildingManager.instance.ghost.gameObject.SetActive(false);
        }
        else if (!BuildingManager.instance.ghost.data.isDeck && BuildingManager.instance.checkIfGridHasBuilding(transform.position))
        {
            BuildingManager.instance.ghost.gameObject.SetActive(false);
        }
        else
        {
            BuildingManager.instance.ghost.transform.position = new Vector3(transform.position.x, num, transform.position.z);
            BuildingManager.instance.ghost.ghostGridButton = this;
            if (BuildingManager.instance.ghost.buildingType == BuildingType.Bridge)
            {
                // Bridges are rotated 90 degrees less than the slot's Y angle.
                BuildingManager.instance.ghost.transform.eulerAngles = new Vector3(0f, transform.eulerAngles.y - 90f, 0f);
            }
        }
    }

    public bool CanBuildSpecifiedBuildingTypeHere(BuildingData buildingToBuild)
    {
        // A type restricted to allowed grids must appear in the list, so an empty list refuses it,
        // and a non-empty list refuses any type not in it. An empty list with an unrestricted type
        // returns true.
        if (buildingToBuild.canOnlyBeBuiltOnAllowedGrids && !buildingTypesAllowed.Contains(buildingToBuild.buildingType))
        {
            return false;
        }
        if (buildingTypesAllowed.Count > 0 && !buildingTypesAllowed.Contains(buildingToBuild.buildingType))
        {
            return false;
        }
        return true;
    }
}
