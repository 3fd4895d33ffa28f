/*
 * Derives equipment bonuses from the sibling Inventory. After Initialize subscribes to its events,
 * any item type being added or removed resets the fields to defaults and recomputes them from the
 * items held, then asks buildings to refresh their recipes. Other code reads the values through
 * the static instance.
 */
using UnityEngine;

public class InventoryBonuses : MonoBehaviour
{
	private Inventory inventory;
	public static InventoryBonuses instance;

	public float BonusFishingRange;
	public int CatchBigFishChance;
	public float harvestSpeedMult = 1;
	public bool HasHammer;
	public int jetpackLevel;
	/// <summary>
	/// Level 2 satisfies both checks, so holding Jetpack_2 also counts as having any jetpack.
	/// </summary>
	public bool hasAnyJetpack { get { return jetpackLevel >= 1; } }
	public bool hasJetpack2 { get { return jetpackLevel >= 2; } }
	public const int DogHopeBonus = 5;

	private void ResetStaticVariables()
	{
		BonusFishingRange = 0;
		CatchBigFishChance = 0;
		harvestSpeedMult = 1;
		HasHammer = false;
		jetpackLevel = 0;
	}

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Awake only sets the instance; bonuses are not recalculated until this subscribes to the
	/// inventory events.
	/// </summary>
	public void Initialize()
	{
		instance = this;
		inventory = GetComponent<Inventory>();
		inventory.onAddItem += ShowTutorialIfGottenAnEquipment;
		inventory.onItemTypeAddedOrRemoved += RecalculateInventoryBonuses;
	}

	void ShowTutorialIfGottenAnEquipment(ItemType itemType)
	{
		ShowTutorialIfGottenAnEquipment(inventory.getItemData(itemType));
	}

	void ShowTutorialIfGottenAnEquipment(ItemData itemData)
	{
		if (itemData.isEquip)
		{
			Toolbox.instance.notificationManager.DisplayIfNotYetSeen(10); //is equipment tutorial
		}
	}

	void RecalculateInventoryBonuses()
	{
		// Resetting first means a removed item loses its bonus, since nothing carries over from
		// the previous pass.
		ResetStaticVariables();
		if (inventory.getItemCount(ItemType.FishermanCap) > 0)
		{
			BonusFishingRange = 1.5f;
			CatchBigFishChance = 30;
		}
		// This is checked after the cap, so holding both gives the scarf's 1.6 range and 50 chance
		// rather than a sum.
		if (inventory.getItemCount(ItemType.DawnScarfMangrove) > 0)
		{
			BonusFishingRange = 1.6f;
			CatchBigFishChance = 50;
		}
		if (inventory.getItemCount(ItemType.Hammer) > 0)
		{
			HasHammer = true;
		}
		if (inventory.getItemCount(ItemType.Jetpack_1) > 0)
		{
			jetpackLevel = 1;
		}
		// Jetpack_2 overrides Jetpack_1, giving the highest level held.
		if (inventory.getItemCount(ItemType.Jetpack_2) > 0)
		{
			jetpackLevel = 2;
		}
		if (inventory.getItemCount(ItemType.ExtremeShovel) > 0)
		{
			// Adds to the base of 1 set by the reset, giving 1.25.
			harvestSpeedMult += 0.25f;
		}

		//Tell builders to recalculate build recipes in case the player adds/removes an item that affects them
		if (Toolbox.instance.hasStarted)
		{
			Toolbox.instance.buildingManager.UpdateAllBuildingRecipes();
		}
	}
}
