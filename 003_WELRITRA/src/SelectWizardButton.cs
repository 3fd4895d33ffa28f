/*
 * A wizard-selection button that binds itself to the wizard whose list position comes from its
 * GameObject's name. Binding happens on the first enable, and after that every enable shows that
 * wizard's locked state in the overlay, the label and whether the button can be clicked. Clicks
 * are forwarded to the wizard itself.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class SelectWizardButton : MonoBehaviour
{
    public Button button;
    public TMP_Text wizardNameText;
    public PopupScript popupScript;
    public Image icon;
    public GameObject lockedColorImg;

    private bool isLocked = false;

    /// <summary>
    /// -1 means the button is not bound yet; OnEnable checks it so the first-time setup runs only
    /// once.
    /// </summary>
    private int index = -1;
    private Wizard wizard;

    private void Reset()
    {
        button = GetComponent<Button>();
        wizardNameText = GetComponentInChildren<TMP_Text>();
        // Editor-only auto-wiring; it expects a child named "wizIcon" holding an Image.
        icon = transform.Find("wizIcon").GetComponent<Image>();
        popupScript = GetComponent<PopupScript>();
    }

    void FirstTimeInitializationCode()
    {
        index = Toolbox.getIndex(name);
        wizard = WizardManager.instance.wizards[index];

        // Runs only once because of the index guard, so repeated enables never stack extra click
        // listeners.
        button.onClick.AddListener(ClickedBtn);
        popupScript.body = wizard.data.wizardDesc;
        icon.sprite = wizard.data.icon;
    }

    void OnEnable()
    {
        if (index == -1) {
            FirstTimeInitializationCode();
        }

        UpdateLockedState();
    }

    public void UpdateLockedState()
    {
        lockedColorImg.SetActive(wizard.isLocked);
        wizardNameText.text = wizard.isLocked ? "???" : WizardManager.instance.wizards[index].data.wizardName;
        // Disabling the Button component keeps clicks from reaching ClickedBtn while the wizard is
        // locked, and the label shows "???" instead of the name.
        button.enabled = !wizard.isLocked;
    }

    void ClickedBtn()
    {
        if (isLocked)
        {
            MessageScript.instance.DisplayMessageWithKey("Find and talk to this wizard first to unlock them.", "", "", 2);
            return;
        }

        WizardManager.instance.wizards[index].ClickedWizard();
    }
}
