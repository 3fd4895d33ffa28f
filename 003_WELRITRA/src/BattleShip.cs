/*
 * Models one side of a ship battle. It keeps a list of parts, and each part is paired by index
 * with a model spawned at the matching slot transform. Stats are summed from the parts, and health
 * and stamina regenerate every frame. Attacks and heals spend stamina; projectiles come from an
 * object pool and carry the part's damage and stun. On death it plays an explosion, pays gold if
 * the enemy died, and hands control back to BattleshipManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BattleShip : MonoBehaviour
{
    [Header("Components")]
    public ShipAttackAI shipAttackAi;
    public Transform partPositionsGroup;

    [Header("Other References")]
    public float partScale = 0.3f;
    public Cannonball cannonballPrefab, bombPrefab;
    public bool isPlayer, allowInput;

    [Space(20)]
    public List<GameObject> partObjects = new List<GameObject>();
    /// <summary>
    /// Parallel to partObjects: index i in both lists refers to the same part, and Shoot relies on
    /// that pairing.
    /// </summary>
    public List<ShipPart> shipParts = new List<ShipPart>();
    [Header("Stats")]
    public int level = 1;
    public float maxHp = 100;
    public float hpRegenPerSec;
    public float staminaRegenPerSec = 5;
    public float maxBp = 100;

    [Header("Death")]
    public bool isDead { get; private set; }
    public GameObject bigExplosion;
    public RotateScript rotateScript;

    [Header("Auto assigned")]
    public Transform[] partPositions;
    public float health;
    public float stamina;
    /// <summary>
    /// Seconds of stun left; while above zero, stamina does not regenerate.
    /// </summary>
    float durationStunned;

    public void Refill()
    {
        isDead = false;
        health = maxHp;
        stamina = maxBp;
    }

    void Awake()
    {
        var partPositionsList = partPositionsGroup.GetComponentsInChildren<Transform>().ToList();
        // GetComponentsInChildren returns the group's own transform first, so dropping index 0
        // leaves only the child slot transforms.
        partPositionsList.RemoveAt(0);
        partPositions = partPositionsList.ToArray();

        // A disabled behaviour gets no Start or Update calls, so the whole ship stays inert when
        // the save has no battleships.
        if (!Main.instance.gameData.hasBattleships)
            enabled = false;
    }
    void Start()
    {
        if(isPlayer && Main.instance.gameData.hasBattleships)
        {
            // Starting loadout of seven parts; partPositions needs at least seven slots or
            // AddShipPart indexes past the array.
            AddShipPart(new ShipPart(ShipPartType.Cannon, 1));
            AddShipPart(new ShipPart(ShipPartType.Cannon, 1));
            AddShipPart(new ShipPart(ShipPartType.Bomb, 1));
            AddShipPart(new ShipPart(ShipPartType.Repair_Kit, 1));
            AddShipPart(new ShipPart(ShipPartType.Hull, 1));
            AddShipPart(new ShipPart(ShipPartType.Support_Crew, 0));
            AddShipPart(new ShipPart(ShipPartType.Locked, 0));
        }
        // Stats are recalculated before Refill so health and stamina start at the new maxima.
        RecalculateStats();
        Refill();
    }
    public void AddShipPart(ShipPart part)
    {
        shipParts.Add(part);
        // After the Add, Count - 1 is the new part's index, so the third part added spawns at
        // partPositions[2].
        GameObject instance = Instantiate(part.data.prefab, partPositions[shipParts.Count - 1].position, partPositions[shipParts.Count - 1].rotation, transform);
        instance.transform.localScale = new Vector3(partScale, partScale, partScale);
        partObjects.Add(instance);
    }
    public void RemoveShipPart(ShipPart part)
    {
        // Stops at the first match, so at most one entry is removed.
        for (int i = 0; i < shipParts.Count; i++)
            if (shipParts[i] == part)
            {
                RemoveShipPart(i);
                return;
            }
    }
    public void RemoveShipPart(int i)
    {
        // Removing the same index from both lists keeps shipParts and partObjects aligned.
        shipParts.RemoveAt(i);
        Destroy(partObjects[i]);
        partObjects.RemoveAt(i);
    }

    public void TakeDamage(float dmg)
    {
        health -= dmg;
        // The isDead check keeps further hits after death from calling Die again; health can keep
        // going below zero.
        if (health <= 0 && !isDead)
            Die();
    }
    public void Stun(float stunDuration)
    {
        // Stuns add up: two 1.5 second stuns leave the ship stunned for 3 seconds.
        durationStunned += stunDuration;
    }

    void Update()
    {
        // Health keeps regenerating during a stun; only stamina is paused.
        health += Time.deltaTime * hpRegenPerSec;

        if (durationStunned <= 0) //is not stunned
            stamina += Time.deltaTime * staminaRegenPerSec;
        else
            durationStunned -= Time.deltaTime;

        // Clamping after regeneration keeps both pools at their maxima; a heal can overshoot until
        // the next frame clamps it.
        if (health > maxHp)
            health = maxHp;
        if (stamina > maxBp)
            stamina = maxBp;

        if (allowInput)
        {
            if (Input.GetKeyDown(KeyCode.Space))
                TryToShootCannonballs();
            if (Input.GetKeyDown(KeyCode.Q))
                TryToUseBomb();
            if (Input.GetKeyDown(KeyCode.E))
                TryToHeal();
        }
    }
    public void TryToShootCannonballs()
    {
        // All cannons fire together or none do: two cannons costing 10 each need 20 stamina in one
        // go.
        float bpCost = 0;
        foreach (ShipPart part in shipParts)
            if (part.type == ShipPartType.Cannon)
                bpCost += part.bpCost;

        // Counts every part, not just cannons, so Shoot gets the part's real index into shipParts
        // and partObjects.
        int partIndex = 0;
        if (stamina >= bpCost)
        {
            stamina -= bpCost;

            foreach (ShipPart part in shipParts)
            {
                if (part.type == ShipPartType.Cannon)
                    Shoot(partIndex);
                partIndex++;
            }
        }
    }
    void Shoot(int partIndex)
    {
        ShipPart shipPart = shipParts[partIndex];
        // The pool is looked up by prefab name, so the pooled objects must share the prefab names.
        var name = shipPart.type == ShipPartType.Cannon ? cannonballPrefab.name : bombPrefab.name;
        ObjectPool.createObject("LiquidMuzzleWaterClear", null, partObjects[partIndex].transform.position);
        var instance = ObjectPool.createObject(name, null, partObjects[partIndex].transform.position);
        var cannonball = instance.GetComponent<Cannonball>();
        cannonball.damage = shipPart.dmg;
        cannonball.isPlayer = isPlayer;
        cannonball.stunDuration = shipPart.stunDuration;
        // Player shots get a positive speed and enemy shots a negative one, so the two sides fire
        // in opposite directions; Abs makes this independent of the sign a reused pooled instance
        // still has.
        cannonball.speed = (isPlayer ? Mathf.Abs(cannonball.speed) : -Mathf.Abs(cannonball.speed));
    }
    public void TryToUseBomb()
    {
        int partIndex = 0;
        foreach (ShipPart part in shipParts)
        {
            // Each bomb is checked on its own, so with enough stamina for one of two bombs, only
            // the first fires.
            if (part.type == ShipPartType.Bomb && stamina >= part.bpCost)
            {
                stamina -= part.bpCost;
                Shoot(partIndex);
            }
            partIndex++;
        }
    }
    public void TryToHeal()
    {
        // Costs a flat 30 stamina; with no repair kits the heal is 0 HP but the stamina is still
        // spent.
        if (stamina >= 30)
        {
            stamina -= 30;
            float healAmount = 0;
            foreach (ShipPart part in shipParts)
                if (part.type == ShipPartType.Repair_Kit)
                    healAmount += part.hpRestored;
            health += healAmount;
            if (isPlayer)
                MessageScript.instance.displayMessage("Healed " + healAmount + " HP", 2);
            else
                MessageScript.instance.displayMessage("Enemy healed " + healAmount + " HP", 2);
        }
    }

    void HideExplosion()
    {
        rotateScript.enabled = false;
        bigExplosion.SetActive(false);
        transform.rotation = Quaternion.identity;
    }
    void Die()
    {
        isDead = true;
        rotateScript.enabled = true;
        bigExplosion.SetActive(true);
        // HideExplosion stops the spin and resets the ship's rotation to identity.
        Invoke("HideExplosion", 3); //turns off after 3 seconds
        if (isPlayer)
        {
            MessageScript.instance.displayMessage("Your boat was destroyed!", 2);

            PopupBox.instance.OpenPopup("You managed to flee but lost 0 gold", "Defeat!", "Battle again", "Upgrade Ship", "", 1);
        }
        else
        {
            // Uses the enemy ship's level: level 1 pays 50 gold, level 3 pays 200.
            int killReward = Mathf.RoundToInt(25f * Mathf.Pow(2f, BattleshipManager.instance.enemyBattleship.level));
            Game.current.gold += killReward;
            MessageScript.instance.displayMessage("Enemy boat destroyed!", 2);
            PopupBox.instance.OpenPopup("Gained " + killReward + " gold", "Victory!", "Battle again", "Upgrade Ship", "", 1);
        }
        BattleshipManager.instance.EndBattle();
        // These listeners let the popup's two buttons start a new battle or reopen the upgrade
        // panel.
        PopupBox.instance.button0.onClick.AddListener(() => BattleshipManager.instance.StartBattle());
        PopupBox.instance.button1.onClick.AddListener(() => BattleshipManager.instance.battleshipPanel.SetActive(true));
    }

    public void RecalculateStats()
    {
        if (!isPlayer)
        {
            //reset ship
            for (int i = shipParts.Count, j = 0; j < i; j++)
                RemoveShipPart(0);
            AddShipPart(new ShipPart(ShipPartType.Cannon, level));
            // At level 4 the enemy gets a cannon at level 4, a second cannon at level 2, a bomb at
            // 4, a hull at 2 and a support crew at 1; at level 1 the hull is floored to level 1.
            if (level >= 4) AddShipPart(new ShipPart(ShipPartType.Cannon, level - 2));
            AddShipPart(new ShipPart(ShipPartType.Bomb, level));
            AddShipPart(new ShipPart(ShipPartType.Hull, Mathf.Max(level / 2, 1)));
            AddShipPart(new ShipPart(ShipPartType.Support_Crew, 1));
        }

        // Health comes only from parts; stamina starts from a base regen of 25 and a base max of
        // 100 before part bonuses.
        maxHp = 0;
        hpRegenPerSec = 0;
        staminaRegenPerSec = 25;
        maxBp = 100;

        foreach (ShipPart part in shipParts)
        {
            maxHp += part.hp;
            maxBp += part.bp;
            hpRegenPerSec += part.hpRegen;
            staminaRegenPerSec += part.staRegen;
        }

        if (!isPlayer)
        {
            // Early enemies are weakened: level 1 halves max HP and stamina regen, level 2 divides
            // both by 1.5.
            if (level == 1)
            {
                maxHp /= 2;
                staminaRegenPerSec /= 2;
            }
            else if (level == 2)
            {
                maxHp /= 1.5f;
                staminaRegenPerSec /= 1.5f;
            }
        }

        maxHp = Mathf.RoundToInt(maxHp);
        maxBp = Mathf.RoundToInt(maxBp);

        // Creates the save's 32-slot upgrade array on first use.
        if (Game.current.shipUpgrades == null)
            Game.current.shipUpgrades = new int[32];
    }
    
}
