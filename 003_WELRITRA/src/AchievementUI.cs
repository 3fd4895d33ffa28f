/*
 * The full achievements panel. It builds one AchievementButton per counted achievement, shows the
 * details of the hovered one, and keeps the unlocked count and the production bonus.
 * JustGainedAchievement recomputes the static expMultiplier on every enable and every grant, from
 * the bonus of each unlocked button. Awake sets the static instance, which AchievementManager and
 * the buttons use.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementUI : MonoBehaviour
{
    public static AchievementUI instance;
    public AchievementPanel achievementPanel;
    bool initialized;
    public Sprite[] icons = new Sprite[0];
    public AchievementButton[] achievementButtons = new AchievementButton[0];
    public Transform achievementButtonsGroup;
    public GameObject achievementsUI;
    public Image presentIcon;
    int numberOfAchievementsUnlocked;

    [Header("UI")] public BarScript bar;
    public GameObject expIcon;

    [Header("Texts")] public Text headerText;
    public Text benefitsText;
    public Text titleText;
    public Text bodyText, rewardText;

    public bool isUiPanelOpen
    {
        get
        {
            return achievementsUI.activeSelf;
        }
    }

    //Order currently set in hierarchy based on the nautre of the acheivement, the chance they'll earn and the effort needed.
    public static AchievementType[] achievementsOrder = new AchievementType[]{ 
        AchievementType.GetBalanceTo10000,
        AchievementType.BuildThreeForges,
        AchievementType.AmuletTo500,
        AchievementType.AmuletTo1000,
        AchievementType.Buildings500,

    };
    /// <summary>
    /// 1 means no bonus; 1.6 means +60% production.
    /// </summary>
    public static float expMultiplier = 1;


    void OnEnable()
    {

        DeselectAchievement();
        JustGainedAchievement();
    }

    void Awake()
    {
        instance = this;
        Initialize();
    }

    void Initialize()
    {
        // Reset for each new UI instance until JustGainedAchievement recomputes it.
        expMultiplier = 1f;
        // Uses the first child as the template. The buttons are then collected in hierarchy order
        // and given indices 0 upward, so button i shows achievement i.
        Toolbox.SetChildCount(achievementButtonsGroup, AchievementManager.TotalAchievementCount, achievementButtonsGroup.GetChild(0).gameObject);

        achievementButtons = achievementButtonsGroup.GetComponentsInChildren<AchievementButton>();
        initialized = true;
        int index = 0;
        foreach (var btn in achievementButtons)
        {
            btn.name = "AchievementButton (" + index + ")";
            btn.Initialize(index);
            index++;

        }

        // The popup starts hidden; AchievementPanel.Show reactivates it.
        achievementPanel.Hide();
    }

    public void SelectAchievement(Achievement achievement)
    {
        titleText.text = achievement.name;
        bodyText.text = achievement.description + "\n" + achievement.popupMessage;

        bar.gameObject.SetActive(true);
        // Shows progress against goal, for example 320 of 500 buildings.
        bar.setValues(achievement.progress, achievement.goal);
    }
    public void DeselectAchievement()
    {
        // Clears all detail texts and hides the bar, which is the state shown when nothing is
        // hovered.
        bodyText.text = rewardText.text = titleText.text = "";
        bar.gameObject.SetActive(false);
    }

    public AchievementButton GetAchievementButton(AchievementType achievementType)
    {
        foreach (AchievementButton ab in achievementButtons)
        {
            if (ab.achievement.achievementType == achievementType)
            {
                return ab;
            }
        }

        Debug.LogError(achievementType + " (" + (int)achievementType + ") button not found, returning btn[0]");
        // Returns the first button rather than null, so GainAchievement's updateIcon call still
        // has a button to work on.
        return achievementButtons[0];
    }

    public int getAchievementCount()
    {
        numberOfAchievementsUnlocked = 0;
        foreach (AchievementButton ab in achievementButtons)
        {
            if (!ab.isLocked)
                numberOfAchievementsUnlocked++;
        }
        return numberOfAchievementsUnlocked;
    }
    public void JustGainedAchievement()
    {
        int totalAmt = 0;
        numberOfAchievementsUnlocked = 0;
        foreach (AchievementButton ab in achievementButtons)
        {
            if (!ab.isLocked)
            {
                totalAmt += ab.achievement.expMultiplierPerAchievement;
                numberOfAchievementsUnlocked++;
            }
        }
          // The header shows unlocked over total, for example "12/18".
          headerText.text = numberOfAchievementsUnlocked + "/" + AchievementManager.TotalAchievementCount;
        if (totalAmt > 0)
        {
            benefitsText.text = "Thanks to achievements,\n+" + totalAmt.ToString() + "% production";
                // For example, 12 unlocked at 5% each gives totalAmt 60 and a multiplier of (60 +
                // 100) / 100 = 1.6. When totalAmt is 0 the multiplier is left at its previous
                // value.
                expMultiplier = (totalAmt+100f) / 100f;
        }
        else
        {
            benefitsText.text = "Earn achievements to increase production";
        }
    }

    public void Open()
    {
        achievementsUI.SetActive(true);
    }
    public void Close()
    {
        achievementsUI.SetActive(false);
    }
    public void Toggle()
    {
        achievementsUI.SetActive(!achievementsUI.activeSelf);
    }
}
