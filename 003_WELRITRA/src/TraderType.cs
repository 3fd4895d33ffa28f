/// <summary>
/// Trader kinds; None is -1, and Farmer aliases the first trader at value 0.
/// </summary>
public enum TraderType {
	None = -1,
	Farmer_Dave,
	Scientist,
	Lone_Blacksmith,
	Dr_Squid,
	Witch,
	Cattleman_Josh,
	Moon_Bunny,
	Sally,
	Unused,
	Alchemist,
	Farmer = Farmer_Dave,
}
