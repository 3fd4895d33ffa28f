/*
 * Spawns floating damage text from a prefab chosen by index, with the two constants naming the
 * expected indices.
 */
using DamageNumbersPro;
using UnityEngine;

public class SpawnDamageNumbers : Singleton<SpawnDamageNumbers>
{
    public DamageNumber[] numberPrefabs;
    public const int PLAYER_DAMAGE_ON_MONSTER = 0;
    public const int MONSTER_DAMAGE_ON_PLAYER = 1;

    public void Spawn(int index, string text, Vector3 position)
    {
        numberPrefabs[index].Spawn(position, text);
    }
}
