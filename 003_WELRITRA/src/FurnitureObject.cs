using System;

/// <summary>
/// Saved record of one placed prop: its type, local position, Y rotation and level.
/// </summary>
[Serializable]
public class FurnitureObject
{
    public int type;
    public float x, y, z, eulerAnglesY;
    public int level;

    public FurnitureObject(int type, float x, float y, float z, float eulerAnglesY)
    {
        this.type = type;
        this.x = x;
        this.y = y;
        this.z = z;
        this.eulerAnglesY = eulerAnglesY;
    }
}
