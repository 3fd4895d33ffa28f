/*
 * Defines a creatable asset holding one air entity type's team, prefabs, sound, combat stats,
 * reward and cost; AirEntity reads its starting health from maxHealth on Awake.
 */
using NaughtyAttributes;
using RoboRyanTron.SearchableEnum;
using UnityEngine;
using UnityEngine.Serialization;

namespace WELRITRA
{
    [CreateAssetMenu(fileName = "AirEntityData", menuName = "ScriptableObjects/AirEntityData", order = 0)]
    public class AirEntityData : ScriptableObject
    {
        public AirEntityData data;

        public EntityType blockEntityType;

        [Tooltip("0 = Player, 1 = Enemy. Entities will never attack others with same category, " +
                 "and only attack those in the target category.")]
        public AirCategory category, categoryToTarget;

        /// <summary>
        /// Only controls whether the reward item shows in the inspector, which it does for enemies.
        /// </summary>
        private bool isEnemy => category == AirCategory.Enemy;
        
        public GameObject prefab, bulletPrefab;
        public AudioClip shootSound;

        [Header("Stats")]
        public int strength = 0;

        public float maxHealth = 100f, damage = 5, knockback = 0f, attackSpeed = 1f, range = 3, moveSpeed = 1;
        public int bulletLives = 1;
        public int reward = 5;
        public int cost = 5;

        [Header("Boathouse")]
        [SearchableEnum]
        [ShowIf(nameof(isEnemy))]
        public ItemType rewardItemType = ItemType.Orb_Of_Mediocre_Will;
    }
}
