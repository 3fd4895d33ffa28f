/*
 * Scene singleton holding an inspector-assigned array of DamageNumber prefabs.
 */
using DamageNumbersPro;
using UnityEngine;

public class DamageNumberManager : Singleton<DamageNumberManager>
{
    public DamageNumber[] numberPrefabs;
}
