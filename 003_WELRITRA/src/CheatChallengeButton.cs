/*
 * Developer-mode buttons that toggle the completed or claimed state of the selected challenge
 * tier, then refresh the selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheatChallengeButton : MonoBehaviour
{
    private Button btn;
    private int index;

    private void Start()
    {
        // Index 0 toggles completion and index 1 toggles the claim; any other index does nothing.
        index = Toolbox.GetIndex(name);
        btn = GetComponent<Button>();
        
        if (btn != null)
            btn.onClick.AddListener(OnClick);
    }

    public void UpdateActiveSelf()
    {
        gameObject.SetActive(Game.current.developerMode);
    }

    private void OnClick()
    {
        var challenge = Singleton<ChallengeUI>.instance.selectedChallenge;
        if (challenge == null) return;

        if (index == 0) // 'Complete' button
        {
            if (Game.current.IsChallengeCompleted(challenge.id, challenge.tier))
            {
                // Removing the stamp un-completes that tier.
                Game.current.completedChallenges.Remove(new ChallengeStamp(challenge.id, challenge.tier));
            }
            else
            {
                Game.current.MarkChallengeCompleted(challenge.id, challenge.tier);
            }
            // Reselecting refreshes the challenge UI after the change.
            Singleton<ChallengeUI>.instance.ReselectChallenge();
        }
        else if (index == 1) // 'Claim' button
        {
            if (Game.current.IsChallengeClaimed(challenge.id, challenge.tier))
            {
                Game.current.claimedChallenges.Remove(new ChallengeStamp(challenge.id, challenge.tier));
            }
            else
            {
                Game.current.MarkChallengeClaimed(challenge.id, challenge.tier);
            }
            Singleton<ChallengeUI>.instance.ReselectChallenge();
        }
    }
}
