/*
 * Plays the boathouse arrival cutscene. Activating the object runs Start as a coroutine, which
 * moves the boat 40 units back along z and shows two virtual cameras for 3 seconds each while
 * Update pushes the boat forward at boatSpeed. It then snaps the boat to z = 0, disables Update,
 * restores the UI and marks the cutscene as played.
 */
using System.Collections;
using System.Collections.Generic;
using Cinemachine;
using UnityEngine;
using NaughtyAttributes;

public class BoathouseCutscene : MonoBehaviour
{
    public Transform movingBoat;
    public float boatSpeed = 2f;
    public CinemachineVirtualCamera vcam1, vcam2;
    [ReadOnly] public bool inCutscene;

    public void PlayCutscene()
    {
        gameObject.SetActive(true);
    }

    IEnumerator Start()
    {
        enabled = inCutscene = true;

        CanvasGlobal.instance.letterbox.showBlackBars(false);
        Boathouse.instance.uiManager.ToggleCanvasUI(false);

        vcam1.gameObject.SetActive(true);
        movingBoat.position += new Vector3(0, 0, -40);
        yield return new WaitForSeconds(3);
        vcam1.gameObject.SetActive(false);
        vcam2.gameObject.SetActive(true);
        yield return new WaitForSeconds(3);
        // With boatSpeed 2 the boat covers about 12 of the 40 units in 6 seconds, so the snap is
        // what puts it in its final place.
        movingBoat.position = new Vector3(movingBoat.position.x, movingBoat.position.y, 0);
        vcam2.gameObject.SetActive(false);

        CanvasGlobal.instance.letterbox.hideBlackBars();
        enabled = inCutscene = false;

        Boathouse.instance.uiManager.ToggleCanvasUI(true);
        Game.current.boathouseCutscenePlayed = true;
    }

    void Update()
    {
        movingBoat.position += new Vector3(0, 0, boatSpeed * Time.deltaTime);
    }
}
