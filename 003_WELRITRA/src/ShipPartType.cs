/// <summary>
/// Ship part kinds, Cannon at 0 through Locked at 5.
/// </summary>
public enum ShipPartType {
	Cannon,
	Hull,
	Support_Crew,
	Bomb,
	Repair_Kit,
	Locked
}
