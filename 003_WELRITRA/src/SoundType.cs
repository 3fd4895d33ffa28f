/// <summary>
/// Named sounds; AudioPlayer plays the clip of the same name.
/// </summary>
public enum SoundType {
	Buy,
	Get_Item,
	TeleportArrive
}
