/*
 * Asset holding one buff type's rune colour and its icons, indexed by level minus one.
 */
using UnityEngine;
using NaughtyAttributes;

[CreateAssetMenu(fileName = "New Buff", menuName = "ScriptableObjects/BuffData")]
public class BuffData : ScriptableObject
{
    public Color color;
    public BuffData buffData;
    public BuffType buffType;
    [ShowAssetPreview] public Sprite[] icons;
}
