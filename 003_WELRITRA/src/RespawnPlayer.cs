/*
 * Scene singleton that chooses respawn points from its RespawnPosition children.
 * GetRespawnPosition returns the point for the island nearest the player. If the island has none,
 * it falls back to the island's dock, then to the first child on island 0. Each path also sets the
 * player's island to match.
 */
using System.Collections.Generic;

using UnityEngine;

public class RespawnPlayer : MonoBehaviour {
	public static RespawnPlayer instance;
	private RespawnPosition[] respawnPositions = new RespawnPosition[0];

	private void Awake() {
		instance = this;
	}

	public Vector3 GetRespawnPosition(int islandToSpawnAt) {
		// Children are collected on the first call. If none are found, the array stays empty and
		// is searched again on every call.
		if (respawnPositions.Length == 0) {
			respawnPositions = GetComponentsInChildren<RespawnPosition>();
		}

		List<RespawnPosition> list = new List<RespawnPosition>();
		foreach (RespawnPosition respawnPosition in respawnPositions) {
			if ((int)respawnPosition.islandType == islandToSpawnAt) {
				list.Add(respawnPosition);
			}
		}

		if (list.Count > 0) {
			Vector3 result = list[0].transform.position;
			float closestDistance = float.MaxValue;
			foreach (RespawnPosition candidate in list) {
				float distance = Vector3.Distance(Toolbox.instance.player.transform.position,
					candidate.transform.position);
				// Keeps the point nearest the player's current position; on equal distances, the
				// earlier child wins.
				if (distance < closestDistance) {
					closestDistance = distance;
					result = candidate.transform.position;
				}
			}

			Toolbox.instance.player.SetIsland(islandToSpawnAt);
			return result;
		}

		if (Toolbox.instance.dockManager.GetDockByIsland(islandToSpawnAt) != null) {
			Toolbox.instance.player.SetIsland(islandToSpawnAt);
			return Toolbox.instance.dockManager.GetDockByIsland(islandToSpawnAt).transform.position;
		}
		
		// With no point and no dock for the island, the player is moved to island 0 at the first
		// child's position.
		Toolbox.instance.player.SetIsland(0);
		return transform.GetChild(0).position;
	}
}
