/*
 * Plays the boathouse destruction sequence as one coroutine. It switches to the death camera with
 * letterbox bars and hidden canvases, and after 2 seconds spawns an explosion at the boat,
 * shatters the lighthouse cannon and shakes the camera. After 3 more seconds it restores the view.
 */
using System.Collections;
using System.Collections.Generic;
using Cinemachine;
using UnityEngine;

public class BoathouseDestroyedCinematic : Singleton<BoathouseDestroyedCinematic>
{
    public CinemachineVirtualCamera deathVcam;

    [NaughtyAttributes.Button]
    [ContextMenu("PlayCinematic")]
    public void PlayCinematic()
    {
        StartCoroutine(PlayCinematicCR());
    }

    [Tooltip("When ticked, instead of ending the expedition, the boathouse is set on fire and rotates indefinitely. Do not enable in actual game. This is for fun cinematics.")]
    public bool isCrazyMode = true;

    IEnumerator PlayCinematicCR()
    {
        deathVcam.gameObject.SetActive(true);
        CanvasGlobal.instance.letterbox.showBlackBars(false);
        CanvasGlobal.instance.letterbox.SetText("");
        CafeCanvas.instance.canvas.enabled = Boathouse.instance.uiManager.canvas.enabled = false;

        yield return new WaitForSeconds(2f);
        ObjectPool.createObject("BigExplosion", null, Boathouse.instance.rogueBoat.blockEntity.transform.position);
        LighthouseCannon.instance.Shatter();
        Camera.main.GetComponent<CinemachineImpulseSource>().GenerateImpulse();

        yield return new WaitForSeconds(3f);
        CanvasGlobal.instance.letterbox.hideBlackBars();
        deathVcam.gameObject.SetActive(false);
        CafeCanvas.instance.canvas.enabled = Boathouse.instance.uiManager.canvas.enabled = true;

        // With isCrazyMode the coroutine shatters everything after one more second and the
        // expedition keeps going; otherwise the shards are hidden and the expedition ends through
        // RogueBoat.EndExpedition(0).
        if (isCrazyMode)
        {
            yield return new WaitForSeconds(1f);
            LighthouseCannon.instance.ShatterEverything();
        }
        else
        {
            LighthouseCannon.instance.HideShatters();
            Boathouse.instance.rogueBoat.EndExpedition(0);
        }
    }
}
