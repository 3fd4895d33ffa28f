/// <summary>
/// Stat a bonus raises. The names double as sprite names in the text.
/// </summary>
public enum BonusType {
	None = -1,
	Gold,
	Health,
	Damage,
	HP_Regen,
	Essence,
	Darkness,
	Dark_Matter,
	AllStats
}
