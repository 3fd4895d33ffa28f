/*
 * Opens or closes the companion-selection panel. Each frame it shows a red dot while fewer
 * companions are chosen to ascend than there are free slots, for example 2 chosen with 3 free.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleSelectCompanionsPanelButton : MonoBehaviour {
    public Button btn;
    public SelectCompanionsPanel selectCompanionToAscend;
    public GameObject redDot;
    void Start(){
        btn.onClick.AddListener(ClickedButton);
    }
    private void Update() {
        int availableCompanions = CompanionManager.instance.freeCompanions;

        redDot.SetActive(Game.current.companionTypesToAscendWithYou.Count < availableCompanions);
    }
    public void ClickedButton() {
        selectCompanionToAscend.Toggle();
    }
}
