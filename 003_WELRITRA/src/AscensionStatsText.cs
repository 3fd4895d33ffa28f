/*
 * Builds a four-line summary of the current ascension once at Start: ascension count, furthest
 * distance, playtime and offline time, each with a localized label.
 */
using UnityEngine;
using TMPro;

public class AscensionStatsText : MonoBehaviour
{
    public TMP_Text text;

    // Start is called before the first frame update
    void Start()
    {
        // The bold cyan suffix shows the coral reward for ascending now, followed by the coral
        // item sprite; it is read only here, so it is not refreshed later.
        text.text = LoadGeneralStrings.GetKey("Ascensions") + ": " + Game.current.ascensions + "\n" 
			+ LoadGeneralStrings.GetKey("Distance") + ": " + Game.ConvertToString(Game.current.furthestDistance) + string.Format("m <b><color=#00ffff>(+{0} {1})</color></b>", AscendScene.GetCurrentCoralRewardAmount(), Item.GetSprite(ItemType.Coral)) + "\n" 
			+ LoadMessageStrings.GetKey("Playtime") + ": " + Game.FormatTimeSpanToString(Game.current.ascensionPlaytime) + "\n" 
			+ LoadGeneralStrings.GetKey("Offline duration") + ": " + Game.FormatTimeSpanToString(Game.current.totalDurationOfflineThisAscension);
    }
}
