// The start: plays the engine's part (see README). It loads the main menu and does what a player does first.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Loop = UnityEngine.PlayerLoop.PlayerLoop;

public static class Program
{
    const string PlayerName = "Robin";

    public static int Main(string[] args)
    {
        SceneBuilders.Install();
        SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("[start] Scene loaded: " + scene.name);
        SceneManager.LoadScene(Scenes.MAINMENU_SCENE);
        Loop.RunFrames(2);

        ContinueLatestSaveButton cont = UnityEngine.Object.FindObjectOfType<ContinueLatestSaveButton>();
        if (cont != null)
        {
            Console.WriteLine("[start] Continuing the latest save: " + SavefileManager.GetLatestSavefile().fileName);
            cont.button.onClick.Invoke();
        }
        else
        {
            Console.WriteLine("[start] No save yet: play, then confirm the character as " + PlayerName);
            NewGame(PlayerName);
        }

        RunUntil(() => Scenes.IsGameScene && Toolbox.instance != null && Toolbox.instance.hasStarted, 3000);
        Loop.RunFrames(30 * 20);
        Console.WriteLine("[start] In the game scene: " + Game.current.savefileName + ", day " + Game.current.currentDay
            + ", played " + Game.current.totalPlaytime.ToString("0") + " s");

        // The game's quick save (what its quick-save buttons call).
        SaveGame.DoSaveOperations();
        SaveLoad.Save();
        Loop.RunFrames(2);
        Console.WriteLine("[start] Saved to " + System.IO.Path.Combine(ReadWriteTextFile.saveFilePath, Game.current.fileName + ReadWriteTextFile.extension));
        return 0;
    }

    /// <summary>Clicks play, types the name, and confirms the character and the sandbox settings.</summary>
    public static void NewGame(string playerName)
    {
        MainMenu.instance.playButton.button.onClick.Invoke();
        Loop.RunFrames(2);
        CharacterSelection select = MainMenu.instance.characterSelection;
        select.playerInputField.text = playerName;
        select.nextButton.onClick.Invoke();
        Loop.RunFrames(1);
        select.sandboxUI.confirmButton.onClick.Invoke();
        Loop.RunFrames(1);
    }

    /// <summary>Runs frames until the condition holds (at most max frames).</summary>
    public static bool RunUntil(Func<bool> done, int max)
    {
        for (int i = 0; i < max && !done(); i++) Loop.RunFrames(1);
        return done();
    }
}
