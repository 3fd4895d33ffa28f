/*
 * Marks a respawn point's island, which Reset reads from the 18th character of the object's name.
 */
using UnityEngine;

public class RespawnPosition : MonoBehaviour {
	public IslandType islandType;

	private void Reset() {
		islandType = (IslandType)int.Parse(name.Substring(17, 1));
	}
}
