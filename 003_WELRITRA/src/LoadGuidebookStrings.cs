/*
 * Looks up guidebook titles, bodies and tooltips by index in the GuidebookTable string table
 * through the shared instance, falling back to the key itself when an entry comes back empty.
 */
using UnityEngine;

public class LoadGuidebookStrings : LoadLocalizedStrings<LoadGuidebookStrings>
{
	private void Awake()
	{
		stringTableCollectionName = "GuidebookTable";
	}

	public static string GetKey(string key)
	{
		string localizedString = instance.GetLocalizedString(key);
		// A missing entry is logged and the raw key is returned.
		if (localizedString == "")
		{
			Debug.LogError(key + " does not exist in " + instance.stringTableCollectionName);
			return key;
		}
		return localizedString;
	}

	public static string GetTitle(int index)
	{
		// The index is padded to at least three digits, so 7 looks up guidebookTitle_007 and 1234
		// looks up guidebookTitle_1234.
		return GetKey($"guidebookTitle_{index:D3}");
	}

	public static string GetBody(int index)
	{
		return GetKey($"guidebookBody_{index:D3}");
	}

	public static string GetTooltip(int index)
	{
		return GetKey($"guidebookTooltip_{index:D3}");
	}
}
