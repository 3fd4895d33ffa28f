/*
 * Fills an icon and its popup with a companion's sprite and localized name. It also adds the
 * description and effect text of the perk that companion unlocks, looked up through the companion
 * manager and the Perks singleton.
 */
using UnityEngine;
using UnityEngine.UI;

public class CompanionIcon : MonoBehaviour
{
    public CompanionData data { get; private set; }
    public PopupScript popupScript;
    public Image icon;
    
        
    /// <summary>
    /// Editor callback that wires the popup on this object and the first Image in its children.
    /// </summary>
    void Reset()
    {
        popupScript = GetComponent<PopupScript>();
        icon = GetComponentInChildren<Image>();
    }
    public void SetCompanion(CompanionType type)
    {
        data = CompanionManager.instance.GetData(type);
        icon.sprite = data.icon;
        popupScript.title = data.displayName;

        var perk = Perks.instance.GetPerk(data.perkToUnlock);
        popupScript.body = perk.desc;
        popupScript.body2 = perk.effectString;
        popupScript.sprite = icon.sprite;
    }
}
