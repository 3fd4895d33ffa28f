/// <summary>
/// Encounter kinds; None is -1, and Combat through Mystery_Traveller run 0 to 7.
/// </summary>
public enum EncounterType {
	None = -1,
	Combat,
	Fishing,
	Cooking,
	Diving,
	Tourists,
	Treasure,
	Explore_Island,
	Mystery_Traveller
}
