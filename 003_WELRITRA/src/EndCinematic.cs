/*
 * Runs an ending camera sequence each time its object is enabled. It puts the virtual camera back
 * where it first was, turns on the camera mover and starts a timed coroutine. The coroutine shows
 * the air group after delayBeforeShowAirGroup seconds and stops camera movement once
 * cameraDuration seconds have passed. In the free version it also shows a buy-game canvas. open
 * and close only toggle the object, so reopening replays the whole sequence from the stored
 * position.
 */
using System.Collections;
using UnityEngine;

public class EndCinematic : MonoBehaviour
{
    public bool isPlayingCinematic;
    bool hasStoredStartPos;
    Vector3 startPos;
    public float delayBeforeShowAirGroup = 8;
    public float cameraDuration = 11f;
    public GameObject buyGameCanvasPrefab;
    public Transform vcam;
    public MoveScriptCM moveScriptCm;
    GameObject buyGameCanvas;

    void OnEnable()
    {
        // The first enable records the camera position, and every later enable restores it, so
        // replays start from the same spot.
        if(!hasStoredStartPos)
        {
            startPos = vcam.position;
            hasStoredStartPos = true;
        } else
        {
            vcam.position = startPos;
        }


        isPlayingCinematic = true;
        moveScriptCm.enabled = true;
        CanvasGlobal.instance.letterbox.showBlackBars(false);
        StartCoroutine(stopCameraMovementCR());
    }

    void OnDisable()
    {
        isPlayingCinematic = false;
    }

    public void open()
    {
        gameObject.SetActive(true);
    }

    public void close()
    {
        gameObject.SetActive(false);
    }

    IEnumerator stopCameraMovementCR()
    {
        yield return new WaitForSeconds(delayBeforeShowAirGroup);
        Toolbox.instance.airGroup.SetActive(true);

        // Waits only the remainder: with the defaults that is 11 - 8 = 3 more seconds, so movement
        // stops 11 seconds after enabling.
        yield return new WaitForSeconds(cameraDuration - delayBeforeShowAirGroup);
        moveScriptCm.enabled = false;

        if (Game.isFreeVers)
        {
            // The canvas is created on the first play and only re-shown on later plays.
            if (buyGameCanvas == null)
            {
                buyGameCanvas = Instantiate(buyGameCanvasPrefab);
            }
            else
            {
                buyGameCanvas.SetActive(true);
            }
        }
    }
}
