/*
 * Furniture categories starting from None at -1; UnityEngine supplies the InspectorName attribute.
 */
using UnityEngine;

public enum FurnitureCategory {
    None = -1,
    Furniture,
    /// <summary>
    /// Changes only the Inspector label; the entry stays Plants with value 1.
    /// </summary>
    [InspectorName("gPlants")]
    Plants,
    Benches,
    Entertainment,
    Walls,
    Lights,
    Base,
    [InspectorName("JCafe")]
    Cafe,
    Floor,
    [InspectorName("zRoof")]
    Roof,
    Resources,
    Combat,
    People,
    YummyFood,
    Temporary
}
