/*
 * Tracks health, healing, damage, stun time and death for one air combat entity, starting from its
 * data asset's max health. Negative healing becomes damage and negative damage becomes healing,
 * and both paths show the health bar and floating text. Death fires onDeath and an explosion but
 * leaves the object in place.
 */
using NaughtyAttributes;
using UnityEngine;
namespace WELRITRA
{
    public class AirEntity : MonoBehaviour
    {
        public AirEntityData data;
        public delegate void OnDeath();

        [ReadOnly] public float hp = 100;
        [ReadOnly] public float maxHP = 100;
        [ReadOnly] public float hpRegen = 0;
        [ReadOnly] public float dmg = 5, knockback = 0, stunDuration = 1;
        [ReadOnly] public float attackInterval = 1;
        [ReadOnly] public int level = 0;
        [ReadOnly] public Animator animator;
        public OnDeath onDeath;
        [HideInInspector] public AirEntity target;

        public bool isDead => hp <= 0;
        
        [HideInInspector] public float stunStatusDuration;

        public virtual void Awake()
        {
            animator = GetComponentInChildren<Animator>();
            // Health starts full at the asset's maxHealth.
            hp = maxHP = data.maxHealth;
        }

        public virtual void Start()
        {
        }

        public virtual void Update()
        {
        }

        public void RefillToFullHealth()
        {
            hp = maxHP;
        }

        public virtual void AddHealth(float amtToHeal, bool showHealthBarAndText = true)
        {
            if (amtToHeal < 0)
            {
                TakeDamage(Mathf.Abs(amtToHeal));
            }
            else
            {
                // Heals only living entities below max and clamps the result; e.g. hp 95, max 100
                // and a heal of 10 give 100, while the text still reads 10.
                if (hp < maxHP && !isDead)
                {
                    hp += amtToHeal;

                    if (hp > maxHP)
                    {
                        hp = maxHP;
                    }

                    if (showHealthBarAndText)
                    {
                        HPBarManager.instance.ShowHPBar(this, hp, maxHP);

                        ObjectPool.createText("<color=green>" + amtToHeal + "</color>", transform.position);
                    }
                }
            }
        }

        public virtual void TakeDamage(float dmg, bool displayDamageText = true)
        {
            // Dead entities ignore further damage, so Die fires once per life.
            if (isDead) return;
            if (dmg > 0)
            {
                hp -= dmg;

                // Clamped at 0; Die runs before the health bar updates.
                if (hp <= 0)
                {
                    hp = 0;
                    Die();
                }

                HPBarManager.instance.ShowHPBar(this, hp, maxHP);

                if (displayDamageText) ObjectPool.createText(dmg + "", transform.position);
            }
            else if (dmg < 0)
            {
                AddHealth(-dmg);
            }
        }

        public void Stun(float duration)
        {
            // Stuns stack: two 1-second stuns give 2 seconds.
            stunStatusDuration += duration;
        }

        private void Die()
        {
            onDeath?.Invoke();
            ObjectPool.createObject("SmallExplosion", null, transform.position);
        }
    }
}
