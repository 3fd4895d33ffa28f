/// <summary>
/// Boat kinds; Default is -1, and the rest run from Rowboat at 0 to Unused at 19.
/// </summary>
public enum BoatType {
	Default = -1,
	Rowboat,
	Diesel_Boat,
	Sailboat,
	Dragonboat,
	Battleship,
	Havenduck,
	Train,
	Lotus,
	Raft,
	Moonboat,
	Mini_House,
	Snowglobe,
	Tenderboat,
	Tenderboat_Purple,
	Nest,
	Giant_Clam,
	Submarine,
	Unicorn,
	Goldfish,
	Unused
}
