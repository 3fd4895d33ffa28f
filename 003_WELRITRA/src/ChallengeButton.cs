/*
 * Drives one challenge entry in the challenge list. It builds a tier-1 Challenge from its own
 * position, shows a yellow star per claimed tier, shows a red dot when a completed tier is still
 * unclaimed, glows while selected, and reports clicks to ChallengeUI.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ChallengeButton : MonoBehaviour
{
    public TMP_Text titleText;
    public Image[] stars;
    public Challenge challenge;

    public Sprite greyStar;
    public Sprite yellowStar;
    public GameObject glow;
    public GameObject redDot;

    private int index;

    public void Initialize()
    {
        // The index found from this object's name is cast straight to ChallengeId.
        index = Toolbox.GetIndex(name);

        challenge = new Challenge((ChallengeId)index, 1);

        titleText.text = challenge.name;
        UpdateStars();

        UpdateRedDot();
    }

    private void Start()
    {
        GetComponent<Button>().onClick.AddListener(() => Singleton<ChallengeUI>.instance.ClickedChallengeButton(this));
    }

    public void UpdateRedDot()
    {
        // Only tiers 1 and 2 are checked, matching the two stars left visible.
        for (int i = 1; i <= 2; i++)
        {
            if (Game.current.IsChallengeCompleted(challenge.id, i) && !Game.current.IsChallengeClaimed(challenge.id, i))
            {
                redDot.SetActive(true);
                return;
            }
        }
        redDot.SetActive(false);
    }

    public void UpdateStars()
    {
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].sprite = Game.current.IsChallengeClaimed(challenge.id, i + 1) ? yellowStar : greyStar;
            // Stars at index 2 and above are hidden, whatever their sprite.
            if (i >= 2)
            {
                stars[i].gameObject.SetActive(false);
            }
        }
    }

    public void UpdateGlow()
    {
        glow.SetActive(Singleton<ChallengeUI>.instance.selectedChallengeBtn == this);
    }
}
