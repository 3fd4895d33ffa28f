using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Turns auto-level on for every attribute, or off for all of them when all are on already.
/// </summary>
public class ToggleAllAttributeAuto : MonoBehaviour
{
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(Clicked);
    }

    void Clicked()
    {
        AttributePanel[] panels = GetComponentInParent<AttributePanelManager>(true).attributePanels;
        bool allOn = true;
        foreach (AttributePanel panel in panels)
        {
            allOn &= panel.isAutoLevel;
        }
        // Each panel's own auto button does the switching, so its save flag and listeners stay in
        // step.
        foreach (AttributePanel panel in panels)
        {
            if (panel.isAutoLevel == allOn)
            {
                panel.autoLvBtn.onClick.Invoke();
            }
        }
    }
}
