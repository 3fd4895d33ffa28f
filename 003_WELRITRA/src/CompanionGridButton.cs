/*
 * Registers ClickedBtn as the click listener of the Button on this object when Start runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class CompanionGridButton : MonoBehaviour
{
    public bool isOccupied = false;

    void Start()
    {
        this.GetComponent<Button>().onClick.AddListener(ClickedBtn);
    }

    void ClickedBtn()
    {
        bool isRemoving = Toolbox.instance.companionManager.isTryingToRemoveCompanion;
    }
}
