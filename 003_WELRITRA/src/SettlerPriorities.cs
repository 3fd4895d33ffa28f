/*
 * Panel of building buttons used to edit the selected character's excluded buildings. Buttons are
 * bound to building data lazily on the first refresh. The panel refreshes on Open and Toggle, and
 * characters are saved whenever the panel is disabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SettlerPriorities : MonoBehaviour {

    public TextMeshProUGUI nameText;

    public Transform btnGroup;
    public ExcludeBuildingPriorityButton[] btns;

    bool initialized;

    public bool isOpen {
        get {
            return gameObject.activeSelf;
        }
    }

    private Vector3 originalLocalPos;

    void OnDisable() {
        // Every way of hiding the panel saves, so edits made here persist once it closes.
        Toolbox.instance.characterManager.saveCharacters();
    }

    void Initialize() {
        //Get btns
        btns = btnGroup.GetComponentsInChildren<ExcludeBuildingPriorityButton>();
        originalLocalPos = transform.localPosition;

        // i counts bound buttons: ineligible data hides the slot at i without advancing, so the
        // next eligible data reuses that slot. Example: A eligible, B not, C eligible puts A on
        // button 0 and C on button 1.
        int i = 0;
        foreach (BuildingData data in Toolbox.instance.buildingManager.buildingDatas) {
            if (i >= btns.Length) {
                print("Not enough btns in SettlerPriorities Panel");
            }
            else if (data.canShowInPriorityList) {
                btns[i].SetData(data);
                btns[i].gameObject.SetActive(true);
                i++;
            }
            else {
                btns[i].gameObject.SetActive(false);
            }
        }
        // Unbound buttons are hidden before Destroy because Destroy takes effect later; the
        // refetch below skips hidden objects, which leaves only bound buttons.
        for (i = btns.Length - 1; i >= 0; i--) {
            if (btns[i].data == null) {
                btns[i].gameObject.SetActive(false);
                Destroy(btns[i].gameObject);
            }
        }

        btns = btnGroup.GetComponentsInChildren<ExcludeBuildingPriorityButton>();

        initialized = true;
    }

    public void ExcludeAll() {
        if (Toolbox.instance.characterManager.selectedCharacter == null) {
            MessageScript.instance.DisplayMessageWithKey("No character selected", "", "", 2);
            return;
        }

        foreach (ExcludeBuildingPriorityButton btn in btns) {
            // Adds every bound building, including those currently hidden as locked.
            Toolbox.instance.characterManager.selectedCharacter.excludedBuildings.Add(btn.data.buildingType);
        }

        UpdateUIWithSelectedCharacter();
    }

    public void IncludeAll() {
        if (Toolbox.instance.characterManager.selectedCharacter == null) {
            MessageScript.instance.DisplayMessageWithKey("No character selected", "", "", 2);
            return;
        }

        // Replacing the list clears all exclusions in one step.
        Toolbox.instance.characterManager.selectedCharacter.excludedBuildings = new List<BuildingType>();

        UpdateUIWithSelectedCharacter();
    }

    public void ClickedLegendBtn() {
        MessageScript.instance.DisplayMessageWithKey("ClickedLegendButtonTooltip", "", "", 6);
    }

    public void Open(bool centralize) {
        // Activated first because UpdateUIWithSelectedCharacter refreshes only an active panel;
        // the first call also captures originalLocalPos before the position is changed below.
        gameObject.SetActive(true);

        UpdateUIWithSelectedCharacter();

        if (centralize) {
            transform.localPosition = Vector3.zero;
        }
        else {
            transform.localPosition = originalLocalPos;
        }
    }

    public void Close() {
        gameObject.SetActive(false);
    }

    public void Toggle() {
        // After hiding, the refresh still runs Initialize if needed but skips the rest.
        gameObject.SetActive(!gameObject.activeSelf);

        UpdateUIWithSelectedCharacter();
    }

    /// <summary>
    /// Shows only buttons whose building may appear in the list and is not locked by research. With
    /// no character selected it logs an error and closes the panel, which also saves.
    /// </summary>
    public void UpdateUIWithSelectedCharacter() {
        if (!initialized) {
            Initialize();
        }

        if (gameObject.activeSelf) {

            if (Toolbox.instance.characterManager.selectedCharacter == null) {
                Debug.LogError("SettlerPriorities.cs: Toolbox.instance.characterManager.selectedCharacter is null!");
                Close();
                return;
            }

            foreach (ExcludeBuildingPriorityButton btn in btns) {
                btn.gameObject.SetActive(btn.data.canShowInPriorityList && !Toolbox.instance.researchManager.CheckIfBuildingLocked(btn.data.buildingType));
                if (btn.gameObject.activeSelf) {
                    btn.UpdateUI(Toolbox.instance.characterManager.selectedCharacter);
                }
            }

            nameText.text = Toolbox.instance.characterManager.selectedCharacter.charName;
        }
    }
}
