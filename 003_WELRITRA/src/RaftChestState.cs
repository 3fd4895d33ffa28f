/// <summary>
/// How far the player got with the chest on the raft; a new game starts at None.
/// </summary>
public enum RaftChestState {
	None,
	Checked_Left,
	Checked_Right,
	Opened_Left,
	Opened_Right,
	Checked_Both_Left_First,
	Checked_Both_Right_First
}
