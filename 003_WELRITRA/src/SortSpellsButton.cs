/*
 * A filter button for the spellbook. Its WizardType is taken from its GameObject's name, and for a
 * specific type it shows that wizard's icon, name and description in its popup. Clicking sets the
 * spellbook's filter type and refreshes every spellbook button so only matching spells stay
 * visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class SortSpellsButton : MonoBehaviour
{
    public Button button;
    public WizardType type;
    public Image icon;
    public PopupScript popupScript;

    private void Reset()
    {
        button = GetComponent<Button>();
        // The number from the name is cast straight to WizardType, so each button's name must
        // carry the enum's numeric value.
        type = (WizardType)Toolbox.getIndex(name);
        icon = transform.Find("icon").GetComponent<Image>();
        popupScript = GetComponent<PopupScript>();
    }

    private void Start()
    {
        button.onClick.AddListener(ClickedBtn);

        // The All entry has no single wizard, so it keeps the icon and popup text assigned in the
        // inspector.
        if (type != WizardType.All)
        {
            WizardData data = WizardManager.instance.GetWizard(type).data;
            icon.sprite = data.icon;
            popupScript.title = data.wizardName;
            popupScript.body = data.wizardDesc;
        }
    }

    void ClickedBtn()
    {
        Spellbook spellbook = Singleton<WizardCanvas>.instance.spellbookContainer.popup;
        spellbook.wizardType = type;
        spellbook.UpdateUI();
    }
}
