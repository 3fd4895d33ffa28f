/*
 * Shows a blocker with an unlock hint until the LoneFlock challenge is claimed, checking again
 * each time a challenge is claimed.
 */
using TMPro;
using UnityEngine;

public class SelectCompanionsPanelBlocker : MonoBehaviour
{
    public GameObject blocker;
    public TMP_Text text;

    void Start()
    {
        AscendScene.instance.challengeUi.onChallengedClaimed += UpdateBlockerActiveSelf;
        text.text = string.Format(LoadChallengeStrings.GetKey("Beat the '{0}' challenge to unlock"), LoadChallengeStrings.GetChallengeName(ChallengeId.LoneFlock));
        UpdateBlockerActiveSelf();
    }

    void UpdateBlockerActiveSelf()
    {
        blocker.SetActive(!Game.current.IsChallengeClaimed(ChallengeId.LoneFlock));
    }
}
