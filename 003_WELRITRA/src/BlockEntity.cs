/*
 * Turns a building or placed object into a targetable air entity. Awake caches the BuildingEntity
 * and every ShootEntity on the same object, then hooks upgrades to stat recalculation and death to
 * removal. Start registers non-ghost blocks in the shared air-entity list and applies their stats;
 * ghost blocks lose their shooter and this component instead. OnDestroy takes the block back out
 * of that list. On the TD island scene nothing runs, because Awake and Start both return early
 * there.
 */
using System.Collections.Generic;
using UnityEngine;
using WELRITRA;

public class BlockEntity : AirEntity
{
    /// <summary>
    /// Holds an empty array until Awake fills it, and stays empty on the TD island scene.
    /// </summary>
    public ShootEntity[] shootEntities { get; private set; } = new ShootEntity[0];
    BuildingEntity bs;

    public override void Awake()
    {
        if (Scenes.isTDIsland)
            return;

        base.Awake();

        bs = GetComponent<BuildingEntity>();
        shootEntities = GetComponents<ShootEntity>();

        bs.onUpgraded += RecalculateStats;
        this.onDeath += OnDead;
    }

    public override void Start()
    {
        if (Scenes.isTDIsland)
            return;

        base.Start();
        if (!bs.isGhost)
        {
            TD.instance.airEntityManager.airEntities.Add(this);
            RecalculateStats();
        }
        else
        {
            Destroy(GetComponent<ShootEntity>());
            Destroy(this);
        }
    }

    public void RecalculateStats()
    {
        foreach (var shootEntity in shootEntities)
        {
            shootEntity.RecalculateDamage(bs.level);
        }

        // Boathouse HP is rebuilt from the base value each time. For example, base 10 with two
        // non-roguelike objects boosting 3 and 0 gives 10 + 1 + 3 + 1 + 0 = 15.
        if (data.blockEntityType == EntityType.BoathouseBlock)
        {
            maxHP = data.maxHealth;
            foreach (PlaceableObject po in PlaceObjects.instance.placeableObjects)
            {
                if (!po.isRoguelike)
                    maxHP += 1;
                maxHP += po.maxHPBoost;
            }
        }
    }

    void OnDead()
    {
        // The branches are tested in order, so a BuildingScript goes through the building manager
        // even if its data type is the boathouse block.
        if (bs is BuildingScript)
        {
            Toolbox.instance.buildingManager.ForcefullyDeleteBuilding(bs as BuildingScript);
        }
        else if (data.blockEntityType == EntityType.BoathouseBlock)
        {
            Singleton<BoathouseDestroyedCinematic>.instance.PlayCinematic();
        }
        else if (bs is PlaceableObject)
        {
            PlaceObjects.instance.TryToDeleteObject(bs as PlaceableObject);
        }
    }

    private void OnDestroy()
    {
        TD.instance.airEntityManager.airEntities.Remove(this);
    }
}
