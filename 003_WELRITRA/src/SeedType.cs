/// <summary>
/// Seed kinds; None is -1, then Lettuce through Unused2 run 0 to 17.
/// </summary>
public enum SeedType {
	None = -1,
	Lettuce,
	Pine,
	Burger,
	Herb,
	Berry,
	Wheat,
	Sugarcane,
	Corn,
	Seaweed,
	Coffee_Beans,
	Cocoa_Pods,
	Carrot,
	Pumpkin,
	Cotton,
	Firecracker,
	Tomato,
	Unused1,
	Unused2
}
