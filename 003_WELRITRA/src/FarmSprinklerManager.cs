/*
 * Keeps each farm's sprinkler list matched to the buildings, when the game data has sprinklers.
 * Building, moving or deleting a Farm or Sprinkler triggers a full rebuild. First every farm's
 * list is replaced with an empty one, then each sprinkler recomputes the farms it affects, so the
 * clearing pass must finish before any sprinkler runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class FarmSprinklerManager : Singleton<FarmSprinklerManager> {
	void Start() {
		if (Main.instance.gameData.hasSprinklers) {
			BuildingManager.instance.onBuiltBuilding += OnBuildingBuiltOrMovedOrRemoved;
			BuildingManager.instance.onMovedBuilding += OnBuildingBuiltOrMovedOrRemoved;
			BuildingManager.instance.onDeletedBuilding += OnBuildingBuiltOrMovedOrRemoved;
			
			UpdateAllFarmAndSprinklerReferencesToEachOther ();
		}
	}

	void OnBuildingBuiltOrMovedOrRemoved(BuildingScript bs) {
		OnBuildingBuiltOrMovedOrRemoved (bs.data);
	}

	void OnBuildingBuiltOrMovedOrRemoved(BuildingData buildingData) {
		if (buildingData.buildingType == BuildingType.Farm || buildingData.buildingType == BuildingType.Sprinkler) {
			UpdateAllFarmAndSprinklerReferencesToEachOther ();
		}
	}

	public void UpdateAllFarmAndSprinklerReferencesToEachOther() {
		foreach (BuildingScript bs in BuildingManager.instance.buildings) {
			if (bs.buildingType == BuildingType.Farm) {
				bs.farm.sprinklers = new List<BuildingScript> ();
			}
		}
		foreach (BuildingScript bs in BuildingManager.instance.buildings) {
			if (bs.buildingType == BuildingType.Sprinkler) {
				bs.sprinkler.UpdateAffectedFarmList();
			}
		}
	}
}
