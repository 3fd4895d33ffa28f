/// <summary>
/// How a bar writes its text: health is the default.
/// </summary>
public enum BarType {
	health,
	experience,
	minMax,
	percentage,
	DontUpdateText
}
