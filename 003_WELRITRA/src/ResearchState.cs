/// <summary>
/// Research progress states, from NotStarted at 0 to Finished at 3.
/// </summary>
public enum ResearchState {
	NotStarted,
	InProgress,
	StartedButNotInProgress,
	Finished
}
