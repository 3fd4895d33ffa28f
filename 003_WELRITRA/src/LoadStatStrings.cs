/*
 * Looks up stat texts in the "StatTable" collection; Awake names the table, and GetKey logs a
 * missing key and returns the key itself instead.
 */
using UnityEngine;

public class LoadStatStrings : LoadLocalizedStrings<LoadStatStrings>
{
	private void Awake()
	{
		stringTableCollectionName = "StatTable";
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
