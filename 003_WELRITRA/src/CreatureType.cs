/// <summary>
/// Magic creatures. The first ten (0 to 9) hatch from eggs, Golem being the rare one at 7; the
/// order matches the creature objects' sibling order.
/// </summary>
public enum CreatureType {
	None = -1,
	Bunny,
	Slime,
	Druid,
	Vulcan,
	Hydrologist,
	Timekeeper,
	Wyrmling,
	Golem,
	Juggernaut,
	Whale,
	ElderWyrm
}
