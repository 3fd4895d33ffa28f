/*
 * Destroys this object at start unless its building is a ghost.
 */
using UnityEngine;

public class ShowIfGhost : MonoBehaviour
{
    public BuildingScript bs;

    void Reset()
    {
        bs = GetComponentInParent<BuildingScript>();
    }

    void Start()
    {
        if (!bs.isGhost)
        {
            Destroy(gameObject);
        }
    }
}
