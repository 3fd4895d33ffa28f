/*
 * Shows timed tutorial hints through the player character's speaker. Update accumulates time; once
 * a cooldown passes, showHint picks the first unmet step among decks, pump and seawater, then
 * resets the timer. Update also sets each step's flag when the world reaches it: three or more
 * decks, any Pump building, or a seawater count of exactly one. Flags are never cleared here. When
 * the same step is still pending at the next hint, the detailed instructions replace the short
 * line.
 */
using UnityEngine;

public class HintsManager : MonoBehaviour
{
    [Tooltip("How many seconds do we give the player to do each objective in between objectives? e.g. 30 seconds before popping up a hint")]
    public float hintCooldown = 30;
    public float advancedHintCooldown = 60;

    public bool hasBuiltDecks;
    public bool hasBuiltPump;
    public bool hasGotSeawater;

    Character c;
    string lastMsgShown;

    void Start() {
        c = Toolbox.instance.player.character;
    }

    float elapsed = 0;
    void Update() {
        elapsed += Time.deltaTime;
        if (elapsed >= hintCooldown) {
            showHint(false);
        }
        if (elapsed >= advancedHintCooldown) {
            showHint(true);
        }

        if (!hasBuiltDecks && Toolbox.instance.buildingManager.decks.Count >= 3) {
            hasBuiltDecks = true;
        }
        if (!hasBuiltPump) {
            foreach(BuildingScript b in Toolbox.instance.buildingManager.buildings) {
                if (b.buildingType == BuildingType.Pump) {
                    hasBuiltPump = true;
                }
            }
        }
        if (!hasGotSeawater) {
            if (Inventory.instance.getItemCount(ItemType.Seawater) == 1) {
                hasGotSeawater = true;
            }
        }
    }

    private void showHint(bool showAdvancedHint) {
        // Resetting here restarts the timing for both cooldowns, so hints come at most once per
        // hintCooldown seconds.
        elapsed = 0;

        string msg = "Placeholder";
        string advancedMsg = "Placeholder";
        if (!hasBuiltDecks) {
            msg = "I should build a few <color=blue>Decks</color> next to me so I have more space";
            advancedMsg = "On the bottom, click on the button that reads 'Deck', then click adjacently on the white squares that appear to build a deck there.";
        } else if (!hasBuiltPump) {
            msg = "To get water, I need a <color=blue>Pump</color>";
            advancedMsg = "On the bottom, click on the button that reads 'Pump', then place it on a deck close to you.";
        } else if (!hasGotSeawater) {
            msg = "I should use my <color=blue>Pump</color> to collect some <color=blue>Seawater</color>";
            advancedMsg = "Go to the Pump you built and use it to collect seawater.";
        } else {
            // All three steps are done, so nothing is spoken and lastMsgShown keeps its previous
            // value.
            return;
        }

        // E.g. decks are still missing at 30 s and again at 60 s: the first hint speaks the short
        // deck line and the second speaks the button instructions.
        if (msg == lastMsgShown) {
            c.speaker.speak(advancedMsg, 15);
        } else {
            c.speaker.speak(msg, 15);
        }
        lastMsgShown = msg;
    }
}
