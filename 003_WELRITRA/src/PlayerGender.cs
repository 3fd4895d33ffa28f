/// <summary>
/// The values Game.gender takes.
/// </summary>
public static class PlayerGender
{
	public const int Male = 0;
	public const int Female = 1;
}
