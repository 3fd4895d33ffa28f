/*
 * Resolves building texts from the "BuildingTable" collection. The name and description helpers
 * build padded keys and pass them to GetKey, which falls back to the key itself when the lookup
 * comes back empty.
 */
using UnityEngine;

public class LoadBuildingStrings : LoadLocalizedStrings<LoadBuildingStrings>
{
	private void Awake()
	{
		stringTableCollectionName = "BuildingTable";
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

	public static string GetBuildingName(int buildingType)
	{
		// Ids are zero-padded to three digits, e.g. 14 becomes "buildingName_014".
		return GetKey($"buildingName_{buildingType:D3}");
	}

	/// <summary>
	/// Description keys are padded the same way as names, so type 14 reads "buildingDesc_014".
	/// </summary>
	public static string GetBuildingDescription(int buildingType)
	{
		return GetKey($"buildingDesc_{buildingType:D3}");
	}
}
