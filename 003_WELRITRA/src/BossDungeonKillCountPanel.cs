/*
 * Each frame shows the dark-boss kill count. During the Escalating Tribute challenge it also shows
 * the cost multiplier as a percent, taken from the value GetDarknessCost last stored, so 0.8 shows
 * as 80%.
 */
using TMPro;
using UnityEngine;

public class BossDungeonKillCountPanel : MonoBehaviour
{
    public PopupScript popupScript;
    public TMP_Text text;
    
    void Update()
    {
        text.text = Game.ConvertToString(Game.current.darkBossesDefeatedCount);

        if (Game.current.IsDoingChallenge(ChallengeId.EscalatingTribute))
            popupScript.body2 = Item.GetSprite(ItemType.Darkness) + LoadGeneralStrings.GetKey("Cost:") + " " + Game.ConvertToString((Toolbox.instance.bossDungeon.challengeCostMultiplier * 100f)) + "%";
        else
            popupScript.body2 = "";
    }
}
