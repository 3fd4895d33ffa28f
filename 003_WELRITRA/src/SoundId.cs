/// <summary>
/// Named sounds of the challenges; AudioPlayer plays the clip of the same name.
/// </summary>
public enum SoundId {
	SweepSuccess,
	DungeonStart
}
