/// <summary>
/// None is -1 and SettlerMoveSpeed is 0.
/// </summary>
public enum BuffType {
	None = -1,
	SettlerMoveSpeed,
	Productivity,
	Fulfilled,
	ParrotMoveSpeed,
	BotMoveSpeed,
	PowerSurge,
	TimePotion,
	StrengthPotion,
	StaminaPotion,
	ClonePotion,
	/// <summary>
	/// Last is not the final member; entries after it continue numbering from 10.
	/// </summary>
	Last,
	FrenzyBuildings,
	FrenzyPlayer,
	InteractionRangeBuff,
	Wraith,
	TransformIntoRandomCreature,
	MirrorClones,
	RainingDucks,
	Zeus,
	f,
	g,
	h
}
