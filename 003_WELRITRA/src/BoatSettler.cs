/// <summary>
/// Holds one arriving settler's name, sex, trait type and level, and skin colour; a skinColor of -1
/// draws a random colour from PersonSpawner.
/// </summary>
public class BoatSettler
{
	public string name;

	public bool isMale;

	public int traitType;

	public int skinColor;

	public int traitLevel = 1;

	public BoatSettler(string name, bool isMale, int traitType, int traitLevel, int skinColor = -1)
	{
		this.name = name;
		this.isMale = isMale;
		this.traitType = traitType;
		this.traitLevel = traitLevel;
		if (skinColor == -1)
		{
			skinColor = PersonSpawner.GetRandomSkinColor();
		}
		this.skinColor = skinColor;
	}
}
