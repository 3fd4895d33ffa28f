/*
 * Builds the encrypted save string on a worker thread. After the await, it either opens an error
 * popup and returns false, or writes the string through ReadWriteTextFile and returns that call's
 * result.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;

public static class SaveToDiskAsync
{
    public static async Task<bool> Save(Game clonedGame, string fileName)
    {
        (string json, Exception error) =
            await Task.Run<(string, Exception)>(() =>
            {
                try
                {
                    string saveString = SaveLoad.getSaveFileStringEncrypted(clonedGame);
                    return (saveString, null);
                }
                catch (Exception e)
                {
                    // The exception is returned rather than thrown so it is handled after the
                    // await.
                    return (null, e);
                }
            });

        if (error != null)
        {
            PopupBox.instance
                    .OpenErrorPopupAndTellPlayerToReportOnDiscordOrQQ(error);
            Debug.LogError(error);
            return false;
        }

        return ReadWriteTextFile.WriteString(fileName, json);
    }

}
