/*
 * Computes housing capacity from buildings or placeable objects and hands out places. Either
 * recalculation sets maxPeople and then reruns UpdateHouseVacancies, which clears every
 * homestead's list and assigns characters in CharacterManager order until capacity runs out.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class HouseManager : MonoBehaviour
{
	public int maxPeople;

	public List<Character> homelessCharacters;

	public void UpdateHouseVacancies()
	{
		homelessCharacters = new List<Character>();
		int num = maxPeople;
		foreach (BuildingScript homestead in BuildingManager.instance.homesteads)
		{
			homestead.homestead.assignedCharacters = new List<Character>();
		}
		foreach (Character character in CharacterManager.instance.characters)
		{
			// Places go first come, first housed: with maxPeople 2 and three characters needing
			// houses, the third is unassigned. Characters that need no house also land in
			// homelessCharacters.
			if (character.needsHouse && num > 0)
			{
				num--;
				Homestead homestead2 = null;
				if (Main.instance.gameData.hasHomesteads)
				{
					homestead2 = GetAvailableHomestead();
					if (homestead2 != null)
					{
						homestead2.assignedCharacters.Add(character);
					}
				}
				// With homesteads off, or none vacant, the character is assigned a null homestead.
				character.AssignHouse(homestead2);
			}
			else
			{
				character.UnassignHouse();
				homelessCharacters.Add(character);
			}
		}
	}

	private Homestead GetAvailableHomestead()
	{
		// Each call re-sorts the shared homestead list by descending level, so the highest-level
		// homestead with vacancies is filled first. OrderByDescending keeps tied homesteads in
		// their existing order.
		BuildingManager.instance.homesteads = BuildingManager.instance.homesteads.OrderByDescending((BuildingScript bs) => bs.level).ToList();
		foreach (BuildingScript homestead in BuildingManager.instance.homesteads)
		{
			if (homestead.homestead.vacancies > 0)
			{
				return homestead.homestead;
			}
		}
		if (Application.isEditor)
		{
			Debug.LogWarning("HouseManager could not find an available homestead. This may happen for old savefiles with 0 homesteads and 10 houses for vacancies");
		}
		return null;
	}

	public void RecalculateMaxHousingBoathouse()
	{
		maxPeople = 0;
		foreach (PlaceableObject placeableObject in PlaceObjects.instance.placeableObjects)
		{
			maxPeople += placeableObject.maxPeopleBonus;
		}
		UpdateHouseVacancies();
	}

	public void RecalculateMaxHousing()
	{
		maxPeople = 0;
		foreach (BuildingScript building in Toolbox.instance.buildingManager.buildings)
		{
			if (building.buildingType == BuildingType.House)
			{
				// A house holds power times its height plus one, so power 2 and height 1 give 4.
				// Homesteads and shanty houses add just their power.
				maxPeople += building.power * (building.house.height + 1);
			}
			else if (building.buildingType == BuildingType.Homestead)
			{
				maxPeople += building.power;
			}
			else if (building.buildingType == BuildingType.Shanty_House)
			{
				maxPeople += building.power;
			}
		}
		Toolbox.instance.resourceManager.resourceBars[1].barScript.setMaxValue(maxPeople);
		UpdateHouseVacancies();
	}
}
