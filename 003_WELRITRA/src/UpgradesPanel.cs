/*
 * Shows the two upgrade paths of a building inside an info panel. Open stores the building and
 * shows each path's button only when that path has upgrade costs. A button is disabled once its
 * level reaches the number of costs. Open then fills the hover popups with the next cost or a
 * maxed note. The buttons wired in Start call the stored building's upgrade methods, so Open must
 * run before any click.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;

public class UpgradesPanel : MonoBehaviour
{
    public InfoPanel infoPanel;

    public Button[] upgradeBtns;
    public PopupScript[] popupScripts;
    public GameObject lineContainer;
    public Image line;
    public TMP_Text titleText;
    
    public BuildingScript building;
    
    /// <summary>
    /// Editor reset wiring: it links itself to the parent InfoPanel and gathers child buttons and
    /// popups in hierarchy order. Start treats index 0 as path A and index 1 as path B.
    /// </summary>
    void Reset() {
        infoPanel = GetComponentInParent<InfoPanel>();
        infoPanel.upgradesPanel = this;
        upgradeBtns = GetComponentsInChildren<Button>();
        popupScripts = GetComponentsInChildren<PopupScript>();
    }
    
    void Start() {
        upgradeBtns[0].onClick.AddListener(() => {
            building.TryToUpgrade();
        });
        
        upgradeBtns[1].onClick.AddListener(() => {
            building.TryToUpgradeB();
        });
    }
    
    public void Open(BuildingScript bs) {
        this.building = bs;
        
        titleText.text = bs.data.isSingleUpgradePath ? "Upgrades (Choose one)" : "Upgrades";

        upgradeBtns[0].gameObject.SetActive(bs.data.upgradeCosts.Length > 0);
        upgradeBtns[0].interactable = bs.level < bs.data.upgradeCosts.Length;
        
        upgradeBtns[1].gameObject.SetActive(bs.data.upgradeCostsB.Length > 0);
        upgradeBtns[1].interactable = bs.levelB < bs.data.upgradeCostsB.Length;
        
        upgradeBtns[2].gameObject.SetActive(false);
        
        lineContainer.SetActive(bs.data.isSingleUpgradePath);

        // The whole panel is shown only when path A has upgrades, whatever path B holds.
        gameObject.SetActive(upgradeBtns[0].gameObject.activeSelf);
        UpdateTooltips();
    }

    private void UpdateTooltips() {
        {
            // Below maxLevel, the popup shows upgradeCosts[level] as the next cost; for example,
            // level 1 shows the second entry.
            if(building.level >= building.data.maxLevel) {
                popupScripts[0].body = "Maxed";
                popupScripts[0].body3 = "";
                popupScripts[0].costDatas = new CostData[0];
            }
            else {
                popupScripts[0].body = "x" + building.data.speedMultPerUpgrade + " speed";
                popupScripts[0].body3 = "Costs:";
                popupScripts[0].costDatas = new CostData[] { building.data.upgradeCosts[building.level] };
            }
        }

        {
            if(building.levelB >= building.data.maxLevelB) {
                popupScripts[1].body = "Maxed";
                popupScripts[1].body3 = "";
                popupScripts[1].costDatas = new CostData[0];
            }
            else {
                popupScripts[1].body = "+100% item capacity";
                popupScripts[1].body3 = "Costs:";
                popupScripts[1].costDatas = new CostData[] { building.data.upgradeCostsB[building.levelB] };
            }
        }
    }
}
