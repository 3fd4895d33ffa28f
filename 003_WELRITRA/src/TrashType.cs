/// <summary>
/// Trash kinds, numbered 0 for Planks through 13 for Unused.
/// </summary>
public enum TrashType {
	Planks,
	Fish,
	GoldenFish,
	BigFish,
	Crate,
	PalmLeaf,
	SmallFishBH,
	BigFishBH,
	Red_Envelope,
	ClownfishEgg0,
	Oyster,
	Starfish,
	ClownfishEgg2,
	Unused
}
