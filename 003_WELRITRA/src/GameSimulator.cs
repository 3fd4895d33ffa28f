using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

//This script is used to automate QA playtesting. 
//Can be used to simulate both using Simulator Scene or using Game Scene.
public class GameSimulator : MonoBehaviour
{
    public bool loadGameSceneFromSimulatorScene;
    public void SimulateGame()
    {
        StartCoroutine(SimulateGameCR());
    }

    /// <summary>
    /// Scripted playtest whose behaviour depends on the current scene. In the main menu it starts a
    /// new game, and in the cutscene it skips straight to the game scene. In the game scene it
    /// plays the early game step by step and logs each failed check to DebugPanel. The steps rely
    /// on fixed grid coordinates, object names and button indices, so they break if the level or
    /// the building menus are reordered.
    /// </summary>
    IEnumerator SimulateGameCR()
    {
        if (Scenes.isMainMenu)
        {
            yield return new WaitForEndOfFrame();
            FindObjectOfType<PlayButton>().button.onClick.Invoke();
            yield return new WaitForEndOfFrame();
            GameObject newGameBtn = GameObject.Find("NewGameButton");   //in editor only
            if(newGameBtn != null)
            {
                newGameBtn.GetComponent<Button>().onClick.Invoke();
            }
            yield return null;
            // The first Next press comes while the name is still empty. If that press alone starts
            // a single-player game, blank names are being accepted, which is reported below.
            MainMenu.instance.characterSelection.nextButton.onClick.Invoke();
            if(MainMenu.instance.characterSelection.hasStartedSinglePlayerGame == false) //If player has not clicked play button on another character card
            {
                MainMenu.instance.characterSelection.playerInputField.GetComponent<TMPro.TMP_InputField>().text = "SimTest";
                MainMenu.instance.characterSelection.nextButton.onClick.Invoke();
                yield return null;
                MainMenu.instance.characterSelection.confirmButton.onClick.Invoke();
            }
            else
            {
                DebugPanel.LogError("Player was able to start a game with a blank name!");
            }
        }
        else if(Scenes.isCutscene)
        {
            SceneManager.LoadScene(Scenes.getGameScene());
        }
        else if (Scenes.isGameScene)
        {
            //Set Start Conditions
            FindObjectOfType<TimeScaleShortcutKey>().finalSpeedMult = 2f;
            //Wait for Gamestart Cutscene
            yield return null;      //for cutscene

            //First Time Check for buildings at auto build list
            foreach (BuildingData bd in BuildingManager.instance.buildingDatas)
            {
                // Checks every ParrotHouse prefab before play starts, so a missing BuildingScript
                // reference is reported even if that building is never built during the run.
                if (bd.prefab.GetComponent<ParrotHouse>() != null)
                {
                    if(bd.prefab.GetComponent<BuildingScript>().parrotHouse == null)
                    {
                        Debug.LogError(bd.buildingType.ToString() + " prefab has a null ParrotHouse!");
                    }
                }
            }


            //Collect Wood: 1st
            Toolbox.instance.selectObjectScript.ClickOnObject(GameObject.Find("Planks (0)"));
            //Collect Leaf 5 (leaf 0-3 sometimes ran into bumpers)
            Toolbox.instance.selectObjectScript.ClickOnObject(GameObject.Find("PalmLeaf (5)"));
            // The wood checks build on each other: after the first plank pile 20 is expected, and
            // after the second 40.
            if (Inventory.instance.getItemCount(ItemType.Wood) != 20)
            {
                DebugPanel.LogError("Player does not have 20 wood!");
            }
            yield return null;
            //Collect Wood: 2nd
            Toolbox.instance.selectObjectScript.ClickOnObject(GameObject.Find("Planks (1)"));
            if (Inventory.instance.getItemCount(ItemType.Wood) != 40)
            {
                DebugPanel.LogError("Player does not have 40 wood!");
            }
            yield return null;
            //Build Deck to expand inventory to buy metal rod
            BuildingManager.instance.buildingButtons.selectTab(0);
            // The deck button is pressed once and then three cells are clicked, which places three
            // decks. Together with the other two buildings, this should leave 10 of the 40 wood.
            BuildingManager.instance.buildingButtons.buildingButtons[0].button.onClick.Invoke();
            BuildingManager.instance.getGridAtPosition(new Vector3(1, 0, 0)).ClickedButton();
            BuildingManager.instance.getGridAtPosition(new Vector3(1, 0, -1)).ClickedButton();
            BuildingManager.instance.getGridAtPosition(new Vector3(0, 0, -1)).ClickedButton();
            BuildingManager.instance.buildingButtons.buildingButtons[1].button.onClick.Invoke();
            BuildingManager.instance.getGridAtPosition(new Vector3(1, 0, 0)).ClickedButton();
            BuildingManager.instance.buildingButtons.buildingButtons[2].button.onClick.Invoke();
            BuildingManager.instance.getGridAtPosition(new Vector3(1, 0, -1)).ClickedButton();
            if (Inventory.instance.getItemCount(ItemType.Wood) != 10)
            {
                DebugPanel.LogError("Player does not have 10 wood! Has:" + Inventory.instance.getItemCount(ItemType.Wood));
            }

            //Build Pump
            //Collect Seawater from farm
            //Build Distiller
            //Collect Water
            Select(BuildingType.Pump);


            if (Toolbox.instance.infoPanel.isOpen)
            {
                Toolbox.instance.infoPanel.interactButton.onClick.Invoke();
            }

            // Waits a little longer than six seconds so the pump can finish producing seawater
            // before its output slot is clicked.
            yield return new WaitForSeconds(6.05f);

            Toolbox.instance.infoPanel.outputSlots[0].button.onClick.Invoke();
            // Sends a pointer click as well as the button click, since the slot may only react to
            // one of the two input paths.
            UnityEngine.EventSystems.ExecuteEvents.Execute<UnityEngine.EventSystems.IPointerClickHandler>(Toolbox.instance.infoPanel.outputSlots[0].gameObject, new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current), UnityEngine.EventSystems.ExecuteEvents.pointerClickHandler);

            if (Inventory.instance.getItemCount(ItemType.SeaWater) != 1)
            {
                DebugPanel.LogError("Player does not have 1 Seawater!");
            }

            Select(BuildingType.Distiller);
            Toolbox.instance.infoPanel.inputItemSlots[0].button.onClick.Invoke();
            UnityEngine.EventSystems.ExecuteEvents.Execute<UnityEngine.EventSystems.IPointerClickHandler>(Toolbox.instance.infoPanel.inputItemSlots[0].gameObject, new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current), UnityEngine.EventSystems.ExecuteEvents.pointerClickHandler);


            // Pushing elapsed up to the full duration makes the distiller finish on its next
            // update, and the following frame lets that happen.
            Toolbox.instance.infoPanel.building.elapsed = Toolbox.instance.infoPanel.building.duration;         //Set coroutine elapsed to the duration
            yield return null;      //Wait for distiller coroutine
            //Switch back to hands from pump seawater?
            UnityEngine.EventSystems.ExecuteEvents.Execute<UnityEngine.EventSystems.IPointerClickHandler>(Toolbox.instance.infoPanel.outputSlots[0].gameObject, new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current), UnityEngine.EventSystems.ExecuteEvents.pointerClickHandler);
            // Adds the water straight to the inventory. The wood and water checks below expect 5
            // wood and 2 water once the next building has been placed.
            Inventory.instance.AddItem(ItemType.Water, 1, true);         //But we should get the output back I would think that...
            yield return null;

            BuildingManager.instance.buildingButtons.buildingButtons[3].button.onClick.Invoke();
            BuildingManager.instance.getGridAtPosition(new Vector3(0, 0, -1)).ClickedButton();
            if (Inventory.instance.getItemCount(ItemType.Wood) != 5)
            {
                DebugPanel.LogError("Player does not have 5 wood!");
            }
            if (Inventory.instance.getItemCount(ItemType.Water) != 2)
            {
                DebugPanel.LogError("Player does not have 2 water!");
            }
            Toolbox.instance.player.character.StopInteracting();

            //Select Workshop
            Select(BuildingType.Workshop);
            yield return new WaitForEndOfFrame();
            // The workshop info panel is only found open after two frame ends, so both waits are
            // needed.
            yield return new WaitForEndOfFrame();       //For some reason we have to wait 2 frames to open the menu. WHY?
            if (Toolbox.instance.infoPanel.isOpen)
            {
                Toolbox.instance.infoPanel.interactButton.onClick.Invoke();
            }
            else
            {
                DebugPanel.LogError("infoPanel did not open! We were unable to select the workshop for some reason.");
            }
            //Unlock 1st Research
            if (Toolbox.instance.researchPanelContainer.isOpen)
            {
                Toolbox.instance.researchPanel.researchButtons[0].GetComponent<Button>().onClick.Invoke();
                Toolbox.instance.researchPanel.ClickedResearchButton();
            }
            else
            {
                DebugPanel.LogError("Research Panel did not open. Agriculture was not able to start researching even though it should!");
            }

            //Push time forward to finish the research
            Toolbox.instance.researchManager.SetElapsed(9.9f);         //9.9 to set to almost 10, then 0.05 tick will push it into the 10.
            yield return new WaitForSeconds(1.05f);

            if (PopupBox.instance.isOpen)
            {
                PopupBox.instance.Close();
            }
            else
            {
                DebugPanel.LogError("Popupbox did not open");
            }
            Toolbox.instance.player.character.StopInteracting();
            if (Toolbox.instance.researchManager.researchCompletePanel.isOpen)
            {
                Toolbox.instance.researchManager.researchCompletePanel.GetComponentInChildren<Button>().onClick.Invoke();
            }
            else
            {
                DebugPanel.LogError("Research complete panel did not show");
            }


            //Collect Planks from Crystal Spawned
            Toolbox.instance.selectObjectScript.ClickOnObject(GameObject.Find("Planks (2)"));

            // Collect planks with super mallet
            Toolbox.instance.selectObjectScript.ClickOnObject(GameObject.Find("Planks (3)"));
            // The two plank pickups just above bring the total from 5 to the 45 that the check
            // below expects.
            if (Inventory.instance.getItemCount(ItemType.Wood) != 45)
            {
                DebugPanel.LogError("Player does not have 45 wood!");
            }

            // goUp and later goRight hold the player's movement input on until both are cleared
            // further down, so the player keeps moving during the building steps.
            Toolbox.instance.player.character.thirdPersonUserControl.goUp = true;

            //Build rock
            BuildingManager.instance.buildingButtons.buildingButtons[0].button.onClick.Invoke();
            BuildingManager.instance.getGridAtPosition(new Vector3(2, 0, 0)).ClickedButton();
            // The realtime waits here run at the same length whatever finalSpeedMult is, which
            // spaces the placements out in real time.
            yield return new WaitForSecondsRealtime(0.5f);

            //wait!
            // build shore conveyor left (Meteor log + Crate to Sawmill)
            BuildingManager.instance.getGridAtPosition(new Vector3(2, 0, -1)).ClickedButton();
            yield return new WaitForSecondsRealtime(0.25f);
            // build campfire
            BuildingManager.instance.getGridAtPosition(new Vector3(3, 0, 0)).ClickedButton();
            //build sawmill      
            BuildingManager.instance.getGridAtPosition(new Vector3(3, 0, -1)).ClickedButton();
            yield return new WaitForSecondsRealtime(0.1f);
            // add shore conveyor at the out end of sawmill: ex:
            BuildingManager.instance.getGridAtPosition(new Vector3(3, 0, -2)).ClickedButton();
            BuildingManager.instance.getGridAtPosition(new Vector3(2, 0, -2)).ClickedButton();
            BuildingManager.instance.getGridAtPosition(new Vector3(1, 0, -2)).ClickedButton();
            yield return new WaitForSecondsRealtime(0.1f);
            BuildingManager.instance.buildingButtons.selectTab(1);
            BuildingManager.instance.buildingButtons.buildingButtons[1].button.onClick.Invoke();
            BuildingManager.instance.getGridAtPosition(new Vector3(2, 0, 0)).ClickedButton();
            // move player to the out end of the conveyor
            Toolbox.instance.player.character.thirdPersonUserControl.goRight = true;
            // add a shore conveyor at the end of the conveyor : examples
            yield return new WaitForSeconds(0.1f);
            BuildingManager.instance.buildingButtons.buildingButtons[3].button.onClick.Invoke();
            BuildingManager.instance.getGridAtPosition(new Vector3(2, 0, -1)).ClickedButton();
            yield return new WaitForSeconds(0.1f);
            Toolbox.instance.player.character.thirdPersonUserControl.goUp = false;
            Toolbox.instance.player.character.thirdPersonUserControl.goRight = false;

            Toolbox.instance.researchManager.InstantlyResearch(ResearchType.VillagerBedBasic);
            Toolbox.instance.researchManager.InstantlyResearch(ResearchType.VillagerBedAdvanced);
            Toolbox.instance.researchManager.InstantlyResearch(ResearchType.SpeedShore);
            Toolbox.instance.researchManager.InstantlyResearch(ResearchType.AutomationUpgrade_T1);
            Toolbox.instance.researchManager.InstantlyResearch(ResearchType.Telescope);

            //Add 60 wood and build 1 camp
            Inventory.instance.AddItem(ItemType.Wood, 60, true);    //Camp and Auto Parrot House + ParrotHouse Quest
            BuildingManager.instance.buildingButtons.selectTab(0);
            BuildingManager.instance.buildingButtons.buildingButtons[7].button.onClick.Invoke();
            BuildingManager.instance.getGridAtPosition(new Vector3(5, 0, -2)).ClickedButton();
            // Dismisses the dialog that appears once the camp is built, so it does not block the
            // clicks that follow.
            Dialog.instance.inviteAlfOnboard();        //Closes the dialog

            BuildingManager.instance.buildingButtons.selectTab(2);
            BuildingManager.instance.buildingButtons.buildingButtons[0].button.onClick.Invoke();
            // Multi-build mode keeps the house tool active, so the second click on the same cell
            // tries to stack a house. The checks below expect one house, at height 1.
            Game.current.isInMultiBuildMode = true;
            BuildingManager.instance.getGridAtPosition(new Vector3(3, 0, 0)).ClickedButton();
            BuildingManager.instance.getGridAtPosition(new Vector3(3, 0, 0)).ClickedButton();

            //Stackable house tests
            if (BuildingManager.instance.GetBuildingCount(BuildingType.House) != 1)
            {
                DebugPanel.LogError(BuildingManager.instance.GetBuildingCount(BuildingType.House).ToString() + "/1 House in map.");
            }
            Select(BuildingType.House);
            if (BuildingManager.instance.selectedBuilding.house.height != 1)
            {
                DebugPanel.LogError(BuildingManager.instance.selectedBuilding.house.height + " out of 1 height were built. Houses did not stack correctly?");
            }

            BuildingManager.instance.buildingButtons.buildingButtons[0].button.onClick.Invoke();

            //Done open dialog with trader to trigger auto build Parrot House at 3,0,-1
            Toolbox.instance.player.Teleport(new Vector3(3, 0, -1));
            yield return null;      //In game its a quest
            // Two frames are allowed for the quest to fire and the Parrot House to spawn.
            yield return null;      //Spawned in

            //Test Alf Building Boat
            FindObjectOfType<BuildPierButton>().button.onClick.Invoke();       //Build Shoreline
            Select(BuildingType.Pump);
            Toolbox.instance.player.Teleport(Toolbox.instance.infoPanel.building.position);
            InteractInfoPanel();
            yield return new WaitForSeconds(2f);
            // Selects the pump again after the wait, since the panel may have changed during those
            // two seconds.
            Select(BuildingType.Pump);      //yield return null might not be enough if you test on a bigger save, whats 2 seconds though?
            // Three metal are added so the pump upgrade can be paid for.
            Inventory.instance.AddItem(ItemType.Metal, 3, true);
            Toolbox.instance.infoPanel.upgradeButton.onClick.Invoke();
            yield return new WaitForSeconds(5f);       //Wait for auto build lvl 2
            InteractInfoPanel();

            //Test Autoparrothouse isn't working 
            Toolbox.instance.player.Teleport(new Vector3(4, 0, -1));      //Bubble 0.5
            yield return new WaitForSeconds(1f);
            Toolbox.instance.boatManager.settlerBoats[0].ClickedSpeechBubble();
            yield return null;
            Dialog.instance.btn1.onClick.Invoke();
            if (Toolbox.instance.characterManager.humanCount != 1)
            {
                DebugPanel.LogError("There should be 1 human!");
            }
            else
            {
                DebugPanel.Log("Alf spawned correctly");
            }
            // Assumes Alf is the first entry in the character list, since he is the only human at
            // this point.
            if (Toolbox.instance.characterManager.characters[0].HasTrait(TraitType.PTSD) == false)
            {
                DebugPanel.LogError("Alf has missing PTSD Trait!");
            }
            else
            {
                DebugPanel.Log("Alf has PTSD correctly");
            }
            RigController rc = Toolbox.instance.characterManager.characters[0].GetComponent<RigController>();
            if (rc.currentAvatar != AvatarType.PolyperfectAvatar)
            {
                DebugPanel.LogError("Alf avatar is not PolyperfectAvatar!");
            }
            // Alf is expected to show polyperfect model 24.
            if(rc.activePolyperfectModelIndex != 24)
            {
                DebugPanel.LogError("Alf is not displaying correct mesh");
            }

            //Test new settlers boat
            Toolbox.instance.boatManager.settlerBoatElapsed = 9999f;
            yield return null;
            if (Toolbox.instance.boatManager.settlerBoats.Count != 1)
            {
                DebugPanel.LogError("2nd settler boat did not spawn!");
            }
            //Dock without bubble popping up
            Toolbox.instance.boatManager.settlerBoats[Toolbox.instance.boatManager.settlerBoats.Count-1].DockImmediately();
            yield return null;      //Docked
            Toolbox.instance.boatManager.settlerBoats[Toolbox.instance.boatManager.settlerBoats.Count - 1].ClickedSpeechBubble();
            yield return null;  //In game it's the dock interact button.
            if (Dialog.instance.isOpen)
            {
                Dialog.instance.btn1.onClick.Invoke();
            }
            else
            {
                DebugPanel.LogError("Dialog did not open!");
            }
            if (Toolbox.instance.characterManager.humanCount != 2)
            {
                DebugPanel.LogError("There should be 2 settlers!");
            }
            else
            {
                DebugPanel.Log("Settler #2 spawned correctly");
            }


            //Test New Seed Management System
            Select(BuildingType.Farm, 1);       //AutoFarm
            yield return null;
            Toolbox.instance.seedPanel.seedButtons[0].button.onClick.Invoke();
            DebugPanel.Log("Setted farm to produce Lettuce");
            //Pump seawater, add to distiller
            yield return new WaitForSeconds(8f);
            DebugPanel.Log("8 seconds elapsed: NPC should be walking to Pump to take seawater");
            yield return new WaitForSeconds(4f);
            DebugPanel.Log("12 seconds elapsed: NPC should have put the seawater in the Distiller");
            Select(BuildingType.Pump);
            // After twelve seconds the NPC should have emptied the pump and left exactly one
            // seawater in the distiller.
            if (Toolbox.instance.infoPanel.building.currResources[0] != 0)
            {
                DebugPanel.LogError("pump has seawater in it when it should not");
            }
            Select(BuildingType.Distiller);
            if (Toolbox.instance.infoPanel.building.currConsumables[0] != 1)
            {
                DebugPanel.LogError("distiller has no seawater in it when it should");
            }
            //Select delete deck
            BuildingManager.instance.buildingButtons.selectTab(0);
            // With tab 0 selected, button 0 gives the bulldoze ghost. The check that follows
            // confirms this.
            BuildingManager.instance.buildingButtons.buildingButtons[0].button.onClick.Invoke();    //Bulldoze "deck" button is the default GO to delete

            //Test:
            if (BuildingManager.instance.inBuildingMode == false || BuildingManager.instance.ghost == null || BuildingManager.instance.ghost.data.buildingType != BuildingType.Bulldoze)
            {
                DebugPanel.LogError("Deck ghost not selected!");
            }


            //Delete platforms for new quest
            Toolbox.instance.player.Teleport(new Vector3(3, 0, -2));
            BuildingManager.instance.getGridAtPosition(new Vector3(3, 0, -3)).ClickedButton();
            BuildingManager.instance.getGridAtPosition(new Vector3(3, 0, -4)).ClickedButton();
            BuildingManager.instance.getGridAtPosition(new Vector3(2, 0, -3)).ClickedButton();
            BuildingManager.instance.getGridAtPosition(new Vector3(2, 0, -4)).ClickedButton();

            //Test Crate pickup task
            GameObject tempCrate = Toolbox.instance.trashSpawner.SpawnSpecificTrash(Toolbox.instance.trashSpawner.prefabs[4].name);        //Meta Trash Crate
            tempCrate.transform.position = new Vector3(Toolbox.instance.player.transform.position.x, tempCrate.transform.position.y, Toolbox.instance.player.transform.position.z);
            Singleton<SelectObjectScript>.instance.ClickOnObject(tempCrate);
            // The check uses Wrecking_Ball, so at least 5 of that item is what counts as a
            // successful pickup.
            if(Inventory.instance.getItemCount(ItemType.Wrecking_Ball) < 5)
            {
                DebugPanel.LogError("We did not collect the crate and get 5 iron ore from it!");
            }

            //Test new settlers raft monthly arrival when they arrive early
            Toolbox.instance.boatManager.settlerBoatElapsed = Toolbox.instance.boatManager.settlerBoatInterval;     //Cause a raft arrival
            yield return null;      //Run for one frame!
            if(Toolbox.instance.boatManager.settlerBoats.Count != 1)
            {
                DebugPanel.LogError("Settler raft failed to spawn!");
            }
            else
            {
                DebugPanel.Log("Settler raft spawned");
            }

            #region Test new planks required to upgrade Rock to Lvl 2
            BuildingManager.instance.buildingButtons.selectTab(2);
            BuildingManager.instance.buildingButtons.buildingButtons[3].button.onClick.Invoke();    //Rock
            BuildingManager.instance.getGridAtPosition(new Vector3(2, 0, -4)).ClickedButton();
            // Assumes the rock just placed is the last entry in the buildings list.
            BuildingManager.instance.SelectBuilding(BuildingManager.instance.buildings[BuildingManager.instance.buildings.Count-1]);       //Select the last building placed
            Toolbox.instance.infoPanel.upgradeButton.onClick.Invoke();      //lvl0 to 1
            Toolbox.instance.infoPanel.upgradeButton.onClick.Invoke();      //lvl1 to 2
            DebugPanel.Log("Upgraded Rock twice");
            #endregion

            //Test lighthouse quest where speedshore is removed
            Toolbox.instance.characterManager.characters[0].rest = 29;
            Inventory.instance.AddItem(ItemType.Metal, 10, true);      //Research Station Quest
            //Quest for lighthouse
            //Player goes to lighthouse to fix
            //Pay trader
            //Wait for trader to show up
            //Player trades with trader
            //Leftovers can be bought from the lighthouse
            Toolbox.instance.player.Teleport(new Vector3(-10.5f, -0.5f, 0));
            // One frame lets the lighthouse quest spawn before its fix button is looked up.
            yield return null;      //Spawn in lighthouse quest
            FindObjectOfType<FixLighthouseButton>().GetComponent<Button>().onClick.Invoke();

            DebugPanel.Log("Clicked 'Fix Lighthouse'");

            if(Toolbox.instance.boatManager.traderBoat == null)
            {
                DebugPanel.LogError("traderBoat failed to spawn!");
            }
            else
            {
                DebugPanel.Log("Trader Boat spawned");
            }
            yield return new WaitForSeconds(10);
            DebugPanel.Log("10 secs elapsed. Try to talk to trader...");
            // If the trader boat failed to spawn above, this line throws and the run stops here.
            Toolbox.instance.boatManager.traderBoat.ClickedSpeechBubble();
            yield return null;      //I don't know why but Debug log will error if you try to call Invoke() immediately after ClickedSpeechBubble()
            Dialog.instance.btn1.onClick.Invoke();
            TradePanel tp = Toolbox.instance.tradePanel;
            if (tp.isOpen)
            {
                DebugPanel.Log("Trade Panel shows successfully");
            }
            else
            {
                DebugPanel.LogError("Trade Panel failed to show!");
            }

            //Add 1 hand meal (required for quest) to buy
            tp.buyPanel.GetComponentsInChildren<TradeRow>()[1].plusBtn.onClick.Invoke();

            //Add 5 metal rods to sell
            for(int i = 0; i < 5; i++)
            {
                tp.sellPanel.GetComponentInChildren<TradeRow>().plusBtn.onClick.Invoke();
            }
            tp.tradeButton.onClick.Invoke();
            if (PopupBox.instance.isOpen)
            {
                PopupBox.instance.button0.onClick.Invoke();     //Press yes
                DebugPanel.Log("Clicked yes to confirm trade.");
                Dialog.instance.btn1.onClick.Invoke();  //Dismiss Alf's response
            }
            else
            {
                DebugPanel.LogError("Trade confirmation popup didn't appear!");
            }
            if(Dialog.instance.isOpen)
            {
                DebugPanel.LogError("Dialog didn't close as intended!");
            }
            //Check if traded successfully
            if (Inventory.instance.getItemCount(ItemType.Medicine) == 1)
            {
                DebugPanel.Log("Traded 5 teryaki for 1 medicine successfully");
            }
            else
            {
                DebugPanel.LogError("Trade failed: Player inventory is missing 1 medicine when he should have 1 medicine");
            }

            Toolbox.instance.player.Teleport(new Vector3(1, 0, -2));        //Near bed
            // This loop has no timeout, so the run waits for as long as rest stays below 30.
            while (CharacterManager.instance.characters[0].rest < 30)        //Wait for AFK
            {
                print("Waiting for Alf to go sleep on the rock.");
                yield return null;
            }

            #region Test Autosaving
            // Setting the last autosave time to the lowest possible value makes the autosave
            // interval count as passed, so a save happens at once.
            Toolbox.instance.timeLastAutosaved = float.MinValue;        //Force Autosave. 2nd manual save would be better though...
            #endregion
            
            #region Test Base Game Load
            //Go to main menu
            CanvasGlobal.instance.settingsPanel.Toggle();
            yield return new WaitForEndOfFrame();
            CanvasGlobal.instance.settingsPanel.Toggle();
            // Toggling the settings panel twice needs a few frame ends before the save UI can be
            // used.
            yield return new WaitForEndOfFrame();       //Have to wait twice? probably if we trigger off a key
            yield return new WaitForEndOfFrame();
            // Speed is set back to normal before saving.
            FindObjectOfType<TimeScaleShortcutKey>().finalSpeedMult = 1f;
            //Test save using savefile panel with autosave => base game save => base game load => trade with trader
            CanvasGlobal.instance.savefileManager.inputField.text = "SimulatedSave";
            CanvasGlobal.instance.savefileManager.saveButton.onClick.Invoke();

            //Clear up save data
            #endregion

            Singleton<BuildSelectDeleteBuildingTest>.instance.BeginTest();

            // Removes the save made during the test so runs do not leave files behind.
            ReadWriteTextFile.Delete("SimulatedSave");
            // Clears the flag so the next scene load does not start another simulation.
            Main.instance.gameData.SetSimulateGameToFalse();
            if (Singleton<DebugPanel>.instance.errorLogs == 0)
            {
                Debug.Log("<color=green>Test Completed!\nCheck if the farm gets watered.</color>");
            }
            else
            {
                Debug.Log("<color=yellow>Test failed with " + Singleton<DebugPanel>.instance.errorLogs + " errors</color>");
            }
        }
    }

    /// <summary>
    /// In the simulator scene this sets the simulate flag and loads either the game or the main
    /// menu. In any other scene the run starts only when that flag is already set.
    /// </summary>
    private void Start()
    {
        if(Scenes.isSimulatorScene)
        {
            Main.instance.gameData.SetSimulateGameToTrue();
            //If you're running from simulation scene, you have to create a new game instance manually and start Simulating Path from here
            if(loadGameSceneFromSimulatorScene)
            {
                // A new Game has to exist before GameScene loads, so that ResearchManager is set
                // up and the opening cutscene is skipped.
                Game.current = new Game();      //Required to initialise ResearchManager (to skip playing cutscene). 
                SceneManager.LoadScene("GameScene");       //Leave it to Critical Error Check to do
            }
            else
            {
                SceneManager.LoadScene("MainMenuScene");
            }
        }
        else
        {
            if (Main.instance.gameData.SimulateGame)
            {
                SimulateGame();
            }
        }
    }

    void InteractInfoPanel()
    {
        if (Toolbox.instance.infoPanel.isOpen)
        {
            Toolbox.instance.infoPanel.interactButton.onClick.Invoke();
        }
        else
        {
            Debug.LogError("Unable to interact as InfoPanel is not open");
        }
    }

    /// <summary>
    /// Selects the building of the given type whose position among buildings of that type, in list
    /// order, equals index. For example, index 1 picks the second match. Returns false and logs an
    /// error when there are fewer matches than that.
    /// </summary>
    bool Select(BuildingType type, int index = 0)        //returns true if selected successfully
    {
        int foundCount = 0;
        foreach (BuildingScript bs in BuildingManager.instance.buildings)
        {
            if (bs.buildingType == type)
            {
                if (foundCount == index)
                {
                    BuildingManager.instance.SelectBuilding(bs);
                    return true;
                }
                foundCount++;
            }
        }
        Debug.LogError("Could not select " + type + "\nNone were found in the map!");
        return false;
    }

    private void OnDestroy()
    {
        if (!Scenes.isGameScene)
            return;

        // Clears the simulate flag only when this object is destroyed while its game scene is not
        // loaded, so the flag does not carry over to the next session.
        if (!gameObject.scene.isLoaded)
            Main.instance.gameData.SetSimulateGameToFalse();
    }
}
