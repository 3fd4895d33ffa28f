/*
 * Represents one buildable prop and ties it into the shared PlaceObjects and Boathouse singletons.
 * On Start it works out its PropGroup and whether it is persistent, registers itself, adds click
 * handlers and hidden outlines to its meshes, then recalculates its stats and snaps into place.
 * Clicks go from ClickedObj to SelectObj, which deselects the previous prop, and Photon RPCs
 * mirror the outline state to other players. Upgrades go from TryToUpgrade to Upgrade and then
 * UpgradeRpc, which raises level, rebuilds production and shooting stats from their defaults in
 * RecalculateStats, and swaps the visible mesh. Stats are only recalculated when a Boathouse
 * instance existed at Start.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using DamageNumbersPro;
using NaughtyAttributes;
using cakeslice;
using Photon.Pun;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Outline = cakeslice.Outline;

// BASE CLASS for all buildable objects.
// Every object should derive from this.
[SelectionBase]
public class PlaceableObject : BuildingEntity
{
	#region Members
    /// <summary>
    /// Stored as an int but read through propId as a PropID; Start also passes it to GetPropCount
    /// to count props of the same kind.
    /// </summary>
    [Header("Unique ID to identify this furniture")]
    public int type;
    public Sprite icon;
    public FurnitureCategory category;
    public FurnitureInteractionType interacionType;

    [Header("Costs")]
    [Tooltip("How much currency it costs to buy this")]
    [SerializeField] CostData[] cost;

    [Header("NPC interaction properties")]
    public Transform standHereSpot;
    [ReadOnly][Tooltip("Stores a list of characters interacting with this prop")]
    public List<CafeNPC> characters;

    [Header("Data")]
    [FormerlySerializedAs("maxCharactersAssigned")]
    public int baseMaxCharactersAssigned;
    public int requiredAssignedCharacters;
    /// <summary>
    /// A percentage per assigned character that RecalculateStats applies equally to attack speed
    /// and range, and only when canShoot is true.
    /// </summary>
    public int attackSpeedPerAssignedCharacter;
    /// <summary>
    /// Added to every produced item's amount once per entry in assignedCharacters.
    /// </summary>
    public int productionBonusPerAssignedCharacter;
    /// <summary>
    /// Added to every produced item's amount once per level.
    /// </summary>
    public int productionBonusPerUpgrade;
    public bool upgradesIncreaseMaxAssignedCharacters;
    /// <summary>
    /// When set, each child of meshGroup is treated as the mesh for one level (see UpgradeRpc).
    /// </summary>
    public bool upgradesChangeMeshes;
    [Tooltip("This value is above 0 for bed props. They let player have more settlers on boathouse.")]
    public int maxPeopleBonus;
    /// <summary>
    /// Start collects colliders and renderers from here, including inactive children, so meshes
    /// kept for later levels also get click handlers and outlines.
    /// </summary>
    public Transform meshGroup;
    public Light pointLight;
    public DragObject dragObject;
    public BlockEntity blockEntity;
    /// <summary>
    /// For non-ghost props Start replaces whatever was assigned here with one new disabled Outline
    /// per MeshRenderer under meshGroup.
    /// </summary>
    public Outline[] outlines;
    public FoodMaker foodMaker;
    public BoxCollider boxCollider;
    public NavMeshObstacle navMeshObstacle;
    /// <summary>
    /// Start calls SetActive on this with isWall, so it has to be assigned for every prop.
    /// </summary>
    public GameObject additionalHelpToPlaceFloorsBesideWallsEasily;
    [Tooltip("If true:\n1. Prevents other isWall objects from being placed extremely near it (<= 0.1m).\n2. Activates AdditionalHelpToPlaceFloorsBesideWallsEasily at the top of the game object which increases hitbox to help place floors near to walls easily.\n3. Offsets their snap positions by 0.5m so it snaps to edges of a grid, instead of its center.")]
    public bool isWall;
    [Tooltip("If true, it prevents other isFloor objects from being placed extremely near it (<= 0.1m). This prevents floor from overlapping each other at exactly the same spot")]
    public bool isFloor;
    [Tooltip("If true, the NavMesh is rebuilt if this prop is built, rotated or deleted.")]
    public bool rebakeAfterBuild;
    public bool isRoof;
    [Tooltip("If true, it is excluded in building non-cafe scenarios")]
    public bool isNotCafe;
    [Tooltip("If the visuals of this object is very tall, you can add some y-offset so the buttons don't appear at the bottom all the time")]
    public Vector3 positionOffset;
    /// <summary>
    /// Set in Start while the number of registered props of this type is still below the persistent
    /// count that Boathouse rogue upgrades allow for this PropID.
    /// </summary>
    [ReadOnly] public bool isPersistent;
    [ReadOnly] public int peopleComingToOrUsingThisProp;
    public PropGroup propGroup;
    /// <summary>
    /// Filter for the overlap box in GetOverlappingColliderCount.
    /// </summary>
    public LayerMask layerMask;
    [HideInInspector] public bool isInvalidBuild;

    [Header("UI")]
    public Image bubble;
    public Image bubbleIcon;

    /// <summary>
    /// Cached once in Start; when false, RecalculateStats returns immediately and the serialized
    /// production arrays stay as they are.
    /// </summary>
    bool hasBoathouseInstance;
    public bool isUnselectable;

    #region Property Properties
	public PropID propId => (PropID)type;
	public string displayName
	{
		get
        {
            if (!Game.IsEnglish)
			    return "";
            return displayNameEnglish;
            
		}
	}
    /// <summary>
    /// The GameObject's name with underscores removed, e.g. "Wooden_Chair" becomes "WoodenChair".
    /// </summary>
    public string displayNameEnglish => this.name.Replace("_", "");
	public string displayDesc
	{
		get
        {
            if (!Game.IsEnglish)
			    return "";
            return description;
        }
	}

	public CostData[] finalCost => cost;
	public int comfort => 1;
    /// <summary>
    /// upgradeCosts[level] is the price of the next upgrade, so with 3 entries levels 0 to 2 can
    /// still upgrade and level 3 counts as maxed.
    /// </summary>
    public bool isMaxed => level >= upgradeCosts.Length;
    /// <summary>
    /// Props that consume items sort as 1 and all others as 0.
    /// </summary>
    public int boathouseProductionSortPriority => itemsConsumed.Length > 0 ? 1 : 0;
	/// <summary>
	/// BasicHull and LighthouseCannon have hard-coded limits here and below; only BasicHull gives a
	/// max HP boost, of 20.
	/// </summary>
	public bool canBeDeleted => propId != PropID.BasicHull && propId != PropID.LighthouseCannon;
	public bool canBeMoved => propId != PropID.LighthouseCannon;
	public bool canBeRotated => propId != PropID.LighthouseCannon;
	public int maxHPBoost => propId == PropID.BasicHull ? 20 : 0;
    /// <summary>
    /// Example: base 2, level 3 and upgradesIncreaseMaxAssignedCharacters true give 5; with the
    /// flag false it stays 2.
    /// </summary>
    public int maxCharactersAssigned => baseMaxCharactersAssigned + (upgradesIncreaseMaxAssignedCharacters ? level : 0);
    public bool canAssignWorkers => maxCharactersAssigned > 0;
    public CharacterType workerType => CharacterType.Settler;
    public bool isRoguelike => category == FurnitureCategory.Resources || category == FurnitureCategory.Combat || category == FurnitureCategory.People || category == FurnitureCategory.YummyFood;
    /// <summary>
    /// Needs a blockEntity with at least one shoot entity; SelectObj and Deselect then toggle the
    /// range circle of entry 0.
    /// </summary>
    public bool canShoot => blockEntity != null && blockEntity.shootEntities.Length > 0;
    /// <summary>
    /// Furniture and Plants snap at half the normal distance.
    /// </summary>
    public float snapMultiplier => category == FurnitureCategory.Furniture || category == FurnitureCategory.Plants ? 0.5f : 1;
    public string tooltip
    {
        get {
            // The food line reads foodMaker, so Food props need one assigned; comfort is always 1,
            // so the comfort line is always appended.
            return "Special Interaction: " + interacionType.ToString() + (interacionType == FurnitureInteractionType.Food ? $"\nProduces 1 food every {foodMaker.duration}s <sprite name=Time>\n(up to {foodMaker.maxFood})" : "")
                + (comfort > 0 ? "\n\n+" + comfort.ToString("D0") + $" {CafeManager.instance.comfortStr} <sprite name=Health>" : "");
        }
    }

    /// <summary>
    /// Reads through propGroup, so it depends on Start having resolved propGroup.
    /// </summary>
    public int parentPropGroupId => propGroup.saveLoadProps.propGroupId;
    /// <summary>
    /// 5 HP per level counting from 1: level 0 heals 5, level 2 heals 15.
    /// </summary>
    public int hpToHealAfterEncounter => 5 * (level + 1);
    #endregion

	[TextArea(3, 40)][SerializeField] string description = "";

    [Header("Production")]
	public CostData[] defaultItemsProduced = new CostData[0];
	public CostData[] defaultItemsConsumed = new CostData[0];
	public CostData[] itemsProduced = new CostData[0];
	public CostData[] itemsConsumed = new CostData[0];
	public CostData[] upgradeCosts = new CostData[0];

    [Header("Workers")]
    public List<Character> assignedCharacters = new List<Character>();

    [Tooltip("Whether this furniture is saved to the savefile when user saves. Disabled for default furniture in the scene as they are required to be instantiated by code.")]
    public bool allowSaving = true;
    [Tooltip("If true, its scale is set by a custom external script to fit your world's proportions. Set to true for Synty's props.")]
    public bool isCustomScale = true;
    [Tooltip("Multiplies the default snap distance by this value, for this prop. A value of 2 is used for walls and roofs so they snap more rigidly.")]
    public Vector3 snapToGridDistMultiplier = Vector3.one;

    #endregion

    #region Functions

    /// <summary>
    /// Shows var1 as RecalculateStats last left it; the attack branch wins when both bonuses are
    /// set and repeats one percentage for range and attack speed, because both multipliers use it.
    /// With no bonus the result is empty, heading included.
    /// </summary>
    public string GetSettlerBonusString()
    {
        string settlerBonusText = LoadBoathouseStrings.GetKey("Settler Bonus:");
        if (attackSpeedPerAssignedCharacter > 0) settlerBonusText += $"\n+{var1}% {LoadStatStrings.GetKey("Range")}\n+{var1}% {LoadStatStrings.GetKey("Attack speed")}";
        else if (productionBonusPerAssignedCharacter > 0) settlerBonusText += $"\n+{var1} {LoadStatStrings.GetKey("Production")}";
        else settlerBonusText = "";
        return settlerBonusText;
    }
    /// <summary>
    /// Holds the production bonus from characters, or, on shooting props with an attack bonus, the
    /// attack percentage that overwrites it.
    /// </summary>
    public int var1 {get; private set;} = 0; // generic variable
    public float var2 {get; private set;} = 0; // generic variable

    /// <summary>
    /// Every material slot on every child MeshRenderer gets the same ghost material, and each
    /// renderer keeps its slot count.
    /// </summary>
    public void SetGhostMaterial(Material ghostMaterial)
    {
        MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer>();
        foreach (var mesh in meshRenderers)
        {
            var materials = new Material[mesh.sharedMaterials.Length];
            for (int i = 0; i < materials.Length; i++)
            {
                materials[i] = ghostMaterial;
            }
            mesh.materials = materials;
        }
    }

    /// <summary>
    /// Acts on PlaceObjects' currently selected object rather than on this instance directly.
    /// </summary>
    public void ClickedDeleteButton()
    {
        PlaceObjects.instance.DeleteSelectedObject();
    }

    private void Start()
    {
        // Checked once here; RecalculateStats and the HP boost below depend on it.
        hasBoathouseInstance = Boathouse.instance != null;

        // In the boathouse scene a missing group falls back to PlaceObjects' group; elsewhere the
        // parent lookup below is the fallback.
        if (propGroup == null && Scenes.isBoathouseScene)
        {
            propGroup = PlaceObjects.instance.propGroup;
        }

        if (propGroup == null)
        {
            Debug.LogError(name + "'s PropGroup is null. This should not happen! Is it because this object is added to GameScene by default, instead of being instantiated by script? Attempting to automatically determine and set PropGroup.\nWarning: A null propGroup can interfere in saving or cause issues with saving props." );
            propGroup = GetComponentInParent<PropGroup>();
        }

        // The count is taken before this prop adds itself below, so the first N props of a type,
        // up to the persistent allowance, are marked persistent.
        if (hasBoathouseInstance && PlaceObjects.instance.GetPropCount(type) < Boathouse.instance.rogueUpgrades.GetPersistentPropCount(propId))
        {
            isPersistent = true;
        }
        // Registration comes before the build event so listeners already see this prop in
        // placeableObjects.
        PlaceObjects.instance.placeableObjects.Add(this);
        PlaceObjects.instance.onBuildObject?.Invoke(this);


        additionalHelpToPlaceFloorsBesideWallsEasily.SetActive(isWall); // Activates collider extender add-on


        // Add outline
        if (!isGhost)
        {
            // The true argument includes inactive children, so meshes for levels not yet shown are
            // also clickable once they become active.
            Collider[] colliders = meshGroup.GetComponentsInChildren<Collider>(true);
            foreach(var col in colliders)
            {
                col.gameObject.AddComponent(typeof(OnClickSelectPlaceableObject));
            }

            List<Outline> outlineList = new List<Outline>();
            // Outlines start disabled; UpdateOutlineVisibilityAndColor turns them on when the prop
            // is selected.
            MeshRenderer[] meshRenderers = meshGroup.GetComponentsInChildren<MeshRenderer>(true);
            foreach (MeshRenderer meshObject in meshRenderers)
            {
                    outlineList.Add(meshObject.gameObject.AddComponent(typeof(Outline)) as Outline);
                    outlineList[outlineList.Count - 1].enabled = false;
            }
            outlines = outlineList.ToArray();
        }

        // Props created before PlaceObjects has started, such as props loaded at startup, make no
        // build sound.
        if (PlaceObjects.instance.hasStarted)
            AudioPlayer.PlaySound(PlaceObjects.instance.buildSnd);

        // Runs before snapping and before the hull HP boost, both of which follow.
        RecalculateStats();


        if (PlaceObjects.instance.snapObjects) // Snap built or loaded object
            PlaceObjects.instance.SnapObjectPosition(this);


        // The boat's stats are recalculated first so its maximum already includes the boost before
        // health is added to it.
        if (maxHPBoost > 0 && hasBoathouseInstance) // Boost how much HP the boat has
        {
            Boathouse.instance.rogueBoat.blockEntity.RecalculateStats();
            Boathouse.instance.rogueBoat.blockEntity.AddHealth(maxHPBoost, true);
        }
    }

    public void DestroyColliders()
    {
        // Without the includeInactive argument, colliders on inactive children are not found and
        // stay. Unity's Destroy takes effect at the end of the frame.
        Collider[] colliders =this.GetComponentsInChildren<Collider>();


        foreach (var col in colliders)
        {
            Destroy(col);
        }
    }

    /// <summary>
	/// Returns the number of objects overlapping this one (excluding itself!)
	/// </summary>
	public int GetOverlappingColliderCount()
    {
        Collider[] overlappingColliders = new Collider[0];
        // Shrinks the test box so props that only touch or overlap slightly are not counted.
        float scaleOfComparer = 0.85f;

        // Half extents are size scaled by localScale, halved, then multiplied by 0.85; e.g. size
        // (2,1,2) at scale 1 gives (0.85,0.425,0.85).
        overlappingColliders = Physics.OverlapBox(transform.TransformPoint(boxCollider.center), Vector3.Scale(boxCollider.size, transform.localScale)/2 * scaleOfComparer, transform.rotation, layerMask);
        // Play 'Is grid on' and 'Hovering over objects' with grid with slight overlaps to find an acceptable scale for the above variable. Accounting for wall curvatures.

        if (Application.isEditor)
        {
            for (int index = 0; index < overlappingColliders.Length; index++) // Log each object we're overlapping
            {
                Debug.Log("Hit : " + overlappingColliders[index].name + index);
            }
        }

        // Subtracts one for the prop's own collider, assuming it is on layerMask; if the box hits
        // nothing at all the result is -1.
        return overlappingColliders.Length - 1;
    }

    public void ClickedObj() // Handle when the player's mouse clicks on an object
	{
		if (CafeCanvas.IsPointerOverUIObject() || PlaceObjects.instance.inBuildMode || PlaceObjects.instance.isMovingObj) // We don't want to select the building if we're clicking an UI element. Also, if we're building, the itembox needs to handle it.
		{
            if (PlaceObjects.instance.debugLog)
			    print("Cant click:" + this.name + "\nReason: Mouse overlaps with UI or is in build mode.");// Debug
		    return;
		}

        // Online, a prop another player has selected cannot be selected here.
        if (!PhotonNetwork.OfflineMode && isSelectedByOtherPlayer) // Prevent other players from clicking to select
        {
            MessageScript.instance.displayMessage("Cannot select a prop that is currently selected by another player.", 2.0f /* seconds*/, false, "");
            return;
        }

        if (PlaceObjects.instance.debugLog)
			print("Clicked:" + this.name);// Debug
        
        SelectObj();
	}

    /// <summary>
    /// Sends only local position and yaw to other clients; offline it does nothing.
    /// </summary>
    public void SendCurrentPositionAndRotationToOtherMultiplayerClients()
    {
        if (!PhotonNetwork.OfflineMode)
        {
            photonView.RPC("SetPositionRotationRpc", RpcTarget.Others,
            new object[] { transform.localPosition, transform.localEulerAngles.y });
        }
    }

    /// <summary>
    /// Applies the received local position and yaw, keeping the receiver's own x and z rotation.
    /// </summary>
    [PunRPC] void SetPositionRotationRpc(Vector3 localPosition, float localEulerAnglesY)
    {
        transform.localPosition = localPosition;
        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, localEulerAnglesY, transform.localEulerAngles.z);
    }

    /// <summary>
    /// One line per cost entry with no trailing newline, e.g. two entries give "10 &lt;sprite&gt;"
    /// and "5 &lt;sprite&gt;" joined by a line break.
    /// </summary>
    public string GetCostString()
    {
        string str = "";
        int index = 0;
        foreach (var entry in cost)
        {
            str += entry.cost.ToString() + " " + Item.GetSprite(entry.itemType) + ((index == cost.Length - 1) ? "" : "\n");
            index++;
        }
        return str;
    }

    public void SelectObj()  // Display Gui and etc
	{
        // The guards run in this order: selection disabled, something built this frame, prop
        // unselectable; any of them stops selection.
        if (!PlaceObjects.instance.canSelectProps)
        {
            if (PlaceObjects.instance.debugLog)
                print("canSelectProps is false! will reject clickObj!");
            return;
        }
        if (PlaceObjects.instance.hasJustBuiltSomethingInThisFrame)
        {
            if (PlaceObjects.instance.debugLog)
                print(
                    "select was cancelled as u just built something this frame. we don't want to accidentally select an overlapping prop.");
            return;
        }
        
        
        

        if (isUnselectable)
        {
            return;
        }


        
        
        if (PlaceObjects.instance.debugLog)
            print("SelectObj:" + this.name);

        // Reselecting the same prop runs Deselect on it first, which clears
        // isSelectedByLocalPlayer, so the show RPC below is sent again.
        if (PlaceObjects.instance.selectedObj != null)
            PlaceObjects.instance.selectedObj.Deselect();

        if (!PhotonNetwork.OfflineMode && !isSelectedByLocalPlayer)
            photonView.RPC("ShowBlueOutlineRpc", RpcTarget.Others);

        // The selection state is set before the event fires and the info panel opens, so both see
        // this prop as selected.
        PlaceObjects.instance.selectedObj = this;
        isSelectedByLocalPlayer = true;
        PlaceObjects.instance.onSelectObject?.Invoke(this);

        UpdateOutlineVisibilityAndColor();
        CafeCanvas.instance.propInfoPanel.OpenPanel(this);
        if (canShoot) // Show range
        {
            blockEntity.shootEntities[0].rangeCircle.gameObject.SetActive(true);
        }
    }

    // For Photon.

    bool isSelectedByLocalPlayer = false;
    /// <summary>
    /// Only changed by the show and hide RPCs from other clients.
    /// </summary>
    bool isSelectedByOtherPlayer = false;

    [PunRPC] void ShowBlueOutlineRpc() // Call when the prop is clicked by someone else
    {
        isSelectedByOtherPlayer = true;
        UpdateOutlineVisibilityAndColor();
    }

    public void Deselect() // Hide gui and etc
    {
        if (PlaceObjects.instance.debugLog)
            print("DeselectObj:" + (PlaceObjects.instance.selectedObj==null?"":PlaceObjects.instance.selectedObj.name));
        
        // Clears PlaceObjects' selection whichever prop this is called on.
        PlaceObjects.instance.selectedObj = null;
        isSelectedByLocalPlayer = false;
        UpdateOutlineVisibilityAndColor();

        if (canShoot) // Hide range
        {
            blockEntity.shootEntities[0].rangeCircle.gameObject.SetActive(false);
        }
        if (!PhotonNetwork.OfflineMode) // Should be last
            photonView.RPC("HideBlueOutlineRpc", RpcTarget.Others);
    }

    [PunRPC] void HideBlueOutlineRpc() // Call when an object is deselected by another player
    {
        isSelectedByOtherPlayer = false;
        UpdateOutlineVisibilityAndColor();

        // Shouldn't be needed
        foreach (var outline in this.outlines)
        {
            outline.enabled = false;
        }
    }

    
    /// <summary>
    /// When both flags are set, the local selection color wins. With neither set, outlines are
    /// disabled and keep their last color.
    /// </summary>
    public void UpdateOutlineVisibilityAndColor()
    {
        // Update visibility
        foreach (var outline in outlines)
        {
            outline.enabled = isSelectedByLocalPlayer || isSelectedByOtherPlayer;
            
            // Update color
            if (isSelectedByLocalPlayer)
                outline.color = 0;
            else if (isSelectedByOtherPlayer)
                outline.color = 2;

        }
    }

    // Helper

    public float GetMaximumLengthOrDiameter()
    {
        // Only colliders on this GameObject itself are checked, with their unscaled local size; a
        // box is preferred over a sphere. E.g. box size (1,2,0.5) gives 2.
        BoxCollider boxCol = GetComponent<BoxCollider>(); // Compare it by bounding box
        SphereCollider sphereCol = GetComponent<SphereCollider>(); // Compare it by bounding sphere

        if (boxCol != null) // Box collider
        {
            return Mathf.Max(boxCol.size.x, boxCol.size.y, boxCol.size.z);
        }
        else if (sphereCol != null) // Sphere collider
        {
            return sphereCol.radius * 2f;
        }
        else // No current collider types
        {
            return 1f; // 1 is default (1m x 1m x 1m)
        }
    }

	public void TryToUpgrade()
	{
		// A prop with no upgrade costs cannot be upgraded at all; this is checked before the maxed
		// test.
		if (upgradeCosts.Length == 0)
		{
            ObjectPool.createTextWithKey("Cannot be upgraded");
            return;
		}

		if (isMaxed)
		{
            ObjectPool.createText(LoadMessageStrings.GetKey("Maxed"));
			return;
		}

		// Upgrades only when the inventory check passes for the cost at the current level;
		// otherwise it does nothing further.
		if (Inventory.instance.CheckIfEnoughItems(upgradeCosts[level], true))
		{
			Upgrade();
			CafeCanvas.instance.propInfoPanel.OpenPanel(this);
			AudioPlayer.PlaySound(PlaceObjects.instance.upgradeSnd);
		}
	}

	/// <summary>
	/// Does not check isMaxed or cost itself, and timesToUpgrade can skip several levels at once.
	/// Online, the RPC goes to all clients, including this one, so the increment happens once per
	/// client.
	/// </summary>
	public void Upgrade(int timesToUpgrade = 1)
    {
        if (PhotonNetwork.OfflineMode) // Singleplayer
            UpgradeRpc(timesToUpgrade);
        else // Multiplayer
            photonView.RPC("UpgradeRpc", RpcTarget.All, new object[] { timesToUpgrade });
    }

    [PunRPC] void UpgradeRpc(int timesToUpgrade)
	{
		// Stats are recalculated right after the level changes, so listeners of onUpgraded see the
		// new values.
		level += timesToUpgrade;
        RecalculateStats();

        onUpgraded?.Invoke();

		if (upgradesChangeMeshes)
		{
            int index = 0;
            foreach(Transform mesh in meshGroup)
            {
                // Shows the child whose index equals level, or the last child once level passes
                // the child count. E.g. with 3 children, level 1 shows child 1 and level 5 shows
                // child 2.
                mesh.gameObject.SetActive(index == level || (level >= meshGroup.childCount && index == meshGroup.childCount - 1));
                index++;
            }
		}
	}

    // Some immediate effects to stats will be made at boat/hut spawn
    public void RecalculateStats()
    {
        if (!hasBoathouseInstance)
            return;
        
        // Fresh arrays of clones, so the additions below start from the defaults every time
        // instead of adding onto the last result.
        itemsProduced = new CostData[defaultItemsProduced.Length];
		itemsConsumed = new CostData[defaultItemsConsumed.Length];

        // Convert from defaultItemsProduced to itemsProduced
        for (int i = 0; i < itemsProduced.Length; i++)
        {
            itemsProduced[i] = defaultItemsProduced[i].Clone();
        }
        // Convert from defaultItemsConsumed to itemsConsumed
        for (int i = 0; i < itemsConsumed.Length; i++)
        {
            itemsConsumed[i] = defaultItemsConsumed[i].Clone();
        }


        var1 = 0; // reset
        var2 = 0; // reset

        // Bonus from Character
        if (productionBonusPerAssignedCharacter > 0)
        {
            var1 = productionBonusPerAssignedCharacter * assignedCharacters.Count;
        }

        // Apply Changes
        for (int i = 0; i < itemsProduced.Length; i++)
        {
            // Example: default 2, bonus per upgrade 1 at level 3, var1 of 4 (2 per character times
            // 2 characters) and a rogue bonus of 1 give 2+3+4+1 = 10.
            itemsProduced[i].cost += productionBonusPerUpgrade * level;
            itemsProduced[i].cost += var1;
            itemsProduced[i].success = 100;
            itemsProduced[i].cost += Boathouse.instance.rogueUpgrades.GetProductionBonus(propId);
        }
        if (canShoot)
        {
            if (attackSpeedPerAssignedCharacter > 0)
            {
                // Overwrites the production value of var1, which is why GetSettlerBonusString
                // shows the attack percentage for these props.
                var1 = attackSpeedPerAssignedCharacter * assignedCharacters.Count;

                foreach (var shootEntity in blockEntity.shootEntities)
                {
                    shootEntity.attackSpeedMult =  shootEntity.rangeMult = (100 + var1) / (float)100; // E.g., 125 / 100 = 1.25f (25% stronger)
                    
                    // Props with this bonus are also set to use Ammo, at a deplete chance of 100.
                    shootEntity.ammoType = ItemType.Ammo;
                    shootEntity.ammoDepleteChance = 100;
                }
            }
            else
            {
                foreach (var shootEntity in blockEntity.shootEntities)
                {
                    // Props without the bonus are reset to a multiplier of 1 so earlier bonuses do
                    // not linger.
                    shootEntity.attackSpeedMult =  shootEntity.rangeMult = 1;
                }
            }
        }

        
        // Specific rules
        if (blockEntity != null)
        {
            // Runs after the shoot entities' multipliers are set, so the block recalculation sees
            // them.
            blockEntity.RecalculateStats();
        }
        if (propId == PropID.Aquarium)
        {
            // The Aquarium's first produced item succeeds 10% plus 10% per level (level 2 gives
            // 30) and overrides the 100 set above; it needs at least one default produced item.
            itemsProduced[0].success = 10 + level * 10;
        }
	}

    #endregion

    #region Settler functions

    public void stopInteractingEveryone()
    {

    }
    #endregion
}
