/*
 * Caches the required Character component in Awake for subclasses, beside an inspector-read-only
 * speed multiplier.
 */
using NaughtyAttributes;
using UnityEngine;

[RequireComponent(typeof(Character))]
public class CharacterBase : MonoBehaviour
{
    protected Character 	c;
    [ReadOnly]
    public float productiveBuffSpeedMult;

    void Awake()
    {
        c = GetComponent<Character>();
    }
}
