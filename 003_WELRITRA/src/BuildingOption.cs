/*
 * A single option toggle in a building's options panel. It writes its on/off state into the bound
 * building's options array, at an index that comes from the object's name. Initialize must run
 * first, and SetActive then binds a building. Toggling while no building is bound changes nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuildingOption : MonoBehaviour
{
    // Indexes into a building's options array.
    public const int GetResources = (int)ActiveExtraOptions.ExtraOptions.GetResources;
    public const int GiveResources = (int)ActiveExtraOptions.ExtraOptions.GiveResources;
    public const int Refuel = (int)ActiveExtraOptions.ExtraOptions.Refuel;

    [HideInInspector]
    public Toggle toggle;
    PopupScript popupScript;
    BuildingScript bs;
    int index;
    string initialBody;
    public void Initialize()
    {
        toggle = GetComponent<Toggle>();
        popupScript = GetComponent<PopupScript>();
        initialBody = popupScript.body;
        toggle.onValueChanged.AddListener(a => Toggle());
        // The slot comes from the game object's name through Toolbox.getIndex, so the name decides
        // which entry of bs.options this toggle writes.
        index = Toolbox.getIndex(name);
    }
    public void SetActive(bool isActive, BuildingScript bs)
    {
        gameObject.SetActive(isActive);
        this.bs = bs;
    }
    void Toggle()
    {
        if (bs != null)
        {
            // The same index is read back in BuildingOptions.OpenUI, so both sides stay in step
            // only while the child order matches these name-derived indexes.
            bs.options[index] = toggle.isOn;
        }
    }
}
