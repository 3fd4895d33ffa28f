/*
 * Saves through SaveGame and an autosave and cleans up game-scene objects before loading the named
 * scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SaveAndGoToEnding : Singleton<SaveAndGoToEnding>
{
    public void SaveGameAndLoadScene(string sceneToLoad)
    {
        SaveGame.DoSaveOperations();
        SaveLoad.Autosave();
        CanvasGlobal.instance.settingsPanel.CleanUpGameSceneObjects();

        SceneManager.LoadScene(sceneToLoad);
    }
}
