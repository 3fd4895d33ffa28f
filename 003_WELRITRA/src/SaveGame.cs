/*
 * Saves the current game, either on request or when the idle adventure calls in. Save() first
 * checks for an experimental build and asks before going on. It then copies live scene state into
 * Game.current through DoSaveOperations and writes the game with SaveLoad.SaveCurrentGame. Errors
 * are shown in popups. DoSaveOperations gathers the day timer, save time, scene and riding flags,
 * manager data, camera angles, inventory, research levels and a screenshot.
 */
using UnityEngine;
using System;

public class SaveGame : MonoBehaviour
{
    public void Save()
    {
        // On an experimental build the first call only opens the popup and returns. The Yes
        // listener sets the flag and calls Save again, so any later call on this same component
        // skips this block.
        if (Main.instance.gameData.isItchExperimental && !hasDecidedToSaveDespiteBeingOnExperimental)
        {
            PopupBox.instance.OpenPopup("You are playing an experimental build." +
                "\nSaving is disabled in experimental builds by default to prevent corrupting your save." +
                "\n\nEnable saving?", "Save?", "Yes", "No", "", 1, null, null);
            // The listener is added after OpenPopup, so it goes on the button of the popup that
            // was just opened.
            PopupBox.instance.button0.onClick.AddListener
                (() =>
                {
                    hasDecidedToSaveDespiteBeingOnExperimental = true;
                    Save();
                });

            return;
        }
        // This path only runs when saveGameAsFiles is false; otherwise Save does nothing after the
        // experimental check.
        if (!SaveLoad.saveGameAsFiles)
        {
            try
            {
                if (Scenes.isGameScene)
                {
                    // A failure while copying scene state gets its own popup but does not stop
                    // SaveCurrentGame from running. The game is then written with whatever state
                    // was copied before the exception.
                    try
                    {
                        DoSaveOperations();
                    }
                    catch (Exception e)
                    {
                        PopupBox.instance.OpenPopup("Please screenshot this to the developer on Discord to resolve this issue, sorry about this!\n" + e.Message + "\n" + e.StackTrace, "Error Saving", "Okay", "", "", 1f, null, null);
                    }
                }

                SaveLoad.SaveCurrentGame();
                MessageScript.instance.DisplayMessageWithKey("Saved", "", "", 2f);
            }
            catch (System.Exception e)
            {
                PopupBox.instance.OpenPopup(e.Message + "\n" + e.StackTrace, "Error when Saving", "Okay", "", "", 1f, null, null);
                MessageScript.instance.DisplayMessageWithKey("Failed to Save", "", "", 2f);
                Debug.LogException(e, this);
            }
        }
    }
    /// <summary>
    /// Copies live scene state into Game.current; it must run before the game is cloned or
    /// serialized, or the save will be stale.
    /// </summary>
    /// <summary>
    /// The form the idle adventure calls; the flag changes nothing here.
    /// </summary>
    public static void DoSaveOperations(bool flag)
    {
        DoSaveOperations();
    }

    public static void DoSaveOperations()
    {
        if (Scenes.isGameScene)
        {
            // normalizedTime counts completed loops plus the fraction of the current one. % 1
            // keeps only the fraction, so 3.25 becomes 0.25.
            Game.current.dayTimer = Sun.instance.animator.GetCurrentAnimatorStateInfo(0).normalizedTime % 1f;
        }
        Game.current.dateLastSaved = DateTime.Now;

        Game.current.isInBoathouseScene = Scenes.isBoathouseScene;
        // Manager data, boat state and camera angles are copied only when a Toolbox instance
        // exists; otherwise the values already in Game.current are kept.
        if (Toolbox.instance)
        {
            Game.current.isRidingBoat = PlayerBoat.instance.isRidingBoat;
            Toolbox.instance.buildingManager.updateAllBuildingIndexes();
            Toolbox.instance.buildingManager.saveBuildings();
            Toolbox.instance.characterManager.saveCharacters();
            Toolbox.instance.birdManager.SaveParrots();
            Toolbox.instance.buffManager.SaveBuffs();
            Toolbox.instance.jobManager.saveJobs();
            Game.current.cameraX = Toolbox.instance.mouseOrbitImproved.x;
            Game.current.cameraY = Toolbox.instance.mouseOrbitImproved.y;
        }

        if (Game.current.isInBoathouseScene)
        {
            CharacterManager.SavePlayerPositionAndData();
        }

        Game.current.isMultiplayer = !Photon.Pun.PhotonNetwork.OfflineMode;
        Game.current.isSteamExperimental = Main.instance.gameData.IsSteamExperimental;

        // Outside the boathouse scene, the game's item list is taken from Inventory.instance;
        // inside it the stored items are left as they are.
        if (!Scenes.isBoathouseScene)
        {
            Game.current.items = Inventory.instance.items;
            Inventory.instance.items = Game.current.items;
        }

        // Max all the settings
        for (int i = 0; i < Game.current.researchLevels.Length; i++)
        {
            // Raises each research level in the shared settings to at least this game's level and
            // never lowers one. Settings 2 and game 5 gives 5; settings 7 and game 5 stays 7.
            // Indices past the end of the settings array are skipped.
            if (i < SaveLoad.settings.researchLevels.Length)
            {
                if (SaveLoad.settings.researchLevels[i] < Game.current.researchLevels[i])
                {
                    SaveLoad.settings.researchLevels[i] = Game.current.researchLevels[i];
                }
            }
        }
        // WebGL builds and builds that save to a scriptable object store an empty screenshot
        // string; the others capture one.
        if (Game.isWebGL() || Main.instance.gameData.saveAndLoadFromScriptableObject)
        {
            Game.current.screenshot = "";
        }
        else
        {
            Game.current.screenshot = TextToImage.CaptureScreenshotString(0, 0);
        }

    }
    /// <summary>
    /// Set by the popup's Yes button, and held per component instance rather than statically.
    /// </summary>
    private bool hasDecidedToSaveDespiteBeingOnExperimental = false;
}
