/*
 * Counts down, then leaves the network room and quits the game. It also offers a button that
 * closes and hides the room and sends an expel event to all players.
 */
using Photon.Pun;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class ExpelPanel : MonoBehaviour
{
    public TextMeshProUGUI timerText;

    public float durationLeft = 6;
    public bool hasKicked;

    void Update()
    {
        durationLeft -= Time.deltaTime;
        timerText.text = ((int)durationLeft).ToString();

        // The count is truncated to whole seconds for display, so 5.7 shows 5. The flag makes
        // leaving run only once, and quitting follows one second later.
        if (durationLeft <= 1 && !hasKicked)
        {
            hasKicked = true;
            PhotonNetwork.LeaveRoom();
            StartCoroutine(quit());
        }
    }

    IEnumerator quit()
    {
        yield return new WaitForSeconds(1f);
        Application.Quit();
    }

    public void Quit()
    {
        Application.Quit();
    }

    public void ClickedExpelEveryoneButton()
    {
        if (!PhotonNetwork.OfflineMode && Scenes.isGameScene)
        {
            PhotonNetwork.CurrentRoom.IsOpen = false;
            PhotonNetwork.CurrentRoom.IsVisible = false;
            MultiplayerEvents.instance.expelAllPlayers();
        }
    }
}
