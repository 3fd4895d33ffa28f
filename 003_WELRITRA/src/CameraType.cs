/// <summary>
/// Cameras of the wizard island, by their index in Toolbox.vcams.
/// </summary>
public static class CameraType
{
	public const int Marty_Level_1 = 14;
	public const int Marty_Marty_TestingLevels = 15;
}
