/*
 * Popup that announces a newly gained achievement. Show fills the texts and icon, restarts the
 * animation and resets a timer. Update triggers ScaleDown once panelDuration has elapsed and hides
 * the popup one second later. Clicking it opens the full achievements panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementPanel : MonoBehaviour
{
    public Image icon;
    public Text titleText;
    public Text bodyText;
    public Text rewardText;
    public Achievement achievement;
    public Animator animator;
    public AudioSource audioSource;

    public float panelDuration = 5;

    /// <summary>
    /// These flags make each timed step fire once per Show. With the default of 5 seconds,
    /// ScaleDown plays at 5 and the popup hides at 6.
    /// </summary>
    bool ableToScaleDown;
    bool ableToDisappear;
    float durationActive;

    void Update()
    {
        durationActive += Time.deltaTime;

        if (durationActive >= panelDuration && ableToScaleDown)
        {
            animator.SetTrigger("ScaleDown");
            ableToScaleDown = false;
            ableToDisappear = true;
        }

        if (durationActive >= panelDuration + 1 && ableToDisappear)
        {
            Hide();
        }
    }

    public void ClickedPanel()
    {
        AchievementManager.instance.OpenPanel();
    }

    public void Show(AchievementType achievementType)
    {
        gameObject.SetActive(true);
        // Builds a fresh Achievement for its texts instead of using the manager's list entry.
        achievement = new Achievement(achievementType);

        icon.sprite = AchievementUI.instance.icons[achievement.saveIndex];
        titleText.text = achievement.name;
        bodyText.text = achievement.description;

        if (achievement.expMultiplierPerAchievement > 0)
            rewardText.text = "Gain +" + achievement.expMultiplierPerAchievement.ToString() + "%";
        else
        {
            rewardText.text = "";
        }

        durationActive = 0;
        ableToScaleDown = true;
        ableToDisappear = false;
        // Replays layer 0's default state from the start, so back-to-back grants restart the
        // animation.
        animator.Play(0, -1, 0);

        // The sound plays only on builds that are not Steam.
        if(!Main.instance.gameData.isSteam)
            audioSource.Play();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
