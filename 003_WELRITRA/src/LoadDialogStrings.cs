/*
 * Looks up dialog texts in the "DialogTable" collection; Awake names the table, and GetKey logs a
 * missing key and returns the key itself instead.
 */
using UnityEngine;

public class LoadDialogStrings : LoadLocalizedStrings<LoadDialogStrings>
{
	private void Awake()
	{
		stringTableCollectionName = "DialogTable";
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
