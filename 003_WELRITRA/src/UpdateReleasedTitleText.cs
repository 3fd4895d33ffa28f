/*
 * Fills the localized title's placeholder with "v0." followed by the saved game version, so
 * version 68 shows as "v0.68".
 */
using TMPro;
using UnityEngine;
using UnityEngine.Localization;

public class UpdateReleasedTitleText : MonoBehaviour
{
	public LocalizedString stringReference;

	public TMP_Text text;

	private void Start()
	{
		text.text = string.Format(stringReference.GetLocalizedString(), "v0." + SaveLoad.settings.gameVersion);
	}
}
