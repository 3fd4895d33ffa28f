/*
 * Fills a small icon widget from either building data or research data by setting its background
 * sprite, foreground icon and popup text, then showing it. Null data hides the widget instead. The
 * first call of either overload records the original background sprite. The research overload
 * needs that sprite to undo a tab sprite that a building call swapped in.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BuildingIcon : MonoBehaviour
{
    /// <summary>
    /// Captured lazily from image.sprite before this script changes it, so it holds the prefab's
    /// own background.
    /// </summary>
    private Sprite defaultSprite;
    public Image image;
    public Image icon;
    public PopupScript popupScript;


    [Tooltip("If true, this icon turns green if the research is researched. False for research unlocked stuff because it is shared with buildings.")]
    public bool allowChangeBgColor = false;

    [Header("Set at runtime")]
    public BuildingData buildingData;
    [Header("Customizations")]
    [Tooltip("If true it will change the background sprite of the building to that of its respective category tab at the bottom")]
    public bool changeImage = true;

    public void Initialize(BuildingData data)
    {
        buildingData = data;
        // The capture comes before the null check, so even a call that only hides the widget
        // records the untouched sprite.
        if (defaultSprite == null)
        {
            defaultSprite = image.sprite;
        }
        if (data == null)
        {
            gameObject.SetActive(false);
            return;
        }
        //Update color and icon
        if (changeImage)
        {
            image.sprite = BuildingManager.instance.buildingButtons.GetTabSpriteOf(data.buildingType);
        }
        icon.sprite = data.icon;
        popupScript.title = data.displayName;
        popupScript.body = data.displayDesc + data.costString;
        gameObject.SetActive(true);
        // Resets the tint so that a green or red colour left by the research overload does not
        // carry over to a building.
        if (allowChangeBgColor)
            image.color = Color.white;
    }
    public void Initialize(ResearchData data)
    {
        if (defaultSprite == null)
        {
            defaultSprite = image.sprite;
        }
        if (data == null)
        {
            gameObject.SetActive(false);
            return;
        }
        // Restores the original background, because a previous building call may have replaced it
        // with a tab sprite.
        image.sprite = defaultSprite;
        icon.sprite = data.icon;
        popupScript.title = data.displayName;
        popupScript.body = data.displayDesc;

        gameObject.SetActive(true);

        if (allowChangeBgColor)
            image.color = Game.current.CheckIfHasResearched((int)data.researchType) ? Color.green : Color.red;
    }
}
