/*
 * Serializable Inspector entry pairing a scene object with an item and a quantity.
 */
using NaughtyAttributes;
using UnityEngine;

[System.Serializable]
public class ResourceVisual
{
    [Tooltip("Eg: Egg0, Egg1, Egg2, Egg3 gameobjects")]
    public GameObject obj;

    [Tooltip("Eg: Egg, Egg, Egg, Egg")]
    public ItemData item;

    [Tooltip("Eg: 1, 2, 3, 4")]
    public int quantity;
}
