/*
 * Resolves objective texts from the "TutorialTable" collection. The short and long helpers pad a
 * combined chain-and-step id into a key for GetKey, which returns the key itself when it is
 * missing.
 */
using UnityEngine;

public class LoadTutorialStrings : LoadLocalizedStrings<LoadTutorialStrings>
{
	private void Awake()
	{
		stringTableCollectionName = "TutorialTable";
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

	/// <summary>
	/// The id is chain * 1000 + step, zero-padded to six digits, e.g. "ObjectiveShort007003".
	/// </summary>
	public static string GetShortDescription(int id)
	{
		return GetKey($"ObjectiveShort{id:D6}");
	}

	/// <summary>
	/// Uses the same six-digit id as the short text, so chain 7 step 3 gives id 7003 and the key
	/// "ObjectiveLong007003".
	/// </summary>
	public static string GetLongDescription(int id)
	{
		return GetKey($"ObjectiveLong{id:D6}");
	}
}
