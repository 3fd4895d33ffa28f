/// <summary>
/// How an expedition ended, as passed to RogueBoat.EndExpedition.
/// </summary>
public static class ExpeditionEndResultHandler
{
	public static class Condition
	{
		public const int Succeeded = 0;
		public const int FullyCancelled = 1;
	}
}
