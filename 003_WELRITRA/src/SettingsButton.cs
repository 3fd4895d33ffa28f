/*
 * Toggles the global settings panel each time the Button on the same object is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsButton : MonoBehaviour
{
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(ClickedBtn);
    }

    void ClickedBtn()
    {
        CanvasGlobal.instance.settingsPanel.Toggle();
    }
    

}
