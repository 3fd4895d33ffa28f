/*
 * Homing projectile. SetTarget gives it a target and a damage value, and Update moves it toward
 * the target each frame. On arrival it applies the damage and returns to the pool. If the target
 * is gone it returns to the pool without dealing damage.
 */
using UnityEngine;
using WELRITRA;

public class Bullet : MonoBehaviour
{
    public float speed = 5;
    public float dmg = 5;
    private AirEntity target;
    void Start()
    {

    }

    public void SetTarget(AirEntity target, float dmg)
    {
        this.target = target;
        this.dmg = dmg;
    }

    void Update()
    {
        if (target == null)
        {
            ObjectPool.instance.PoolObject(gameObject);
            return;
        }

        transform.position = Vector3.MoveTowards(transform.position, target.transform.position, speed * Time.deltaTime);
        // Compares squared distance, so 0.02 squared corresponds to roughly 0.14 units of real
        // distance.
        if ((transform.position - target.transform.position).sqrMagnitude <= 0.02f)
        {
            target.TakeDamage(dmg);
            ObjectPool.instance.PoolObject(gameObject);
        }
    }
}
