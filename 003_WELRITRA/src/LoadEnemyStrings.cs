/*
 * Looks up enemy text in "EnemyTable" and logs an error for every empty lookup.
 */
using UnityEngine;

public class LoadEnemyStrings : LoadLocalizedStrings<LoadEnemyStrings>
{
	private void Awake()
	{
		stringTableCollectionName = "EnemyTable";
	}

	public static string GetKey(string key)
	{
		string localizedString = instance.GetLocalizedString(key);
		if (localizedString == "")
		{
			Debug.LogError(key + " does not exist in " + instance.stringTableCollectionName);
			// A missing entry shows the raw key only to English players; other languages get an
			// empty string instead.
			if (!Game.IsEnglish)
			{
				return "";
			}
			return key;
		}
		return localizedString;
	}
}
