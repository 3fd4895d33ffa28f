/*
 * Opens popup 55, formatted with 100 and 500, when corals from distance are allowed and the save
 * hasn't seen it; only the first button marks it as seen.
 */
using UnityEngine;

public class ShowCoralSentinelPopup : MonoBehaviour
{
    void Start()
    {
        if (Main.instance.gameData.allowMoreCoralsFromDistance &&
            !Game.current.hasSeenCoralSentinelPopup)
        {
            PopupBox.instance.OpenPopup(55, new string[] { 100.ToString(),
                500.ToString() },
                delegate { Game.current.hasSeenCoralSentinelPopup = true; }, null, BtnOptions.PullDefaultValuesSheetTable);
        }
    }
}
