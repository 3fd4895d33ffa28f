/// <summary>
/// Main menu states: Play, Load and CharSelect, numbered 0 to 2.
/// </summary>
public enum MainMenuState {
	Play,
	Load,
	CharSelect
}
