/*
 * Each frame, pressing the configured cancel key toggles the global settings panel.
 */
using UnityEngine;

public class ToggleSettingsWithEscapeKey : MonoBehaviour
{
    private void Update()
    {
        if (Input.GetKeyDown(SaveLoad.shortcutKeys.cancel))
        {
            CanvasGlobal.instance.settingsPanel.Toggle();
        }
    }
}
