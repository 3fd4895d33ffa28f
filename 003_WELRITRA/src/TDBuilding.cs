/*
 * Tower-defense building placed on a grid cell. Awake takes BuildingData from a BuildingScript
 * when unset, turns non-engine buildings and subscribes Die to onDeath. Start registers the
 * building with TDBuildingManager, links it to its grid cell and computes stats. This is skipped
 * in the game scene, where it disables itself, and for ghosts. During battle, Update fires a
 * pooled bullet every attackInterval. Red enemy bullets hitting it deal damage, with a critical
 * chance. Losing the Air_Engine loses the game; any other building is deleted.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using WELRITRA;

public class TDBuilding : AirEntity
{
    [Header("Base Stats")]
    public bool canAttack = true;
    [Header("ReadOnlyStats")]
    public TDGridButton gridButton;


    private float elapsed;
    public GameObject bulletPrefab;
    public BuildingData buildingData;

    private int bulletLives;

    public bool isGhost;

    /// <summary>
    /// Level 0 costs 5 and level 2 costs 15.
    /// </summary>
    public int UpgradeCost
	{
		get { return (level + 1) * 5; }
	}
    /// <summary>
    /// With data damage 5, attack speed 1 and level 2: dmg is 20, attackInterval is 1 / 1.2 ≈ 0.833
    /// s and maxHP is base + 50. The interval never drops below 0.05 s.
    /// </summary>
    public void RecalculateStats()
    {
        dmg = data.damage * Mathf.Pow(2, level);
        attackInterval = data.attackSpeed / (1 + (level * 0.1f));

        maxHP = data.maxHealth + 25*level;
        knockback = data.knockback;

        if (attackInterval < .05f)
            attackInterval = .05f;

        //AirEngine upgrades
        if (buildingData.buildingType == BuildingType.Air_Turret)
        {
            TDUpgrade tank = new TDUpgrade(UpgType.Tank);
            //Tank
            maxHP += tank.var1;
            dmg -= tank.var2;

        }
        if (buildingData.buildingType == BuildingType.Laser_Turret)
        {
            TDUpgrade tank = new TDUpgrade(UpgType.Tank);
            //Tank
            float hpincreaser = tank.var1;
            float dmgdecreaser = tank.var2;
        }

        //ElectricTurret
        if (buildingData.buildingType == BuildingType.Electric_Turret)
        {
            stunDuration = .5f;
            knockback = new TDUpgrade(UpgType.Knockback).var1;
            // var1 is a percentage: 25 turns the 0.5 s stun into 0.625 s.
            stunDuration *= 1+ new TDUpgrade(UpgType.Stunner).var1 / 100f;//1.25 means 125% (1.25-1)*100
        }
        if (buildingData.buildingType == BuildingType.Beam_Turret)
        {
            // The Pass_Through value is truncated to an int before being added to the data's
            // bullet lives.
            bulletLives = data.bulletLives + (int)new TDUpgrade(UpgType.Pass_Through).var1;
        }
    }
    public void Upgrade()
    {
        // Raises the level only; it charges no cost.
        level++;
        RecalculateStats();
    }

    public override void Awake()
    {
        base.Awake();

        BuildingScript scr = GetComponent<BuildingScript>();
        if (scr)
        {
            if (buildingData == null) //Building data may already be assigned in inspector
            {
                buildingData = scr.data;
            }
            // Outside the game scene the BuildingScript is switched off.
            if(!Scenes.isGameScene)
                scr.enabled = false;
        }

        if (buildingData.buildingType != BuildingType.Air_Engine)
        {
            transform.eulerAngles = new Vector3(0, 90, 0);
            // Assumes a child named VisualEntity; if it is missing, Find returns null and this
            // line throws.
            transform.Find("VisualEntity").localEulerAngles = new Vector3(0, 0, 0);
        }

        onDeath += Die;
    }
    public void Delete()
	{
        // Deselecting first keeps the info panel from holding a destroyed building.
        if (TDBuildingManager.instance.tdInfoPanel.building == this)
        {
            TDBuildingManager.instance.DeselectBuilding();
        }
		TDBuildingManager.instance.buildings.Remove(this);
		Destroy(gameObject);
	}

    public override void Start()
    {
        base.Start();

        if (Scenes.isGameScene)
        {
            enabled = false;
            return;
        }
        // ConvertToGhost runs right after Instantiate, before Start, so ghosts are never
        // registered or placed on the grid.
        if (isGhost)
            return;
        TDBuildingManager.instance.buildings.Add(this);

        //Convert position to grid
        TDGridButton gb = TDBuildingManager.instance.GetGridAtPosition(transform.position);
        // The building must sit within 0.1 units of a grid cell; otherwise gb is null and this
        // throws.
        gb.building = this;
        gridButton = gb;

        RecalculateStats();
    }
    public override void Update()
    {
        base.Update();

        elapsed += Time.deltaTime;
        if (elapsed >= attackInterval && TDIsland.instance.isInBattle && canAttack)
        {
            elapsed = 0;
            Shoot(); 
        }
    }

    public void ConvertToGhost()
	{
        isGhost = true;
        enabled = false;
        foreach (MeshRenderer mr in GetComponentsInChildren<MeshRenderer>())
		{
            mr.material = TDBuildingManager.instance.ghostBlueMat;
		}
        gameObject.layer = LayerMask.NameToLayer("Default");
	}

    void Shoot()
    {
        TDBullet bullet = ObjectPool.createObject(bulletPrefab.name, null, transform.position).GetComponent<TDBullet>();
        // Bullets always travel along +x at 5 units per second, whatever the building's rotation.
        bullet.rb.linearVelocity = new Vector3(5, 0, 0);
        bullet.dmg = dmg;
        bullet.knockback = knockback;
        bullet.stunDuration = stunDuration;
        bullet.lives = bulletLives;
        if (data.shootSound != null)
            GetComponent<AudioSource>().PlayOneShot(data.shootSound);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("TDBulletRed"))
        {
            TDBullet b = other.GetComponent<TDBullet>();

            //Crits
            float critChance = new TDUpgrade(UpgType.Criticals).var1;
            // critChance is a percent against a roll of 0 to 99.
            if (UnityEngine.Random.Range(0, 100) < critChance)
            {
                // The crit doubles the hit taken; an enemy bullet has one life and gets its dmg
                // anew at each shot, so the doubling does not stack.
                b.dmg *= 2;
                b.isCrit = true;
            }
            else
			{
                b.isCrit = false;
			}
                TakeDamage(b.dmg, true);
            // Each hit uses up one life. At zero the bullet leaves the enemy manager's list and
            // returns to the pool.
            b.lives--;
            if (b.lives <= 0)
            {
                TDEnemyManager.instance.bullets.Remove(b);
                ObjectPool.instance.PoolObject(other.gameObject);
            }
        }
    }

    void Die()
    {
        // The engine is not deleted; it ends the game through TDIsland.Lose.
        if (buildingData.buildingType == BuildingType.Air_Engine)
		{
            print("Lost");
            TDIsland.instance.Lose();
            return;
        }
        Delete();
    }
}
