/*
 * Looks up fishing text in "FishingTable", logging an error and returning the key itself whenever
 * the lookup comes back empty.
 */
using UnityEngine;

public class LoadFishingStrings : LoadLocalizedStrings<LoadFishingStrings>
{
	private void Awake()
	{
		stringTableCollectionName = "FishingTable";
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
}
