/*
 * Singleton that owns the Achievement list and the unlock path. Awake builds one Achievement per
 * enum value below TotalAchievementCount. GainAchievement sets the save flag and creates the
 * AchievementUI if it is absent. It then refreshes the popup, the button icon and the totals, and
 * reports to Steam and Epic. Opening and toggling the panel also go through here, and the UI
 * prefab is instantiated under the UI manager on first use.
 */
using System.Collections.Generic;
using UnityEngine;
using Steamworks;
using System;
using Epic.OnlineServices;


public class AchievementManager : MonoBehaviour
{
    public static int TotalAchievementCount
    {
        get
        {
           // Test scenes count 62 achievements and others count 18. Enum values at or above this
           // are not built, granted or shown.
           return instance.openInStart ? 62 : 18;
        }
    }
    public static AchievementManager instance;
    public List<Achievement> achievements = new List<Achievement>();

    public AchievementUI achievementUIPrefab;

    [Tooltip("Set to true only in test scene to open the UI in start and show all achievements, even un-released ones. False in all other scenes")]
    public bool openInStart = false;
    /// <summary>
    /// Lets GainAchievement trigger Initialize if it runs before Awake, without filling the list
    /// twice.
    /// </summary>
    bool isInitialized;
    /// <summary>
    /// Limits the chat warning to the first Steam failure in this manager's lifetime.
    /// </summary>
    bool hasShownFailedChatMessage;
    public bool isAchievementPanelOpen { get
        {
            return AchievementUI.instance != null && AchievementUI.instance.isUiPanelOpen;
        } }

    void Awake()
    {
        Initialize();
    }

    private void Initialize()
    {
        if (isInitialized)
        {
            return;
        }

        instance = this;

        // The list index equals the enum value, which the buttons and GrantAchievements rely on.
        // Each Achievement constructor reads Main.instance, so Main must already exist.
        for (int i = 0; i < TotalAchievementCount; i++)
        {
            achievements.Add(new Achievement((AchievementType)i));
        }

        isInitialized = true;
    }

    private void Start()
    {
        if (openInStart && Application.isEditor)
        {
            //Open the   achievements panel in the Achievements test scene
            for (int i = 0; i < TotalAchievementCount; i++)
            {
                // Editor test scene only: this writes unlock flags into the save for every counted
                // achievement.
                Game.current.achievements[i] = true;
            }
            Debug.Log("Grant all achievements!");
            OpenPanel();

        }
    }


    public void GainAchievement(AchievementType achievementType)
    {
        if (!Main.instance.gameData.hasAchievements)
            return;

        // Types past the count are ignored, which keeps the indexing below inside the list.
        if ((int)achievementType >= TotalAchievementCount)
            return;


        if (!isInitialized)
        {
            Initialize();
        }
        // Only the first grant of a type does anything; repeat calls fall through.
        if (!Game.current.achievements[(int)achievementType])
        {
            Game.current.achievements[(int)achievementType] = true;
            if (AchievementUI.instance == null)
            {
                // Instantiating runs AchievementUI.Awake, which sets instance and builds the
                // buttons. Closing straight away keeps the full panel hidden while the popup below
                // is shown.
                InstantiateUI();
                AchievementUI.instance.Close();
            }

            // Lifts progress to goal so hovering the button shows a full bar.
            achievements[(int)achievementType].UpdateProgress();
            AchievementUI.instance.achievementPanel.Show(achievementType);
            AchievementUI.instance.GetAchievementButton(achievementType).updateIcon();
            // Recomputes the unlocked count and expMultiplier now that the flag is set.
            AchievementUI.instance.JustGainedAchievement();

   

            if (Main.HAS_STEAM_ACHIEVEMENTS)
            {
                try
                {
                    //NOTE: To test achievement issues in Steam's Admin menu, you often MUST restart the app to see the new achievements.
                    //If we re-assign name order, we need to update Steam builds too.
                    //opening and pressing escape to close does not reveal not yet viewed achievements. 

                    //TO MANUALLY TEST ach. Type in Steam console:   api setachievement ACH_1  (where type is 1) to unlock achievement.

                    //need to restart to have achievements visible in Steam's admin window, which allows for debugging
                    //https://partner.steamgames.com/doc/features/achievements
                    SteamUserStats.SetAchievement("ACH_" + ((int)achievementType).ToString());
                    // Steam ids are "ACH_" plus the enum integer, for example ACH_3 for value 3.
                    // StoreStats sends the change.
                    SteamUserStats.StoreStats();

                }
                catch (Exception e)
                {
                    Debug.LogError("ERROR:EXCEPTION:AchievementManager.cs: Failed to grant Steam achievement.\n" + e.Message + "\n" + e.StackTrace);

                    if (Game.IsEnglish && !hasShownFailedChatMessage)
                    {
                        hasShownFailedChatMessage = true;
                        Chat _chat = FindObjectOfType<Chat>();
                        if (_chat)
                            _chat.displayMessageLocal("Failed to grant Steam achievements.");
                    }
                }
            }
            // Epic uses the same "ACH_" id scheme as Steam.
            if (Main.instance.gameData.isEpic && EOSSanityCheck.instance != null)
            {
                EOSSanityCheck.instance.UnlockAchievement("ACH_" + ((int)achievementType).ToString());
            }
        }
    }
    void InstantiateUI()
    {
        if (UIManagerBase.baseInstance == null)
        {
            UIManagerBase.baseInstance = FindObjectOfType<UIManagerBase>();
        }

        // On their first call, ToggleAchievementsPanel and OpenPanel only create the UI and
        // return. Its visibility is then whatever the prefab's panel object starts as.
        Instantiate(achievementUIPrefab, UIManagerBase.baseInstance.transform);
    }

    public void ToggleAchievementsPanel()
    {

        if (AchievementUI.instance == null)
        {
            InstantiateUI();
            return;
        }

        AchievementUI.instance.Toggle();
    }

    /// <summary>
    /// Reads the save flag directly, with no range check against the count.
    /// </summary>
    public bool CheckIfHasAchieved(AchievementType achievementType)
    {
        return Game.current.achievements[(int)achievementType];
    }

    public void OpenPanel()
    {
        if (AchievementUI.instance == null)
        {
            InstantiateUI();
            return;
        }

        AchievementUI.instance.Open();
    }


}
