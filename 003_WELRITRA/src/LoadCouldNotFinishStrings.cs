using UnityEngine;

/// <summary>
/// Pop-ups for research that could not be finished. Type values are PopupBox pop-up indices.
/// </summary>
public class LoadCouldNotFinishStrings : LoadLocalizedStrings<LoadCouldNotFinishStrings>
{
	public enum Type
	{
		/// <summary>
		/// The lighthouse must be reached and fixed first.
		/// </summary>
		RepairMonumentT12 = 28,
		/// <summary>
		/// "You have {0} {1}. You need {0} {2} instead. Build a {3} to distill {1} into {2}."
		/// </summary>
		T17 = 40
	}

	private void Awake()
	{
		stringTableCollectionName = "CouldNotFinishTable";
	}
}
