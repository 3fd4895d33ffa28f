/*
 * A SeagullManager subclass for clownfish that adds editor buttons for testing. The buttons spawn
 * one bird near the local player at heightWhenFollowingPlayer with argument -1, spawn one with
 * argument 3, or remove one bird. Each button finds its manager through BirdManager.GetBirdManager
 * by the prefab's character type.
 */
using NaughtyAttributes;
using UnityEngine;

public class ClownfishManager : SeagullManager
{
    [Button]
    void CheatSpawnSeagull()
    {
        for (int i = 0; i < 1; i++)
        {
            BirdManager.GetBirdManager(prefabToSpawn.characterType).SpawnNewParrot(LocalPlayer.instance.transform.position + new Vector3(Random.Range(-1f, 1f), heightWhenFollowingPlayer, Random.Range(-1f, 1f)), -1);
        }
    }

    [Button]
    void CheatSpawnPermanentSeagull()
    {
        for (int i = 0; i < 1; i++)
        {
            BirdManager.GetBirdManager(prefabToSpawn.characterType).SpawnNewParrot(LocalPlayer.instance.transform.position + new Vector3(Random.Range(-1f, 1f), heightWhenFollowingPlayer, Random.Range(-1f, 1f)), 3);
        }
    }

    [Button]
    void CheatRemoveSeagull()
    {
        BirdManager.GetBirdManager(prefabToSpawn.characterType).RemoveParrots(1);
    }
}
