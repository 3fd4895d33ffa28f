/*
 * Editor-only button that empties SaveLoad.savedGames, reloads the save files and redraws the
 * savefile manager; in builds it turns itself off in Start.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RefreshSavesButton : MonoBehaviour
{
    public SavefileManager sfm;

    void Start()
    {
        if (!Application.isEditor)
        {
            gameObject.SetActive(false);
            return;
        }

        GetComponent<Button>().onClick.AddListener(ClickedBtn);
    }

    void ClickedBtn()
    {
        SaveLoad.savedGames = new List<Game>();
        SaveLoad.LoadGameFiles();
        sfm.UpdateUI();
    }
}
