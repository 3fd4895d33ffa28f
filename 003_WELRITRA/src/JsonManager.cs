/*
 * Writes a Game to a fixed JSON file in Unity's persistent data folder with JsonUtility and reads
 * it back. Both methods use only filePath and log failures instead of throwing. Loading returns
 * null both when the file is absent and when reading or parsing fails, so callers cannot tell
 * these cases apart by the result.
 */
using System;
using System.IO;
using UnityEngine;

public static class JsonManager
{
    private static string filePath
    {
        get
        {
            return Application.persistentDataPath + "/File0.json";
        }
    }
    private static string filePathHavendock
    {
        get
        {
            return Application.persistentDataPath.Replace("WELRITRAStudio", "LormeNex").Replace(Application.productName, "Havendock") + "/File0.json";
        }
    }
    private static string filePathStormbridge
    {
        get
        {
            return Application.persistentDataPath.Replace("LormeNex", "WELRITRAStudio").Replace(Application.productName, "Stormbridge") + "/File0.json";
        }
    }
    private static string filePathSiegeturtle
    {
        get
        {
            return Application.persistentDataPath.Replace("LormeNex", "WELRITRAStudio").Replace(Application.productName, "Siegeturtle") + "/File0.json";
        }
    }
    // Serializes Game to JSON and saves it to persistent data path.
    public static void SaveGameToJson(Game game)
    {
        try
        {
            // The true argument makes JsonUtility indent the output, and only fields JsonUtility
            // can serialize are written.
            string json = JsonUtility.ToJson(game, true);
            // WriteAllText replaces any earlier save at the same path.
            File.WriteAllText(filePath, json);
            Debug.Log("Game saved to: " + filePath);
        }
        catch (Exception e)
        {
            Debug.LogError("Failed to save game. Error: " + e);
        }
    }

    // Loads JSON and deserializes to Game.
    public static Game LoadGameFromJson()
    {
        try
        {
            // A missing file is logged as a warning, not an error.
            if (!File.Exists(filePath))
            {
                Debug.LogWarning("Save file not found at: " + filePath);
                return null;
            }

            string json = File.ReadAllText(filePath);
            Game game = JsonUtility.FromJson<Game>(json);
            Debug.Log("Game loaded from: " + filePath);
            return game;
        }
        catch (Exception e)
        {
            Debug.LogError("Failed to load game. Error: " + e);
            return null;
        }
    }
}
