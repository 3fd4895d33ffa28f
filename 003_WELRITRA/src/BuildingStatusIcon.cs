/*
 * Shows a status badge over a building. It picks a sprite and a resource icon from the building's
 * state, adds an arrow for full output or missing input, and copies the state text into the popup.
 * In the game scene it refreshes once on Start and again whenever the building raises
 * onStateChanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuildingStatusIcon : MonoBehaviour
{
    public Image image;
    public Image resourceIcon;
    public Image upArrow;
    public Image downArrow;
    public BuildingScript bs;
    public PopupScript popupScript;
    /// <summary>
    /// Computed on every read, so the fuel badge is the icon of the building's fuel item itself.
    /// </summary>
    public Sprite No_Fuel { get=> Inventory.instance.getItemData(bs.data.fuelConsumed).icon; }
    public Sprite Lack_input;
    public Sprite Output_full;

    /// <summary>
    /// Editor callback that fills references from this object and its parents when the component is
    /// added or reset.
    /// </summary>
    private void Reset()
    {
        image = GetComponent<Image>();
        bs = GetComponentInParent<BuildingScript>();
        popupScript = GetComponentInParent<PopupScript>();
    }

    void Start()
    {
        if (!Scenes.isGameScene)
            return;
        bs.onStateChanged += UpdateSprite;
        UpdateSprite();
    }

    public void UpdateSprite()
    {
        // Buildings that cannot work keep whatever badge they had, and nothing here touches it.
        if (bs.data.cannotWork)//ie. villager huts
            return;
        //set resourceIcon to false
        resourceIcon.enabled = false;
        // When the setting is off or the state is none of these three, resourceIcon stays
        // disabled, both arrows go off and image.sprite keeps its last value. Each case looks only
        // at the first consumed or produced item.
        if (SaveLoad.settings.ShowBuildingStatus)
        {
            switch (bs.state)
            {
                case BuildingScript.BuildingState.Lack_input:
                    image.sprite = Lack_input;
                    resourceIcon.enabled = true;
                    resourceIcon.sprite = Inventory.instance.getItemData(bs.resourcesConsumed[0]).icon;
                    break;
                case BuildingScript.BuildingState.Output_full:
                    image.sprite = Output_full;
                    resourceIcon.enabled = true;
                    resourceIcon.sprite = Inventory.instance.getItemData(bs.resourcesProduced[0]).icon;
                    break;
                case BuildingScript.BuildingState.No_Fuel:
                    image.sprite = No_Fuel;
                    resourceIcon.enabled = true;
                    resourceIcon.sprite = Inventory.instance.getItemData(bs.data.fuelConsumed).icon;
                    break;
            }
        }

        if (resourceIcon.enabled && bs.state == BuildingScript.BuildingState.Output_full)
            upArrow.enabled = true;
        else
            upArrow.enabled = false;

        if (resourceIcon.enabled && bs.state == BuildingScript.BuildingState.Lack_input)
            downArrow.enabled = true;
        else
            downArrow.enabled = false;

        // image.enabled is not changed in this method, so this depends on its current setting.
        if (image.enabled || resourceIcon.enabled)
        {
            popupScript.body = bs.GetStateString();
        }
    }

    public void SetObjsActive(bool activeSelf)
    {
        gameObject.SetActive(activeSelf);
    }
}
