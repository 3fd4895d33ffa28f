/*
 * Shows the boathouse canvas when a Player-tagged collider enters this trigger and hides it on
 * exit, but only while the game data's experimental flag is set.
 */
using UnityEngine;

public class OnTriggerEnterShowBoathouseCanvas : MonoBehaviour {
	private void OnTriggerEnter(Collider other) {
		if (other.CompareTag("Player") && Main.instance.gameData.IsSteamExperimental) {
			print("Show BoathouseCanvas");
			UIController.instance.ShowBoathouseCanvas();
		}
	}

	private void OnTriggerExit(Collider other) {
		if (other.CompareTag("Player") && Main.instance.gameData.IsSteamExperimental) {
			print("Hide BoathouseCanvas");
			UIController.instance.HideBoathouseCanvas();
		}
	}
}
