/*
 * Each time it is enabled, fills its tooltip with the current enemy's name and level and copies
 * over the three body texts from the enemy panel's popup.
 */
using UnityEngine;

public class EnemyThatDefeatedYouIcon : MonoBehaviour {
    public PopupScript popupScript;

    private void OnEnable() {
        popupScript.title = Enemy.instance.enemyName + " " + string.Format(LoadMessageStrings.GetKey("Lv. {0}"), Enemy.instance.level);
        popupScript.body = Enemy.instance.enemyPanelPopupScript.body;
        popupScript.body2 = Enemy.instance.enemyPanelPopupScript.body2;
        popupScript.body3 = Enemy.instance.enemyPanelPopupScript.body3;
    }
}
