/// <summary>
/// Popup numbers named by the settings panel (the text is the "popupNNN" entry of the popup table).
/// </summary>
public static class PopupText
{
	public const int BackToMainMenu = 63;
}
