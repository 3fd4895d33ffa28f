/*
 * Owns the resource bars and a tick, once per second, that recomputes the town's derived values.
 * Initialize runs only once: it indexes the bars by the number in each child's name, caches the
 * bars at fixed slots, seeds two bars and starts the tick. Each tick advances underwater, averages
 * happiness over human characters, updates the power, pollution and mana bars, adds up the hope
 * parts into Game.current.hope and then fires onTick. The getters read the bars' current and max
 * values directly.
 */
using System.Collections;
using System.Collections.Generic;
using NaughtyAttributes;
using UnityEngine;

public class ResourceManager : MonoBehaviour
{
	public delegate void OnTick();

	public static ResourceManager instance;

	public Transform resources;

	[Header("Assigned at runtime")]
	public ResourceBar[] resourceBars;

	public OnTick onTick;

	[Foldout("Hope")]
	public int plantHope;

	[Foldout("Hope")]
	public int dogHope;

	[Foldout("Hope")]
	public int catHope;

	[Foldout("Hope")]
	public int settlersHope;

	[Foldout("Hope")]
	public int foodVarietyHope;

	[Foldout("Hope")]
	public int happinessHopeBonus;

	public const int MaxTownHappiness = 80;

	public ResourceBar powerBar { get; private set; }

	public ResourceBar hopeBar { get; private set; }

	public ResourceBar pollutionBar { get; private set; }

	public ResourceBar happinessBar { get; private set; }

	public ResourceBar manaBar { get; private set; }

	public bool hasInitialized { get; private set; }

	public void Initialize()
	{
		if (hasInitialized)
		{
			return;
		}
		instance = this;
		// The array is sized to the child count, so each child's index must be unique and below
		// that count, or an assignment throws or leaves a null slot.
		resourceBars = new ResourceBar[resources.childCount];
		foreach (Transform resource in resources)
		{
			int index = Toolbox.getIndex(resource.name);
			resourceBars[index] = resource.GetComponentInChildren<ResourceBar>();
		}
		// Fixed slots: 0 happiness, 1 people count, 2 power, 3 pollution, 4 hope, 5 mana. The
		// numbers in the child names must match them.
		powerBar = Toolbox.instance.resourceManager.resourceBars[2];
		hopeBar = Toolbox.instance.resourceManager.resourceBars[4];
		pollutionBar = Toolbox.instance.resourceManager.resourceBars[3];
		happinessBar = Toolbox.instance.resourceManager.resourceBars[0];
		manaBar = Toolbox.instance.resourceManager.resourceBars[5];
		resourceBars[1].barScript.setValues(0.0, 0.0);
		resourceBars[0].barScript.setValues(20.0, 100.0);
		// The loop never ends by itself and stops only when the GameObject is deactivated or
		// destroyed.
		StartCoroutine(tick());
		hasInitialized = true;
	}

	public void UpdatePollutionTooltip()
	{
		pollutionBar.popupScript.body = ResourceBar.GetResourceDescription(pollutionBar.resourceType);
	}

	private IEnumerator tick()
	{
		while (true)
		{
			yield return new WaitForSeconds(1f);
			Toolbox.instance.underwater.Tick();
			float avgHappiness = 0f;
			int numPeople = 0;
			// With no humans, avgHappiness stays 0 and the division is skipped, so the bar shows 0
			// rather than NaN.
			if (Toolbox.instance.characterManager.characters.Count > 0)
			{
				foreach (Character character in Toolbox.instance.characterManager.characters)
				{
					if (character.isHuman)
					{
						numPeople++;
						avgHappiness += character.happiness;
					}
				}
				if (numPeople > 0)
				{
					avgHappiness /= numPeople;
				}
			}
			resourceBars[0].barScript.setValues(avgHappiness, 100.0);
			Game.current.avgHappiness = avgHappiness;
			// Only non-master clients set the people bar from this count; on master or single
			// player this tick leaves that bar unchanged.
			if (!PhotonManager.IsMasterOrSinglePlayer)
			{
				resourceBars[1].barScript.setValues(numPeople, resourceBars[1].barScript.maxValue);
			}
			// Negative power is displayed as 0.
			float power = Mathf.Max(0f, Game.current.power);
			powerBar.barScript.setValues(power, Toolbox.instance.underwater.maxPower);
			pollutionBar.barScript.setValues(Game.current.pollution, Toolbox.instance.underwater.maxPollution);
			if ((bool)WizardManager.instance && Game.current.wizardIslandDiscovered && Main.instance.gameData.hasWizardIsland)
			{
				manaBar.barScript.setValues(Game.current.mana, WizardManager.instance.maxMana);
				manaBar.gameObject.SetActive(value: true);
			}
			else
			{
				manaBar.gameObject.SetActive(value: false);
			}
			plantHope = BuildingManager.instance.GetBuildingCount(BuildingType.Sunflower_Pot) * BuildingData.PlantHopeBoost;
			// Happiness counts at most up to 80: an average of 95 is clamped to 80 and gives 40,
			// while 37 gives 18.
			happinessHopeBonus = Mathf.FloorToInt(Mathf.Min(MaxTownHappiness, Game.current.avgHappiness) / 2f);
			dogHope = 0;
			catHope = 0;
			if (Game.current.hasBoughtGoldenRetrieverFromFarmer)
			{
				dogHope += 5;
			}
			if (Game.current.hasBoughtHavencatFromFarmer)
			{
				catHope += 5;
			}
			settlersHope = 0;
			// Each settler above 10 adds half a point, counting up to 50 people, with integer
			// division: 25 people give (25-10)/2 = 7, and 60 people give 20.
			if (numPeople > 10)
			{
				settlersHope += (Mathf.Min(numPeople, 50) - 10) / 2;
			}
			// Each distinct food adds 4, so the 20-food cap gives at most 80.
			foodVarietyHope = GetFoodVariety() * 4;
			Game.current.hope = happinessHopeBonus + plantHope + dogHope + catHope + settlersHope + foodVarietyHope;
			hopeBar.barScript.setValues(Game.current.hope, 75.0);
			onTick?.Invoke();
		}
	}

	/// <summary>
	/// Counts distinct item types that a building holds (amount above 0) and that can be eaten at
	/// the dining table. Jerky is excluded, and cheese pizza is excluded unless the game data has
	/// pizza. The result is capped at 20. It indexes currResources with the resourcesProduced
	/// index, so currResources must be at least as long.
	/// </summary>
	public static int GetFoodVariety()
	{
		List<ItemType> list = new List<ItemType>();
		foreach (BuildingScript building in BuildingManager.instance.buildings)
		{
			if (building != null && building.resourcesProduced != null)
			{
				for (int i = 0; i < building.resourcesProduced.Length; i++)
				{
					ItemType itemType = building.resourcesProduced[i];
					bool flag = itemType != ItemType.Cheese_Pizza || Main.instance.gameData.hasPizza;
					if (building.currResources[i] > 0 && Toolbox.instance.inventory.getItemData(itemType).canBeEatenAtDiningTable && !list.Contains(itemType) && itemType != ItemType.Jerky && flag)
					{
						list.Add(itemType);
					}
				}
			}
		}
		if (list.Count <= 20)
		{
			return list.Count;
		}
		return 20;
	}

	public double getResource(ResourceType resourceType)
	{
		return resourceBars[(int)resourceType].barScript.currValue;
	}

	public double getMaxResource(ResourceType resourceType)
	{
		return resourceBars[(int)resourceType].barScript.maxValue;
	}

	public double GetPercentageResource(ResourceType resourceType)
	{
		// The division is done on doubles, so a max of 0 yields infinity or NaN instead of
		// throwing.
		return resourceBars[(int)resourceType].barScript.currValue / resourceBars[(int)resourceType].barScript.maxValue;
	}

	public void gainResource(ResourceType resourceType, int amount = 1)
	{
		resourceBars[(int)resourceType].barScript.increaseCurrValue(amount, false, true);
	}
}
