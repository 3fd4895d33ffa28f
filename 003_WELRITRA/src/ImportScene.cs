/*
 * Hands a pending imported game to Game.current at startup, marks it last played, clears the
 * handoff, then always loads the game scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ImportScene : MonoBehaviour
{
    public static Game gameToLoad;

    void Start()
    {
        if (gameToLoad != null)
        {
            Game.current = gameToLoad;
            Game.current.Reinitialize();
            SaveLoad.setCurrentGame();
            gameToLoad = null;
        }
        SceneManager.LoadScene(Scenes.getGameScene());
    }
}
