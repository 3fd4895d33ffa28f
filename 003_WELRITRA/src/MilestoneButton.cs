/*
 * Wires the attached Button's click to toggle the milestone UI container held by UIManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class MilestoneButton : MonoBehaviour
{
    private void Start()
    {
        GetComponent<Button>().onClick.AddListener(Toggle);

        UpdateActiveSelf();
    }

    void UpdateActiveSelf()
    {
    }

    void Toggle()
    {
        UIManager.instance.milestoneUIContainer.Toggle();
    }
}
