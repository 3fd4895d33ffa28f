/// <summary>
/// Farmer_Dave is 0 and is the default value.
/// </summary>
public enum TraderType {
	Farmer_Dave,
	Scientist,
	Lone_Blacksmith,
	Dr_Squid,
	Witch,
	Cattleman_Josh,
	Moon_Bunny,
	Sally,
	Unused
}
