/// <summary>
/// Popup numbers named by other versions (the text is the "popupNNN" entry of the popup table).
/// </summary>
public static class PopupType
{
	public const int LanguageChanged = PopupBox.PopupType.LanguageChanged;
	public const int UnlearnTrait = 66;
	public const int NeedAccountToSubmitStats = 67;
}

public static class PopupRef
{
	public const int EndExpedition = 68;
}

public static class PopupMessageSettingsShortcut
{
	public const int Skip_Cutscene = 69;
}

public static class BasePopupMessage
{
	public const int LowFPS = 70;
	public const int ClickToMove = 71;
}
