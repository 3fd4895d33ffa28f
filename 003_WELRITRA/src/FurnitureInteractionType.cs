/// <summary>
/// Furniture interaction kinds: None, Sit, Dance and Food, numbered 0 to 3.
/// </summary>
public enum FurnitureInteractionType {
	None,
	Sit,
	Dance,
	Food
}
