using UnityEngine;

/// <summary>
/// Other pop-ups. Type values are PopupBox pop-up indices.
/// </summary>
public class LoadMiscStrings : LoadLocalizedStrings<LoadMiscStrings>
{
	public enum Type
	{
		/// <summary>
		/// "You will not gain further experience or rewards, and progress will not be saved."
		/// </summary>
		PreludeRewardWarning = 41
	}

	private void Awake()
	{
		stringTableCollectionName = "MiscTable";
	}
}
