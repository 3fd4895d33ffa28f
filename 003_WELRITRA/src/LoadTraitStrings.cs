using UnityEngine;

public class LoadTraitStrings : LoadLocalizedStrings<LoadTraitStrings>
{
	private void Awake()
	{
		stringTableCollectionName = "TraitTable";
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

	public static string GetTraitName(TraitType traitType)
	{
		// The key is the enum member name, as for attribute names in the general table.
		return GetKey(traitType.ToString());
	}
}
