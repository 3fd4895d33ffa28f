/// <summary>
/// Guidebook notifications shown the first time a building is chosen: the index of the guidebook
/// page about that building (GuidebookUI: 2 water, 3 farms, 5 feeding settlers, 7 water tanks, 13
/// the clownfish feeder and coral reef). The smelter has no page; its tip keeps index 15.
/// </summary>
public enum MLNotificaiton {
	Pump = 2,
	Farm = 3,
	Cookhouse = 5,
	Smelter = 15,
	Water_Tank = 7,
	Aquarium = 13
}

/// <summary>
/// Further guidebook notifications, by index.
/// </summary>
public static class NotificationType
{
	public const int New_Tab = 18;
	public const int NewBabySeagull = 19;
}
