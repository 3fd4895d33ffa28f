/*
 * Each time it is enabled, writes the local player's position with two decimals and the current
 * island, e.g. "12.50,3.00,-4.25|2"; the text does not change while it stays enabled.
 */
using TMPro;
using UnityEngine;

public class PlayerPosDebugText : MonoBehaviour
{
    public TMP_Text text;

    void Reset()
    {
        text = GetComponent<TMP_Text>();
    }

    void OnEnable()
    {
        if (PlayerManager.LocalPlayerInstance)
        {
            text.text = PlayerManager.LocalPlayerInstance.transform.position.x.ToString("F2") + "," + PlayerManager.LocalPlayerInstance.transform.position.y.ToString("F2") + "," + PlayerManager.LocalPlayerInstance.transform.position.z.ToString("F2") + "|" + Game.current.currentIsland.ToString();
        }
    }
}
