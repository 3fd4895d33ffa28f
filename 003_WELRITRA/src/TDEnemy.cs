/*
 * Advances along its forward direction until its x drops to 6, and fires bullets toward negative x
 * on a level-scaled interval once x is 10 or less. Green bullets entering its trigger deal damage,
 * optional stun and knockback, spend one bullet life and pop a floating text. Die, hooked to the
 * inherited onDeath event, pays atoms plus the Scavenger bonus, notifies TDEnemyManager and
 * destroys the object.
 */
using UnityEngine;
using NaughtyAttributes;
using Cinemachine;
using WELRITRA;

public class TDEnemy : AirEntity
{
    public Animator skinnedMeshAnimator;
    private float elapsed;
    public GameObject bulletPrefab;

    private float range = 4;

    public void RecalculateDamage()
    {
        // Example: level 2 and data.damage 3 give dmg 9; data.attackSpeed 1 gives 1 - 3 * 0.05 =
        // 0.85 seconds, and high levels are clamped at 0.05.
        dmg = (level + 1) * data.damage;
        attackInterval = data.attackSpeed - (level + 1) * 0.05f;

        if (attackInterval < 0.05f)
        {
            attackInterval = 0.05f;
        }
    }

    public override void Start()
    {
        base.Start();
        // Runs after base.Start, so it reads level and data as the base class leaves them.
        RecalculateDamage();

        if (skinnedMeshAnimator == null)
        {
            // The fallback expects a SkinnedMeshRenderer in the children with an Animator on the
            // same object; without the renderer this throws.
            skinnedMeshAnimator = GetComponentInChildren<SkinnedMeshRenderer>().GetComponent<Animator>();
        }

        // Die runs whenever onDeath is raised.
        onDeath += Die;
    }

    public override void Update()
    {
        base.Update();
        elapsed += Time.deltaTime;

        // The timer also runs while the enemy is beyond x 10, so it can fire as soon as it crosses
        // that line if a full interval has passed.
        if (elapsed >= attackInterval && transform.position.x <= 10)
        {
            elapsed = 0;
            Shoot();
        }

        if (stunStatusDuration > 0)
        {
            stunStatusDuration -= Time.deltaTime;
        }

        // Movement halts at x 6 and while stunned; the stun counts down in scaled frame time just
        // above.
        if (transform.position.x > 6 && stunStatusDuration <= 0)
        {
            transform.position += transform.forward * Time.deltaTime * data.moveSpeed;
        }
    }

    private bool CheckIfNearTarget()
    {
        if (Physics.Raycast(transform.position, transform.forward, out RaycastHit hit, range))
        {
            Debug.Log(name + "'s raycast hit: " + hit.collider.name);
            return true;
        }

        return false;
    }

    public void OnHit()
    {
    }

    private void Shoot()
    {
        GameObject b = ObjectPool.createObject(bulletPrefab.name, null, transform.position);
        TDBullet bulletScript = b.GetComponent<TDBullet>();
        // Bullets fly at 4 units per second toward negative x, whatever the enemy's facing, and
        // carry one life.
        bulletScript.rb.linearVelocity = new Vector3(-4, 0, 0);
        bulletScript.dmg = dmg;
        bulletScript.lives = 1;
    }

    private void FlashWhite()
    {
        skinnedMeshAnimator.Play("FlashWhiteAnim", -1, 0f);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("TDBulletGreen"))
        {
            TDBullet tdBullet = other.GetComponent<TDBullet>();
            TakeDamage(tdBullet.dmg, false);

            if (tdBullet.stunDuration > 0)
            {
                Stun(tdBullet.stunDuration);
            }

            // Knockback adds to x, pushing the enemy away from the x 6 stop line it moves toward.
            transform.position += new Vector3(tdBullet.knockback, 0, 0);

            if (skinnedMeshAnimator != null)
            {
                FlashWhite();
            }
            else
            {
                Debug.LogError(name + "'s skinnedMeshAnimator is null");
            }

            tdBullet.lives -= 1;

            // The bullet goes back to the pool and leaves the manager's list only when its lives
            // reach zero.
            if (tdBullet.lives <= 0)
            {
                TDEnemyManager.instance.bullets.Remove(tdBullet);
                ObjectPool.instance.PoolObject(other.gameObject);
            }

            if (hp > 0)
            {
                // Integer Random.Range excludes the upper bound, so 20 of the 100 values show a
                // phrase instead of the damage number.
                if (Random.Range(0, 100) < 20)
                {
                    string[] phrases = new string[]
                    {
                        "Ouch!",
                        "Stop that!",
                        ":(",
                        "Ow",
                        "My wing!",
                        "Oof",
                        "Help"
                    };

                    ObjectPool.createText(phrases[Random.Range(0, phrases.Length)], transform.position);
                }
                else if (hp > 0)
                {
                    if (tdBullet.isCrit)
                    {
                        ObjectPool.createText("<color=yellow>" + tdBullet.dmg.ToString() + "!</color>", transform.position);
                    }
                    else
                    {
                        ObjectPool.createText(tdBullet.dmg.ToString(), transform.position);
                    }
                }
            }

            OnHit();
        }
    }

    private void Die()
    {
        // Example: data.reward 3 with Scavenger at level 2 gives 3 + 2 * 1 = 5 atoms.
        int moneyReward = data.reward + (int)new TDUpgrade(UpgType.Scavenger).var1;
        Game.current.atoms += moneyReward;

        ObjectPool.createText("+5 <sprite name=Nylon>", transform.position + new Vector3(0, 0.5f, 0));
        ObjectPool.createObject("FlyToOrb", GameObject.Find("Canvas~").transform, Camera.main.WorldToScreenPoint(transform.position));

        // The kill is counted first, and JustKilledEnemy may open the upgrade panel.
        TDEnemyManager.instance.JustKilledEnemy();
        TDEnemyManager.instance.enemies.Remove(this);
        Destroy(gameObject);

        Camera.main.GetComponent<CinemachineImpulseSource>().GenerateImpulse();
    }
}
