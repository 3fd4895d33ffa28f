/*
 * Destroys its panel once the matching counter in the save reaches 10: heal taps when isHealPanel
 * is set, damage taps otherwise.
 */
using UnityEngine;

public class TapToDamagePanel : MonoBehaviour
{
    public bool isHealPanel = false;
    void Update()
    {
        if (isHealPanel && Game.current.timesTappedToHeal >= 10)
        {
            Destroy(gameObject);
        }

        if (!isHealPanel && Game.current.timesTappedToDamage >= 10)
        {
            Destroy(gameObject);
        }
    }
}
