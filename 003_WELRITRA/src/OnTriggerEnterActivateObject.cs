/*
 * Swaps sets of objects while the local player stands in this trigger. Entering activates
 * objsToActivate and deactivates objsToDeactivate, and Exit reverses both lists. Exit runs when
 * the local player leaves. When onDisableCallTriggerExit is set, it also runs when this component
 * is disabled, so the swap is undone without a trigger exit. Exit can also close an open dialog.
 */
using UnityEngine;

public class OnTriggerEnterActivateObject : MonoBehaviour
{
    public GameObject[] objsToActivate;
    public GameObject[] objsToDeactivate;
    public bool onDisableCallTriggerExit = true;
    [Tooltip("If true, will call Dialog.Close() when OnTriggerExit is called")]
    public bool alsoCloseDialog;

    void OnTriggerEnter(Collider other)
    {
        // Only the local player's own object counts; other objects tagged Player are ignored.
        if (other.CompareTag("Player") && LocalPlayer.instance != null && other.gameObject == LocalPlayer.instance.gameObject)
        {
            foreach (GameObject g in objsToActivate)
            {
                g.SetActive(true);
            }

            foreach (GameObject g in objsToDeactivate)
            {
                g.SetActive(false);
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player") && LocalPlayer.instance != null && other.gameObject == LocalPlayer.instance.gameObject)
        {
            Exit();
        }
    }

    void OnDisable()
    {
        // Skips the reset unless this object's scene is loaded.
        if(gameObject.scene.isLoaded && onDisableCallTriggerExit)
        {
            Exit();
        }
    }

    /// <summary>
    /// Exit does not check whether an entry happened, so disabling the component applies the
    /// reversed state even if the player never entered.
    /// </summary>
    void Exit()
    {
        foreach (GameObject g in objsToActivate)
        {
            g.SetActive(false);
        }

        foreach (GameObject g in objsToDeactivate)
        {
            g.SetActive(true);
        }

        // Closes the dialog only when the option is set and a dialog instance exists and is open.
        if (alsoCloseDialog && Dialog.instance && Dialog.instance.isOpen)
        {
            Dialog.instance.close.Invoke();
        }
    }
}
