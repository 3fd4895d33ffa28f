/*
 * Looks up message and popup text in "MessageTable". GetKey falls back to the key on an empty
 * lookup, while the popup getters return the lookup unchanged.
 */
using UnityEngine;

public class LoadMessageStrings : LoadLocalizedStrings<LoadMessageStrings>
{
	private void Awake()
	{
		stringTableCollectionName = "MessageTable";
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

	public static string GetPopupTitle(string key)
	{
		// Key "quit" is looked up as "popup_title_quit".
		return instance.GetLocalizedString("popup_title_" + key);
	}

	public static string GetPopupBody(string key)
	{
		return instance.GetLocalizedString("popup_body_" + key);
	}

	public static string GetCharacterOrAnimalString(CharacterType characterType)
	{
		// Returns the enum member's name with no table lookup.
		return characterType.ToString();
	}
}
