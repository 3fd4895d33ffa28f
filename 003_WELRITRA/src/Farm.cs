/*
 * Shows a crop plot's food, seeds, wet soil and the deck beneath it, and waters the plot from rain
 * and nearby sprinklers. Start wires handlers to the BuildingScript's fuel, recipe and move
 * events. UpdateFarmVisuals rebuilds one food object per seed slot when the recipe changes, and
 * Update then sizes each food every frame from stored resources and progress. The sprinklers list
 * that watering counts is replaced with an empty list by FarmSprinklerManager before sprinklers
 * rebuild their farm lists. Ghosts and cinematic scenes turn the per-frame work off.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Farm : MonoBehaviour {
	public BuildingScript bs;
	public GameObject[] wetSoils;
	public GameObject[] defaultSoils;
	public GameObject[] unfertilizedSoils;
	public GameObject farmBox;
	public Transform farmFbx;
	public GameObject farmFbxSecondFloor;
    public Transform[] foods;
	public GameObject[] seedObjects;
    bool hasSecondFloor = false;

	/// <summary>
	/// Only Farm-type buildings take water. Other types that use this component skip the whole
	/// watering block in Update.
	/// </summary>
	bool canBeWatered {
		get {
			return bs.buildingType == BuildingType.Farm;
		}
	}

	void Reset() {
		bs = GetComponent<BuildingScript> ();
	}

	void Start () {
		// In cinematic scenes the foods are shown grown, and the component turns off before it
		// subscribes to any events.
		if (Scenes.isBuildPlayerBaseOrRocketCinematic) {
			ForceShowAllFoodsAtOneScale();
			enabled = false;
			return;
		}
		bs.onFuelAmountChanged += UpdateWetSoil;
		UpdateWetSoil ();

		// If the research is already done, the unfertilized soil hides now. Otherwise a non-ghost
		// farm listens for research completion so it can hide the soil later.
		if (Toolbox.instance.researchManager.CheckIfHasResearched(ResearchType.Fertilized_Soil)) {
			foreach (GameObject go in unfertilizedSoils) {
				go.SetActive (false);
			}
		} else if (!bs.isGhost) {
			Toolbox.instance.researchManager.onResearchComplete += UpdateFertilizedSoil;
		}
		
		if (!bs.isGhost) {
			bs.onRecipeChanged += UpdateFarmVisuals;
			
			// The deck under a small farm is shown again before a move and hidden after the move,
			// at the new spot.
			bs.onBeforeMove += ShowDeckUnderneathFarm;
			bs.onMove += HideDeckUnderneathFarm;

			UpdateFarmVisuals ();
			
			HideDeckUnderneathFarm ();
		} else {
			enabled = false;
		}
	}

	public void UpdateFarmVisuals() {
		// update resourceProduced for underwater farms (for building GhostDisplay)
		if (bs.buildingType != BuildingType.Farm) {
			// Takes the first underwater seed whose product matches the first produced resource.
			// Nothing changes when resourcesProduced is empty or no seed matches.
			foreach (SeedData seedData in Toolbox.instance.seedPanelContainer.seedDatasUnderwater) {
				if (bs.resourcesProduced.Length > 0 && seedData.resourceProduced == bs.resourcesProduced [0]) {
					bs.seedData = seedData;
					break;
				}
			}
		}

		UpdateSecondFloorHeight();
		
		// update visuals
		if (bs.seedData == null) {
			// With no seed the foods are destroyed and an empty array is left, so Update's food
			// loop does nothing and the bubble shows.
			for (int i = foods.Length-1; i >= 0; i--) {
				Destroy (foods[i].gameObject);
			}
			foods = new Transform[0];
			bs.bubble.SetActive (true);
		} else {
			for (int i = foods.Length-1; i >= 0; i--) {
				Destroy (foods[i].gameObject);
			}
			
			// Creates one food per seed slot, at zero scale with a random yaw and 0.04 below its
			// slot, so only Update decides how large each food appears.
			foods = new Transform[seedObjects.Length];
			for (int i = 0; i < foods.Length; i++) {
				foods [i] = Instantiate (bs.seedData.prefab, farmFbx).transform;
				foods[i].localScale = Vector3.zero;
				foods [i].eulerAngles = new Vector3 (0, Random.Range (0, 360), 0);
				foods [i].position = seedObjects[i].transform.position + new Vector3 (0, -0.04f, 0);
			}
			
			bs.resourceProduced = bs.seedData.resourceProduced;
            bs.bubble.SetActive(false);
		}
		
	}

	void Update () {
		// Integer division counts the finished foods. With 6 stored and 2 per harvest: foods 0 to
		// 2 are full size, food 3 grows by elapsed over duration, and later foods stay at zero.
		// Without a second floor, an unfinished food at index 4 or more stays hidden. With a
		// second floor, every size is scaled by 0.8.
		int completedFoodCount = (bs.currResource / bs.produceAmts (0));
		for (int i = 0; i < foods.Length; i++) {
            float foodZoomFactor = hasSecondFloor ? 0.8f : 1;
			if (i < completedFoodCount) {
				foods [i].localScale = new Vector3 (1, 1, 1) * foodZoomFactor;
			} else if (i > completedFoodCount || (i >= 4 && !hasSecondFloor)) {
				foods [i].localScale = Vector3.zero;
			} else {
				float scale = bs.elapsed / bs.duration;
				foods [completedFoodCount].localScale = new Vector3 (scale, scale, scale) * foodZoomFactor;
			}
        }

		bool hasSeed = (bs.currConsumables.Length > 0);
		// Seed slots show just after the finished foods, one per consumable. With 2 finished and 3
		// seeds, slots 2, 3 and 4 show and slot 5 hides. Slots below the finished count keep their
		// earlier state.
		for (int i = 0; i < seedObjects.Length; i++) {
			int j = i + completedFoodCount;
			if (j < seedObjects.Length) {
				seedObjects [j].SetActive (hasSeed && i < bs.currConsumables [0]);
			}
		}

		if (canBeWatered) {
			UpdateWorkingSprinklerCount();

			// Rain counts 1 and is scaled by the Sprinkler research's power when the research
			// check passes. Each working sprinkler adds 1, so rain plus two sprinklers gives 3.
			int numberOfSprinklers = numberOfAdjacentWorkingSprinklers;

			float rainPower = 0;
			if (Toolbox.instance.dayNightManager.isRaining) {
				rainPower = 1;
				if (Game.current.CheckIfHasResearched (26)) {
					rainPower *= Toolbox.instance.researchManager.GetData (ResearchType.Sprinkler).power;
				}
			}

			float totalPower = rainPower + numberOfSprinklers;
			if (totalPower > 0.01f) {
				// Dry soil is filled in proportion to that power. Soil that is already wet instead
				// has its fuel timer cut at the same rate while the timer is above zero.
				if (bs.currFuel == 0) {
					// water the soil with sprinklers, or outside for a greater amount
					bs.insertFuelPartially(Time.deltaTime * totalPower);
				} else {
					if (bs.fuelElapsed > 0) {
						// whilst being watered naturally, any additional sprinkler power is also added on top to speed up plant growth
						bs.fuelElapsed -= Time.deltaTime * totalPower;
					}
				}
			}
		}
	}

	public int numberOfAdjacentWorkingSprinklers { get; private set; }

	/// <summary>
	/// Recounted every frame from the sprinklers list, so a sprinkler changing state takes effect
	/// at once.
	/// </summary>
	void UpdateWorkingSprinklerCount() {
		numberOfAdjacentWorkingSprinklers = 0;
		foreach (BuildingScript sprinkler in sprinklers) {
			if (sprinkler.state == BuildingScript.BuildingState.Working) { // this line of code is necessary, because deactivated buildings still have BuildingScript set to enabled in case the player turns it back on
				numberOfAdjacentWorkingSprinklers ++;
			}
		}
	}

	void ShowDeckUnderneathFarm() {
		if (bs.makeThisFarmSmaller) {
			Deck deck = BuildingManager.instance.getDeckAtPos(bs.position);
			if (deck != null) {
				deck.deckMesh.gameObject.SetActive(true);
			} else {
				Debug.LogError ("no deck below this farm", gameObject);
			}
		}
	}

	/// <summary>
	/// A small non-ghost farm on a deck without flatFarmsAreHigh hides the deck mesh, drops to -0.2
	/// and shows its box. Otherwise the farm sits at -0.1 with no box.
	/// </summary>
	public void HideDeckUnderneathFarm() {
		if (bs.makeThisFarmSmaller && !bs.isGhost) {
			Deck deck = BuildingManager.instance.getDeckAtPos (bs.position);
			if (deck != null && !deck.flatFarmsAreHigh) {
				deck.deckMesh.gameObject.SetActive (false);
				farmFbx.transform.localPosition = new Vector3 (0, -0.2f, 0);
				farmBox.SetActive (true);
			} else {
				farmFbx.transform.localPosition = new Vector3 (0, -0.1f, 0);
				farmBox.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Ghosts never subscribed, so they skip this. The deck is restored only while the scene is
	/// still loaded, not while the scene is unloading.
	/// </summary>
	void OnDestroy() {
		if (bs.isGhost) {
			return;
		}
		if (gameObject.scene.isLoaded) {
			Toolbox.instance.researchManager.onResearchComplete -= UpdateFertilizedSoil;
			ShowDeckUnderneathFarm ();
		}
	}

	void UpdateFertilizedSoil() {
		if (Toolbox.instance.researchManager.CheckIfHasResearched(ResearchType.Fertilized_Soil)) {
			foreach (GameObject go in unfertilizedSoils) {
				// Null entries are logged and skipped.
				if (go != null) {
					go.SetActive(false);
				} else {
					Debug.LogError (name + " unfertilized Soil is null in Farm.cs!");
				}
			}
		}
	}

	void UpdateWetSoil() {
		foreach (GameObject go in wetSoils) {
			// Runs on each fuel change. Wet soil shows while currFuel is above zero.
			go.SetActive (bs.currFuel > 0);
		}
	}

	void ForceShowAllFoodsAtOneScale() {
		// this is used in Build Player Base Cinematic and Rocket Cinematic cutscene
		
		foreach (GameObject go in unfertilizedSoils) {
			go.SetActive (false);
		}

		if (bs.seedData != null) {
			// Exactly four foods are made at the prefab's scale, so at least four seed slots must
			// exist. No foods are made without seed data.
			foods = new Transform[4];
			for (int i = 0; i < 4; i++) {
				foods [i] = Instantiate (bs.seedData.prefab, farmFbx).transform;
				foods [i].eulerAngles = new Vector3 (0, Random.Range (0, 360), 0);
				foods [i].position = seedObjects[i].transform.position + new Vector3 (0, -0.04f, 0);
			}
		}

		
	}

	/// <summary>
	/// FarmSprinklerManager replaces this with a new list before the sprinklers rebuild their lists
	/// of affected farms.
	/// </summary>
	public List<BuildingScript> sprinklers;
	
	/// <summary>
	/// Setting the flag also makes Update shrink foods to 0.8 and lets foods at index 4 or more
	/// grow.
	/// </summary>
	public void ShowSecondFloorCropMesh () {
		hasSecondFloor = true;
        farmFbxSecondFloor.SetActive(true);
		UpdateSecondFloorHeight();
    }

	void UpdateSecondFloorHeight() {
		if (!hasSecondFloor) {
			return;
		}
		// Corn gives 1.0, lowered to 0.9. The collider is reset to center 0.1 and size 0.2, then
		// raised by half the height and grown by all of it, ending at center 0.55 and size 1.1.
		// Seed types not listed keep 0.75.
		float height = 0.75f;
		if (bs.seedData != null) {
			switch (bs.seedData.seedType) {
				case SeedType.Pine:
				case SeedType.Sugarcane:
				case SeedType.Corn:
					height = 1.0f;
					break;
				case SeedType.Berry:
				case SeedType.Firecracker:
					height = 0.9f;
					break;
				case SeedType.Cotton:
					height = 0.75f;
					break;
				case SeedType.Coffee_Beans:
				case SeedType.Cocoa_Pods:
					height = 0.6f;
				break;
				case SeedType.Lettuce:
				case SeedType.Herb:
				case SeedType.Pumpkin:
				case SeedType.Burger:
					height = 0.5f;
				break;
			}
		}
		height *= 0.9f; // make farm steps are slightly lower than the crop size
		farmFbxSecondFloor.transform.localPosition = new Vector3 (0, height, 0);
		bs.boxCollider.center = new Vector3( bs.boxCollider.center.x, 0.1f, bs.boxCollider.center.z );
		bs.boxCollider.size = new Vector3( bs.boxCollider.size.x, 0.2f, bs.boxCollider.size.z );
		bs.boxCollider.center += new Vector3 (0, height 
			// this was necessary because BoxCollider is positioned at building Anchor, not position
			// but at building Anchor +/- height offset
		/ 2.0f, 0);
		bs.boxCollider.size += new Vector3 (0, height, 0);
	}
}
