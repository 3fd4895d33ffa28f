/*
 * Manual test bench for Steam stats and achievements. Start logs the Steam persona name, or an
 * init failure. Update refreshes a status readout every frame. Only when Steam is initialized and
 * the name field is unfocused does it map keys: Z raises and sets enemyKills, X reads the named
 * achievement, C sets it, V stores stats, R resets everything, Q logs its display name and
 * description.
 */
using TMPro;
using UnityEngine;

public class SteamAchievementTest : MonoBehaviour
{
    public TMP_Text logText;
    public TMP_Text debugText;
    public TMP_InputField achievementNameInputField;
    public int currentEnemyKills;
    public bool achievementUnlocked;
    void Start()
    {
        if (SteamManager.Initialized)
        {
            Log(Steamworks.SteamFriends.GetPersonaName());
        }
        else
        {
            Log("Failed to Init at Start.");
        }
    }
    void Update()
    {
        // Runs before the early returns, so the readout keeps updating even when Steam is not
        // ready.
        debugText.text = "SteamManager.Initialized:"+ SteamManager.Initialized+"\n" +
                         "Achievement unlocked:"+achievementUnlocked+"\n" +
                         "enemyKills:"+currentEnemyKills;
        if (!SteamManager.Initialized)
        {
            return;
        }

        // Skipped while the field is focused, so letters typed into it don't fire the shortcuts.
        if (achievementNameInputField.isFocused)
        {
            return;
        }
        if (Input.GetKeyDown(KeyCode.Z))
        {
            Log("enemyKills++");
            currentEnemyKills+=1;
            // SetStat changes only the local value; StoreStats, on V, is what uploads it.
            Steamworks.SteamUserStats.SetStat("enemyKills",currentEnemyKills);
        }
        if(Input.GetKeyDown(KeyCode.X))
        {
            Steamworks.SteamUserStats.GetAchievement(achievementNameInputField.text, out achievementUnlocked);
            Log("<color=grey>GetAchievement:</color>"+achievementNameInputField.text + " is " +achievementUnlocked);
        }
        if(Input.GetKeyDown(KeyCode.C))
        {
            Log("<color=grey>SetAchievement:</color>"+achievementNameInputField.text+"=true");
            Steamworks.SteamUserStats.SetAchievement(achievementNameInputField.text);
        }
        if(Input.GetKeyDown(KeyCode.V))
        {
            Log("StoreStats");
            Steamworks.SteamUserStats.StoreStats();
        }
        if(Input.GetKeyDown(KeyCode.R))
        {
            Log("Reset Stats n Achievements");
            // Passing true also clears the achievements, not just the stats.
            Steamworks.SteamUserStats.ResetAllStats(true);
        }
        if(Input.GetKeyDown(KeyCode.Q))
        {
            Log(Steamworks.SteamUserStats.GetAchievementDisplayAttribute(achievementNameInputField.text, "name"));
            Log(Steamworks.SteamUserStats.GetAchievementDisplayAttribute(achievementNameInputField.text, "desc"));
        }
    }

    void Log(string s)
    {
        // Prepends, so the newest line is always on top.
        logText.text = s + "\n" + logText.text;
    }
}
