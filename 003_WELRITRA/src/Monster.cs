/*
 * Runs a cave-scene combatant: the player when a ThirdPersonUserControl is assigned, an AI enemy
 * otherwise. Outside the cave scene the component disables itself. Start computes stats, caches
 * the original materials and binds the HP bar's zero event to Die. Update spaces attacks by
 * attackInterval and, for AI, either chases the aggro target or lets the Wanderer roam. An attack
 * triggers its animation at once, while EnableMovementCR deals the damage after attackDuration,
 * flashes the victim through UponHit and makes the attacker the victim's aggro target.
 */
using NaughtyAttributes;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.AI;
using UnityStandardAssets.Characters.ThirdPerson;

public class Monster : MonoBehaviour
{
    [Header("Stats")]
    public MonsterData monsterData;
    public delegate void OnDied();
    public delegate void OnHit();

    [ReadOnly]
    public int damage;
    /// <summary>
    /// Multiplier applied to a player's damage and maxHP after item bonuses; AI monsters keep their
    /// MonsterData values unscaled.
    /// </summary>
    public int statMult = 100;
    [ReadOnly]
    public int maxHP;
    [Tooltip("Minimum duration between attacks")]
    public float attackInterval = 1;
    bool isPlayer => tps != null;
    bool isAi => tps == null;
    public bool isDead { get; private set; }

    [Header("Components")]
    public BarScript hpBar;
    public Animator animator;
    public ThirdPersonUserControl tps;
    public PlayerScript playerScript;
    public NavMeshAgent agent;
    //----materials----
    SkinnedMeshRenderer[] skinnedMeshes;
    MeshRenderer[] meshes;
    /// <summary>
    /// One material array per skinned renderer, in the same order as skinnedMeshes, so
    /// RevertColorCR can restore each one by index after a hit flash.
    /// </summary>
    Material[][] defaultMats;
    Material[] defaultMeshMats;

    public Material flashWhiteMat;

    public bool autoAttack;

    [Header("Sounds")]
    public AudioClip hitSnd;
    public AudioClip deathSnd;

    public float attackDuration = .7f;
    float attackElapsed;
    public float range = 1;
    public LayerMask layerMask;
    public Color debugColor = new Color(1, 1, 0, .2f);

    /// <summary>
    /// Set on a Monster whenever it is damaged, pointing at the attacker, and cleared once that
    /// attacker is dead.
    /// </summary>
    public Monster aggroTargetToMoveToward;
    Wanderer wanderer;
    public Monster target;
    public bool isAttacking;

    public OnHit onHit;
    public OnDied onDied;

    void Start()
    {
        hpBar.gameObject.SetActive(false);

        //retry for clone machine ai
        if (animator == null)
        {
            if (Application.isEditor)
            {
                Debug.LogWarning(name + " does not have Animator assigned. Will auto-assign at runtime");
            }
            // Falls back to a child Animator when none was assigned; the warning is logged only in
            // the editor.
            animator = GetComponentInChildren<Animator>();
        }

        if (!Scenes.isCaveScene)
        {
            hpBar.gameObject.SetActive(false);
            this.enabled = false;
            return;
        }


        if (Scenes.isCaveScene && isPlayer)
        {
            gameObject.layer = 11; //set player layer to player
            // The player's stats depend on carried items, so they are recomputed whenever an item
            // type is added to or removed from the inventory.
            Inventory.instance.onItemTypeAddedOrRemoved += RecalculateStats;
        }

        RecalculateStats();

        skinnedMeshes = GetComponentsInChildren<SkinnedMeshRenderer>();
        meshes = GetComponentsInChildren<MeshRenderer>();
        defaultMats = new Material[skinnedMeshes.Length][];
        for (int i = 0; i < defaultMats.Length; i++)
        {
            defaultMats[i] = skinnedMeshes[i].sharedMaterials;
        }
        defaultMeshMats = new Material[meshes.Length];
        for (int i = 0; i < defaultMeshMats.Length; i++)
        {
            defaultMeshMats[i] = meshes[i].sharedMaterial;
        }

        animator = GetComponentInChildren<Animator>();

        // The bar starts full at the freshly computed maxHP, and its zero event is what calls Die.
        hpBar.setValues(maxHP, maxHP);
        hpBar.onHealthReachZero = Die;

        if (tps)
        {
            GetComponentInChildren<Weapons>().UpdateWeaponInCaveScene();
        }

        wanderer = GetComponent<Wanderer>();
    }

    [ContextMenu("RecalculateStats")]
    public void RecalculateStats()
    {
        // Each call starts again from the MonsterData base, so repeated calls do not stack
        // bonuses.
        damage = monsterData.damage;
        maxHP = monsterData.maxHP;
        if (isPlayer)
        {
            int toolsDamageBonus = 0;
            int escortsMaxHPBonus = 0;
            // Only the strongest Tool and the strongest PetEscort count, not their sum. Example:
            // base damage 5 with tools of 3 and 7, and statMult 100, gives (5 + 7) × 100 = 1200.
            foreach (Item item in Inventory.instance.items)
            {
                if (item.itemData == null) { item.itemData = Inventory.instance.getItemData(item.itemType); }
                if (item.itemData.itemCategory == ItemCategory.Tool)
                {
                    toolsDamageBonus = Mathf.Max(item.itemData.damage, toolsDamageBonus);
                }

                if (item.itemData.itemCategory == ItemCategory.PetEscort)
                {
                    escortsMaxHPBonus = Mathf.Max(item.itemData.maxHP, escortsMaxHPBonus);
                }
            }

            damage += toolsDamageBonus;
            maxHP += escortsMaxHPBonus;

            //apply globals
            damage *= statMult;
            maxHP *= statMult;
        }
    }

    /// <summary>
    /// Registered as a fade-to-black callback when the player dies; it refills the bar, clears
    /// isDead and returns the animator to Grounded.
    /// </summary>
    public void ReviveAndSetToFullHealth()
    {
        hpBar.refill();
        isDead = false;
        playerScript.character.UpdateAbilityToMove();
        animator.Play("Grounded");
    }

    void Update()
    {
        if (isDead) { return; }

        // attackElapsed is reset only in Attack, so after a hit lands the next attack waits for
        // attackInterval, while a scan that finds nothing is retried every frame.
        attackElapsed += Time.deltaTime;
        if (Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.X) || Input.GetMouseButton(0) || autoAttack)
        {
            if (attackElapsed >= attackInterval)
            {
                TryToAttack();
            }
        }

        if (isAi)
        {
            //we follow the aggro target if there is one, otherwise wander nearby
            wanderer.canWander = false;
            if (aggroTargetToMoveToward != null)
            {
                transform.LookAt(aggroTargetToMoveToward.transform.position);
                // Stops 0.1 inside attack range so the target falls within the attack sphere; with
                // range 1 the agent halts at 0.9 units.
                if (Vector3.Distance(transform.position, aggroTargetToMoveToward.transform.position) <= range - .1f)
                {
                    agent.isStopped = true;
                    agent.velocity = Vector3.zero;
                }
                else
                {
                    agent.isStopped = false;
                    agent.SetDestination(aggroTargetToMoveToward.transform.position);
                }

                // Dropping a dead target here sends the AI back to wandering on the next frame.
                if (aggroTargetToMoveToward.isDead)
                {
                    aggroTargetToMoveToward = null;
                }
            }
            else
            {
                agent.isStopped = false;
                wanderer.canWander = true;
            }

        }
    }

    [Button]
    void Setdest()
    {
        agent.SetDestination(Random.insideUnitSphere * 2 + transform.position);
    }

    void TryToAttack()
    {
        target = null;
        // With a one-collider buffer, at most one Monster is hit per attack. The sphere is centred
        // range/2 ahead with radius range/2, so range 1 covers from this monster's position to 1
        // unit ahead.
        Collider[] hitColliders = new Collider[1];
        int size = Physics.OverlapSphereNonAlloc(transform.position + transform.forward * range / 2, range / 2, hitColliders, layerMask);
        for (int i = 0; i < size; i++)
        {
            Monster monster = hitColliders[i].GetComponent<Monster>();
            if (monster != null)
            {
                if (!monster.isDead)
                {
                    Attack(monster);
                }
            }
            else
            {
                print(hitColliders[i].name + " is being attacked but it has no <Monster> component.\nMaybe it is assigned to a layer that shouldnt be included in this LayerMask");
            }
        }
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = debugColor;
        Gizmos.DrawSphere(transform.position + transform.forward * range / 2, range / 2);
    }

    void Attack(Monster target)
    {
        if (!target.isDead)
        {
            this.target = target;

            attackElapsed = 0;
            animator.SetTrigger("Attack");

            if (isPlayer)
            {
                tps.canMove = false;
                isAttacking = true;
                playerScript.character.UpdateAbilityToMove();
            }

            StartCoroutine(EnableMovementCR());
        }
    }

    IEnumerator EnableMovementCR()
    {
        // Damage lands after this wait and goes to whatever the target field holds when the wait
        // ends.
        yield return new WaitForSeconds(attackDuration);

        if (isPlayer)
        {
            tps.canMove = true;
            isAttacking = false;
            playerScript.character.UpdateAbilityToMove();
        }

        if (target != null)
        {
            // Damage is applied through the target's HP bar, whose zero event the target's Start
            // bound to Die.
            target.hpBar.takeDamage(damage);
            target.hpBar.gameObject.SetActive(true);
            target.UponHit(this);
            target.aggroTargetToMoveToward = this; //monster will focus on this guy

            if (isPlayer)
            {
                // Damage number style 0 is used for hits dealt by the player, 1 for all others.
                SpawnDamageNumbers.instance.Spawn(0, damage.ToString(), target.transform.position + new Vector3(0, .1f, 0));
            }
            else
            {
                SpawnDamageNumbers.instance.Spawn(1, damage.ToString(), target.transform.position + new Vector3(0, .1f, 0));
            }
        }
    }

    [Button]
    void Die()
    {
        if (isDead)
        {
            return;
        }

        isDead = true;
        onDied?.Invoke();
        if (isPlayer)
        {
            animator.CrossFade("PassedOut", .2f);
            tps.GetComponent<Character>().UpdateAbilityToMove();

            //fade out screen
            FadeBlackscreen.instance.FadeToBlack(5);
            // Revive and respawn are queued for when the fade to black finishes, and the player
            // object is kept rather than destroyed.
            FadeBlackscreen.instance.onFadeToBlack += ReviveAndSetToFullHealth;
            FadeBlackscreen.instance.onFadeToBlack += RespawnPlayerCave.instance.Respawn;
            return;
        }

        AudioPlayer.PlaySound(deathSnd);

        //spawn a reward
        foreach (RewardData reward in monsterData.rewards)
        {
            // dropChance is a percentage: a roll from 0 to 100 at or below it drops the reward. A
            // dropChance of 25 drops about a quarter of the time; 100 drops every time.
            if (Random.Range(0f, 100f) <= reward.dropChance)
            {
                SpawnReward(reward);
            }
        }

        if (monsterData.type == MonsterData.MonsterType.KingSlime)
        {
            AchievementManager.instance.GainAchievement(AchievementType.KillKingSlime);
        }

        Destroy(gameObject);
    }

    /// <summary>
    /// spawn xp, item or whatever
    /// </summary>
    void SpawnReward(RewardData reward)
    {
        // Rewards come from the pool under the same parent, half a unit above, with the amount
        // truncated to an int.
        Collectible col = ObjectPool.createObject("Collectible2D", transform.parent, transform.position + new Vector3(0, .5f, 0)).GetComponent<Collectible>();
        col.SetItemType(reward.itemData, (int)reward.amount);
    }

    public void UponHit(Monster attacker)
    {
        AudioPlayer.PlaySound(hitSnd);

        // Every material slot is swapped for the flash material; RevertColorCR restores the cached
        // originals 0.1 seconds later.
        foreach (SkinnedMeshRenderer sr in skinnedMeshes)
        {
            var temp = new Material[sr.sharedMaterials.Length];
            for (int i = 0; i < temp.Length; i++)
            {
                temp[i] = flashWhiteMat;
            }
            sr.materials = temp;
        }
        foreach (MeshRenderer mr in meshes)
        {
            mr.material = flashWhiteMat;
        }
        onHit?.Invoke();

        StartCoroutine(RevertColorCR());
    }

    IEnumerator RevertColorCR()
    {
        yield return new WaitForSeconds(.1f);

        // Restores by index, so skinnedMeshes and defaultMats must keep the order set in Start.
        for (int i = 0; i < skinnedMeshes.Length; i++)
        {
            skinnedMeshes[i].materials = defaultMats[i];
        }

        for (int i = 0; i < meshes.Length; i++)
        {
            meshes[i].material = defaultMeshMats[i];
        }
    }
}
