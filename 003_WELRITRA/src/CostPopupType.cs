/// <summary>
/// Cost popup kinds, with None at 0 ahead of four popup types.
/// </summary>
public enum CostPopupType {
	None,
	AirEngine,
	BirdNest,
	Boathouse,
	Rocket
}
