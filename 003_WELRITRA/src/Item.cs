/*
 * An item stack is a type and a count, plus display data that is not serialized. Static helpers
 * build display text from a type's name and sprite tag.
 */
using UnityEngine;

[System.Serializable]
public class Item
{
	public long count;
	public ItemType itemType;
	[System.NonSerialized] public ItemData itemData;

	public Item(ItemType itemType) { this.itemType = itemType; }
	public Item(ItemType itemType, long count) { this.itemType = itemType; this.count = count; }
	/// <summary>
	/// The outfit a red book item unlocks; None for every other item.
	/// </summary>
	public OutfitType outfitType = OutfitType.None;

	public static string GetNameAndSprite(ItemType itemType) { return GetName(itemType) + " " + GetSprite(itemType); }
	public static string GetSpriteAndName(ItemType itemType) { return GetSprite(itemType) + " " + GetName(itemType); }
	/// <summary>
	/// The tag text comes from the enum name itself, so renaming an enum value changes the tag it
	/// produces.
	/// </summary>
	public static string GetSprite(ItemType itemType) { return "<sprite name=" + itemType.ToString() + ">"; }
	public static string GetName(ItemType itemType)
	{
		// Needs Inventory.instance to be set before any name lookup.
		return Inventory.instance.getItemData(itemType).displayName;
	}
}
