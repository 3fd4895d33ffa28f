/*
 * Lists saves stored in PlayerPrefs: Start loads each game found under keys File0 to File998 and
 * fills the child slots in that order, hiding slots left over.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerPrefSaveSlots : MonoBehaviour
{
    public static PlayerPrefSaveSlots instance; 

    public GameObject panel;
    public PlayerPrefSaveSlot[] playerPrefSaveSlotArray;
    public List<Game> games;

    private void Awake()
    {
        instance = this;
    }

    public void Open()
    {
        panel.SetActive(true);
    }
    public void Close()
    {
        panel.SetActive(false);
    }

    // Start is called before the first frame update
    void Start()
    {
        // The true argument also finds inactive slots, so slots hidden earlier are still filled.
        playerPrefSaveSlotArray = GetComponentsInChildren<PlayerPrefSaveSlot>(true);
        games = LoadGamesFromPlayerPrefs();
        for (int i = 0; i < playerPrefSaveSlotArray.Length; i++)
        {
            PlayerPrefSaveSlot b = playerPrefSaveSlotArray[i];
            // Games past the last slot are not shown; five games and three slots show the first
            // three.
            if (i < games.Count)
            {
                b.SetGame(games[i]);
                b.gameObject.SetActive(true);
            }
            else
            {
                b.gameObject.SetActive(false);
            }
        }
    }


    List<Game> LoadGamesFromPlayerPrefs()
    {
        List<Game> _games = new List<Game>();
        // Missing keys and failed loads are skipped, so if only File0 and File5 exist they become
        // games[0] and games[1].
        for (int i = 0; i < 999; i++)
        {
            Game g = null;
            if (PlayerPrefs.HasKey("File" + i.ToString()))
            {
                g = SaveLoad.LoadFileFromPlayerPrefs<Game>("File" + i.ToString());
            }
            if (g != null)
                _games.Add(g);
        }
        return _games;
    }
}
