/*
 * Serves research text from the "ResearchTable" string table: Awake names the table, GetKey looks
 * up a key, and GetResearchName builds numbered name keys.
 */
using UnityEngine;

public class LoadResearchStrings : LoadLocalizedStrings<LoadResearchStrings>
{
	private void Awake()
	{
		stringTableCollectionName = "ResearchTable";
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

	public static string GetResearchName(int researchType)
	{
		// The type is zero-padded to three digits, e.g. 5 gives "researchName_005".
		return GetKey($"researchName_{researchType:D3}");
	}
}
