/// <summary>
/// Resource kinds; None is -1, then Happiness through Mana run 0 to 5.
/// </summary>
public enum ResourceType {
	None = -1,
	Happiness,
	People,
	Power,
	Pollution,
	Hope,
	Mana
}
