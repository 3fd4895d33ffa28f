/*
 * Handles placing, moving and removing buildings on a grid. Entering build mode shows the grid
 * buttons and spawns a ghost copy of the chosen building. Each frame, Update re-checks every cell
 * the ghost covers and tints the ghost valid or invalid. TryToBuild either moves the building
 * picked by Move, or charges inventory costs and builds a new one through BuildNew and
 * BuildExisting. Loading a save goes through Build, which relies on BuildExisting leaving its
 * result in buildingJustBuilt. Deleting refunds what was spent, removes the building from
 * BuildingManager's lists by array index, renumbers the indexes, destroys the object and saves.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DamageNumbersPro;

public class BuildingPlacer : MonoBehaviour {
	/// <summary>
	/// Layers probed by short downward rays to tell whether a cell already has land or a bridge
	/// under it.
	/// </summary>
	public LayerMask ground;
	/// <summary>
	/// Layers of building colliders, probed upward through a cell to find overlapping buildings.
	/// </summary>
	public LayerMask buildingColliderLayer;
	
	[Header("Grids")]
	public GameObject gridGroupPrefab;
	/// <summary>
	/// Created by InstantiateGridBtns under the world canvas. Start hides it, so it must already
	/// exist or be assigned by then.
	/// </summary>
	public GameObject gridGroup;
	
	[Header("Construction")]
	public bool inBuildingMode;
	/// <summary>
	/// Recomputed every frame in Update, and false whenever there is no active ghost.
	/// </summary>
	public bool isValidToBuild;
	
	/// <summary>
	/// Preview instance of buildingToBuild, parented to this object and recreated on every
	/// EnterBuildingMode.
	/// </summary>
	public BuildingScript ghost;
	public BuildingData buildingToBuild;
	/// <summary>
	/// Set by BuildExisting so that Build can reach the instance it has just created.
	/// </summary>
	private BuildingScript buildingJustBuilt;
	
	[Header("UI")]
	public GameObject buildingInstructions;

	[Header("Move")]
	public bool isMovingBuilding;
	/// <summary>
	/// The real building being relocated while isMovingBuilding is true; its levels and rotation
	/// are copied onto the ghost.
	/// </summary>
	public BuildingScript buildingBeingMoved;

	[Header("Sounds")]
	public AudioClip upgradeSnd;
	public AudioClip deleteSnd;
	
	public delegate void OnMove();
	public OnMove onMove;
	
	public delegate void OnEnterBuildMode();
	public OnEnterBuildMode onEnterBuildMode;

	public delegate void OnExitBuildMode();
	public OnExitBuildMode onExitBuildMode;
	
	public delegate void OnBuiltBuilding(BuildingScript bs);
	public OnBuiltBuilding onBuiltBuilding;
	
	public delegate void OnMovedBuilding(BuildingScript bs);
	public OnMovedBuilding onMovedBuilding;
	
	public delegate void OnDeletedBuilding(BuildingData type);
	public OnDeletedBuilding onDeletedBuilding;
	
	public void InstantiateGridBtns() {
		// Returns early when the group exists, so repeated calls create only one group.
		if(gridGroup != null) return;
		gridGroup = Instantiate(gridGroupPrefab, UIManager.instance.worldCanvas.transform);
	}

	private void Start() {
		gridGroup.SetActive(false);
	}

	private void Update() {
		// The rotate hotkey is ignored while text is being typed into an input field.
		if(! SBToolbox.instance.inputFieldManager.isTypingInInputField) {
			if(Input.GetKeyDown(KeyCode.R)) {
				// R rotates the ghost while placing; otherwise it rotates the selected building,
				// if there is one.
				if(ghost != null) ghost.TryToRotate90Degrees();
				else {
					if(BuildingManager.instance.selectedBuilding != null)
						BuildingManager.instance.selectedBuilding.TryToRotate90Degrees();
				}
			}
		}

		if(ghost != null && ghost.gameObject.activeSelf) {
			isValidToBuild = CheckIfValidToBuildGhost();
			ghost.setGhostColor(isValidToBuild);
		}
		else isValidToBuild = false;
	}
	
	/// <summary>
	/// Refreshes the ghost's covered cells first, so the check uses its current position and
	/// rotation. A single blocked cell fails the whole footprint, and buildErrorMsg then holds that
	/// cell's reason.
	/// </summary>
	public bool CheckIfValidToBuildGhost() {
		ghost.updateGridPositions();
		foreach(Vector3 gridPos in ghost.gridPositions) {
			if(! CheckIfValidToBuildOnGrid(ghost, gridPos)) return false;
		}
		return true;
	}

	private BuildingScript CheckBuildingCollisionPlacingCondition(Vector3 gridPos) {
		// Casts a 1-unit ray upward from just below the cell centre and returns the first building
		// found through a collider's parents other than the ghost; it returns null when there is
		// none.
		RaycastHit[] hitRay = Physics.RaycastAll(new Ray(gridPos + (Vector3.down * 0.1f), Vector3.up), 1, buildingColliderLayer);
		foreach(RaycastHit rh in hitRay) {
			if(rh.collider != null) {
				BuildingScript b = rh.collider.GetComponentInParent<BuildingScript>();
				if(b != null && b != ghost && b != buildingToBuild) {
					return b;
				}
			}
		}
		
		return null;
	}

	/// <summary>
	/// Cells where buildings other than decks may not stand, matched with a 0.01 tolerance.
	/// </summary>
	public List<Vector3> pavementPositions = new List<Vector3>();

	private bool CheckIfIsPavement(Vector3 gridPos) {
		foreach(Vector3 pavementPos in pavementPositions) {
			if(SBToolbox.checkIfNearby(gridPos, pavementPos, 0.01f)) return true;
		}
		return false;
	}

	/// <summary>
	/// Reason for the latest failed cell check. It is cleared at the start of each check, so it
	/// stays empty when the cell is valid.
	/// </summary>
	public string buildErrorMsg;

	/// <summary>
	/// Decks need an empty cell: a hit on a ray cast 1 unit down from 0.1 above the cell means land
	/// or another bridge is already there. Other buildings need the reverse: the cell is not
	/// pavement, ground lies below, and no other building overlaps. For example, a shop over open
	/// water hits nothing below and fails with the bridge message.
	/// </summary>
	public bool CheckIfValidToBuildOnGrid(BuildingScript ghost, Vector3 gridPos) {
		buildErrorMsg = "";
		if(ghost.data.isDeck) {
			if(Physics.Raycast(gridPos + (Vector3.up * 0.1f), Vector3.down, 1, ground)) {
				buildErrorMsg = "Overlapping with another bridge or land";
				return false;
			}
		}
		else {
			if(CheckIfIsPavement(gridPos)) {
				buildErrorMsg = "Blocking pavement";
				return false;
			}
			if(Physics.RaycastAll(gridPos + (Vector3.up * 0.1f), Vector3.down, 1, ground).Length == 0) {
				buildErrorMsg = "Build a bridge here first";
				// In the editor, the message also shows the cell position.
				if(Application.isEditor) buildErrorMsg += "\n" + gridPos.ToString();
				return false;
			}
			else {
				BuildingScript collidingBuilding = CheckBuildingCollisionPlacingCondition(gridPos);
				if(collidingBuilding != null) {
					buildErrorMsg = string.Format("Overlapping with other building: {0}", collidingBuilding.data.displayName);
					return false;
				}
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Shows the grid buttons and instructions, then replaces any ghost with a fresh one from
	/// buildingToBuild, which must be set first. The ghost spawns far away and stays hidden until
	/// the pointer enters a cell. If an old ghost existed, the cell it stood on is re-entered so
	/// the new ghost appears there at once.
	/// </summary>
	public void EnterBuildingMode() {
		inBuildingMode = true;
		gridGroup.SetActive(true);
		foreach(GridButton gridButton in BuildingManager.instance.gridButtons) {
			gridButton.SetActive(true);
		}

		buildingInstructions.SetActive(true);
		
		GridButton startingGrid = null;
		if(ghost != null) {
			startingGrid = BuildingManager.instance.getGridAtPosition(ghost.position);
			// DestroyImmediate removes the old ghost right away, before the new one is created,
			// rather than at the end of the frame.
			DestroyImmediate(ghost.gameObject);
		}
		
		if(buildingToBuild.prefab == null) {
			print(buildingToBuild.displayName + " Data does not have a prefab! WTF");
		}
		
		ghost = Instantiate(buildingToBuild.prefab, new Vector3(9999,9999,9999), Quaternion.identity, transform).GetComponent<BuildingScript>();
		
		if(startingGrid == null) ghost.gameObject.SetActive(false);
		else startingGrid.OnPointerEnter(null);
		
		ghost.name = "Ghost(" + buildingToBuild + ")";
		
		// A moved building keeps its upgrade levels and rotation in the preview.
		if(isMovingBuilding) {
			ghost.level = buildingBeingMoved.level;
			ghost.levelB = buildingBeingMoved.levelB;
			ghost.setRotationY(buildingBeingMoved.rotationY);
		}

		ghost.ConvertToGhost();
		ghost.Initialize();
		
		// Tints every grid cell once for the new ghost; Update only re-checks the cells under the
		// ghost.
		UpdateGridColors();

		// The inventory opens automatically only when it holds 20 items or fewer.
		if(Inventory.instance.items.Count <= 20) Inventory.instance.open();
		
		onEnterBuildMode?.Invoke();
	}

	/// <summary>
	/// Starts build mode in move mode for the selected building. An unmovable building only shows a
	/// message.
	/// </summary>
	public void Move() {
		BuildingScript bs = BuildingManager.instance.selectedBuilding;
		if(bs == null) return;
		if(BuildingManager.instance.selectedBuilding.data.isMovable == false) {
			MessageScript.instance.DisplayMessageWithKey("Cannot move {0}", bs.data.displayName, 2);
			return;
		}
		
		isMovingBuilding = true;
		buildingBeingMoved = bs;
		
		buildingToBuild = bs.data;
		
		EnterBuildingMode();
	}
	
	/// <summary>
	/// Uses the same cell check as the ghost. invalidColor has zero alpha, so blocked cells become
	/// invisible.
	/// </summary>
	private void UpdateGridColors() {
		foreach(GridButton grid in BuildingManager.instance.gridButtons) {
			if(CheckIfValidToBuildOnGrid(ghost, grid.position)) {
				grid.image.color = validColor;
			}
			else grid.image.color = invalidColor;
		}
	}
	
	public Color validColor = new Color(1f,1f,1f,0.5f);
	public Color invalidColor = new Color(1f,0f,0f,0f);

	/// <summary>
	/// In move mode no cost is charged: whatever occupies the target is cleared first, and the
	/// existing building moves using the ghost's rotation. Otherwise it builds only when the
	/// inventory holds buildingToBuild's costs, and returns false when it does not.
	/// </summary>
	public bool TryToBuild(BuildingData data, Vector3 pos, int rotationY) {
		if(isMovingBuilding) {
			ReplaceOldBuildingAtThisSpot(pos);
			buildingBeingMoved.move(pos, ghost.rotationY);
			onMovedBuilding?.Invoke(buildingBeingMoved);
			return true;
		}

		if(Inventory.instance.CheckIfEnoughItems(buildingToBuild.costs, true)) {
			BuildNew(buildingToBuild.buildingType, pos, rotationY);
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Deletes the deck or building already at the target, chosen by buildingToBuild's kind. The
	/// occupant is kept when the type can stack and the occupant has the same type.
	/// </summary>
	private void ReplaceOldBuildingAtThisSpot(Vector3 position) {
		if(buildingToBuild.isDeck) {
			Deck deck = BuildingManager.instance.getDeckAtPos(position);
			if(deck != null)
			if(!(buildingToBuild.canStack && deck.buildingScript != null && deck.buildingScript.data.buildingType == buildingToBuild.data.buildingType))
			DeleteDeck(deck);
		}
		else {
			BuildingScript building = BuildingManager.instance.GetBuildingAtPosition(position);
			if(building != null)
			if(!(buildingToBuild.canStack  && building.data.buildingType == buildingToBuild.data.buildingType))
			deleteBuilding(building);
		}
	}
	
	/// <summary>
	/// Recreates a saved building. BuildExisting spawns it, then the save data, recipe and slot
	/// amounts are applied before JustLoaded runs.
	/// </summary>
	public void Build(BuildingSaveData bsd) {
		BuildExisting(bsd.buildingType, new Vector3(bsd.xPos, bsd.yPos, bsd.zPos), bsd.rotationY);
		
		BuildingScript b = buildingJustBuilt;
		b.buildingSaveData = bsd; //<set seed for the building
		
		b.SetRecipe(bsd.recipeIndex);
		
		// Slot amounts are copied only when the save holds at least as many counts as there are
		// slots. For example, 3 inputs with 2 saved counts leave the inputs untouched.
		if(b.currentInputs.Length <= bsd.inputCounts.Length)
		for(int i=0;i<b.currentInputs.Length;i++) {
			b.currentInputs[i].amount = bsd.inputCounts[i];
		}
		if(b.currentOutputs.Length <= bsd.outputCounts.Length)
		for(int i=0;i<b.currentOutputs.Length;i++) {
			b.currentOutputs[i].amount = bsd.outputCounts[i];
		}
		
		b.JustLoaded();
	}

	/// <summary>
	/// Clears move state and buildingToBuild, so the next EnterBuildingMode needs buildingToBuild
	/// set again.
	/// </summary>
	public void ExitBuildingMode() {
		inBuildingMode = false;
		if(ghost != null) Destroy(ghost.gameObject);

		gridGroup.SetActive(false);
		foreach(GridButton gridButton in BuildingManager.instance.gridButtons) {
			gridButton.SetActive(false);
		}

		buildingInstructions.SetActive(false);

		isMovingBuilding = false;

		buildingToBuild = null;

		onExitBuildMode?.Invoke();
	}

	public bool HasHitBuildLimit(BuildingData buildingData) {
		return false;
	}

	private void DeleteDeck(Deck deckToDelete) {
		ForcefullyDeleteBuilding(deckToDelete.buildingScript, true);
	}

	public void DeleteAllBuildings() {
		// Walks backwards because deleteBuilding removes entries from this same list. Buildings
		// flagged builtByDefault are kept.
		for(int i=BuildingManager.instance.buildings.Count-1 ; i >= 0 ; i--) {
			if(! BuildingManager.instance.buildings[i].builtByDefault) {
				deleteBuilding(BuildingManager.instance.buildings[i]);
			}
		}
	}
	
	/// <summary>
	/// Refuses, with a message, undeletable buildings and decks that still have a building on any
	/// of their cells. Otherwise it deletes the building with a refund.
	/// </summary>
	public bool deleteBuilding(BuildingScript bs) {
		if(Application.isEditor) print("Delete:" + bs.name);
		if(bs.data.isDeletable == false) {
			MessageScript.instance.DisplayMessageWithKey("Cannot destroy {0}", bs.data.displayName, 2);
			return false;
		}
		if(bs.data.isDeck) {
			foreach(Vector3 gridPos in bs.gridPositions) {
				if(BuildingManager.instance.GetBuildingAtPosition(gridPos) != null) {
					MessageScript.instance.DisplayMessageWithKey("Cannot destroy bridge with building on it", "", 2);
					return false;
				}
			}
		}
		
		ForcefullyDeleteBuilding(bs, true);
		return true;
	}

	/// <summary>
	/// Gives back the base costs and the items in the slots. It also returns one upgrade cost per
	/// level on each path; for example, level 2 refunds upgradeCosts[0] and upgradeCosts[1].
	/// </summary>
	public void RefundAllSpentResources(BuildingScript bs) {
		foreach(CostData cost in bs.data.costs) {
			int numRund = 1;
			for(int i=0;i<numRund;i++)
				Inventory.instance.AddItem(cost.itemData.itemType, cost.amount, true);
		}
		
		bs.RefundItemsInInputAndOutputSlots();
		
		for(int i=0;i<bs.level;i++) {//upgrade costs
			Inventory.instance.AddItem(bs.data.upgradeCosts[i].itemData.itemType, bs.data.upgradeCosts[i].amount, true);
		}
		for(int i=0;i<bs.levelB;i++) {//upgrade costsB
			Inventory.instance.AddItem(bs.data.upgradeCostsB[i].itemData.itemType, bs.data.upgradeCostsB[i].amount, true);
		}
	}
	
	public void ForcefullyDeleteBuilding(BuildingScript bs, bool refundResources) {
		if(refundResources) RefundAllSpentResources(bs);
		
		ForcefullyDeleteBuildingLocallyWithoutRefunding(bs);
	}

	private bool useArrayIndexToDelete {
		get {
			return true;
		}
	}
	
	public void ForcefullyDeleteBuildingLocallyWithoutRefunding(BuildingScript bs) {
		// Deletes by the building's arrayIndex within decks or buildings, depending on whether it
		// is a deck.
		deleteBuildingRpc(bs.arrayIndex, bs.data.isDeck);
	}
	
	/// <summary>
	/// viewId is the building's index in the decks or buildings list, so those indexes must be
	/// current; online they are renumbered first.
	/// </summary>
	public void deleteBuildingRpc(int viewId, bool isDeck) {
		if(! PhotonNetwork.OfflineMode) {
			BuildingManager.instance.updateAllBuildingIndexes();
		}
		
		BuildingScript bs = null;
		// A deck index resolves through decks to that deck's BuildingScript; any other index
		// selects from buildings directly.
		if(isDeck) {
			if(useArrayIndexToDelete) {
				bs = BuildingManager.instance.decks[viewId].buildingScript;
			}
		}
		else {
			if(useArrayIndexToDelete) {
				bs = BuildingManager.instance.buildings[viewId];
			}
		}
		
		ForcefullyDeleteBuildingLocally(bs);
	}
	
	public void BuildNew(BuildingType buildingType) {
		// Default spot is one unit short of Game.current.distance along x, at z 1, with no
		// rotation.
		BuildNew(buildingType, new Vector3(Game.current.distance-1,0,1), 0);
	}

	public void BuildNew(BuildingType buildingType, Vector3 pos, int rotationY) {
		print("BuildNew:" + buildingType);
		// Spawns the building through BuildExisting, then adds a smoke effect at the spot.
		BuildingScript building = BuildExisting(buildingType, pos, rotationY);
		
		ObjectPool.createObject("CFXR Smoke Poof Ring", null, pos + new Vector3(0, 0.25f, 0));

		// On the master or in single player, building the Unused type spawns two characters.
		if(SBToolbox.IsMasterOrSinglePlayer  &&  buildingType == BuildingType.Unused) {
			SBToolbox.instance.characterManager.SpawnNewCharacter();
			SBToolbox.instance.characterManager.SpawnNewCharacter();
		}

		// A building with more than one recipe opens the seed panel so a recipe can be chosen.
		if(building.data.recipes.Length > 1)
			UIManager.instance.seedPanel.Open(building);

		if(building.data.isDeck) {
			foreach(Deck deck in BuildingManager.instance.decks) {
				if(deck.buildingScript.position.x > Game.current.distance)
					print("Game.current.distance = Mathf.RoundToInt(deck.buildingScript.position.x)");
			}
		}

		// A new building changes which cells are valid, so the grid tints are refreshed while in
		// build mode.
		if(inBuildingMode) {
			UpdateGridColors();
		}
	}
	
	public BuildingScript BuildExisting(BuildingType buildingType, Vector3 pos, int rotationY) {
		// Instantiates the type's prefab under this object, then sets its rotation and initializes
		// it before listeners are notified.
		buildingJustBuilt = Instantiate(BuildingManager.instance.GetData(buildingType).prefab, pos, Quaternion.identity, transform).GetComponent<BuildingScript>();
		
		buildingJustBuilt.setRotationY(rotationY);
		buildingJustBuilt.Initialize();
		
		onBuiltBuilding?.Invoke(buildingJustBuilt);

		// Only buildings that are not decks are counted in buildingsBuilt.
		if(buildingJustBuilt.data.isDeck) {
			print("Game.current.distance++;");
		}
		else
			BuildingManager.instance.buildingsBuilt++;
		
		// The nav mesh is rebuilt and a sound plays only after BuildingManager has started, so
		// placements during loading skip both.
		if(BuildingManager.instance.hasStarted) {
			SBToolbox.instance.characterManager.navMeshSurface.UpdateNavMesh(SBToolbox.instance.characterManager.navMeshSurface.navMeshData);
			AudioPlayer.PlaySound(0);
		}

		return buildingJustBuilt;
	}
	
	public void ForcefullyDeleteBuildingLocally(BuildingScript bs) {
		// The data is captured first so listeners still receive it after the object is destroyed.
		BuildingData buildingData = bs.data;
		if(BuildingManager.instance.selectedBuilding == bs) BuildingManager.instance.DeselectBuilding();
		
		if(bs.data.isDeck) {
			Deck d = bs.deck;
			BuildingManager.instance.decks.Remove(d);
			// Removing a deck also makes it recalculate its fences.
			d.recalculateFences(true);
		}
		else {
			BuildingManager.instance.buildings.Remove(bs);
		}
		// Renumbers every index after removal so later index-based deletes point at the right
		// entries.
		BuildingManager.instance.updateAllBuildingIndexes();
		
		AudioPlayer.PlaySound(deleteSnd);
		ObjectPool.createObject("CFXR Hit C 3D", null, bs.position + new Vector3(0,0.25f,0));
		Destroy(bs.gameObject);
		BuildingManager.instance.SaveBuildings();

		onDeletedBuilding?.Invoke(buildingData);
	}
}
