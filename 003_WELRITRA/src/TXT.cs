/// <summary>
/// Popup numbers named by the dance party (the text is the "popupNNN" entry of the popup table).
/// </summary>
public enum TXT {
	C2_DC_Victory = 64,
	C2_DC_Defeat = 65
}
