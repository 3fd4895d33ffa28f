/*
 * Asset that pairs a ship part type with its prefab and icon, both previewed at 64 by 64 in the
 * inspector.
 */
using UnityEngine;
using NaughtyAttributes;

[CreateAssetMenu(fileName = "ShipPartData", menuName = "ScriptableObjects/ShipPartData")]
public class ShipPartData : ScriptableObject
{
    public ShipPartType shipPartType;
    public ShipPartData data;
    [ShowAssetPreview(64, 64)]
    public GameObject prefab;
    [ShowAssetPreview(64, 64)]
    public Sprite icon;

}
