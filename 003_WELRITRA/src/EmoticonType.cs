/// <summary>
/// Emotes a chat bubble can show.
/// </summary>
public enum EmoticonType {
	Question,
	Food,
	Clam_Food
}
