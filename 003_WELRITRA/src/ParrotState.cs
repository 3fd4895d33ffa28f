/// <summary>
/// Parrot states, numbered 0 for Homeless through 8 for InitialSpawn.
/// </summary>
public enum ParrotState {
	Homeless,
	Flying_Home_To_Rest,
	Idle_Resting,
	DoingJob,
	Going_To_Eat,
	Waiting_For_Food,
	Eating,
	Idle_Flying,
	InitialSpawn,
}
