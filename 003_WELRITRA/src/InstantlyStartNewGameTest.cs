/*
 * On scene start, optionally creates a fresh game, then names it, clears its traits, applies the
 * research and item cheats, and loads GameScene, with each optional step gated by its own
 * inspector flag. The naming and trait reset always run, so Game.current must already exist when
 * createNewSavefile is false.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class InstantlyStartNewGameTest : MonoBehaviour
{
    public string saveName = "TestFile";
    public bool createNewSavefile = true;
    public bool unlockAllResearch = true;
    public bool grantHundredItems = true;
    public bool goToGameScene = true;
    private void Start()
    {
        if (createNewSavefile)
        {
            Debug.Log("Started a new game:"+(unlockAllResearch?"FullResearch":"")+" "+(grantHundredItems?"+100Items":""));
            SaveLoad.CreateNewGame(9999);
            
        }
        // Chained assignment gives both fileName and savefileName the same saveName.
        Game.current.fileName=Game.current.savefileName=saveName;
        Game.current.traits = new List<int>();
        if (unlockAllResearch)
            unlockResearches();
        if (grantHundredItems)
            gainResources();

        if (goToGameScene)
            SceneManager.LoadScene("GameScene");
        
    }

    public void unlockResearches()
    {
        // Sets every research level to 1 and then flags the game as cheated, so a save made from
        // this state is marked.
        for (int i = 0; i < Game.current.researchLevels.Length; i++)
        {
            Game.current.researchLevels[i] = 1;
        }
        Game.current.isCheating = true;
    }

    public void gainResources()
    {
        Inventory.instance.GainHundredOfEveryItemCheat();
    }
}
