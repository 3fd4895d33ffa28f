/*
 * Holds one accessory's localized name and effect text, keyed by its index.
 */
using UnityEngine;

public class Accessory
{
    public string name;
    public string effect;
    public Sprite icon;
    public int index;

    public Accessory(int index)
    {
        this.index = index;
        // The index is zero-padded to three digits, so 7 becomes accessoryName_007.
        name = LoadTraitStrings.GetKey($"accessoryName_{index.ToString("D3")}");
        effect = LoadTraitStrings.GetKey($"accessoryDesc_{index.ToString("D3")}");
    }
}
