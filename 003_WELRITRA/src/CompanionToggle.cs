/*
 * One entry of the companion selection list. SetCompanion fills the icon and tooltip from the
 * companion's data, using a level-1 Perk built from its unlock perk for the description and effect
 * text. The toggle is interactable only if the current game has that companion. A locked entry
 * shows a lock sprite and is hidden entirely unless the panel shows locked companions.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CompanionToggle : MonoBehaviour
{
    public Toggle toggle;
    public TMP_Text text;
    public PopupScript popupScript;
    public Image icon;
    public GameObject blockerWithLock; 
    public CompanionData data { get; private set; }
    public SelectCompanionsPanel selectCompanionsPanel;

    void Reset()
    {
        popupScript = GetComponent<PopupScript>();
        text = GetComponentInChildren<TMP_Text>();
    }

    public void SetCompanion(CompanionType type)
    {
        data = CompanionManager.instance.GetData(type);
        icon.sprite = data.icon;
        popupScript.title = data.displayName;

        Perk perkToUnlock = new Perk(data.perkToUnlock, 1);
        popupScript.body = perkToUnlock.desc;
        popupScript.body2 = perkToUnlock.effectString;
        popupScript.sprite = icon.sprite;

        toggle.interactable = Game.current.HasCompanion(type);
        if (!toggle.interactable)
        {
            // Can't replace with <sprite=0>. It's unstable for unknown reason.
            text.text = "<sprite name=Lock>";

            if (!selectCompanionsPanel.showLockedCompanions) gameObject.SetActive(false);
        }
        else
        {
            text.text = data.displayName;
        }
    }

    public void UpdateTextColor()
    {
        text.color = toggle.isOn ? Color.green : Color.white;
    }
}
