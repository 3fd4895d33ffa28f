/*
 * Enemy unit. It counts itself into the wave on Awake and joins the shared air-entity list on
 * Start. Each frame it keeps or picks a random target from its ShootEntity, walks toward it until
 * in range, then shoots. On death it leaves both manager lists, destroys itself, raises the kill
 * counters and drops loot. In the boathouse scene the loot is possibly doubled scrap from the loot
 * manager; elsewhere it is a Collectible created locally or over the network.
 */
using Photon.Pun;
using System.Collections.Generic;
using UnityEngine;
using WELRITRA;

/// <summary>
/// Entity that targets a player's entity and moves towards it to attack.
/// </summary>
[RequireComponent(typeof(ShootEntity))]
public class EnemyEntity : AirEntity
{
    public float moveSpeed = 1f;

    ShootEntity shootEntity;

    public override void Awake()
    {
        base.Awake();
        shootEntity = GetComponent<ShootEntity>();

        this.onDeath += OnDead;

        // Counted at Awake, so any instantiated enemy counts toward the wave, including ones not
        // spawned by EnemyManager.
        TD.instance.enemyManager.enemiesSpawnedThisWave += 1;
    }

    public override void Start()
    {
        base.Start();
        TD.instance.airEntityManager.airEntities.Add(this);
    }

    public override void Update()
    {
        base.Update();

        if (AirEntityManager.instance.airEntities.Count > 0)
        {
            // Retargets only when the current target is gone or dead, never to switch to a closer
            // one.
            if (target == null || target.isDead)
            {
                List<AirEntity> targets = shootEntity.GetTargetsToShootAt(true);

                if (targets.Count > 0)
                    target = targets[Random.Range(0, targets.Count)];
            }
        }

        if (target != null)
        {
            //If going to target is greater than shoot entit's range
            if ((transform.position - target.transform.position).sqrMagnitude > shootEntity.range * shootEntity.range)
            {
                transform.position = Vector3.MoveTowards(transform.position, target.transform.position, moveSpeed * Time.deltaTime);
                transform.LookAt(target.transform.position); // Look at target
            }
            else // Try to shoot
            {
                shootEntity.TryToShoot(target);
            }
        }
    }


    void OnDead()
    {
        TD.instance.enemyManager.enemies.Remove(this);
        TD.instance.airEntityManager.airEntities.Remove(this);
        // Destroy takes effect at the end of the frame, so the lines below can still read
        // transform.position and data.
        Destroy(gameObject);

        Game.current.enemiesKilled += 1;
        TD.instance.enemyManager.totalEnemiesKilled += 1;
        TD.instance.enemyManager.enemiesKilledThisWave += 1;

        ObjectPool.createObject("LiquidExplosionWaterClear", null, transform.position);

        if (Scenes.isBoathouseScene)
        {
            if (data.rewardItemType != ItemType.None)
            {
                int reward = data.reward;
                // Integer Random.Range yields 0 to 99, so a chanceOfDoubleScrap of 25 doubles the
                // reward on 25 of 100 rolls.
                if (Random.Range(0, 100) < BH.stats.chanceOfDoubleScrap)
                    reward *= 2;
                Boathouse.instance.lootManager.CreateLootAtThisExactPosition(data.rewardItemType, transform.position, Boathouse.instance.visualBoatEntity.position, reward, 0.5f, false);
            }
        }
        else
        {
            if (PhotonNetwork.OfflineMode)
                ObjectPool.createObject("Collectible", null, transform.position);
            else
                PhotonNetwork.Instantiate("Collectible", transform.position, Quaternion.identity, 0);
        }
    }

    /// <summary>
    /// Handles destruction that bypasses OnDead; List.Remove simply returns false for an item
    /// already removed.
    /// </summary>
    void OnDestroy()
    {
        TD.instance.enemyManager.enemies.Remove(this);
        TD.instance.airEntityManager.airEntities.Remove(this);
    }
}
