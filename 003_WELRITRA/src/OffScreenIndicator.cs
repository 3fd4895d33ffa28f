using UnityEngine;

/// <summary>
/// Arrow of an OffScreenTarget; the spawn animation plays while it is switched on.
/// </summary>
public class OffScreenIndicator : MonoBehaviour
{
    public Transform target;
    public Color color = Color.white;
    public GameObject spawnAnimation;

    public void SetSpawnAnimationActiveSelf(bool active)
    {
        if (spawnAnimation != null)
        {
            spawnAnimation.SetActive(active);
        }
    }
}
