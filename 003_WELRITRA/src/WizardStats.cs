/*
 * Unity component holding references to a wizard panel and friendship text.
 */
using UnityEngine;
using UnityEngine.UI;

public class WizardStats : MonoBehaviour
{
    public void OpenPanel(Wizard wizard)
    {
    }

    public WizardPanel wizardPanel;

    public TMPro.TMP_Text friendshipText;
}
