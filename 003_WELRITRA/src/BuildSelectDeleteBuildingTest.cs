/*
 * Builds, selects and deletes each placeable building type in turn; Start runs it by itself only
 * inside the editor. BeginTest prepares a game scene with items, a Mana research level and a 5 by
 * 5 patch of decks, then starts BuildCR. For each eligible BuildingData, BuildCR enters build mode
 * and places the building at this object's position. It then selects the newest building and
 * deletes it a frame or two later. Exceptions from each step are caught and sent to DebugPanel, so
 * one failing type does not end the run.
 */
using Ebac.Core.Singleton;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UpgradeType = ResearchType;

public class BuildSelectDeleteBuildingTest : Singleton<BuildSelectDeleteBuildingTest>
{
    public bool buildInStart;

    void Start()
    {
        if (buildInStart == true && Application.isEditor == true)
        {
            BeginTest();
        }
    }

    public void BeginTest()
    {
        try
        {
            if (Scenes.isGameScene)
            {
                Inventory.instance.GainHundredOfEveryItemCheat();
                Inventory.instance.Close();
                // UpgradeType is an alias for ResearchType here; the level is written straight
                // into researchLevels, so the bonuses are recomputed on the next line.
                Game.current.researchLevels[(int)UpgradeType.Mana] = 10;
                Toolbox.instance.researchManager.RecalculateResearchBonuses();

                // The decks cover x 9 to 13 and z 14 to 18, 25 in all, starting where the player
                // is teleported.
                int x = 9;
                int z = 14;
                Toolbox.instance.player.Teleport(new Vector3(x, 0, z));

                for (int i = x; i < x + 5; i++)
                {
                    for (int j = z; j < z + 5; j++)
                    {
                        BuildingManager.instance.Build(BuildingType.Deck, new Vector3(i, 0, j));
                    }
                }
            }

            // BuildCR starts whether or not this is a game scene, but an exception above this line
            // skips it.
            StartCoroutine(BuildCR());
        }

        catch (System.Exception e)
        {
            DebugPanel.Log(e.Message + "\n" + e.StackTrace);
        }
    }

    IEnumerator BuildCR()
    {
        yield return new WaitForSeconds(0.1f);

        //have to do this in a coroutine otherwise first IF won't be true because it takes one frame to update

        Inventory.instance.GainHundredOfEveryItemCheat();
        Inventory.instance.GainHundredOfEveryItemCheat();
        Inventory.instance.GainHundredOfEveryItemCheat();

        // Each type takes one branch. Pier is skipped silently, houses and Power_Storage only log
        // a warning and Air_Engine does nothing. Only types that are neither decks nor undeletable
        // are built.
        for (int i = 0; i < BuildingManager.instance.buildingDatas.Length; i++)
        {
            BuildingData data = BuildingManager.instance.buildingDatas[i];

            if (data.buildingType == BuildingType.Pier)
            {
                continue;
            }
            else if (data.buildingType == BuildingType.House || data.buildingType == BuildingType.Shanty_House)
            {
                //requires ResourceManager
                Debug.LogWarning("Test skips house because it requires ResourceManager");
            }
            else if (data.buildingType == BuildingType.Power_Storage)
            {
                Debug.LogWarning("Test skips " + data.buildingType.ToString() + " because it requires Underwater.cs");
            }
            else if (data.buildingType == BuildingType.Air_Engine)
            {

            }
            else if (BuildingManager.instance.buildingDatas[i].isDeck == false && BuildingManager.instance.buildingDatas[i].isDeletable == true)
            {
                Debug.Log("Build:" + data.buildingType.ToString());

                try
                {
                    BuildingManager.instance.buildingToBuild = data;
                    BuildingManager.instance.enterBuildingMode();
                    // Every type is placed on this test object's position, and each one is deleted
                    // before the next is placed there.
                    bool res = BuildingManager.instance.tryToBuildSelectedBuildingHere(this.transform.position);

                    if (res == false)
                    {
                        DebugPanel.LogError("Failed to build datas[" + i + "]:" + data.buildingType.ToString());
                    }

                    // Selects the last entry of buildings as the one just placed; if placement
                    // failed, this is whatever was built before.
                    BuildingManager.instance.SelectBuilding(BuildingManager.instance.buildings[BuildingManager.instance.buildings.Count -1]);
                }
                catch (System.Exception e)
                {
                    DebugPanel.Log(e.Message + "\n" + e.StackTrace);
                }

                // These four types get one extra frame before deletion.
                if (data.buildingType == BuildingType.Parrot_House || data.buildingType == BuildingType.Kewi_Nest || data.buildingType == BuildingType.Drone_Hub || data.buildingType == BuildingType.Wisp_Tree)
                {
                    yield return null;
                }

                yield return null;

                try
                {
                    // Underwater debris is removed with ForcefullyDeleteBuilding; every other type
                    // goes through the info panel's delete button, the same path as a click.
                    if(BuildingManager.instance.selectedBuilding.data.isUnderwaterDebris == true)
                    {
                        BuildingManager.instance.ForcefullyDeleteBuilding(BuildingManager.instance.selectedBuilding);
                    }
                    else
                    {
                        FindObjectOfType<InfoPanel>().deleteButton.GetComponent<Button>().onClick.Invoke();
                    }
                }
                catch (System.Exception e)
                {
                    DebugPanel.Log(e.Message + "\n" + e.StackTrace);
                }

                // One more frame passes before the next type is built.
                yield return null;
            }
        }
    }
}
