/*
 * Creates the player in Awake. It can first override gender and appearance in game state from
 * inspector values. It then instantiates the player prefab offline or spawns it through
 * PhotonManager online. Finally it applies scale, loads appearance, hands the player to the camera
 * follower, and registers it with Toolbox and Boathouse. This runs in Awake, so
 * AssignPlayerToFollow's Start finds the player already assigned.
 */
using NaughtyAttributes;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;

public class SpawnPlayer : MonoBehaviour {
	public GameObject playerMalePrefab;

	public GameObject playerFemalePrefab;

	public bool spawnAtThisObjPosition;

	[HideIf("spawnAtThisObjPosition")] public Vector3 spawnPos = Vector3.zero;

	public bool setToFemale;

	public bool hidePlayerMesh;

	public bool customizeAppearance;

	[ShowIf("customizeAppearance")] public int eye;

	[ShowIf("customizeAppearance")] public int mouth;

	[ShowIf("customizeAppearance")] public int clothing;

	[ShowIf("customizeAppearance")] public int playerAccessory;

	[ShowIf("customizeAppearance")] public int hairType;

	[ShowIf("customizeAppearance")] public int hairColor;

	public float playerScale = 1f;

	public float rotationY;

	public AssignPlayerToFollow vcam0;

	private GameObject player;

	private void Awake() {
		if (spawnAtThisObjPosition) {
			spawnPos = transform.position;
		}

		if (setToFemale) {
			// This can only force female; when unchecked, the saved gender is kept.
			Game.current.gender = 1;
		}

		if (customizeAppearance) {
			Game.current.eye = eye;
			Game.current.mouth = mouth;
			Game.current.playerColor = clothing;
			Game.current.playerAccessory = playerAccessory;
			Game.current.hairColor = hairColor;
			Game.current.hairType = hairType;
		}

		if (PhotonNetwork.OfflineMode) {
			// Offline, the prefab follows Game.current.gender. Online, it follows
			// SaveLoad.settings.gender, so setToFemale only changes the offline choice.
			player = Instantiate(Game.current.gender == 0 ? playerMalePrefab : playerFemalePrefab, spawnPos,
				Quaternion.Euler(new Vector3(0f, rotationY, 0f)));
		}
		else {
			PhotonManager component = GetComponent<PhotonManager>();
			component.SetSpawnPosition(spawnPos, Quaternion.Euler(new Vector3(0f, rotationY, 0f)));
			player = component.SpawnPlayer(SaveLoad.settings.gender == 0);
		}

		// Move speed is scaled with size: a scale of 0.5 halves both.
		player.transform.localScale *= playerScale;
		player.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter>().moveSpeed *=
			playerScale;
		player.GetComponent<Character>().LoadAppearance();
		if (vcam0 != null) {
			vcam0.player = player.GetComponent<PlayerScript>();
		}

		// Hides the skinned mesh and the Bip001 child and disables the capsule collider, so the
		// player is invisible and does not collide.
		if (hidePlayerMesh) {
			player.GetComponentInChildren<SkinnedMeshRenderer>().transform.gameObject.SetActive(
				false);
			player.transform.Find("Bip001").gameObject
				.SetActive(false);
			player.GetComponent<CapsuleCollider>().enabled = false;
		}

		// Toolbox and Boathouse are optional in a scene and are set only when present.
		if (Toolbox.instance) {
			Toolbox.instance.player = player.GetComponent<PlayerScript>();
		}

		if (Boathouse.instance) {
			Boathouse.instance.player = player.GetComponent<PlayerScript>();
		}
	}
}
