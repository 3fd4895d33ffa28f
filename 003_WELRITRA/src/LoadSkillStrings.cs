/*
 * Resolves skill and creature-type texts from the "SkillTable" collection. Each helper pads a
 * numeric id to three digits and passes the key to GetKey, which logs a missing key and falls back
 * to the key itself.
 */
using UnityEngine;

public class LoadSkillStrings : LoadLocalizedStrings<LoadSkillStrings>
{
	private void Awake()
	{
		stringTableCollectionName = "SkillTable";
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

	public static string GetCreatureTypeString(CreatureType creatureType)
	{
		// Same numbering as the creature category and description keys, e.g. "creatureType_004".
		return GetKey("creatureType_" + ((int)creatureType).ToString("000"));
	}

	public static string GetWizardSkillName(int skillId)
	{
		// Ids are zero-padded to three digits, e.g. 12 becomes "skillName012".
		return GetKey($"skillName{skillId:D3}");
	}

	public static string GetWizardSkillDesc(int skillId)
	{
		return GetKey($"skillDesc{skillId:D3}");
	}

	public static string GetWizardSkillEffect(int skillId)
	{
		return GetKey($"skillEffect{skillId:D3}");
	}

	/// <summary>
	/// The "2" suffix comes before the padded id, so id 12 reads "skillEffect2012". Only the prefix
	/// keeps it apart from "skillEffect012".
	/// </summary>
	public static string GetWizardSkillEffect2(int skillId)
	{
		return GetKey($"skillEffect2{skillId:D3}");
	}
}
