/// <summary>
/// Fire causes: Riot, Lightning, or spreading from an adjacent building, numbered 0 to 2.
/// </summary>
public enum FireCause {
	Riot,
	Lightning,
	SpreadByAdjacentBuilding
}
