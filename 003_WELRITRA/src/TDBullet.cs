/*
 * Data a tower-defense bullet carries: its rigidbody, damage, knockback, stun length, crit flag
 * and remaining hits.
 */
using UnityEngine;

public class TDBullet : MonoBehaviour
{
    public Rigidbody rb;
    public float dmg;
    public float knockback;
    public float stunDuration;
    public bool isCrit;
    
    [Tooltip("How many times it can hit an enemy before it disappears. E.g 3 means can pass through and hit 3 enemies")]
    public int lives = 1;
}
