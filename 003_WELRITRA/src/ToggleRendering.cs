/*
 * F11 switches the listed objects and the main UI canvas on or off together and announces the new
 * state in a message.
 */
using UnityEngine;

public class ToggleRendering : MonoBehaviour
{
    public GameObject[] objsToToggle;

    /// <summary>
    /// Starts true; nothing is changed until the first F11 press.
    /// </summary>
    private bool isRendering = true;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.F11))
        {
            isRendering = !isRendering;

            MessageScript.instance.displayMessageDirectly("<color=yellow>[F11]</color> " + LoadGeneralStrings.GetKey("Graphics") + ": " + (isRendering ? LoadGeneralStrings.GetKey("On") : LoadGeneralStrings.GetKey("Off")), 4.0f);

            UpdateRendering();
        }
    }

    private void UpdateRendering()
    {
        foreach (var obj in objsToToggle)
        {
            obj.SetActive(isRendering);
        }

        UIManager.instance.canvas.enabled = isRendering;
    }
}
