/*
 * Resolves item texts from the "ItemTable" collection. The name and description helpers turn the
 * item's enum number into a padded key for GetKey, which returns the key itself when nothing is
 * found.
 */
using UnityEngine;

public class LoadItemStrings : LoadLocalizedStrings<LoadItemStrings>
{
	private void Awake()
	{
		stringTableCollectionName = "ItemTable";
	}

	public static string GetKey(string key)
	{
		string localizedString = instance.GetLocalizedString(key);
		if (localizedString == "")
		{
			Debug.LogError(key + " does not exist in " + instance.stringTableCollectionName);
			return key;
		}
		return localizedString;
	}

	public static string GetItemName(ItemType itemType)
	{
		// Keys use the item's number, zero-padded to three digits, e.g. "itemName_007".
		return GetKey($"itemName_{(int)itemType:D3}");
	}

	/// <summary>
	/// Uses the same padding as the name, so the item numbered 7 reads "itemDesc_007".
	/// </summary>
	public static string GetItemDescription(ItemType itemType)
	{
		return GetKey($"itemDesc_{(int)itemType:D3}");
	}
}
