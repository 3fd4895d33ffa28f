/*
 * Hides the game's UI and stops people talking for cinematic capture, and can force daytime, when
 * play starts in the editor. Start waits one frame before acting, so the singletons and named
 * objects it looks up have had the first frame to set up. The same actions are also exposed as
 * inspector buttons. ShowAllUI switches the two main canvases and talking back on.
 */
using NaughtyAttributes;
using System.Collections;
using UnityEngine;

public class HideCanvases : MonoBehaviour
{
    [InfoBox("Disables all canvases and stops people speaking. Useful for cinematic captures.")]
    public bool Enabled = true;
    public bool ForceDay;

    IEnumerator Start()
    {
        // In a build Application.isEditor is false, so Start does nothing there.
        if (Application.isEditor)
        {
            yield return null;

            if (Enabled)
            {
                HideAllUI();
            }

            if (ForceDay)
            {
                SetDay();
            }
        }
    }

    [Button]
    void SetDay()
    {
        Toolbox.instance.sun.forceDay();
    }

    [Button]
    void HideAllUI()
    {
        // When no UIManagerBase instance exists, the canvas is looked up on a GameObject named
        // Canvas~ instead.
        if (UIManagerBase.baseInstance)
        {
            UIManagerBase.baseInstance.canvas.enabled = false;
        } else
        {
            GameObject.Find("Canvas~").GetComponent<Canvas>().enabled = false;
        }

        CanvasGlobal.instance.canvas.enabled = false;

        // Each optional scene object is looked up by name and skipped when it is not found.
        if (GameObject.Find("UI Camera"))
            GameObject.Find("UI Camera").SetActive(false);

        GameObject scCanvas = GameObject.Find("SettlementCanvas");
        if (scCanvas)
            scCanvas.SetActive(false);

        GameObject wCanvas = GameObject.Find("WizardCanvas");
        if (wCanvas)
            wCanvas.SetActive(false);

        GameObject cCanvas = GameObject.Find("CafeCanvas");
        if (cCanvas)
            cCanvas.SetActive(false);

        // Also stops spawned people from talking.
        FindObjectOfType<PersonSpawner>().allowTalking = false;
    }

    [Button]
    void ShowAllUI()
    {
        // Only the two main canvases and talking come back; the UI camera and the settlement,
        // wizard and cafe canvases stay inactive.
        UIManagerBase.baseInstance.canvas.enabled = CanvasGlobal.instance.canvas.enabled = true;
        FindObjectOfType<PersonSpawner>().allowTalking = true;
    }

}
