/// <summary>
/// What kind of thing an item is, where the colony treats kinds differently.
/// </summary>
public enum ItemCategory {
	None,
	Plant,
	Tool,
	PetEscort
}
