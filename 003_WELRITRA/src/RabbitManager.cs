/*
 * Spawns, grows and removes rabbits, keeping Game.current's baby and adult counts in step with the
 * rabbits list. Start recreates rabbits from the saved counts. Update promotes one baby to adult
 * each growth interval. The manager is active only on island 1 or while the player rides the boat.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class RabbitManager : MonoBehaviour
{
    public static RabbitManager instance;
    public List<Rabbit> rabbits = new List<Rabbit>();
    public Rabbit rabbitPrefab;
    public BoxCollider spawnArea;

    float elapsed;
    [Header("Rabbit Grow Variables")]
    public float rabbitBaseGrowthTime = 300;
    float rabbitGrowthTime;

    void Start()
    {
        instance = this;
        for (int i = 0; i < Game.current.babyRabbitCount; i++)
        {
            // These spawns rebuild rabbits already counted in the save, so the counts are left
            // unchanged.
            SpawnRabbit(false);
        }
        for (int i = 0; i < Game.current.adultRabbitCount; i++)
        {
            SpawnRabbit(true);
        }
        UpdateActiveSelf();
    }

    void Update()
    {
        if (Game.current.babyRabbitCount > 0)
        {
            elapsed += Time.deltaTime;
            // The interval shrinks as babies increase. With a base of 300 and 3 babies, one grows
            // after 100 seconds, the next after 150, and the last after 300.
            rabbitGrowthTime = rabbitBaseGrowthTime / Game.current.babyRabbitCount;
            if (elapsed >= rabbitGrowthTime)
            {
                elapsed = 0;

                foreach (var rabbit in rabbits)
                {
                    if (!rabbit.isAdult)
                    {
                        rabbit.SetAdultPermanently();
                        // Returning stops after one promotion per interval.
                        return;
                    }
                }
            }
        }
    }
    
    public void UpdateActiveSelf() {
        this.gameObject.SetActive(Game.current.currentIsland == 1 || PlayerBoat.instance.isRidingBoat);
    }
    public void SpawnNewRabbit(Vector3 position) {
        // SpawnRabbit doesn't touch the counts, so a newly born rabbit is added to the baby count
        // here.
        SpawnRabbit(false).transform.position = position;
        Game.current.babyRabbitCount++;
        switch (Random.Range(0,3)) {
            default: break;
            case 0: MessageScript.instance.DisplayMessageWithKey("msg_rabbitSpawn0", ""); break;
            case 1: MessageScript.instance.DisplayMessageWithKey("msg_rabbitSpawn1", ""); break;
            case 2: MessageScript.instance.DisplayMessageWithKey("msg_rabbitSpawn2", ""); break;
        }
    }
    public Rabbit SpawnRabbit(bool isAdult) {
        // Rabbits are parented to this manager, so deactivating it in UpdateActiveSelf also hides
        // them.
        Vector3 spawnPosition = GetRandomSpawnPosition(); Rabbit rabbit = Instantiate(rabbitPrefab, spawnPosition, Quaternion.identity, this.transform);
        rabbit.SetAdultAndChangeSkinColor(isAdult);
        rabbits.Add(rabbit);
        return rabbit;
    }

    public void RemoveRabbit(Rabbit rabbit)
    {
        // The count for the rabbit's current stage is decreased before the rabbit is destroyed.
        if (rabbit.isAdult)
        {
            Game.current.adultRabbitCount--;
        }
        else
        {
            Game.current.babyRabbitCount--;
        }
        rabbits.Remove(rabbit);
        Destroy(rabbit.gameObject);
    }

    public Vector3 GetRandomSpawnPosition() {
        // Picks a random point across the box's x and z extents; y stays at the box's center
        // height.
        Vector3 position = spawnArea.transform.position + spawnArea.center;
        position.x += Random.Range(-spawnArea.size.x / 2, spawnArea.size.x / 2);
        position.z += Random.Range(-spawnArea.size.z / 2, spawnArea.size.z / 2);
        return position;
    }
}
