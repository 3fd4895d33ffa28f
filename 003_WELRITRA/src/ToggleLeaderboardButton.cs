/*
 * Opens or closes the leaderboard panel when clicked, or shows a "Coming soon." message for 2
 * seconds if the build has no leaderboards.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleLeaderboardButton : MonoBehaviour {
    public Button button;
    /// <summary>
    /// Reset runs in the editor and wires up the Button on the same object.
    /// </summary>
    private void Reset() {
        button = GetComponent<Button>();
    }
    // Start is called before the first frame update
    void Start() {
        button.onClick.AddListener(ClickedBtn);
    }
    void ClickedBtn() {
        if (!Main.instance.gameData.hasLeaderboards) {
            MessageScript.instance.DisplayMessageWithKey("Coming soon.", "", 2);
            return;
        }
        LeaderboardUIContainer.instance.Toggle();
    }
}
