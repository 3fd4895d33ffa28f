/*
 * Copies an item's display name and description into a popup's title and body, and copies them
 * again whenever the selected locale changes.
 */
using UnityEngine;
using UnityEngine.Localization.Settings;

public class AssignItemTooltip : MonoBehaviour
{
	public ItemData data;
	public PopupScript popupScript;

	private void Reset()
	{
		popupScript = GetComponent<PopupScript>();
	}

	private void Start()
	{
		LocalizationSettings.SelectedLocaleChanged += UpdateLocalization;
		// Called with null to fill the popup once at startup; the locale argument is ignored.
		UpdateLocalization(null);
	}

	private void UpdateLocalization(UnityEngine.Localization.Locale locale)
	{
		popupScript.title = data.displayName;
		popupScript.body = data.displayDesc;
	}

	private void OnDestroy() => LocalizationSettings.SelectedLocaleChanged -= UpdateLocalization;
}
