/*
 * Shows this object only while the vSync toggle is on, and checks again whenever the toggle
 * changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoVSyncedOverlay : MonoBehaviour
{
    public Toggle vSyncToggle;

    private void Start()
    {
        vSyncToggle.onValueChanged.AddListener((a) => { UpdateUI(); });
        UpdateUI();
    }
    void UpdateUI()
    {
        gameObject.SetActive(vSyncToggle.isOn);
    }
}
