/// <summary>
/// Air categories Ally, Enemy and Invincible, implicitly numbered 0, 1 and 2.
/// </summary>
public enum AirCategory {
	Ally,
	Enemy,
	Invincible
}
