/*
 * Runs building fires. SetOnFire and the RPC overloads add a building to buildingsSetOnFire and
 * add burn time to it. Update counts each building's time down every frame, turns its fire object
 * off at zero and, once per ignition, may spread fire to the four adjacent buildings. The
 * manager-wide fireDuration is recomputed on every ignition and is also the base Update uses to
 * time the spread. Riot fires pick a random non-immune building, and the sandbox fires setting
 * gates every ignition.
 */
using Photon.Pun;
using System.Collections.Generic;
using System.Linq;
using NaughtyAttributes;
using UnityEngine;

public class RiotManager : MonoBehaviour {
    public List<BuildingScript> buildingsSetOnFire = new List<BuildingScript>();
    public int baseFireDuration = 75;

    [ReadOnly]
    public float fireDuration = 10;
    [ReadOnly]
    public bool disableFiresInMultiplayer = true;

    public delegate void OnBuildingSetOnFire();
    public OnBuildingSetOnFire onBuildingSetOnFire;

    [Header("Fire Spread")]
    [Tooltip("Chance of a fire spreading to each adjacent building")]
    public int fireSpreadChance = 30;
    /// <summary>
    /// Spread is tried when the remaining time falls to a random fraction of fireDuration drawn
    /// from this range.
    /// </summary>
    public float minTimeFractionBeforeSettingAdjacentBuildingsOnFire = 0.01f;
    public float maxTimeFractionBeforeSettingAdjacentBuildingsOnFire = 0.3f;

    void Start() {
        // Online play with fires disabled turns off spread only; ignitions are gated separately in
        // SetRandomBuildingOnRiotFire.
        if (!PhotonNetwork.OfflineMode && disableFiresInMultiplayer) {
            fireSpreadChance = 0;
        }
    }

    void Update() {
        // Walks the list backwards so that removing an entry does not skip the next one; destroyed
        // buildings compare equal to null in Unity and are dropped here.
        for (int i = buildingsSetOnFire.Count - 1; i >= 0; i--) {
            BuildingScript bs = buildingsSetOnFire[i];

            if (bs == null) {
                buildingsSetOnFire.Remove(bs);
                continue;
            }

            bs.fireDuration -= Time.deltaTime;
            if (bs.fireDuration <= 0) {
                bs.fireObj.SetActive(false);
                buildingsSetOnFire.Remove(bs);
            }
            else if (bs.goingToSetNearbyBuildingsOnFire && bs.fireDuration <= bs.timeFractionBeforeSettingAdjacentBuildingsOnFire * fireDuration) {
                bs.goingToSetNearbyBuildingsOnFire = false;
                var adjacentBuildings = bs.Get4AdjacentBuildings(BuildingType.None);
                foreach (BuildingScript adjacentBuilding in adjacentBuildings) {
                    if (!adjacentBuilding.isOnFire && !adjacentBuilding.immuneToFire && Random.Range(0, 100) < fireSpreadChance) {
                        SetOnFire(adjacentBuilding, FireCause.SpreadByAdjacentBuilding);
                    }
                }
            }
        }
    }

    public BuildingScript GetRandomEligibleBuilding(bool mustBeOnSameIsland) {
        // Filters a copy so that BuildingManager's list is not changed; returns null when no
        // building qualifies.
        List<BuildingScript> list = new List<BuildingScript>(BuildingManager.instance.buildings);
        for (int i = list.Count - 1; i >= 0; i--) {
            if (list[i].immuneToFire) {
                list.RemoveAt(i);
            }
            else if (mustBeOnSameIsland && list[i].island != Game.current.currentIsland) {
                list.RemoveAt(i);
            }
        }
        if (list.Count > 0) {
            return list[Random.Range(0, list.Count)];
        }
        return null;
    }

    [Button]
    public void SetRandomBuildingOnRiotFire() {
        if (!PhotonNetwork.OfflineMode && disableFiresInMultiplayer) {
            return;
        }
        BuildingScript bs = GetRandomEligibleBuilding(false);
        if (bs != null) {
            SetOnFire(bs, FireCause.Riot);
        }
    }

    /// <summary>
    /// Checks the sandbox fires setting, then calls the BuildingScript overload directly on this
    /// client.
    /// </summary>
    public void SetOnFire(BuildingScript bs, FireCause fireCause) {
        if (!Game.current.sandboxData.fires) {
            return;
        }

        SetOnFireRpc(bs, fireCause);
    }

    [PunRPC]
    public void SetOnFireRpc(int buildingIndex, int fireCauseInt) {
        var buildings = Toolbox.instance.buildingManager.buildings;
        if (buildingIndex < 0 || buildingIndex >= buildings.Count()) {
            return;
        }
        BuildingScript bs = buildings[buildingIndex];
        if (bs == null) {
            return;
        }
        FireCause fireCause = (FireCause)fireCauseInt;

        SetOnFireRpc(bs, fireCause);
    }

    public void SetOnFireRpc(BuildingScript bs, FireCause fireCause) {
        if (!Game.current.sandboxData.fires) {
            return;
        }

        // Contains stops a building from appearing twice, so Update counts it down only once per
        // frame.
        if (!buildingsSetOnFire.Contains(bs)) {
            buildingsSetOnFire.Add(bs);
        }
        // Example: a base of 75 with HazardryResearch gives 75 × 0.8 = 60; without it the result
        // is 75.
        fireDuration = Mathf.RoundToInt(baseFireDuration * (Toolbox.instance.researchManager.CheckIfHasResearched(ResearchType.HazardryResearch) ? 0.8f : 1));

        // Only a building that is not yet burning is armed to spread. Re-igniting a burning one
        // adds another fireDuration to its remaining time, so 20 seconds left becomes 95, without
        // re-arming the spread.
        if (!bs.isOnFire) {
            bs.goingToSetNearbyBuildingsOnFire = true;
            bs.timeFractionBeforeSettingAdjacentBuildingsOnFire = Random.Range(minTimeFractionBeforeSettingAdjacentBuildingsOnFire, maxTimeFractionBeforeSettingAdjacentBuildingsOnFire);
        }
        bs.fireDuration += fireDuration;
        bs.fireObj.SetActive(true);

        bs.stopInteractingEveryone();

        //Print message
        if (fireCause == FireCause.Riot) {
            Chat.instance.displayMessage(MessageKey.BlazeRiot, Chat.MessageType.Default, new string[] { bs.data.displayName });
        }
        else if (fireCause == FireCause.Lightning) {
            Chat.instance.displayMessageLocal(MessageKey.BlazeLightning, Chat.MessageType.Default, new string[] { "<color=" + "yellow" + ">" + bs.data.displayName + "</color>" });
        }
        else if (fireCause == FireCause.SpreadByAdjacentBuilding) {
            Chat.instance.displayMessage(MessageKey.BlazeSpread, Chat.MessageType.Default, new string[] { bs.data.displayName });
        }

        onBuildingSetOnFire?.Invoke();
    }

    [Button]
    void SetEverythingOnFire() {
        foreach (Deck deck in BuildingManager.instance.decks) {
            SetOnFire(deck.buildingScript, FireCause.Lightning);
        }
        foreach (BuildingScript bs in BuildingManager.instance.buildings) {
            SetOnFire(bs, FireCause.Lightning);
        }
    }

    [Button]
    public void PutOutAllFires() {
        foreach (Deck deck in BuildingManager.instance.decks) {
            deck.buildingScript.fireDuration = 0;
        }
        foreach (BuildingScript bs in BuildingManager.instance.buildings) {
            bs.fireDuration = 0;
        }
    }
}
