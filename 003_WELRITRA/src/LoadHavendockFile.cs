/*
 * Every frame, logs the persistent data path, loads the saved game through JsonManager and writes
 * its building count, settler count and summed research levels into the TMP_Text on this object.
 */
using UnityEngine;
using TMPro;
using System.Security.Cryptography;
using System.Linq;

public class LoadHavendockFile : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
		Debug.Log(Application.persistentDataPath);
		Game game = JsonManager.LoadGameFromJson();
        GetComponent<TMP_Text>().text = "HAVENDOCK SAVE DATA" +
            "\nBuildings: " + game.buildingSaveDatas.Length.ToString() +
			"\nSettlers:" + game.characterSaveDatas.Length.ToString() +
			"\nResearches:" + game.researchLevels.Sum().ToString();
	}
}
