/// <summary>
/// Tabs of the menu panel, by index.
/// </summary>
public enum MenuType {
	PriorityList = 6,
	Characters = 7,
	Settings = 8
}
