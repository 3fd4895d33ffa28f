/*
 * Potion names and descriptions are read from the PotionTable string table, which Awake selects.
 * GetKey looks up a key and, when nothing is found, logs it and returns the key itself.
 */
using UnityEngine;

public class LoadPotionStrings : LoadLocalizedStrings<LoadPotionStrings>
{
	private void Awake()
	{
		stringTableCollectionName = "PotionTable";
	}

	public static string GetKey(string key)
	{
		string localizedString = instance.GetLocalizedString(key);
		// A missing entry is logged and the raw key is returned.
		if (localizedString == "")
		{
			Debug.LogError(key + " does not exist in " + instance.stringTableCollectionName);
			return key;
		}
		return localizedString;
	}

	public static string GetPotionName(int buffType)
	{
		// D3 pads the number to three digits, so buffType 7 gives potionName_007.
		return GetKey($"potionName_{buffType:D3}");
	}

	public static string GetPotionDescription(int buffType)
	{
		return GetKey($"potionDesc_{buffType:D3}");
	}
}
