/*
 * Looks up popup text in "PopupTable" and returns each result unchanged, with no missing-key
 * check.
 */
using DevLocker.Utils;

public class LoadPopupStrings : LoadLocalizedStrings<LoadPopupStrings>
{
	private void Awake()
	{
		stringTableCollectionName = "PopupTable";
	}

	public static string GetKey(string key)
	{
		return instance.GetLocalizedString(key);
	}
}
