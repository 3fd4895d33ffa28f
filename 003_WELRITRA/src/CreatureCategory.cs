/// <summary>
/// What a magic creature helps with.
/// </summary>
public enum CreatureCategory {
	Gardening,
	Forging,
	Mining,
	Magic,
	Flying,
	Exotic,
	Golem
}
