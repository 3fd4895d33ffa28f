/*
 * Wires its Button to toggle the journal panel, and hides itself when the save lacks journals.
 */
using UnityEngine;

public class ToggleJournalButton : MonoBehaviour
{
    void Start()
    {
        this.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(ClickedBtn);
        this.gameObject.SetActive(Main.instance.gameData.hasJournals);
    }

    void ClickedBtn() {
        UIManager.instance.journalPanelContainer.Toggle();
    }
}
