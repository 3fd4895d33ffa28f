/*
 * Turns mouse input into world interactions. Each frame, Update raycasts from the camera to the
 * point under the cursor and tracks which collider is hovered. It then routes hover-enter,
 * per-frame hover, hover-exit and click events to handlers that branch on the object's name, layer
 * or tag. The raycast in checkTouch is skipped when the pointer is over UI on the whatIsUI layers,
 * and on a hit it stores the world point in hitPosition, which the click-to-move branch reads
 * later. getObjectTouched sets isRightMouseClick just before ClickOnObject runs in the same frame,
 * so the building shortcuts depend on that call order.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

//This script checks that players touched an object that is clickable
public class SelectObjectScript : Singleton<SelectObjectScript>
{
	/// <summary>
	/// Bit mask of physics layers the click raycast can hit. The default value 1 sets only bit 0,
	/// so only layer 0 is hit until UpdateLayerMasks adds the Deck bit.
	/// </summary>
	[Tooltip("Layers that will be included in the check")]
	public LayerMask layerMasks = 1;
	[Tooltip("Prevent right clicks from selecting objects if false. If true, right click will also trigger same thing as left click.")]
	public bool detectRightClicks;
	/// <summary>
	/// Set on each desktop call of getObjectTouched: it is reset to false, then set to true only
	/// for a button-1 press when detectRightClicks is on. ClickOnObject reads it to change what the
	/// Ctrl, Shift and Z shortcuts do on buildings.
	/// </summary>
	bool isRightMouseClick;
	//look for event system
	public bool blockedByUI = true; // Use this var to turn off expensive check of raycasting for UI over world stuff
	/// <summary>
	/// Filters EventSystem raycast results. 5 is binary 101, so hits on layers 0 and 2 count as UI
	/// and all other hits are dropped.
	/// </summary>
	public LayerMask whatIsUI = 5;

	public Camera  mainCamera;
	/// <summary>
	/// Result of the latest IsPointerOverUIObject call. clickedNothing reads it so that a click on
	/// UI does not deselect everything.
	/// </summary>
	bool isOverUI;
	public Transform wireframeBoxes;
	public GameObject wireframeBox;
	public GameObject wireframeBoxBlueFaded;

	[Tooltip("When enabled, print names of objects clicked in the editor")]
	[UnityEngine.Header("Editor Logs")]
	public bool debugClicks;

	/// <summary>
	/// Unity calls Reset when the component is added or reset in the editor. It fills in references
	/// by object name and throws if no active BoxWireframes object exists.
	/// </summary>
	void Reset()
	{
		mainCamera = Camera.main;
		wireframeBoxes = GameObject.Find ("BoxWireframes").transform;
		wireframeBox = wireframeBoxes.Find ("BoxWireframe (Blue)").gameObject;
	}



	/// <summary>
	/// Applies the deck-click rule once at startup, so deck clickability matches the current
	/// settings from the first frame.
	/// </summary>
	void Start()
	{
		UpdateLayerMasks ();
	}

	/// <summary>
	/// ORs in the bit of the Deck layer's index. Calling it again leaves the mask unchanged.
	/// </summary>
	void MakeDecksClickable()
	{
		layerMasks |= (1 << LayerMask.NameToLayer("Deck"));
	}

	/// <summary>
	/// ANDs with the complement of the Deck bit. This clears only that layer and leaves every other
	/// bit as it was.
	/// </summary>
	void MakeDecksUnclickable()
	{
		layerMasks &= ~(1 << LayerMask.NameToLayer("Deck"));
	}

	/// <summary>
	/// Decks become raycast targets when mouse-to-move is on, because a deck click then moves the
	/// player, or in a game scene whose build mode is deck deletion. Otherwise the ray ignores deck
	/// colliders. Short-circuiting means buildMode is only read in a game scene when mouse-to-move
	/// is off.
	/// </summary>
	public void UpdateLayerMasks()
	{
		if (SaveLoad.settings.MouseToMove || (Scenes.isGameScene && Toolbox.instance.buildMode.buildModeType == BuildMode.BuildModeType.Delete_Decks))
		{
			MakeDecksClickable ();
		} else
		{
			MakeDecksUnclickable ();
		}
	}

	/// <summary>
	/// Collider hit by this frame's hover raycast, or null. prevObjHovered keeps last frame's value
	/// so Update can tell when hovering starts and ends.
	/// </summary>
	public GameObject objHovered;
	public GameObject prevObjHovered;

	void Update()
	{
		// Lines are cleared every frame and redrawn only by WhileHoveredOnObj, so a debris line
		// disappears on the first frame the hover stops.
		if(DrawLine.instance)
		{
			DrawLine.instance.hideAllLines ();
		}

		// While the local player is interacting, no hover or click handling runs and
		// prevObjHovered keeps its old value.
		if (PlayerManager.LocalPlayerInstance.playerScript.character.isInteracting) return;

		//gets object hovered
		objHovered = getObjectHovered();
		// The enter handler fires only when the target changes, while WhileHoveredOnObj runs on
		// every frame the cursor stays on the object.
		if(objHovered != null)
		{
			//if hovered (and not dragged) object is not the same as last hovered object
			if(prevObjHovered != objHovered)
			{
				HoveredOnObj(objHovered);
			}
			WhileHoveredOnObj (objHovered);
		}

		//if dragged or nothing selected and the prev hovered obj is not null and not the hovered object
		if(prevObjHovered != objHovered && prevObjHovered != null)
		{
			// Runs when the target changed, including a change to nothing. At this point
			// objHovered already holds the new target, which OnExitHoveredOnObj checks when
			// deciding how to end a building hover.
			OnExitHoveredOnObj(prevObjHovered);
			prevObjHovered = null;
		}

		//get object tapped
		GameObject objTouched = getObjectTouched();
		// Clicks are handled after hover, so a click arrives after that object's hover-enter
		// handling in the same frame.
		if(objTouched != null)
		{
			ClickOnObject(objTouched);	
		}
		// Stored last so the next frame compares against this frame's target.
		prevObjHovered = objHovered;
	}


	//check whether the mouse is on a UI/GUI object
	bool IsPointerOverUIObject(Vector2 mousePosition)
	{
		// Then we check that if there's an Event System
		PointerEventData eventDataCurPos = new PointerEventData (EventSystem.current);
		// Asks every EventSystem raycaster what lies under the point. It then keeps only results
		// whose layer bit is set in whatIsUI.
		eventDataCurPos.position = new Vector2 (mousePosition.x, mousePosition.y);
		List<RaycastResult> results = new List<RaycastResult> ();
		EventSystem.current.RaycastAll (eventDataCurPos, results);
		for (int i = results.Count - 1; i >= 0; i--) {
			// The loop walks backwards so that removing an entry does not skip the next one. For
			// example, with whatIsUI 5 a hit on layer 2 is kept and a hit on layer 5 is removed.
			if ((whatIsUI.value & (1 << results [i].gameObject.layer)) == 0)
				results.Remove (results [i]);
		}
		isOverUI = results.Count > 0;
		return isOverUI;
	}


	/// <summary>
	/// Clicks an active object found by name, exactly as if the player had clicked it. An unknown
	/// name does nothing.
	/// </summary>
	void ClickOnObjectByName(string objName)
	{
		GameObject obj = GameObject.Find (objName);
		if (obj == null) {
			return;
		}
		ClickOnObject (obj);
	}


	/// <summary>
	/// True when the player is placing a stackable building of the same data as this built,
	/// non-ghost building. In that case hovering shows a ghost on top, and a click presses the
	/// building's grid button instead of selecting it.
	/// </summary>
	bool isTryingToBuildStackableBuilding(BuildingScript bs)
	{
		return Toolbox.instance.buildingManager.inBuildingMode && !bs.isGhost && bs.data.canStack && Toolbox.instance.buildingManager.buildingToBuild == bs.data;
	}

	/// <summary>
	/// Popup component on this same GameObject, fetched on the first building hover and then
	/// reused. OnExitHoveredOnObj compares against it so it closes only the popup this script
	/// opened.
	/// </summary>
	[NonSerialized] PopupScript buildingPopupScript;

	/// <summary>
	/// Runs once when the cursor moves onto a new object.
	/// </summary>
	public void HoveredOnObj(GameObject obj)
	{
		if (obj.CompareTag ("Building")) {
			///HoveredOnBuilding
			BuildingScript bs = obj.GetComponentInParent<BuildingScript> ();
			if (Toolbox.instance && bs) {
				Toolbox.instance.buildMode.OnHoveredOverBuilding (bs);

			} else
			{
				// Returning here skips the popup, so a building-tagged collider with no
				// BuildingScript above it only logs the error.
				Debug.LogError ("Hovering over:" + obj.name + " but it has no BuildingScript or should not exist here!");
				return;
			}

			if (isTryingToBuildStackableBuilding(bs))
			{
				bs.gridButton.ShowGhostOnTopOfCurrentHouseHeight ();
			}

			bool onSameIsland = bs.island == Game.current.currentIsland;

			// The shortcut hint shows only off mobile, on the player's current island, and until
			// the shortcuts have succeeded 20 times. ClickOnObject increments that counter.
			if (!Game.isMobile () && Game.current.timesUsedShortcutToCollectResources < 20 && onSameIsland)
			{
				if (buildingPopupScript == null)
				{
					buildingPopupScript = GetComponent<PopupScript> ();
				}

				buildingPopupScript.title = bs.buildingName;

				// Starts from the localized hint, then appends the sprite of each consumed item
				// whose slot holds more than zero. The length check covers currConsumables being
				// shorter than the list. Replace swaps every occurrence of the word, so if the
				// localized text contains "resources", the first qualifying item's name fills it
				// and later items only add sprites.
				string toBeInsertedResources = "";
				if (bs.resourcesConsumed.Length != 0)
				{
					toBeInsertedResources = LoadMessageStrings.GetKey ("Shift + Click to insert resources") + " ";

					int slot = 0;
					foreach (var item in bs.resourcesConsumed)
					{
						if (bs.currConsumables.Length > slot && bs.currConsumables [slot] > 0)
						{
							toBeInsertedResources += Item.GetSprite (item);
							toBeInsertedResources = toBeInsertedResources.Replace ("resources", Item.GetName (item));
						}
						slot++;
					}
				}

				// Same scheme for produced items. This loop has no length check, so currResources
				// must have an entry for every produced slot.
				string itemToBeTakenOut = "";
				if (bs.resourcesProduced.Length != 0)
				{
					itemToBeTakenOut += LoadMessageStrings.GetKey ("Ctrl + Click to take resources") + " ";

					int slot = 0;
					foreach (var item in bs.resourcesProduced)
					{
						if (bs.currResources [slot] > 0)
						{
							itemToBeTakenOut += Item.GetSprite (item);
							itemToBeTakenOut = itemToBeTakenOut.Replace ("resources", Item.GetName (item));
						}
						slot++;
					}
				}

				// The output line comes first, then the input line. With neither list present, the
				// body is just a newline.
				buildingPopupScript.body = itemToBeTakenOut + "\n" + toBeInsertedResources;

				Popup.instance.OpenPopup (buildingPopupScript);
			}
		} else if (obj.CompareTag ("Island"))
		{
			obj.GetComponent<Island> ().OnMouseHover ();
		}
	}
		



	/// <summary>
	/// Only the height difference counts. For example, a player at y 2 with debris at y 6 gives 4,
	/// which is true, while debris at y 8 gives 6, which is false.
	/// </summary>
	bool CheckIfPlayerAndObjectAreOnSamePlane(Transform player, Transform debris)
	{
		return Mathf.Abs (player.position.y - debris.position.y) < 5;
	}

	/// <summary>
	/// Runs every frame while obj is hovered. In a game scene, outlines and lines appear only when
	/// the object is within 5 units of the player's height.
	/// </summary>
	public void WhileHoveredOnObj(GameObject obj)
	{
		///If outline items, hovered
		if (!Scenes.isGameScene || CheckIfPlayerAndObjectAreOnSamePlane(Toolbox.instance.player.character.transform, obj.transform)) {
			

			if (obj.layer == LayerMask.NameToLayer ("ClickableDebris") )
			{
				ClickableDebris dr = obj.GetComponentInParent<ClickableDebris> ();
				// Big fish are highlighted only once a catch chance exists. Outline colour 1 with
				// a green line means the debris is within collectionDistance, and colour 0 with a
				// red line means it is too far. Both lines start 0.5 units above the player.
				if (dr.trashType != TrashType.BigFish || InventoryBonuses.instance.CatchBigFishChance > 0)
				{
					dr.outline.enabled = true;
					if(Toolbox.checkIfNearby (LocalPlayer.instance.transform.position, obj.transform.position, PlayerManager.LocalPlayerInstance.playerScript.collectionDistance )) {
						dr.outline.color = 1;
						DrawLine.instance.drawGreenLine(LocalPlayer.instance.transform.position + new Vector3(0,0.5f,0), obj.transform.position);
					} else
					{
						dr.outline.color = 0;
						DrawLine.instance.drawRedLine(LocalPlayer.instance.transform.position + new Vector3(0,0.5f,0), obj.transform.position);
					}
				}

			} else if (obj.name == "ScrapPile*")
			{
				// The string comparison is exact, so it matches only an object whose name includes
				// the trailing asterisk.
				obj.GetComponentInChildren<cakeslice.Outline> ().enabled = true;
			}

		}

	}

	public void OnExitHoveredOnObj(GameObject obj)
	{
		if (obj.name == "ScrapPile*" || obj.layer == LayerMask.NameToLayer ("ClickableDebris")) {
			// Passing true makes the search include inactive children, so an outline on an
			// inactive child is still turned off.
			obj.GetComponentInChildren<cakeslice.Outline> (true).enabled = false;
		} else if (obj.CompareTag ("Building")) {
			// When the cursor moves straight from one building to another, this exit handling is
			// skipped. The popup closes only if it is still the one this script opened.
			if (objHovered == null || !objHovered.CompareTag ("Building")) {
				Toolbox.instance.buildMode.OnExitHoverOverBuilding (obj.GetComponentInParent<BuildingScript>());
				if (Popup.instance.lastOpenedPopupScript == buildingPopupScript) {
					Popup.instance.ClosePopup ();
				}
			}
		} else if (obj.CompareTag ("Island")) {
			obj.GetComponent<Island> ().OnMouseExitHover ();
		}
	}



	/// <summary>
	/// Dispatches a click by checking, in order, the name prefix, then the ClickableDebris layer,
	/// then tags. Only the first matching branch runs.
	/// </summary>
	public void ClickOnObject(GameObject obj)
	{
		if (Application.isEditor && debugClicks) {
			Debug.Log ("Selected: " + obj.name + "\nLayer:" + LayerMask.LayerToName (obj.layer) );
		}

		if (obj.name.StartsWith ("BoatClickableObject")) {
			obj.GetComponentInParent<Boat>().ClickedSpeechBubble();
		} else if (obj.layer == LayerMask.NameToLayer ("ClickableDebris")) {

			if (obj.CompareTag ("BoathouseDebris")) 
			{
				// Boathouse debris opens the fishing minigame when it is within the boathouse
				// player's collectionDistance. Otherwise the player sees a too-far text and hears
				// sound 4.
				if (Vector3.Distance (obj.transform.position, Boathouse.instance.player.transform.position) <= Boathouse.instance.player.collectionDistance)
				{
					var debrisScript = obj.GetComponent<ClickableDebris> ();

					Boathouse.instance.uiManager.fishingMinigameUiContainer.Open ();
					Boathouse.instance.uiManager.fishingMinigameUiContainer.popup.Open (debrisScript);
					Boathouse.instance.rogueBoat.fishingMinigame.OnClickedFishInRange (obj);
				} else
				{
					ObjectPool.createTextWithKey ("Too far");
					AudioPlayer.PlaySound (4);
				}
			} else if (Toolbox.instance.player.character.isOnLand) {

				// On land, the distance check applies to every trash type except a big fish with
				// no catch chance. That case skips the check so the big-fish branch below can
				// report that it is too big.
				var trashScript = obj.GetComponentInParent<Trash> ();
				if (trashScript.trashType != TrashType.BigFish || InventoryBonuses.instance.CatchBigFishChance > 0)
				{
					if (Vector3.Distance (obj.transform.position, Toolbox.instance.player.transform.position) > Toolbox.instance.player.collectionDistance) {
						ObjectPool.createTextWithKey ("Too far");
						AudioPlayer.PlaySound (4);
						return;
					}
				}

				// Net pickup only takes priority when the game data allows settlers to take from
				// nets. Otherwise a netted item falls through to its type's reward.
				if (trashScript.isCaughtInNet && Main.instance.gameData.canSettlersTakeFromNets)
				{
					trashScript.ClickedTrashWhileInNet ();
				}

				//claim rewards on land
				else if (trashScript.trashType == TrashType.GoldenFish) 
				{
					// GetReward supplies the item type and amount. The trash is then returned to
					// the land spawner, and the fish counter and fly-to-inventory effect are
					// updated.
					CostData rw = trashScript.GetReward ();
					ObjectPool.createTextWithKey ("+" + rw.cost.ToString () + " " + Item.GetSprite (rw.itemType));
					Inventory.instance.AddItem (rw.itemType, rw.cost);

					Toolbox.instance.trashSpawner.removeTrash (obj);
					AudioPlayer.PlaySound (3);
					Game.current.fishesCollected++;
					UIManager.instance.CreateFlyToInventoryObject (ItemType.Ore_Gold);
				} else if (trashScript.trashType == TrashType.Red_Envelope) 
				{
					CostData rw = trashScript.GetReward ();
					ObjectPool.createTextWithKey ("+" + rw.cost.ToString () + " " + Item.GetSprite (rw.itemType));
					Inventory.instance.AddItem (rw.itemType, rw.cost);

					Toolbox.instance.trashSpawner.removeTrash (obj);
					AudioPlayer.PlaySound (2);
					UIManager.instance.CreateFlyToInventoryObject (ItemType.RedEnvelope);
				} else if (trashScript.trashType == TrashType.Fish) 
				{
					CostData rw = trashScript.GetReward ();
					ObjectPool.createTextWithKey ("+" + rw.cost.ToString () + " " + Item.GetSprite (rw.itemType));
					Inventory.instance.AddItem (rw.itemType, rw.cost);

					Toolbox.instance.trashSpawner.removeTrash (obj);
					AudioPlayer.PlaySound (2);
					Game.current.fishesCollected++;
					UIManager.instance.CreateFlyToInventoryObject (ItemType.Fish_Green);
				}
				else if (trashScript.trashType == TrashType.PalmLeaf) 
				{

					// The reward is read first, but world-placed leaves override it with 3. World
					// objects are found by the index that Toolbox.getIndex takes from their name,
					// flagged in planksCollected, and destroyed rather than returned to the
					// spawner.
					int woodToAdd = trashScript.GetReward ().cost;
					if (trashScript.isWorldObj) {
						int id = Toolbox.getIndex (obj.name);
						Game.current.planksCollected [id] = true;
						Destroy (obj);
						woodToAdd = 3;
					} else {
						Toolbox.instance.trashSpawner.removeTrash (obj);
					}


					ObjectPool.createText ("+" + woodToAdd.ToString () + " " + Item.GetSprite (ItemType.PalmLeaf));

					Inventory.instance.AddItem (ItemType.PalmLeaf, woodToAdd);

					AudioPlayer.PlaySound (2);

					UIManager.instance.CreateFlyToInventoryObject (ItemType.PalmLeaf);
				}
				else if (trashScript.trashType == TrashType.Planks) 
				{
					bool isPlankWorldObj = trashScript.isWorldObj;
					// Integer Range(0, 100) returns 0 to 99, so the bonus roll succeeds on 5 of
					// 100 values, or 10 in the demo. World-placed planks never roll it.
					int doubleLogDropRatePercentage = 5;

					if (DemoManager.isDemo)
					{
						doubleLogDropRatePercentage = 10;
					}

					int plankBonus = TraitBonuses.bonusWoodFromPlanks;

					if (UnityEngine.Random.Range (0, 100) < doubleLogDropRatePercentage && !isPlankWorldObj)
					{
						// For example, a plankBonus of 2 gives 7 wood plus 5 plastic and plays
						// sound 3 instead of 2.
						int bonusWood = 5 + plankBonus;
						ObjectPool.createText ("+" + bonusWood.ToString () + " " + Item.GetSprite (ItemType.Wood) +  "\n+5 " + Item.GetSprite (ItemType.Plastic));
						Inventory.instance.AddItem (ItemType.Wood, bonusWood);
						Inventory.instance.AddItem (ItemType.Plastic, 5);
						AudioPlayer.PlaySound (3);
						Game.current.woodCollected += bonusWood;
					} else {
						// World-placed planks give a fixed 20 with no trait bonus. Spawned planks
						// give their reward plus plankBonus.
						int woodToAdd = isPlankWorldObj ? 20 : trashScript.GetReward ().cost + plankBonus;
						ObjectPool.createText ("+" + woodToAdd.ToString () + " " + Item.GetSprite (ItemType.Wood));
						Inventory.instance.AddItem (ItemType.Wood, woodToAdd);
						AudioPlayer.PlaySound (2);
						Game.current.woodCollected += woodToAdd;
					}

					if (isPlankWorldObj) {
						int id = Toolbox.getIndex (obj.name);
						Game.current.planksCollected [id] = true;
						Destroy (obj);
					} else {
						Toolbox.instance.trashSpawner.removeTrash (obj);
					}


					Game.current.plankObjectsClicked++;

					UIManager.instance.CreateFlyToInventoryObject (ItemType.Wood);
				} else if (trashScript.trashType == TrashType.BigFish) {
					// With no catch chance, the fish stays in the world and only the message
					// appears.
					if (InventoryBonuses.instance.CatchBigFishChance == 0) {
						ObjectPool.createTextWithKey ("Too big to catch!");
						return;
					}

					// For example, a chance of 30 succeeds on rolls 0 to 29. Whether the catch
					// succeeds or fails, the fish is removed by handing its collider's grandparent
					// object to the spawner.
					if (UnityEngine.Random.Range (0, 100) < InventoryBonuses.instance.CatchBigFishChance) {
						ObjectPool.createTextWithKey ("+1 " + Item.GetSprite (ItemType.BigFish));
						Inventory.instance.AddItem (ItemType.BigFish, 1);
						AudioPlayer.PlaySound (2);
						Game.current.fishesCollected ++;
						Game.current.salmonCollected ++;
						UIManager.instance.CreateFlyToInventoryObject (ItemType.BigFish);
						AchievementManager.instance.GainAchievement (AchievementType.Sushi);
					} else {
						ObjectPool.createTextWithKey ("Catch failed!");
						AudioPlayer.PlaySound (7);
					}
					Toolbox.instance.trashSpawner.removeTrash (obj.transform.parent.parent.gameObject);
				} else if (trashScript.trashType == TrashType.Crate) {
					// Base wood is 30, 35, 40, 45 or 50. Plastic and screws are 0 to 5, and iron
					// plates are 0 or 1.
					int woodToAdd = 30 + UnityEngine.Random.Range (0, 5) * 5;
					int plasticToAdd = UnityEngine.Random.Range (0, 6);
					int screwsToAdd = UnityEngine.Random.Range (0, 6);
					int ironPlatesToAdd = UnityEngine.Random.Range (0, 2);
					int steelIngotsToAdd = 0;
					int ironIngotsToAdd = 0;
					int toolToAdd = 0;
					int ironOreToAdd = 0;
					int resourcesToAdd = 1;


					// The roll for a second item succeeds 40 percent of the time, or 80 after the
					// cargo research.
					int chanceSecondItem = 40;

					if (Toolbox.instance.researchManager.CheckIfHasResearched (ResearchType.Cargo_transport_1)) {
						chanceSecondItem = 80;

					}

					// The first six crates, with counts 0 to 5, always give the second item, and
					// at double the amount.
					if (Game.current.cratesCollected < 6) {
						chanceSecondItem = 100;
						resourcesToAdd = 2;
					}

					if (UnityEngine.Random.Range (0, 100) < chanceSecondItem) {
						// The second item rotates with the crate count. Remainder 0 gives 1 to 3
						// iron ingots, 1 gives 2 to 8 tools, and 2 gives 1 to 3 steel ingots, each
						// multiplied by resourcesToAdd.
						switch (Game.current.cratesCollected % 3) {
						case 0:
							ironIngotsToAdd = UnityEngine.Random.Range (1, 4) * resourcesToAdd;
							break;
						case 1:
							toolToAdd = UnityEngine.Random.Range (2, 9) * resourcesToAdd;
							break;
						case 2:
							steelIngotsToAdd = UnityEngine.Random.Range (1, 4) * resourcesToAdd;
							break;
						}

					}

					// Iron ore is added until 10 has come from crates. With a multiplier of 1,
					// that is the first two crates, since the counter rises by the granted amount
					// further down.
					if (Game.current.ironOreFromCratesCollected < 10) {
						ironOreToAdd = 5;
					}

					// The very first crate gets fixed amounts that override the rolls. Any iron
					// ingots rolled for remainder 0 still stand.
					if (Game.current.cratesCollected == 0) {
						woodToAdd = 40;
						screwsToAdd = ironPlatesToAdd = plasticToAdd = 0;
						steelIngotsToAdd = 5;
					}

					// Each amount is scaled and rounded on its own. For example, a multiplier of
					// 1.5 turns the first crate's 40 wood into 60 and its 5 steel into 7.5, which
					// Mathf.RoundToInt rounds to 8.
					if (TraitBonuses.crateRewardMultiplier != 1) {
						woodToAdd = Mathf.RoundToInt (woodToAdd * TraitBonuses.crateRewardMultiplier);
						plasticToAdd = Mathf.RoundToInt (plasticToAdd * TraitBonuses.crateRewardMultiplier);
						screwsToAdd = Mathf.RoundToInt (screwsToAdd * TraitBonuses.crateRewardMultiplier);
						toolToAdd = Mathf.RoundToInt (toolToAdd * TraitBonuses.crateRewardMultiplier);
						ironOreToAdd = Mathf.RoundToInt (ironOreToAdd * TraitBonuses.crateRewardMultiplier);
						ironPlatesToAdd = Mathf.RoundToInt (ironPlatesToAdd * TraitBonuses.crateRewardMultiplier);
						steelIngotsToAdd = Mathf.RoundToInt (steelIngotsToAdd * TraitBonuses.crateRewardMultiplier);
						ironIngotsToAdd = Mathf.RoundToInt (ironIngotsToAdd * TraitBonuses.crateRewardMultiplier);
					}

					// Wood is always granted and listed. The other items add a line only when
					// positive, and one floating text shows all of them.
					string msg = "+" + woodToAdd.ToString () + " " + Item.GetSprite (ItemType.Wood);
					Inventory.instance.AddItem (ItemType.Wood, woodToAdd);

					if (plasticToAdd > 0) {
						msg += "\n+" + plasticToAdd.ToString () + " " + Item.GetSprite (ItemType.Plastic);
						Inventory.instance.AddItem (ItemType.Plastic, plasticToAdd);
					}

					if (screwsToAdd > 0) {
						msg += "\n+" + screwsToAdd.ToString () + " " + Item.GetSprite (ItemType.Screws);
						Inventory.instance.AddItem (ItemType.Screws, screwsToAdd);
					}

					if (steelIngotsToAdd > 0) {
						msg += "\n+" + steelIngotsToAdd.ToString () + " " + Item.GetSprite (ItemType.Ingot_Steel);
						Inventory.instance.AddItem (ItemType.Ingot_Steel, steelIngotsToAdd);
					}

					if (ironOreToAdd > 0) {
						msg += "\n+" + ironOreToAdd.ToString () + " " + Item.GetSprite (ItemType.Ore_Iron);
						Inventory.instance.AddItem (ItemType.Ore_Iron, ironOreToAdd);
						Game.current.ironOreFromCratesCollected += ironOreToAdd;
					}

					if (ironPlatesToAdd > 0) {
						msg += "\n+" + ironPlatesToAdd.ToString () + " " + Item.GetSprite (ItemType.Iron_Plate);
						Inventory.instance.AddItem (ItemType.Iron_Plate, ironPlatesToAdd);
					}

					if (ironIngotsToAdd > 0) {
						msg += "\n+" + ironIngotsToAdd.ToString () + " " + Item.GetSprite (ItemType.Ingot_Iron);
						Inventory.instance.AddItem (ItemType.Ingot_Iron, ironIngotsToAdd);
					}

					if (toolToAdd > 0) {
						msg += "\n+" + toolToAdd.ToString () + " " + Item.GetSprite (ItemType.Tools);
						Inventory.instance.AddItem (ItemType.Tools, toolToAdd);
					}

					ObjectPool.createText (msg);

					Toolbox.instance.trashSpawner.removeTrash (obj);

					AudioPlayer.PlaySound (2);

					// Incremented after the rewards, so the rules above saw the count from before
					// this crate.
					Game.current.cratesCollected++;

					Game.current.woodCollected += woodToAdd;

					UIManager.instance.CreateFlyToInventoryObject (ItemType.Wood);
				}
			} else if (Toolbox.instance.player.character.isUnderwater)  {
				// Underwater, only trash not marked as land pays out, and no distance check
				// applies. A pearl plays sound 3 instead of 2.
				var trashScript = obj.GetComponentInParent<Trash> ();
				//default objects clickable underwater

				if (!trashScript.isLand) {
					CostData rw = trashScript.GetReward ();
					ObjectPool.createTextWithKey ("+" + rw.cost.ToString () + " " + Item.GetSprite (rw.itemType));
					Inventory.instance.AddItem (rw.itemType, rw.cost);
					UIManager.instance.CreateFlyToInventoryObject (rw.itemType);

					if (rw.itemType == ItemType.Pearl) 
					{
						AudioPlayer.PlaySound (3);
					} else 
					{
						AudioPlayer.PlaySound (2);
					}


					Toolbox.instance.trashSpawnerUnderwater.removeTrash (obj);

					if (trashScript.trashType == TrashType.Oyster) {
						Game.current.oystersCollected++;
					}
				}
			}
		} else {
			//gets Islands clicked
			if (obj.CompareTag ("Island")) {
				obj.GetComponent<Island> ().OnClicked ();
			}
			//clicked character
			else if (obj.CompareTag ("ClickableObject")) {
				obj.GetComponent<ClickableObject> ().clickThisObj ();
			}
			//clicked npc's bubble
			else if (obj.CompareTag ("ClickableNPC")) {
				obj.GetComponent<OnClickedNPC> ().ClickThisObj ();
			}
			else {
				// Because && binds tighter than ||, the cave scene enters this check whatever the
				// build mode is.
				if(Toolbox.instance && Toolbox.instance.buildMode.buildModeType != BuildMode.BuildModeType.Delete_Decks || Scenes.isCaveScene){
					//if this is mouse to move this clicking,
					if (obj.layer ==  LayerMask.NameToLayer("Deck") && SaveLoad.settings.MouseToMove) 
					{
						if (!Game.current.isRidingBoat)
						{
							// hitPosition comes from this frame's click raycast in checkTouch.
							PlayerManager.LocalPlayerInstance.playerScript.MoveToward(hitPosition);
						} else
						{
							PlayerBoat.instance.MoveBoatToMouseClickedPosition (hitPosition);

						}
						return;
					}
				}

				if (obj.CompareTag ("Building")) {
					if (Scenes.isLobby) {
						LobbyBuilding lb = obj.GetComponent<LobbyBuilding> ();
						var dist = Lobby.instance.character.transform.position - obj.transform.position;
						// Squared lengths are compared, which avoids a square root. For example,
						// an interactRange of 4 allows a squared distance of up to 16.
						if (dist.sqrMagnitude > Lobby.instance.interactRange * Lobby.instance.interactRange) {
							ObjectPool.createTextWithKey ("Too far");
						} else {
							Lobby.instance.selectBuilding (lb);
						}
					} else if (Scenes.isTDIsland) {
						TDBuildingManager.instance.SelectBuilding (obj.GetComponent<TDBuilding> ());
					} else {

						BuildingScript bs = obj.GetComponentInParent<BuildingScript> ();

						// A locked moonforge reports "Too far" and ignores the click.
						if (bs.data.buildingType == BuildingType.Moonforge && !Game.current.hasUnlockedMoonforge)
						{
							ObjectPool.createTextWithKey ("Too far");
							return;
						}


						if (Toolbox.instance.buildingManager.CheckIfNearbyBuilding (Toolbox.instance.player.transform.position, bs, Toolbox.instance.player.interactionDistance, false)) {


							if (Toolbox.instance.buildMode.buildModeType == BuildMode.BuildModeType.None) {
								// Ctrl with a right click, or on storage, pulls items out of every
								// input slot. Otherwise it takes produced output, and each success
								// counts toward the hint limit.
								if ((Input.GetKey (KeyCode.LeftControl) || Input.GetKey (KeyCode.RightControl)) && !Toolbox.instance.infoPanel.shouldHideInputOutputFuelSlots (bs)) {
									if (isRightMouseClick || bs.buildingType == BuildingType.Storage) {
										for (int resource = 0; resource < bs.resourcesConsumed.Length; resource++) {
											bs.TryToRemoveInputResource (resource);
										}
									} else if (bs.isProducingSomething || bs.buildingType == BuildingType.Storage_Box) {
										if (Toolbox.instance.infoPanel.tryToTakeOutResourcesFromBuilding (bs, false)) {
											Game.current.timesUsedShortcutToCollectResources++;  
										}
									}
								} else if ((Input.GetKey (KeyCode.LeftShift) || Input.GetKey (KeyCode.RightShift)) && !Toolbox.instance.infoPanel.shouldHideInputOutputFuelSlots (bs)) {

									// Shift with a right click does nothing. Storage buildings
									// receive output items for every slot that is not None.
									if (isRightMouseClick) {
									} else if (bs.buildingType == BuildingType.Storage || bs.buildingType == BuildingType.Storage_Box) {
										for (int resource = 0; resource < bs.resourcesProduced.Length; resource++) {
											if (bs.resourcesProduced [resource] != ItemType.None) {
												
												bs.TryToInsertOutputResources (resource);
											}
										}
									} else {
										//loop through input slots
										for (int resource = 0; resource < bs.resourcesConsumed.Length; resource++) {
											if (Toolbox.instance.infoPanel.tryToInsertConsumablesIntoBuilding (resource, bs)) {
												Game.current.timesUsedShortcutToCollectResources++;
											}
										}

											
										// Buildings with no input slots but a fuel type get fuel
										// instead.
										if (bs.resourcesConsumed.Length == 0 && bs.data.fuelConsumed != ItemType.None)
										{
											bs.TryToInsertFuel (bs);
										}
									}
								} else if (Input.GetKey (KeyCode.Z) && !Toolbox.instance.infoPanel.shouldHideInputOutputFuelSlots (bs)) {
									// Z with a left click inserts fuel if the building uses fuel.
									// Otherwise it inserts the building's animal or bot.
									if (!isRightMouseClick) {
										if (bs.data.fuelConsumed != ItemType.None) {
											bs.TryToInsertFuel (true);
										} else if (bs.coopAnimal != ItemType.None) {
											bs.TryToInsertAnimalOrBot ();
										}
									}
								} else if (isTryingToBuildStackableBuilding(bs))
								{
									bs.gridButton.ClickedButton ();
								}
								else {
									if (Application.isEditor && debugClicks) {
										print ("SelectBuilding");
									}
									Toolbox.instance.buildingManager.SelectBuilding (bs);
								}
							} else {
								// In any build mode, the click goes to build mode instead of the
								// shortcuts or selection.
								Toolbox.instance.buildMode.ClickedOnBuilding (bs);
							}

						} else {
							// With mouse-to-move on, the player walks toward a building that is
							// out of range, and SelectBuildingWhenNearby is told about that
							// building.
							ObjectPool.createTextWithKey ("Too far");
							if (SaveLoad.settings.MouseToMove) {
								Toolbox.instance.player.MoveToward (bs.position);
								SelectBuildingWhenNearby.SelectBuilding (bs);
							}
						}

					}
				} else if (obj.CompareTag ("Character") || obj.CompareTag ("Player")) {
					CharacterManager.instance.selectCharacter (obj.GetComponent<Character> ());
				} else if (obj.CompareTag ("Animal")) {
					Toolbox.instance.characterManager.SelectAnimal (obj.GetComponent<Animal> ());
				} else if (obj.CompareTag ("Parrot")) {
					Toolbox.instance.characterManager.SelectParrot (obj.GetComponent<Parrot> ());
				}else if (obj.name == "model_stylised_submarine") {
					SubmarineColorSelectionPanelContainer.instance.Open ();
				} else if (obj.CompareTag ("PlaceableObject") && PlaceObjects.instance.inBuildMode == false && PlaceObjects.instance.isMovingObj == false) 
				{

					if (Application.isEditor && debugClicks) {
						print ("SelectPlaceableObject");
					}

					// If the clicked collider has no PlaceableObject of its own, it goes through
					// the OnClickSelectPlaceableObject link instead.
					var po = obj.GetComponent<PlaceableObject>();

					if (po != null)
					{
						po.SelectObj ();
					} else
					{
						obj.GetComponent<OnClickSelectPlaceableObject> ().po.SelectObj ();
					}
				}
			}

		}
	}

	/// <summary>
	/// The UI check runs first, and it updates isOverUI even when blockedByUI is false. The ray is
	/// built from Input.mousePosition; the parameter is used only for the UI check and the miss
	/// ray. The ray reaches 300 units against layerMasks. hitPosition changes only on a hit.
	/// </summary>
	public GameObject checkTouch(Vector3 mousePosition)
	{
		//if clicking on UI then dont do any raycast
		if (IsPointerOverUIObject (mousePosition) && blockedByUI) {
			return null;
		}
		else
		{
			//else if not clicking on ui then do raycast
			RaycastHit hit;

			// find object under mouse for selection
			Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out hit, 300f, layerMasks.value)) {
				hitPosition = hit.point; //global hit position
				return hit.collider.gameObject;
			}
			else {
				
				Debug.DrawRay(mousePosition, hit.point, Color.red, 2f);
			}
		}
		return null;
	}

	Vector3 hitPosition;

	/// <summary>
	/// Returns false, so getObjectTouched and getObjectHovered take their mouse branches.
	/// </summary>
	bool isMobile()
	{
		return false;
	}

	public GameObject getObjectTouched()
	{
		// Check for mouse clicking/tapping on game object

		if (isMobile() && !Application.isEditor)
		{
			foreach (Touch touch in Input.touches) {
				if (touch.phase == TouchPhase.Began) {
					// Construct a ray from the current touch coordinates
					var objTouched = checkTouch (touch.position);
					if (objTouched == null) {
						clickedNothing ();
					}
					return objTouched;
				}
			}
		}
		else
		{
			// Reset on every call so that a right-click flag never carries into a later click. A
			// left press wins over a right press in the same frame.
			isRightMouseClick = false;
			if(Input.GetMouseButtonDown(0))
			{
				var objTouched = checkTouch (Input.mousePosition);
				if (objTouched == null) {
					clickedNothing ();
				}
				return objTouched;
			}
			else if (detectRightClicks && Input.GetMouseButtonDown (1))
			{
				isRightMouseClick = true;
				GameObject objTouched = checkTouch (Input.mousePosition);
				if (objTouched == null) {
					clickedNothing ();
				}
				return objTouched;
			}
		}
		return null;
	}


	/// <summary>
	/// When a click hits nothing in a game scene, everything is deselected unless the click was
	/// over UI or a deck is being placed.
	/// </summary>
	void clickedNothing()
	{
		if (debugClicks) {
			print ("ClickedNothing()");
		}
		if (Scenes.isGameScene) {
			if (Toolbox.instance.buildingManager.inBuildingMode && Toolbox.instance.buildingManager.buildingToBuild.isDeck)
			{
				
			}else if (isOverUI == false) {
				Toolbox.instance.deselectEverything ();
			}
		}
	}


	/// <summary>
	/// On desktop the hover raycast runs every frame, and it sets hitPosition before any click
	/// raycast in the same frame.
	/// </summary>
	public GameObject getObjectHovered()
	{
		//returns the game object that the mouse ray is hovered on 
		//mobile devices do not have mouse hover so whatever the player touches will be the object hovered and the object touched 

		if (isMobile() && !Application.isEditor)
		{
			return getObjectTouched();
		}
		else
		{
			return checkTouch (Input.mousePosition);
		}
	}




}
