/*
 * Looks up objective text in "ObjectiveTable", falling back to the key on an empty lookup in
 * GetKey.
 */
using DevLocker.Utils;
using UnityEngine;

public class LoadObjectiveStrings : LoadLocalizedStrings<LoadObjectiveStrings>
{
	private void Awake()
	{
		stringTableCollectionName = "ObjectiveTable";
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

	public static string GetObjectiveString(ObjectivesPanel.ObjectiveType objectiveType)
	{
		// Uses the ObjectiveType member name as the key and calls the base lookup directly, so a
		// missing entry is neither logged nor replaced by the key.
		return instance.GetLocalizedString(objectiveType.ToString());
	}
}
