/*
 * Each frame mirrors the enemy hp bar's damage reduction into a text label and its popup, using up
 * to two decimals.
 */
using UnityEngine;
using TMPro;

public class EnemyShieldText : MonoBehaviour
{
    public TMP_Text text;

    public PopupScript popupScript;

    void Reset()
    {
        text = GetComponent<TMP_Text>();
    }
    void Update()
    {
        text.text = Enemy.instance.hpBar.damageReduction.ToString("0.##") + "%";
        popupScript.body = LoadGeneralStrings.GetKey("Damage Reduction") + " +" + Enemy.instance.hpBar.damageReduction.ToString("0.##") + "%";
    }
}
