/*
 * Looks up challenge text in "ChallengeTable". GetKey logs an error when the lookup returns an
 * empty string and shows the key itself instead.
 */
using UnityEngine;

public class LoadChallengeStrings : LoadLocalizedStrings<LoadChallengeStrings>
{
	private void Awake()
	{
		stringTableCollectionName = "ChallengeTable";
	}

	public static string GetChallengeName(ChallengeId id)
	{
		// ChallengeId value 12 becomes the key "challengeName_012".
		return GetKey($"challengeName_{(int)id:D3}");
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
