/*
 * Each frame, sets the enemy tooltip's second body line to the localized rage damage multiplier
 * while the enemy rages, and clears it otherwise.
 */
using UnityEngine;

public class RageBar : MonoBehaviour
{
    public Enemy enemy;
    public PopupScript popupScript;

    // Update is called once per frame
    void Update()
    {
        if (enemy.isRaging)
		{
            popupScript.body2 = string.Format(LoadMessageStrings.GetKey("Enraged: {0}"), "<color=yellow>x" + Game.ConvertToString(enemy.currentRageDamageMult) + "</color> " + Item.GetSprite(ItemType.Damage));
        }
		else
		{
            popupScript.body2 = "";
        }
    }
}
