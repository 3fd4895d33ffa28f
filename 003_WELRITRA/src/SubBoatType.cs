/// <summary>
/// Sub-boat kinds, numbered 0 for Settlers through 12 for Santa.
/// </summary>
public enum SubBoatType {
	Settlers,
	Scrap,
	Penguin,
	Parrot,
	Chicken,
	WhipChest,
	Injured_Scientist,
	Seagulls,
	GoldenSeagull,
	PetParrot,
	Kewi,
	Sailors,
	Santa,
}
