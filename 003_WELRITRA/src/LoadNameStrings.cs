/*
 * Gives character names from the "NameTable" collection. Fixed names use their own key, and random
 * names build a numbered key in GetRandomName. Every lookup goes through GetKey, which logs a
 * missing entry and returns the key itself. The counts are read from the shared instance, so they
 * can be set per scene.
 */
using UnityEngine;

/// <summary>
/// Names of characters. Random names are drawn from numbered keys, e.g. "maleName_007"; the counts
/// say how many of each the table holds.
/// </summary>
public class LoadNameStrings : LoadLocalizedStrings<LoadNameStrings>
{
	public int maleNameCount = 100;
	public int femaleNameCount = 100;
	public int dogNameCount = 50;
	public int botNameCount = 50;
	public int creatureNameCount = 50;

	private void Awake()
	{
		stringTableCollectionName = "NameTable";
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

	public static string GetAlfName()
	{
		return GetKey("Alf");
	}

	public static string GetRooseveltName()
	{
		return GetKey("Roosevelt");
	}

	public static string GetMaleName()
	{
		return GetRandomName("maleName_", instance.maleNameCount);
	}

	public static string GetFemaleName()
	{
		return GetRandomName("femaleName_", instance.femaleNameCount);
	}

	public static string GetDogName()
	{
		return GetRandomName("dogName_", instance.dogNameCount);
	}

	public static string GetBotName()
	{
		return GetRandomName("botName_", instance.botNameCount);
	}

	public static string GetCreatureName()
	{
		return GetRandomName("creatureName_", instance.creatureNameCount);
	}

	/// <summary>
	/// Integer Random.Range leaves out its upper bound, so a count of 100 draws indices 0 to 99,
	/// giving keys "maleName_000" through "maleName_099". A count larger than the table holds
	/// produces keys that GetKey reports as missing.
	/// </summary>
	private static string GetRandomName(string prefix, int count)
	{
		return GetKey(prefix + Random.Range(0, count).ToString("D3"));
	}
}
