/// <summary>
/// Plane states: GoingToIsland at 0 and ReturningToBase at 1.
/// </summary>
public enum PlaneState {
	GoingToIsland,
	ReturningToBase
}
