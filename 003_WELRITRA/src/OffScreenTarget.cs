using UnityEngine;

/// <summary>
/// Marks an object to be pointed at by an on-screen indicator while it is active. The indicator is
/// made when the target is switched on and removed when it is switched off.
/// </summary>
public class OffScreenTarget : MonoBehaviour
{
    public Color targetColor = Color.white;
    public OffScreenIndicator indicator;

    void OnEnable()
    {
        if (indicator == null)
        {
            indicator = new GameObject(name + " Indicator").AddComponent<OffScreenIndicator>();
        }
        indicator.target = transform;
        indicator.color = targetColor;
    }

    void OnDisable()
    {
        if (indicator != null)
        {
            Destroy(indicator.gameObject);
            indicator = null;
        }
    }
}
