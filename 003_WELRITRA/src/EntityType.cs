/// <summary>
/// Entity kinds: Default at 0, then BoathouseBlock and CannonBlock at 1 and 2.
/// </summary>
public enum EntityType {
	Default,
	BoathouseBlock,
	CannonBlock
}
