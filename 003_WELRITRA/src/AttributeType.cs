/// <summary>
/// The turtle's attributes, in the order of the attribute panels and the stats array.
/// </summary>
public enum AttributeType {
	None = -1,
	STR,
	STA,
	VIT,
	AGI,
	INT,
	LUK
}
