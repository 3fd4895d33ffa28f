/*
 * Keeps one raid panel for the scene, reachable through the static instance set in Awake. The
 * panel is created under this transform on first open and reused afterwards.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using NaughtyAttributes;

public class RaidUIContainer : MonoBehaviour
{
    public static RaidUIContainer instance;
    public RaidUI uiPrefab;
    public RaidUI uiObject;

    public bool isPanelOpen
    {
        get
        {
            return uiObject != null && uiObject.isOpen;
        }
    }

    private void Awake()
    {
        instance = this;
    }

    [Button()]
    public void OpenPanel()
    {
        if (uiObject == null)
        {
            uiObject = Instantiate(uiPrefab, transform);
        }
        uiObject.OpenPanel();
    }

    public void ClosePanel()
    {
        // Expects OpenPanel to have created uiObject.
        uiObject.gameObject.SetActive(false);
    }
}
