/*
 * Sets the angle of the trap's two blades from its building's stock, and refreshes it whenever the
 * amount changes.
 */
using UnityEngine;

public class Trap : MonoBehaviour
{
    BuildingScript bs;

    public Transform leftSharp;
    public Transform rightSharp;

    void Reset()
    {
        leftSharp = transform.Find("LeftSharp");
        rightSharp = transform.Find("RightSharp");
    }

    void Start()
    {
        bs = GetComponentInParent<BuildingScript>();
        bs.onResourcesAmountChanged += UpdateTrapVisualStatus;
        UpdateTrapVisualStatus();
    }

    void UpdateTrapVisualStatus()
    {
        // The angle is 80 degrees while the trap holds resources and 0 when it is empty; the two
        // blades turn in opposite directions around z.
        float angle = 80;

        if (bs.hasNoResources())
        {
            angle = 0;
        }

        leftSharp.localEulerAngles = new Vector3(0, 0, angle);
        rightSharp.localEulerAngles = new Vector3(0, 0, -angle);
    }
}
