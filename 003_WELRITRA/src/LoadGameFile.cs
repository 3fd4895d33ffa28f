/*
 * Editor-only test hook that, on Awake, replaces an empty Game.current with the save named by
 * fileName. It uses a new Game instead when that file reads as empty or cannot be parsed. In
 * builds, with a blank name, or when Game.current is already set, it leaves Game.current
 * untouched. SaveFile runs any onSaveFile callbacks first, then writes the encrypted Game.current
 * back under the same name.
 */
using UnityEngine;
using NaughtyAttributes;

public class LoadGameFile : MonoBehaviour
{
    public delegate void OnSaveFile();
    [Tooltip("Save file name. Put blank to avoid loading.")]
    public string fileName = "";
    public OnSaveFile onSaveFile;
    void Awake()
    {
        if (Application.isEditor == false)
        {
            Debug.LogError($"{nameof(LoadGameFile)} should not be used in official builds as is used to override {nameof(Game.current)} during testing. Is this your intention in a build? Returning to avoid overriding {nameof(Game.current)}");
            return;
        }

        if (fileName == "")
        {
            return;
        }

        if (Game.current != null)
        {
            Debug.LogError($"{nameof(Game.current)} is not null. We will return to avoid overriding {nameof(Game.current)}");
            return;
        }

        string gameInJsonString = ReadWriteTextFile.ReadString(fileName);

        Game loadedGame = SaveLoad.GetGameFromString<Game>(gameInJsonString);

        if (gameInJsonString != "" && loadedGame != null)
        {
            // The name is stored before Reinitialize runs and before the game becomes current.
            loadedGame.fileName = fileName;
            loadedGame.Reinitialize();
            Game.current = loadedGame;
        }
        else
        {
            Game.current = new Game();
            Debug.Log($"Failed to import: " + fileName + "\nCreating new game.");
        }
    }
    [Button]
    public void SaveFile()
    {
        onSaveFile?.Invoke();
        ReadWriteTextFile.WriteString(fileName, SaveLoad.getSaveFileStringEncrypted(Game.current));
    }
    [Button]
    void OpenFileLocation()
    {
        Application.OpenURL("file://" + ReadWriteTextFile.saveFilePath);
    }
}
