using UnityEngine;

/// <summary>
/// Object built repeatedly in rows of maxPerRow.
/// </summary>
public class RepeatableObject : MonoBehaviour
{
    public int maxPerRow = 5;
}
