/*
 * Looks up home text in "HomeTable"; an empty lookup is logged as an error and the key itself is
 * returned as the text.
 */
using UnityEngine;

public class LoadHomeStrings : LoadLocalizedStrings<LoadHomeStrings>
{
	private void Awake()
	{
		stringTableCollectionName = "HomeTable";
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
