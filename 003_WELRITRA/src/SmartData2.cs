/// <summary>
/// Has stored fields only; unlike SmartData, its item icon and name strings aren't computed from an
/// item type.
/// </summary>
public class SmartData2 {
	public int quantity;
	public string rooseveltName;
	public string lifeSupportMachine;
	public string moonPitBuildingName;
	public string cookhouseBuildingName;
	public string itemSprite;
	public string itemNameAndSprite;
	public string itemNameAndIcon;
	public string progressRate;
	public string itemIcon;
}
