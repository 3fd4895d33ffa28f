/*
 * Lets an enemy battleship attack on its own whenever its stamina reaches 50.
 */
using UnityEngine;

public class ShipAttackAI : MonoBehaviour
{
    BattleShip battleship;

    void Start()
    {
        battleship = GetComponent<BattleShip>();
    }

    void Update()
    {
        if(battleship.stamina >= 50)
        {
            // Range(0, 100) returns 0 to 99, so 80% of tries are cannonballs and 20% are bombs.
            if(Random.Range(0, 100) < 80)
            {
                battleship.TryToShootCannonballs();
            }
            else
            {
                battleship.TryToUseBomb();
            }
        }
    }
}
