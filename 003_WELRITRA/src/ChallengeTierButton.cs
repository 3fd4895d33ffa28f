/*
 * Labels a tier button, locking it until the lifetime furthest distance reaches
 * EscalatingTribute's goal for that tier.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ChallengeTierButton : MonoBehaviour
{
    public TMP_Text btnText;
    public Button btn;

    private void Reset()
    {
        btnText = GetComponentInChildren<TMP_Text>();
    }

    private void Start()
    {
        // Tier is position plus one, so the first button is Tier 1.
        int tierBtnIsAt = Toolbox.GetIndex(name) + 1;

        const ChallengeId highestChallenge = ChallengeId.EscalatingTribute;
        int goalDist = new Challenge(highestChallenge, tierBtnIsAt).goalDistance;
        // Developer mode bypasses the distance lock.
        if (Game.current.furthestDistanceLifetime < goalDist && Game.current.developerMode == false)
        {
            btn.interactable = false;
            GetComponent<PopupScript>().body = string.Format(LoadMessageStrings.GetKey("Reach {0}m to unlock"), goalDist);
            btnText.text = "<sprite name=Lock>";
        }
        else
        {
            btnText.text = string.Format(LoadMessageStrings.GetKey("Tier {0}"), tierBtnIsAt);
            btn.interactable = true;
        }
    }
}
