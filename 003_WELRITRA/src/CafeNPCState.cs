/// <summary>
/// Cafe NPC states: Idle plus food, table and prop steps, numbered 0 to 5.
/// </summary>
public enum CafeNPCState {
	Idle,
	GoingToTakeFood,
	FindingTableToEatAt,
	GoingToEatAtTable,
	GoingToProp,
	InteractingWithProp
}
