/// <summary>
/// Guidebook notifications shown the first time a building is chosen (indexes of the guidebook
/// entries).
/// </summary>
public enum MLNotificaiton {
	Pump = 12,
	Farm,
	Cookhouse,
	Smelter,
	Water_Tank,
	Aquarium
}

/// <summary>
/// Further guidebook notifications, by index.
/// </summary>
public static class NotificationType
{
	public const int New_Tab = 18;
	public const int NewBabySeagull = 19;
}
