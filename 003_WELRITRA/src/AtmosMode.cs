/// <summary>
/// Four atmosphere presets, each a Dramatic or Natural style at High or Middle.
/// </summary>
public enum AtmosMode {
	Dramatic_High,
	Dramatic_Middle,
	Natural_High,
	Natural_Middle
}
