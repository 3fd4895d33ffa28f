/*
 * Shows or hides story objects such as the scraps, boatyard, starting docks and injured bird nest
 * from flags in Game.current. Each public action sends an RPC to all clients, the sender included,
 * through the PhotonView on Toolbox.instance. The RPC sets the flags and calls UpdateStoryObjs,
 * which rebuilds visibility from those flags alone, so it can run repeatedly, including once after
 * loading through Initialize.
 */
using System.Collections;
using Photon.Pun;
using UnityEngine;

public class StoryObjects : MonoBehaviour
{
    [Header("Boatyard")]
    public GameObject scraps;

    public BuildingScript boatyard;
    public SkullGate skullGate;
    public GiantBirdNest giantBirdNest;
    public BuildingScript injuredBirdNest;
    public GameObject[] startingDocks;
    public GameObject[] deactivatedWhenBuiltBoatyard;

    public void Initialize()
    {
        UpdateStoryObjs();
    }

    /// <summary>
    /// Keeps the trash spawner from being moved backward again each time the boatyard flag is
    /// re-applied.
    /// </summary>
    private bool hasMovedTrashSpawnerBackward;

    public void BuildBoatyard()
    {
        PhotonView.Get(Toolbox.instance).RPC(nameof(BuildBoatyardRpc), RpcTarget.All);
    }

    [PunRPC]
    private void BuildBoatyardRpc()
    {
        Game.current.builtBoatyard = true;
        // Building uses up the scraps, so they stay hidden afterward.
        Game.current.hasScraps = false;
        UpdateStoryObjs();
    }

    public void GainScraps()
    {
        PhotonView.Get(Toolbox.instance).RPC(nameof(GainScrapsRpc), RpcTarget.All);
    }

    [PunRPC]
    private void GainScrapsRpc()
    {
        Game.current.hasScraps = true;
        UpdateStoryObjs();
    }

    private void UpdateStoryObjs()
    {
        // Scraps show only between gaining them and building the boatyard.
        scraps.SetActive(!Game.current.builtBoatyard && Game.current.hasScraps);

        foreach (var g in deactivatedWhenBuiltBoatyard)
        {
            g.SetActive(!Game.current.builtBoatyard);
        }

        boatyard.gameObject.SetActive(Game.current.builtBoatyard);
        foreach (var g in startingDocks)
        {
            g.SetActive(Game.current.builtBoatyard);
        }

        if (Game.current.builtBoatyard)
        {
            // Re-applied on every refresh once the boatyard exists.
            Toolbox.instance.trashSpawner.spawnSpeed = 0.7f;
            if (!hasMovedTrashSpawnerBackward)
            {
                Toolbox.instance.trashSpawner.MoveTrashSpawnerBackward();
                hasMovedTrashSpawnerBackward = true;
            }
        }

        // The null check lets this run again after the nest has been destroyed.
        if (Game.current.hasHealedInjuredPelican && injuredBirdNest != null)
        {
            Destroy(injuredBirdNest.gameObject);
        }
    }

    public void HealInjuredBird()
    {
        PhotonView.Get(Toolbox.instance).RPC(nameof(HealInjuredBirdRpc), RpcTarget.All);
    }

    [PunRPC]
    private void HealInjuredBirdRpc()
    {
        Game.current.hasHealedInjuredPelican = true;
        // The healed bird spawns at the injured nest and faces the giant nest; the nest itself is
        // destroyed afterward in UpdateStoryObjs.
        injuredBirdFlyingToBirdIsland = Instantiate(giantBirdNest.birdPrefab, injuredBirdNest.transform.position, Quaternion.identity).transform;
        injuredBirdFlyingToBirdIsland.LookAt(giantBirdNest.nestPosition);

        StartCoroutine(FlyToMotherBirdCR());

        if (Toolbox.instance.buildingManager.selectedBuilding == injuredBirdNest)
        {
            Toolbox.instance.buildingManager.deselectBuilding();
        }

        UpdateStoryObjs();
    }

    private Transform injuredBirdFlyingToBirdIsland;

    private IEnumerator FlyToMotherBirdCR()
    {
        // Moves 2 units per second toward the nest and is destroyed once within 1 unit of it.
        while (!Toolbox.checkIfNearby(injuredBirdFlyingToBirdIsland.position, giantBirdNest.nestPosition, 1f))
        {
            injuredBirdFlyingToBirdIsland.position = Vector3.MoveTowards(injuredBirdFlyingToBirdIsland.position, giantBirdNest.nestPosition, 2 * Time.deltaTime);
            yield return null;
        }

        Destroy(injuredBirdFlyingToBirdIsland.gameObject);
    }
}
