/*
 * Each frame shows the enemy's remaining sleep time on a label, in seconds with one decimal.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class EnemySleepText : MonoBehaviour
{
    public TMP_Text text;

    public PopupScript popupScript;

    void Reset()
    {
        text = GetComponent<TMP_Text>();
    }
    void Update()
    {
        text.text = Enemy.instance.sleepDuration.ToString("0.#") + "s";
    }
}
