/// <summary>
/// Animal kinds, numbered 0 for Human through 9 for GoldenWhale.
/// </summary>
public enum AnimalType {
	Human,
	Chick,
	Penguin,
	Rabbit,
	Mouse,
	Frog,
	Cow,
	Parrot,
	Creature,
	GoldenWhale,
}
