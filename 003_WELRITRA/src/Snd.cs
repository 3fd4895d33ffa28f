/// <summary>
/// Named sounds of the dance party; AudioPlayer plays the clip of the same name.
/// </summary>
public enum Snd {
	dancePartyClick,
	dancePartyGold,
	dancePartyEnemyPick
}
