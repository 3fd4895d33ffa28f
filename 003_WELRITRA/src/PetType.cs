/// <summary>
/// The bird pets, cycled through in this order; None is 0 and counts as a choice. KewiBird and
/// Golden_Seagull are other names of Kewi and Seagull.
/// </summary>
public enum PetType {
	None,
	Kewi,
	KewiBird = Kewi,
	Parrot,
	Seagull,
	Golden_Seagull = Seagull,
	Kiwi,
	Caique
}
