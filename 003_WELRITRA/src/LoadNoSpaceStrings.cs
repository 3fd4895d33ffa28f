using UnityEngine;

/// <summary>
/// Pop-ups about something that cannot be done. Type values are PopupBox pop-up indices.
/// </summary>
public class LoadNoSpaceStrings : LoadLocalizedStrings<LoadNoSpaceStrings>
{
	public enum Type
	{
		ResearchNotAvailableInDemoBody = 14
	}

	private void Awake()
	{
		stringTableCollectionName = "NoSpaceTable";
	}
}
