/*
 * Gives an AirEntity shooting. Awake reads base damage and attack interval from self.data.
 * RecalculateDamage builds the final dmg, attackSpeed and range from that data, flat bonuses and
 * multipliers. Each frame, entities that are not an EnemyEntity pick a target, turn toward it and
 * call TryToShoot. TryToShoot fires once the cooldown has passed and the ammo check succeeds.
 * Shoot rolls a critical hit and spawns a pooled bullet carrying the final damage. Nothing runs on
 * the TD island scene.
 */
using System.Collections.Generic;
using UnityEngine;
using NaughtyAttributes;
using WELRITRA;

//Put onto BlockEntity or EnemyEntity to make them shoot
//Requires a BlockEntity or EnemyEntity to be attached
public class ShootEntity : MonoBehaviour
{
    [Required("Requires a BlockEntity or EnemyEntity attached on the object!")]
    public AirEntity self;

    [ReadOnly]
    public float dmg = 5;
    [ReadOnly]
    public float attackSpeed = 1;
    [ReadOnly]
    public float range = 3;
    [Tooltip("The object to rotate to face toward enemy. For cannons, this is a child meshGroup. If null, will assign itself.")]
    public Transform objToRotate;

    public Transform bulletSpawnPosition;
    public AirEntity target
    {
        get { return self.target; }
    }
    [Tooltip("Whether to execute shoot logic. False for enemies as shoot logic is handled by EnemyEntity. True for turrets.")]
    public bool canShoot
    {
        get { return self is not EnemyEntity; }
    }
    public bool hasSomethingToShootAt
    {
        get { return self.target != null; }
    }

    public float attackSpeedMult = 1;
    public float damageMult = 1;
    public float rangeMult = 1;
    /// <summary>
    /// A critical hit multiplies the shot by this value, so 5 damage becomes 10.
    /// </summary>
    int criticalDamageMultiplier = 2;

    private void Reset()
    {
        self = GetComponent<AirEntity>();
        rangeCircle = transform.Find("RangeCircle");
        objToRotate = transform;
    }

    private void Awake()
    {
        if (Scenes.isTDIsland)
            return;

        // baseDmg keeps the unmodified data damage. RecalculateDamage always starts from it, so
        // repeated recalculations do not compound.
        baseDmg = dmg = self.data.damage;
        attackSpeed = self.data.attackSpeed;
        if (objToRotate == null)
        {
            objToRotate = transform;
        }
        if (bulletSpawnPosition == null)
        {
            bulletSpawnPosition = transform;
        }

        // The clip is set once here, so the plain audioSource.Play in Shoot plays shootSnd.
        if (audioSource)
        {
            audioSource.clip = shootSnd;
        }
    }

    [Header("Optional")]
    public Transform rangeCircle;
    /// <summary>
    /// Seconds since the last shot. It grows every frame even with no target, so the first shot at
    /// a new target can come at once.
    /// </summary>
    private float elapsed = 0;
    void Start()
    {
        RecalculateDamage(0);
    }

    //additiveFlatDamageBonus = flat damage bonus added after multipliers
    public int additiveFlatDamageBonus;

    //additiveRangeBonus = flat range bonus added after multipliers
    public float additiveRangeBonus;

    /// <summary>
    /// dmg is (5 + 0 + 0) * 2^2 * 1 = 20 for base 5, no bonuses, level 2 and damageMult 1.
    /// attackSpeed is the interval in seconds compared with elapsed, so an attackSpeedMult of 2
    /// halves it. A range of 3 with a +0.5 bonus gives 3.5, and the range circle is scaled to that
    /// on every axis.
    /// </summary>
    public void RecalculateDamage(int buildingLevel)
    {
        //Plus boathouse flat damage bonus
        float additiveFlatDamageForBoathouse = 0;
        {
            if (self.data.blockEntityType == EntityType.CannonBlock || self.data.blockEntityType == EntityType.BoathouseBlock) //Only cannons and boathouse blocks get boathouse upgrades
            {
                // With no Boathouse.instance the bonus is 0.
                additiveFlatDamageForBoathouse = Boathouse.instance != null ? BH.stats.additiveFlatDamageBonus : 0;
            }
        }


        dmg = (baseDmg + additiveFlatDamageBonus + additiveFlatDamageForBoathouse) * Mathf.Pow(2, buildingLevel) * damageMult;
        attackSpeed = self.data.attackSpeed / attackSpeedMult;
        range = (self.data.range + additiveRangeBonus)*rangeMult;
        if (rangeCircle != null)
        {
            rangeCircle.localScale = new Vector3(range, range, range);
        }
    }

    /// <summary>
    /// The flat bonuses and chances are overwritten, but attackSpeedMult and damageMult are
    /// multiplied, so each call compounds them. For example, Range level 2 gives +1 range and
    /// AmmoConsumption level 2 gives a depletion chance of 70. None of this reaches dmg or range
    /// until RecalculateDamage runs.
    /// </summary>
    void RecalculateLighthouseStats() 
    {
        int[] levels = Singleton<LighthouseCannon>.instance.levels;
        additiveFlatDamageBonus = levels[(int)LighthouseMenu.BulletDamage] * 2;
        additiveRangeBonus = levels[(int)LighthouseMenu.Range] * 0.5f;
        criticalChance = levels[(int)LighthouseMenu.CriticalChance]*10;
        ammoDepleteChance = 100 - levels[(int)LighthouseMenu.AmmoConsumption] * 15;
        attackSpeedMult *= Mathf.Pow(0.7f, levels[(int)LighthouseMenu.FireRate]);
        attackSpeedMult *= Mathf.Pow(3, levels[(int)LighthouseMenu.LaserCharging]);
        damageMult *= Mathf.Pow(0.5f, levels[(int)LighthouseMenu.LaserCharging]);
    }

    void Update()
    {
        if (Scenes.isTDIsland)
            return;


        elapsed += Time.deltaTime;
        if (canShoot)
        {
            //Set AirEntity target
            self.target = null;//Reset
            List<AirEntity> airEntitiesToShoot = GetTargetsToShootAt(true);
            if (airEntitiesToShoot.Count > 0)
            {
                self.target = airEntitiesToShoot[0]; //Set Target
            }

            ///Shoot directionally at target
            if (target != null)
            {
                // Using its own height keeps the rotation on the vertical axis only.
                Vector3 lookAtPos = new Vector3(target.transform.position.x, objToRotate.position.y, target.transform.position.z);
                objToRotate.LookAt(lookAtPos);

                TryToShoot(target);
            }
        }
    }

    /// <summary>
    /// The checks short-circuit in order. The inventory is only queried when an ammo type is set
    /// and the roll fails. With a depletion chance of 100 the roll (0 to 99) never passes. With 70,
    /// about 30% of shots skip the inventory check.
    /// </summary>
    bool CheckIfHasAmmo()
    {
        return (int)ammoType == -1 || //if no ammo specified
                Random.Range(0, 100) >= ammoDepleteChance //if depletion chance
                || Inventory.instance.CheckIfEnoughItems(ammoType, 1, false, true); //Check if ammo in inventory
    }

    /// <summary>
    /// Return a list of available targets to shoot at
    /// </summary>
    /// <param name="mustBeInRange"></param>
    /// <returns></returns>
    public List<AirEntity> GetTargetsToShootAt(bool mustBeInRange)
    {
        List<AirEntity> availableTargets = new List<AirEntity>();
        if (AirEntityManager.instance.airEntities.Count > 0)
        {
            // While the current target is alive this returns an empty list.
            if (target == null || target.isDead)
            {
                foreach (AirEntity airEntity in AirEntityManager.instance.airEntities)
                {
                    if (!airEntity.isDead) //If ae not dead yet, meets this building's targeting category, and in range
                    {
                        if (airEntity.data.category == self.data.categoryToTarget)
                        {
                            // Squared distances avoid a square root: range 3 accepts a squared
                            // distance up to 9.
                            if (!mustBeInRange || CheckIfInRange(airEntity.transform.position, transform.position, range))
                            {
                                availableTargets.Add(airEntity);
                            }
                        }
                    }
                }
            }
        }
        return availableTargets;
    }

    //Try to shoot target
    //fireable if: elapsed >= attackSpeed, damageable, has ammo if requires ammo
    //target: Towards this target
    public void TryToShoot(AirEntity target)
    {
        // The cooldown is tested first, so the ammo roll and inventory check only happen when a
        // shot is due. elapsed resets only when a shot fires.
        if (elapsed >= attackSpeed && !self.isDead && CheckIfHasAmmo())
        {
            elapsed = 0;
            Shoot(target);
        }
    }

    bool CheckIfInRange(Vector3 pos, Vector3 targetPos, float dist)
    {
        return (pos - targetPos).sqrMagnitude <= dist * dist;
    }

    [ReadOnly, Tooltip("If ammo is specified, this building will require ammo in Inventory.instance to be consumed before shooting.")]
    public ItemType ammoType = (ItemType)(-1);
    [ReadOnly()]
    public int ammoDepleteChance = 100;
    public int criticalChance;

    float baseDmg;
    public AudioClip shootSnd;
    public AudioSource audioSource;
    void Shoot(AirEntity ae)
    {
        if (self.animator)
            self.animator.Play("Attack");
        if (shootSnd && audioSource)
        {
            audioSource.Play();
        }

        if (ae != null)
        {
            // An integer roll of 0 to 99 against criticalChance, so 30 gives a 30% chance.
            bool isCriticalHit = Random.Range(0, 100) < criticalChance;
            float finalDmg = dmg;
            if (isCriticalHit)
            {
                finalDmg *= criticalDamageMultiplier;
            }
            
            // The bullet is pooled, unparented and placed at bulletSpawnPosition, which Awake sets
            // to this transform when it is unset.
            GameObject bullet = ObjectPool.createObject(self.data.bulletPrefab.name, null, bulletSpawnPosition.position);
            bullet.GetComponent<Bullet>().SetTarget(ae, finalDmg);
        }
    }
}
