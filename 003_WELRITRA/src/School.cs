/*
 * Keeps a scene-wide reference to itself and opens one shared school panel. Whichever open method
 * runs first creates the panel from uiPrefab under the object named "Canvas~", and later calls
 * reuse it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class School : MonoBehaviour
{
    public static School instance;
    public SchoolPanel uiPrefab;
    public SchoolPanel schoolPanel;
    /// <summary>
    /// Learning runs 60 times faster in developer mode, and at normal speed otherwise.
    /// </summary>
    public static int LEARN_SPEED { get { return Game.current.developerMode ? 60 : 1; } }
    public bool isSchoolPanelOpen => schoolPanel != null && schoolPanel.isOpen;

    void Awake()
    {
        instance = this;
    }

    public void OpenPanel(BuildingScript selectedSchool)
    {
        if (schoolPanel == null)
        {
            schoolPanel = Instantiate(uiPrefab, GameObject.Find("Canvas~").transform);
        }
        schoolPanel.OpenPanelHuman(selectedSchool);
    }
    public void OpenKewiPanel()
    {
        if (schoolPanel == null)
        {
            schoolPanel = Instantiate(uiPrefab, GameObject.Find("Canvas~").transform);
        }
        schoolPanel.OpenPanelKewi();
    }

    public void ClosePanel()
    {
        schoolPanel.gameObject.SetActive(false);
    }
}
