/*
 * Applies cannonball hits from the opposing side to its battleship. Each hit deals damage, applies
 * an optional stun, shows a floating number, spawns a splash effect and returns the ball to the
 * pool.
 */
using UnityEngine;

public class ShipHitbox : MonoBehaviour
{
    public BattleShip battleship;
    public bool isPlayer;

    private void Reset()
    {
        battleship = GetComponentInParent<BattleShip>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Cannonball"))
        {
            Cannonball cannon = other.GetComponent<Cannonball>();
            // Balls from the same side as this hitbox are ignored, so ships do not hit themselves.
            if (cannon.isPlayer != isPlayer)
            {
                battleship.TakeDamage(cannon.damage);
                if(cannon.stunDuration > 0)
                {
                    battleship.Stun(cannon.stunDuration);
                }
                // White numbers mark player shots and red numbers mark enemy shots; F0 rounds the
                // damage to a whole number.
                ObjectPool.createText((cannon.isPlayer? "<color=white>": "<color=red>") + cannon.damage.ToString("F0") + "</color>", other.transform.position);
                ObjectPool.instance.PoolObject(other.gameObject); //Remove cannonball gameObject

                ObjectPool.createObject("LiquidExplosionWaterClear", null, other.transform.position);
            }
        }
    }
}
