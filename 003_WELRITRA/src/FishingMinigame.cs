/*
 * Runs the fishing encounter. Placeholder children of fishGroup mark spawn points, and a coroutine
 * spawns fish while the encounter lasts. RPCs keep the list of fishing characters and their target
 * fish in step across clients, so each frame can draw a line between each pair. Spawning and
 * removal happen locally in offline mode and only on the master client online. StartEncounter must
 * follow Start, which fills the spawn positions.
 */
using NaughtyAttributes;
using Photon.Pun;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FishingMinigame : MonoBehaviour {
  [Tooltip("The parent transform that holds all fishes.")]
  public Transform fishGroup;
  public GameObject[] fishPrefabs;
  public List<GameObject> fishObjects = new List<GameObject>();

  /// <summary>
  /// Parallel to fishesBeingFished: entry i of each list belongs together, so both lists must be
  /// added to and removed from at the same index.
  /// </summary>
  public List<Character> charactersCurrentlyFishing = new List<Character>();
  public List<GameObject> fishesBeingFished = new List<GameObject>();

  private Vector3[] fishSpawnPositions = new Vector3[0];
  private bool[] fishedSpawnedHere = new bool[0];


  #region Game Logic
  private void Start() {
    // Records each placeholder child's world position as a spawn point and then destroys the
    // placeholder, keeping only the positions.
    fishSpawnPositions = new Vector3[fishGroup.childCount];
    int i = 0;
    foreach (Transform tra in fishGroup) {
      fishSpawnPositions[i] = tra.position;
      i++;
      Destroy(tra.gameObject);
    }
  }

  [ShowNativeProperty]
  public float fishingCollectionDistance {
    // Fixed at 8; the attribute only shows it in the inspector.
    get { return 8; }
  }

  private void Update() {
    for (int i = 0; i < charactersCurrentlyFishing.Count; i++) {
      // A target that could not be resolved, or that was since destroyed, compares equal to null,
      // so no line is drawn for it.
      if (fishesBeingFished[i] == null) {
        continue;
      }
      DrawLine.instance.DrawBlueLine(charactersCurrentlyFishing[i].transform.position, fishesBeingFished[i].transform.position);
    }
  }

  public void StartEncounter() {
    // Clears the per-position flags and the fish list for a new encounter.
    fishedSpawnedHere = new bool[fishSpawnPositions.Length];
    fishObjects = new List<GameObject>();
    StartCoroutine(SpawnFishesCR());
  }

  public void EndEncounter() {
    Boathouse.instance.uiManager.fishingMinigameUiContainer.Close();
    // Walks backwards by index; online, only the master client destroys fish, and other clients
    // leave the removal to the network.
    for (int i = fishObjects.Count - 1; i >= 0; i--) {
      if (PhotonNetwork.OfflineMode) {
        Destroy(fishObjects[i].gameObject);
        continue;
      } else if (PhotonNetwork.IsMasterClient) {
        PhotonNetwork.Destroy(fishObjects[i]);
      }
    }

    // Returns the local player's character to idle, puts the rod away and updates movement.
    PlayGroundedIdleAnimation();
  }

  IEnumerator SpawnFishesCR() {
    while (Boathouse.instance.rogueBoat.isEncounterOngoing) {
      // A fish is spawned only when none exists, checked every five seconds until the encounter
      // ends.
      bool canSpawn = fishObjects.Count < fishSpawnPositions.Length;
      bool hasFishAlready = fishObjects.Count >= 1;
      if (canSpawn && !hasFishAlready) {
        if (PhotonNetwork.OfflineMode) {
          Instantiate(fishPrefabs[Random.Range(0, fishPrefabs.Length)], GetAvailableFishSpawnPosition(), fishGroup.rotation, fishGroup);
        } else if (PhotonNetwork.IsMasterClient) {
          // Online, the prefab is loaded by its name under the "Trash/" resource folder and
          // created for every client; non-master clients spawn nothing.
          PhotonNetwork.Instantiate("Trash/" + fishPrefabs[Random.Range(0, fishPrefabs.Length)].name, GetAvailableFishSpawnPosition(), fishGroup.rotation);
        }
      }
      yield return new WaitForSeconds(5);
    }
  }

  Vector3 GetAvailableFishSpawnPosition() {
    List<Vector3> availablePositions = new List<Vector3>();
    for (int i = 0; i < fishSpawnPositions.Length; i++) {
      // Positions flagged in fishedSpawnedHere are left out of the draw.
      if (!fishedSpawnedHere[i]) {
        availablePositions.Add(fishSpawnPositions[i]);
      }
    }
    // Adds up to half a unit of random offset on x and z, so a fish does not sit exactly on its
    // marker.
    return availablePositions[Random.Range(0, availablePositions.Count)] + new Vector3(Random.Range(-0.5f, 0.5f), 0, Random.Range(-0.5f, 0.5f));
  }
  #endregion

  GameObject GetFish(int viewId) {
    foreach (GameObject fish in fishObjects) {
      print(fish.GetComponent<PhotonView>().ViewID);
      // Matches by PhotonView ID, so each fish must carry a PhotonView; with no match the method
      // logs an error and returns null.
      if (fish.GetComponent<PhotonView>().ViewID == viewId) {
        return fish.gameObject;
      }
    }
    Debug.LogError("unable to find fish with this view ID:" + viewId);
    return null;
  }


  /// <summary>Executed on client who clicks on fish.</summary>
  public void OnClickedFishInRange(GameObject fish) {
    Vector3 look = fish.transform.position;
    // Flattens the target to the player's height so LookAt turns the player only around the
    // vertical axis.
    look.y = PlayerManager.LocalPlayerInstance.transform.position.y;
    PlayerManager.LocalPlayerInstance.transform.LookAt(look);
    PlayerManager.LocalPlayerInstance.playerScript.character.weapons.ShowFishingRod(true);
    PlayerManager.LocalPlayerInstance.playerScript.character.animator.Play("Fishing Cast");
    // Marks the character as fishing before UpdateAbilityToMove recomputes movement from that
    // flag.
    PlayerManager.LocalPlayerInstance.playerScript.character.isFishing = true;
    PlayerManager.LocalPlayerInstance.playerScript.character.UpdateAbilityToMove();
  }

  public void PlayGroundedIdleAnimation() {
    PlayerManager.LocalPlayerInstance.playerScript.character.animator.Play("Grounded");
    PlayerManager.LocalPlayerInstance.playerScript.character.weapons.ShowFishingRod(false);
    PlayerManager.LocalPlayerInstance.playerScript.character.isFishing = false;
    PlayerManager.LocalPlayerInstance.playerScript.character.UpdateAbilityToMove();
  }

  /// <summary>Executed on master client.</summary>
  [PunRPC]
  public void MakeFishDisappearRpc(int viewId) {
    MakeFishDisappear(GetFish(viewId));
  }

  /// <summary>Executed on master client.</summary>
  public void MakeFishDisappear(GameObject fish) {
    // A fish that GetFish could not find arrives as null and is ignored.
    if (fish == null) {
      return;
    }
    if (PhotonNetwork.OfflineMode) {
      Destroy(fish.gameObject);
      return;
    }
    if (PhotonNetwork.IsMasterClient) {
      PhotonNetwork.Destroy(fish.gameObject);
    }
  }

  /// <summary>Executed on clients.</summary>
  [PunRPC]
  void ShowBlueLineRpc(int photonPlayerActorNumber, int targetFishViewId) {
    // Both lists gain one entry together, which keeps their indices aligned for Update.
    charactersCurrentlyFishing.Add(Boathouse.instance.photonManager.GetCharacter(photonPlayerActorNumber));
    fishesBeingFished.Add(GetFish(targetFishViewId));
  }

  /// <summary>Executed on clients.</summary>
  [PunRPC]
  void HideBlueLineRpc(int photonPlayerActorNumber) {
    // Iterates backwards so RemoveAt doesn't skip entries, and removes every pair for that actor
    // from both lists.
    for (int i = charactersCurrentlyFishing.Count - 1; i >= 0; i--) {
      // The stored character's actor number is compared with the one passed in, as
      // ShowBlueLineRpc looked the character up by it.
      if (charactersCurrentlyFishing[i].photonPlayer.ActorNumber == photonPlayerActorNumber) {
        charactersCurrentlyFishing.RemoveAt(i);
        fishesBeingFished.RemoveAt(i);
      }
    }
  }
}
