/// <summary>
/// Character states, numbered 0 for Idle through 10 for UsingConsumerChargingUp.
/// </summary>
public enum CharState {
	Idle,
	Walking,
	Interacting_With_Building,
	GoingToTakeFood,
	FindingNearestDiningTable,
	GoingToDiningTableToEat,
	GoingToTankOrBarOrSnack,
	MovingToAssignedBuilding,
	Fainted,
	OnMission,
	UsingConsumerChargingUp,
}
