/*
 * Keeps saves in PlayerPrefs instead of files. Each save is a string under the key "file-" plus
 * its name, and an empty value counts as no save. The list of save names is kept separately as one
 * comma-joined string.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ReadWriteTextFileWeb : MonoBehaviour
{
    public static string saveFilePath
    {
        get
        {
            return Application.persistentDataPath;
        }
    }

    public static void SaveWebFileNames()
    {
        string s = "";

        for (int i = 0; i < SaveLoad.savedGames.Count; i++)
        {
            s += SaveLoad.savedGames[i].fileName;

            // No comma follows the last name, so names "a" and "b" give "a,b".
            if (i < SaveLoad.savedGames.Count - 1)
                s += ",";
        }

        PlayerPrefs.SetString("Filenames", s);
        PlayerPrefs.Save();
    }

    public static string[] GetWebFileNames()
    {
        // If the key was never set, GetString returns an empty string and Split yields one empty
        // name.
        string[] fileNames = PlayerPrefs.GetString("Filenames").Split(',');

        return fileNames;
    }

    public static bool WriteString(string filename, string text)
    {
        PlayerPrefs.SetString("file-" + filename, text);

        return true;
    }

    public static string ReadString(string filename)
    {
        string fileContents = PlayerPrefs.GetString("file-" + filename, "");

        return fileContents;
    }

    public static bool CheckIfSaveFileExists(string filename)
    {
        string fileContents = PlayerPrefs.GetString("file-" + filename, "");

        return fileContents != "";
    }

    public static bool Delete(string filename)
    {
        PlayerPrefs.DeleteKey("file-" + filename);

        return true;
    }
}
