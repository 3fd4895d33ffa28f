/// <summary>
/// Prop identifiers with explicit, non-consecutive values, so reordering entries keeps each number;
/// Anything is -2 and None -1.
/// </summary>
public enum PropID {
	Anything = -2,
	None = -1,
	Anchor = 111,
	Aquarium = 112,
	AutoRepairKit = 110,
	BasicCannon = 108,
	BasicHull = 109,
	Cookhouse = 61,
	Distiller = 105,
	DivingStation = 106,
	TurnipFarm = 10,
	SeaweedFarm = 113,
	Pump = 104,
	SeafoodStall = 87,
	Smelter = 107,
	Stairs = 52,
	DeckChair = 28,
	DanceFloor = 7,
	Fountain = 19,
	LighthouseCannon = 116,
	BoatHouseFloor = 117,
}
