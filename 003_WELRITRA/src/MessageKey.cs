/// <summary>
/// Chat messages the riots send (indexes of the "chatN" entries).
/// </summary>
public static class MessageKey
{
	public const int BlazeRiot = 20;
	public const int BlazeLightning = 21;
	public const int BlazeSpread = 22;
}
