/// <summary>
/// Popup numbers named by key (the text is the "popupNNN" entry of the popup table).
/// </summary>
public static class Localization
{
	public static class Key
	{
		public const int POPUP_ASCENSION = 72;
	}
}
