/*
 * Debug and developer shortcuts that directly edit the shared Game.current state, the inventory,
 * characters, boats and the player's position. Some methods are exposed as inspector buttons; the
 * rest are public for outside callers. Start stores the static instance and clears the three cheat
 * flags outside the editor. It then applies the resource and research grants if unlockAllShit is
 * still set, and deactivates the object in builds, so Update runs there only while ToggleHideUI
 * keeps it active. Update restores hidden UI on Escape; in the editor with developer mode on,
 * CapsLock makes the nearest speaking NPC say the next line of a rotating list.
 */
using UnityEngine;
using NaughtyAttributes;
using System;
using UnityEngine.SceneManagement;
using Photon.Pun;
using UnityEngine.AI;
using CrazyGames;
using IslandIndex = IslandType;

public class Cheats : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so code that reads it before this component's Start runs gets null or an
    /// earlier component. Several methods write through it instead of through this component.
    /// </summary>
    public static Cheats instance;

    /// <summary>
    /// If still set after Start, which only happens in the editor, Start grants resources and
    /// researches everything.
    /// </summary>
    public bool unlockAllShit;
    /// <summary>
    /// This and the next flag are forced to false outside the editor; nothing in this class reads
    /// them.
    /// </summary>
    public bool dontDepleteConsumables;
    public bool dontDepleteResources;

    public bool debugBoatSpeed;
    /// <summary>
    /// Index of the next CapsLock line, kept in 0–18; it only advances when an NPC actually spoke.
    /// </summary>
    int singlishSpeech;

    /// <summary>
    /// Toggled by ToggleHideUI; while true, Update watches for Escape to undo the hiding.
    /// </summary>
    bool isUiHidden;

    /// <summary>
    /// Counts ad triggers so TriggerAds can alternate between the two ad kinds; it only grows when
    /// ads were allowed.
    /// </summary>
    int timesTriggeredAds;

    /// <summary>
    /// Sets the dance, bull-ride and gazebo cooldown fields to zero on every character in the
    /// manager's list.
    /// </summary>
    [Button]
    void MakeAllDanceCooldownZero()
    {
        foreach (Character character in Toolbox.instance.characterManager.characters)
        {
            character.danceCooldown = 0;
            character.rideBullCooldown = 0;
            character.gazeboCooldown = 0;
        }
    }
    private void Start()
    {
        // The instance is set in Start, not Awake, which fixes when other code may rely on it.
        instance = this;

        if (!Application.isEditor)
        {
            // Clearing the flags before they are read means inspector values saved with the scene
            // have no effect in a build.
            unlockAllShit = dontDepleteConsumables = dontDepleteResources = false;
        }


        if (unlockAllShit)
        {
            gainResources();
            unlockResearches();
        }

        if (!Application.isEditor)
        {
            // Deactivating stops Update in builds; ToggleHideUI reactivates the object while the
            // UI is hidden so that Escape still works.
            gameObject.SetActive(false);
        }
    }

    public void DebugBoatSpeed()
    {
        // Writes through the static instance, so it sets the flag on the last Cheats that ran
        // Start, not necessarily on this one.
        instance.debugBoatSpeed = true;
    }

    public void FinishMoonIsland()
    {
        // Docks the player on island 8 through GoToIsland unless they are already on it and not
        // riding a boat.
        if (Game.current.isRidingBoat || Game.current.currentIsland != 8)
        {
            GoToIsland(8);
        }
        // Grants ten lanterns and overwrites both counters with fixed values instead of adding to
        // them.
        Inventory.instance.AddItem(ItemType.MoonGlowLantern, 10, true);
        Game.current.lanternsReleased = 50;
        Game.current.mooncakeEarringsCrafted = 3;
        // FindObjectOfType needs a MoonBunnyIsland in a loaded scene for this call to reach it.
        FindObjectOfType<MoonBunnyIsland>().DestroyMoonBunnyGuardNpcAndShowStarSignNpc();
    }

    public void ToggleHideUI()
    {
        // In a build, the first call sets the flag and keeps the object active with the canvas
        // off; the next call, via Escape, deactivates the object and turns the canvas back on. In
        // the editor the object always stays active.
        instance.isUiHidden = !instance.isUiHidden;
        instance.gameObject.SetActive(instance.isUiHidden || Application.isEditor);
        UIManager.instance.canvas.enabled = !instance.isUiHidden;
    }


    public void SkipToNextDayCheat()
    {
        Sun.instance.SkipToNextDay();
    }

    [Button]
    void SpawnGoldenWhale()
    {
        // With int arguments Random.Range excludes the upper bound, so this value is 0–25.
        CharacterManager.instance.spawnNewCharacter(CharacterManager.GenerateRandomAnimalName(), true, (int)AnimalType.GoldenWhale, 1, UnityEngine.Random.Range(0, 26), 0, 4);
    }
    [Button]
    void GetDog()
    {
        Toolbox.instance.characterManager.SpawnDog(false);
    }

    public void ToggleDeveloperMode()
    {
        // Either direction of the toggle marks the game as cheating, and nothing here resets that
        // mark.
        Game.current.developerMode = !Game.current.developerMode;
        MessageScript.instance.displayMessageDirectly("Developer Mode " + (Game.current.developerMode ? "ON" : "OFF"));
        Game.current.isCheating = true;
    }

    public void SimulateGame()
    {
        FindObjectOfType<GameSimulator>().SimulateGame();
    }

    [Button]
    public void unlockResearches()
    {
        Toolbox.instance.researchManager.ResearchEverythingInstantly();
        MessageScript.instance.displayMessageDirectly("Researched all Tech.");
    }

    [Button]
    public void gainResources()
    {
        Inventory.instance.GainHundredOfEveryItemCheat();
    }

    [Button]
    public void MaxAllSpells()
    {
        WizardManager.instance.MaxAllSpells();
        MessageScript.instance.displayMessageDirectly("Maxed all spells.");
    }

    [Button]
    public void RestoreAllStats()
    {
        foreach (Character localChar in Toolbox.instance.characterManager.characters)
        {
            // The chained assignment sets all five needs to 100 on every character.
            localChar.hunger = localChar.thirst = localChar.happiness = localChar.health = localChar.rest = 100;
        }
    }

    [Button]
    void loseResources()
    {
        // Treats each itemDatas index as an ItemType value, so the enum order must match the array
        // order.
        for (int i = 0; i < Inventory.instance.itemDatas.Length; i++)
        {
            ItemType type = (ItemType)i;

            // This and the next two switches skip money, butter, platinum, the listed wizard
            // spells and the beard item, leaving them untouched.
            switch (type)
            {
                case ItemType.Money:
                case ItemType.Butter:
                case ItemType.Platinum:
                    continue;

            }

            switch (type)
            {
                case ItemType.WizardSpell_CreateFireC:
                case ItemType.WizardSpell_CreateFireH:
                    continue;

            }

            switch (type)
            {
                case ItemType.WizardSpell_FreezeIceC:
                case ItemType.PeanutWizardBeard:
                case ItemType.WizardSpell_FreezeIceH:
                    continue;

            }

            Inventory.instance.RemoveItem(type, 100, true);
        }
        MessageScript.instance.displayMessageDirectly("Lost 100 of every item.");
    }

    public void AutosaveDebug()
    {
        // Backdates the last autosave time to one full interval below zero, so the time elapsed
        // since it already exceeds the interval.
        Toolbox.instance.timeLastAutosaved = -Toolbox.instance.autoSaveInterval;
    }

    public void deleteAllPlayerData()
    {
        // The lambda given to the popup runs DeleteAll and then Save, which writes the wipe to
        // disk straight away.
        PopupBox.instance.OpenPopupDirectly("Delete all player prefs?", "", "Yes", "No", "", 1, () => { PlayerPrefs.DeleteAll(); PlayerPrefs.Save(); });
    }

    [Button]
    void TellNpcsGoUnderwater()
    {
        foreach (Character localChar in Toolbox.instance.characterManager.characters)
        {
            // Sends every character's NavMeshAgent to a fixed point below y = 0.
            localChar.agent.SetDestination(new Vector3(2, -10, 1));
        }
    }

    public void SpawnSeagullBoat()
    {
        MessageScript.instance.displayMessageDirectly("Spawning Seagull Boat");
        Toolbox.instance.boatManager.EditorSpawnSeagullBoat();
    }

    public void SpawnGoldenSeagullBoat()
    {
        MessageScript.instance.displayMessageDirectly("Spawning Golden Seagull Boat");
        Toolbox.instance.boatManager.EditorSpawnGoldenSeagullBoat();
    }

    public void SpawnSettlerBoat()
    {
        MessageScript.instance.displayMessageDirectly("Spawning Settler Boat");
        Toolbox.instance.boatManager.EditorSpawnSettlerBoat();
    }

    public void SpawnInjuredScientistBoat()
    {
        MessageScript.instance.displayMessageDirectly("Spawning Roosvelt Boat");
        Toolbox.instance.boatManager.SpawnInjuredScientistBoat();
    }

    public void SpawnPenguinBoat()
    {
        MessageScript.instance.displayMessageDirectly("Spawning Penguin Boat" + "\n<color=yellow>Set ZoologistRescued to true.</color>");
        Toolbox.instance.boatManager.EditorSpawnPenguin();
        // Besides spawning the boat, this permanently sets the rescue flag in the save state.
        Game.current.zoologistRescued = true;
    }

    public void SpawnSettler()
    {
        MessageScript.instance.displayMessageDirectly("Spawning Settler");
        Toolbox.instance.characterManager.EditorSpawnSettler();
    }

    public void SpawnCreature()
    {
        MessageScript.instance.displayMessageDirectly("Spawning Creature");
        Toolbox.instance.characterManager.SpawnNewCreature((int)AnimalType.Creature);
    }

    public void SpawnMouse()
    {
        // Spawns the mouse at the player's current position; the two spawners below use a point
        // two units above the local player.
        Toolbox.instance.characterManager.SpawnNewMouse(Toolbox.instance.player.transform.position);
    }

    public void SpawnSeagull()
    {
        MessageScript.instance.displayMessageDirectly("Spawning Seagull");
        Toolbox.instance.birdManager.seagullManager.SpawnNewParrot(LocalPlayer.instance.transform.position + new Vector3(0, 2, 0), -1);
    }
    public void SpawnClownfish()
    {
        MessageScript.instance.displayMessageDirectly("Spawning Clownfish");
        Toolbox.instance.birdManager.clownfishManager.SpawnNewParrot(LocalPlayer.instance.transform.position + new Vector3(0, 2, 0), -1);
    }

    public void RemoveSettler()
    {
        MessageScript.instance.displayMessageDirectly("Removing Settler");
        // The guard makes the call a no-op on an empty list; otherwise it removes the most
        // recently listed character.
        if (Toolbox.instance.characterManager.characters.Count > 0)
        {
            Toolbox.instance.characterManager.RemoveCharacter(Toolbox.instance.characterManager.characters[Toolbox.instance.characterManager.characters.Count - 1]);
        }
    }

    public void SpawnBot()
    {
        MessageScript.instance.displayMessageDirectly("Spawning Bot");
        Toolbox.instance.characterManager.SpawnNewBot(Toolbox.instance.player.transform.position);
    }

    public void SpawnFisherman()
    {
        MessageScript.instance.displayMessageDirectly("Spawning Fisherman");
        Toolbox.instance.characterManager.EditorSpawnFisherman();
    }

    public void CompleteAquamanQuestAndUnlockMissionLog()
    {
        // Each call adds one to both counters.
        Game.current.aquamanQuestsCompleted++;
        Game.current.missionLogsUnlocked++;
    }

    [Button]
    void PrintFoodVariety()
    {
        // Counts the item definitions flagged as edible at the dining table and prints the total
        // to the console.
        int result = 0;
        foreach (var item in Inventory.instance.itemDatas)
        {
            if (item.canBeEatenAtDiningTable)
            {
                result++;
            }
        }

        print(result + " foods");
    }

    [Button]
    public void BuildBoatyard()
    {
        // The pier objects are built only once; the flag stops a second build on later calls.
        if (!Game.current.hasBuiltPier)
        {
            Toolbox.instance.buildPierButton.buildPierObjectsOnly();
            Game.current.hasBuiltPier = true;
        }
        Toolbox.instance.storyObjects.BuildBoatyard();

        // The first call grants boat 0; any later call grants boats 1 to 3 instead.
        if (Game.current.boatsOwned[0] == 0)
        {
            Game.current.boatsOwned[0] = 1;
        }
        else
        {
            Game.current.boatsOwned[1] = 1;
            Game.current.boatsOwned[2] = 1;
            Game.current.boatsOwned[3] = 1;
        }

        // The null-conditional invoke skips the event when it has no listeners.
        Toolbox.instance.boatyard.onBuyBoat?.Invoke();
    }

    [Button]
    private void HireZoologist()
    {
        Dialog.instance.HireZoologist();
    }

    [Button]
    private void HireMoonBunny()
    {
        Dialog.instance.HireMoonBunny();
    }

    public void TriggerAds()
    {
        // Example: the counter at 0 gives the happy-time event plus a midgame break, 1 gives a
        // rewarded break, 2 gives a midgame break again.
        if (AdButton.CanShowAds)
        {
            if (timesTriggeredAds % 2 == 0)
            {
                CrazyEvents.Instance.HappyTime();
                CrazyAds.Instance.beginAdBreak(null, null);
            }
            else
            {
                // The no-op callback is passed for both the finished and the error cases.
                CrazyAds.Instance.beginAdBreakRewarded(emptyCallback, emptyCallback);
            }

            timesTriggeredAds++;
        }
    }

    void emptyCallback()
    {

    }

    /// <summary>
    /// This method and the next switch every character's agent between high-quality and no obstacle
    /// avoidance.
    /// </summary>
    public void EnableSettlerObstacleAvoidance()
    {
        foreach (var character in Toolbox.instance.characterManager.characters)
        {
            character.agent.obstacleAvoidanceType = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
        }
    }

    public void DisableSettlerObstacleAvoidance()
    {
        foreach (var character in Toolbox.instance.characterManager.characters)
        {
            character.agent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
        }
    }

    /// <summary>
    /// 0 respawns, -1 and -2 save and load a scene, and every other value, including numbers below
    /// -2, goes through the dock lookup. Each special case returns before the settings panel check.
    /// </summary>
    public void GoToIsland(int island)
    {
        if (island == 0)
        {
            respawn();
            return;
        }
        else if (island == -1)
        {
            Singleton<SaveAndGoToEnding>.instance.SaveGameAndLoadScene("GameScene");
            return;
        }
        else if (island == -2)
        {
            Singleton<SaveAndGoToEnding>.instance.SaveGameAndLoadScene("BoathouseScene");
            return;
        }

        Toolbox.instance.dockManager.GetDockByIsland(island).AlightAndStandOnDock();

        // The wizard island also marks its intro cinematic as seen, flags cheating, and teleports
        // the player on top of the docking.
        if (island == (int)IslandIndex.WizardIsland)
        {
            MessageScript.instance.DisplayMessageOnEnglishOnly("Wizard Island cinematic skipped.", "", "");
            Game.current.hasSeenWizardIslandIntroCinematic = true;
            Game.current.isCheating = true;
            WizardIsland.instance.TeleportToWizardIsland();
        }

        // Closes the menu only when the settings panel is open and active, so the player sees
        // where they arrived.
        if (CanvasGlobal.instance.settingsPanel.isOpenAndActiveInHierarchy)
        {
            Toolbox.instance.menuPanelContainer.Close();
        }
    }

    public void GoToBirdIsland()
    {
        // Gives an oil lamp, then moves the player to fixed coordinates and sets island 0 so the
        // island state matches the new position.
        Inventory.instance.AddItem(ItemType.OilLamp, 1, true);
        Toolbox.instance.player.Teleport(new Vector3(15, 3, 18));
        Toolbox.instance.player.SetIsland(0);

        if (CanvasGlobal.instance.settingsPanel.isOpenAndActiveInHierarchy)
        {
            Toolbox.instance.menuPanelContainer.Close();
        }
    }

    public void SetDay()
    {
        Toolbox.instance.sun.forceDay();
    }

    public void SetNight()
    {
        Toolbox.instance.sun.forceNight();
    }

    public void SwapGender()
    {
        // The player object is only replaced in offline mode; otherwise the call just logs a
        // warning.
        if (!PhotonNetwork.OfflineMode)
        {
            Debug.LogWarning("Cannot swap gender in multiplayer at runtime.");
        }
        else
        {
            // Placement, parent, scale and the kinematic flag are captured before Destroy, so the
            // new player can take the same state.
            Vector3 pos = Toolbox.instance.player.transform.position;
            Quaternion rot = Toolbox.instance.player.transform.rotation;
            Transform parent = Toolbox.instance.player.transform.parent;
            Vector3 scale = Toolbox.instance.player.transform.localScale;
            bool isKinematic = Toolbox.instance.player.rb.isKinematic;
            Destroy(Toolbox.instance.player.gameObject);

            // Flips gender between 0 and 1; the spawner gets true when the result is 0.
            Game.current.gender = Game.current.gender == 0 ? 1 : 0;
            PlayerScript newPlayer = Toolbox.instance.player = Toolbox.instance.photonManager.SpawnPlayer(Game.current.gender == 0).GetComponent<PlayerScript>();
            newPlayer.transform.position = pos;
            newPlayer.transform.rotation = rot;
            newPlayer.transform.SetParent(parent);
            newPlayer.transform.localScale = scale;
            newPlayer.rb.isKinematic = isKinematic;
            newPlayer.character.LoadAppearance(true);

            // The camera orbit and the wall-transparency script still point at the destroyed
            // player's transform, so both are retargeted.
            Toolbox.instance.mouseOrbitImproved.target = newPlayer.transform;
            Toolbox.instance.mouseOrbitImproved.followTarget = newPlayer.lookAtTarget;
            Camera.main.GetComponent<MakeWallsTransparentWhenBlocked>().SetPlayer(newPlayer.transform);

            Toolbox.instance.menuPanelContainer.ToggleSettingsTab();
        }
    }

    public void SpawnTrader()
    {
        MessageScript.instance.displayMessageDirectly("Spawning Trader Boat");
        Toolbox.instance.boatManager.InstantlySpawnTraderBoat();
        // The speed multiplier stays at 30 after this call; nothing here restores it.
        Toolbox.instance.boatManager.boatSpeedMult = 30;
    }

    public void SpawnSailorBoat()
    {
        MessageScript.instance.displayMessageDirectly("Spawning Sailor Boat");
        Toolbox.instance.boatManager.EditorSpawnSailor();
    }

    public void SpawnChickenBoat()
    {
        MessageScript.instance.displayMessageDirectly("Spawning Chicken Boat");
        Toolbox.instance.boatManager.EditorSpawnChickenBoat();
    }

    public void respawn()
    {
        // In the cave scene the game scene is loaded directly, without the save step that
        // GoToIsland uses for scene changes.
        if (Scenes.isCaveScene)
        {
            SceneManager.LoadScene("GameScene");
        }
        else
        {
            Toolbox.instance.player.Respawn(0);

            if (CanvasGlobal.instance.settingsPanel.isOpenAndActiveInHierarchy)
            {
                Toolbox.instance.menuPanelContainer.Close();
            }
        }
    }

    public void makeMyselfHost()
    {
        // Asks Photon to make the local player master client; the chat line is shown without
        // waiting to see whether that succeeds.
        PhotonNetwork.SetMasterClient(PhotonNetwork.LocalPlayer);

        Chat.instance.displayMessage("'<color=yellow>" + PhotonNetwork.NickName + "</color>' is now the host");
    }

    public void Connect()
    {
        // Passing true lets the search also find a Launcher on an inactive object.
        Launcher connector = FindObjectOfType<Launcher>(true);
        print("Attempt to reconnect to RoomName: " + connector.roomName);
        connector.Connect();
    }

    public void Disconnect()
    {
        PhotonNetwork.Disconnect();
    }

    void Update()
    {
        // This check comes before the developer gate, so hidden UI can be restored in a build
        // without developer mode.
        if (isUiHidden && Input.GetKeyDown(KeyCode.Escape))
        {
            ToggleHideUI();
        }

        // A build needs developer mode to get past this point; the editor always gets past it.
        if (!Game.current.developerMode && !Application.isEditor)
        {
            return;
        }

        if (!Toolbox.instance.allowInputKeys)
        {
            return;
        }

        // The CapsLock lines need both developer mode and the editor.
        if (Game.current.developerMode)
        {
            if (Application.isEditor)
            {
                if (Input.GetKeyDown(KeyCode.CapsLock))
                {
                    string s = "";
                    // Cases 0 to 18 cover every value the counter can hold, so s is never left
                    // empty.
                    switch (singlishSpeech)
                    {
                        case 0:
                            s = "pek chek, i wan upgrade to condo but bo land and resources";
                            break;
                        case 1:
                            s = "zzz walao bo <sprite name=Water>, wan die of thirst liao";
                            break;
                        case 2:
                            s = "sian sia, here healthcare like shit man";
                            break;
                        case 3:
                            s = "oi! limpei going die of hunger liao <sprite name=Angry_Face>";
                            break;
                        case 4:
                            s = "everything sibei ex, i jump into sea better";
                            break;
                        case 5:
                            s = "simi sai, always gimme eat same shit, <sprite name=Vegetables> again?";
                            break;
                        case 6:
                            s = "farm grow hamburger? which bodoh design this game?";
                            break;
                        case 7:
                            s = "dam xia suay, always kena to eat level 1 raw fish <sprite name=Fish>";
                            break;
                        case 8:
                            s = "why the day night cycle so fast 1? come on la pls";
                            break;
                        case 9:
                            s = "dam stupid la this game, cannot marry and have kids";
                            break;
                        case 10:
                            s = "walao double-you-tee-eff, u demolish my house for what?";
                            break;
                        case 11:
                            s = "going overcrowding soon, do something can anot?<sprite name=Angry_Face>";
                            break;
                        case 12:
                            s = "my house no electricity, u waiting for Christmas to fix?";
                            break;
                        case 13:
                            s = "work work work, 24/7 work. cannot gimmie fun things to do meh?";
                            break;
                        case 14:
                            s = "why must research how make coal? lame sia just burn wood nia...";
                            break;
                        case 15:
                            s = "eh this game whose idea 1 ah? got make $$ bo?";
                            break;
                        case 16:
                            s = "which bo liao write so many lame dialogs?";
                            break;
                        case 17:
                            s = "wakao faster expand leh, no space to even take a shit";
                            break;
                        case 18:
                            s = "eh, toilet go where ah? can research toilet paper next?";
                            break;
                    }

                    Character nearestChar = Toolbox.instance.characterManager.GetNearestHumanCharacterWhoCanSpeak();
                    if (nearestChar != null)
                    {
                        nearestChar.speaker.speak(s);
                        // Advances only after a successful speak; after case 18 the counter
                        // reaches 19 and wraps to 0.
                        singlishSpeech++;

                        if (singlishSpeech >= 18 + 1)
                        {
                            singlishSpeech = 0;
                        }
                    }
                    else
                    {
                        // With no speaker in range the counter is unchanged, so the same line is
                        // tried next time.
                        Debug.LogWarning("No nearby NPC in range");
                    }
                }
            }
        }
    }

    public void MakeOneSettlerTired()
    {
        // The guard matters because Random.Range(0, 0) returns 0, which would index an empty list;
        // otherwise the exclusive upper bound picks any index from 0 to Count - 1.
        if (Toolbox.instance.characterManager.characters.Count > 0)
        {
            var chosen = Toolbox.instance.characterManager.characters[UnityEngine.Random.Range(0, Toolbox.instance.characterManager.characters.Count)];
            MessageScript.instance.displayMessageDirectly("Set " + chosen.displayName + "'s rest to 0");
            chosen.rest = 0;
        }
    }

}
