/*
 * Looks up journal text in "JournalTable" and falls back to the key when a lookup comes back
 * empty.
 */
using UnityEngine;

public class LoadJournalStrings : LoadLocalizedStrings<LoadJournalStrings>
{
	private void Awake()
	{
		stringTableCollectionName = "JournalTable";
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

	public static string GetJournalString(int index)
	{
		// Index 5 becomes "journal005"; indices of 1000 or more keep all their digits.
		return GetKey($"journal{index:D3}");
	}
}
