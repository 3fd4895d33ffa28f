/// <summary>
/// The switches every building keeps in its options array, by index.
/// </summary>
public static class ActiveExtraOptions
{
	public enum ExtraOptions {
		OnOff,
		GetResources,
		GiveResources,
		Refuel,
		Option4,
		StopWhenAnyOutputIsFull
	}
}
