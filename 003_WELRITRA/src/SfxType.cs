/// <summary>
/// Named sounds of the rogue shop; AudioPlayer plays the clip of the same name.
/// </summary>
public enum SfxType {
	Kaching
}

/// <summary>
/// Named sounds of the rocket parts, under the older spelling; kept in this file because the two
/// file names would differ only by case.
/// </summary>
public enum SFXType {
	Ding
}
