using UnityEngine;

/// <summary>
/// Row of buoys along one edge of the map; stretched along its local x to the edge's length.
/// </summary>
public class BuoyLine : MonoBehaviour
{
    public void SetWidth(int width)
    {
        transform.localScale = new Vector3(width, transform.localScale.y, transform.localScale.z);
    }
}
