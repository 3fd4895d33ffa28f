/*
 * Handles the main-menu multiplayer button, which leads into the multiplayer character selection.
 * Start hooks GoToLauncher to the button's click. GoToLauncher checks in order the web build, a
 * locked demo, full PlayerPrefs save slots, and a game scene already visited this run, showing a
 * message for the first that applies. Otherwise it shows the warning panel on the first click,
 * marks the menu as headed for multiplayer, opens character selection, and applies the saved
 * gender, colour and accessory once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MultiplayerButton : MonoBehaviour
{
    [Tooltip("If true, demo version won't have multiplayer feature.")]
    public bool lockInDemo;
    public GameObject multiplayerWarningPanel;
    /// <summary>
    /// Per-instance flags, so the warning panel and the preset only apply on the first successful
    /// click.
    /// </summary>
    bool hasSeenMultiplayerWarningPanelBefore;
    bool hasLoadedPreset = false;

    private void Start()
    {
        GetComponent<Button>().onClick.AddListener(GoToLauncher);
    }

    public void GoToLauncher()
    {
        if (Game.isWebGL())
        {
            PopupBox.instance.OpenPopup("Multiplayer is only available on Steam.", "", "Go to Steam", "Cancel", "", 1, () => { Application.OpenURL("steam://store/STEAM_APP_ID"); });
        }
        else if (Main.instance.gameData.isSteamDemo && lockInDemo)
        {
            PopupBox.instance.OpenPopup(LoadMessageStrings.GetKey("Only available in paid version."), "", LoadGeneralStrings.GetKey("Okay"), "", "", 1);
        }
        else if (!SaveLoad.saveGameAsFiles && SaveLoad.savedGames.Count >= 999)
        {
            // In PlayerPrefs mode there are 999 slots, matching the scan range used when the lobby
            // creates a game.
            MessageScript.instance.displayMessageDirectly("Your save slots are full. Please delete a savefile first.");
        }
        else
        {
            if (Toolbox.hasEnteredGameSceneAtLeastOnce)
            {
                // Entering multiplayer after the game scene has already been visited this run is
                // refused.
                MessageScript.instance.DisplayMessageWithKey("ErrorPleaseQuitAndRelaunch", "", "", 4);
            }
            else
            {
                if (!hasSeenMultiplayerWarningPanelBefore)
                {
                    multiplayerWarningPanel.SetActive(true);
                    hasSeenMultiplayerWarningPanelBefore = true;
                }

                MainMenu.instance.isIntendingToPlayMultiplayer = true;
                MainMenu.instance.SetState(MainMenuState.CharSelect);

                // Load preset
                if (!hasLoadedPreset)
                {
                    // Gender
                    if (SaveLoad.settings.gender == 1)
                        MainMenu.instance.characterSelection.ClickedGenderButton();

                    // Color
                    if (SaveLoad.settings.playerColor != 0)
                        MainMenu.instance.characterSelection.SetCloth(SaveLoad.settings.playerColor);
                    
                    // Accessory
                    if(SaveLoad.settings.playerAccessory != 0)
                    {
                        // A saved accessory of 0 is left unchanged; any other value is applied to
                        // every accessory preview.
                        foreach(AccessoryManager am in MainMenu.instance.accessorySelection.players)
                        {
                            am.SetAccessoryPublic(SaveLoad.settings.playerAccessory);
                        }
                    }

                    // Applying the preset only once matters because the gender is changed by
                    // simulating a button click, which would flip it again on a later run.
                    hasLoadedPreset = true;
                }
            }
        }
    }
}
