/*
 * Stores strings as files in Unity's persistent data folder, each named by the filename plus an
 * extension that defaults to ".st". WriteString creates the folder if needed, overwrites the file,
 * then reads it back and reports success only when that read returns text. ReadString returns an
 * empty string for a missing file or a failed read, so callers treat empty as absent.
 */
using System;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ReadWriteTextFile : MonoBehaviour
{
    public const string extension = ".st";
    public static bool WriteString(string filename, string text, string filePath = "", string extension = ReadWriteTextFile.extension)
    {
        if (filePath == "")
        {
            filePath = saveFilePath;
        }
        // For example, filename "slot1" with the defaults gives persistentDataPath + "/slot1.st".
        string path = filePath + "/" + filename + extension;
        try
        {
            if (!Directory.Exists(filePath))
            {
                Directory.CreateDirectory(filePath);
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message + "\n" + e.StackTrace);
            return false;
        }

        {
            // Exceptions from this write are not caught here and reach the caller. WriteLine
            // appends a line break, so the stored text, and what ReadString later returns, ends
            // with one.
            StreamWriter writer = new StreamWriter(path, false);
            writer.WriteLine(text);
            writer.Close();
        }

        string fileContents = "";
        try
        {
            StreamReader reader = new StreamReader(path);
            fileContents = reader.ReadToEnd();
            reader.Close();
        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message + "\n" + e.StackTrace);
            PopupBox.instance.OpenPopup(e.Message, e.StackTrace, "Okay");
            return false;
        }

        return (fileContents != null) ? fileContents != "" : false;
    }
    public static string ReadString(string filename, bool isPath = false, string extension = ReadWriteTextFile.extension)
    {
        try
        {
            string path = saveFilePath + "/" + filename + extension;
            if (isPath)
            {
                // With isPath set, filename is taken as the full path and the extension is
                // ignored.
                path = filename;
            }
            if (!File.Exists(path))
            {
                return "";
            }
            StreamReader reader = new StreamReader(path);
            string fileContents = reader.ReadToEnd();
            reader.Close();
            return fileContents;
        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message + "\n" + e.StackTrace);
            if (PopupBox.instance)
            {
                PopupBox.instance.OpenPopup(e.Message, e.StackTrace, "Okay");
            }
            return "";
        }
    }

    public static string saveFilePath
    {
        get
        {
            return Application.persistentDataPath;
        }
    }

    public static bool CheckIfSaveFileExists(string filename)
    {
        return File.Exists(saveFilePath + "/" + filename + extension);
    }

    public static bool Delete(string filename)
    {
        try
        {
            string path = saveFilePath + "/" + filename + extension;
            print($"Deleting:" + path);
            // File.Delete does not throw for a file that does not exist, so that case still
            // reports deletion and returns true.
            File.Delete(path);
            MessageScript.instance.DisplayMessageWithKey("File Deleted", "", 2);
            return true;
        }
        catch (Exception)
        {
            MessageScript.instance.DisplayMessageWithKey("Failed to delete {0}", filename, 2);
            return false;
        }
    }
}
