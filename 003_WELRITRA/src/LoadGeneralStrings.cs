/*
 * Looks up general text in "GeneralTable", either at once through GetKey or as an asynchronous
 * handle through GetKeyAsync.
 */
using UnityEngine;
using UnityEngine.Localization.Settings;

public class LoadGeneralStrings : LoadLocalizedStrings<LoadGeneralStrings>
{
	private void Awake()
	{
		stringTableCollectionName = "GeneralTable";
	}

	public static string GetKey(string key)
	{
		string localizedString = instance.GetLocalizedString(key);
		// Null counts as missing here as well, where the other table loaders compare only against
		// an empty string.
		if (string.IsNullOrEmpty(localizedString))
		{
			Debug.LogError("[GeneralTable] Missing key: \"" + key + "\"");
			return key;
		}
		return localizedString;
	}

	public static UnityEngine.ResourceManagement.AsyncOperations.AsyncOperationHandle<string> GetKeyAsync(string key)
	{
		// Asks the localization string database directly by table name, so there is no missing-key
		// fallback; the caller waits on the handle for the text.
		return LocalizationSettings.StringDatabase.GetLocalizedStringAsync(instance.stringTableCollectionName, key);
	}

	public static string GetAttributeName(AttributeType attributeType)
	{
		// The enum member's name is the key, so renaming a member needs a matching table entry.
		return GetKey(attributeType.ToString());
	}
}
