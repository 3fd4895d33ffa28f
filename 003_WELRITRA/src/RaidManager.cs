/*
 * On Start, rebuilds the mission of each scavenging tent that has one, using the stored mission
 * index and the tent's assigned characters, then resets the tent's recipe to match the new
 * mission.
 */
using UnityEngine;

public class RaidManager : MonoBehaviour
{
	private void Start()
	{
		foreach (BuildingScript building in BuildingManager.instance.buildings)
		{
			if (building.data.buildingType == BuildingType.Scavenging_Tent && building.mission != null)
			{
				building.mission = new Mission(building.mission.index, building.assignedCharacters);
				building.SetRecipeOnly(building.mission.recipe);
				print("This code above makes pasta have 0 in tent, even when it had 3 on previous save");
			}
		}
	}
}
