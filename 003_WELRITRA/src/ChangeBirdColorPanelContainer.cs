/*
 * Creates the color panel lazily under this transform and toggles it. The first Toggle
 * instantiates and opens the panel. Later calls close it if it is open, or reopen it for the given
 * bird. Close does nothing before the panel exists.
 */
using UnityEngine;

public class ChangeBirdColorPanelContainer : MonoBehaviour
{
    public ChangeBirdColorPanel changeBirdColorPanel;
    public ChangeBirdColorPanel prefab;

    public bool isOpen { get { return changeBirdColorPanel != null && changeBirdColorPanel.isOpen; } }

    public void Toggle(KewiSkin kewiSkin)
    {
        if (changeBirdColorPanel == null)
        {
            changeBirdColorPanel = Instantiate(prefab, transform.position, transform.rotation, transform);
            changeBirdColorPanel.Open(kewiSkin);
        }
        else if (isOpen)
        {
            changeBirdColorPanel.Close();
        }
        else
        {
            changeBirdColorPanel.Open(kewiSkin);
        }
    }

    public void Close()
    {
        if (changeBirdColorPanel != null)
        {
            changeBirdColorPanel.Close();
        }
    }
}
