/// <summary>
/// UpgType kinds Tank through Criticals at 0 to 6, then Last at 7.
/// </summary>
public enum UpgType {
	Tank,
	Poison,
	Knockback,
	Stunner,
	Pass_Through,
	Scavenger,
	Criticals,
	Last
}
