/*
 * Upgrade panel choice that shows an upgrade's next level. When clicked, it closes the panel,
 * raises that upgrade's level by one and has every building recalculate its stats. UM gives static
 * reads of the same level array.
 */
using NaughtyAttributes;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TDUpgradeButton : MonoBehaviour
{
    public TDUpgrade tdUpgrade;
    public TextMeshProUGUI titleText;
    public TextMeshProUGUI bodyText;

    public void Initialize(int upgType)
    {
        TDUpgrade upg = new TDUpgrade((UpgType)upgType);
        tdUpgrade = upg;
        titleText.text = upg.nameWithLevel;
        bodyText.text = upg.description;
    }

    private void Start()
    {
        Button btn = GetComponent<Button>();
        btn.onClick.AddListener(ClickedBtn); 
    }

    private void ClickedBtn()
    {
        TDUpgradeManager.instance.upgradePanel.gameObject.SetActive(false);
        // The panel is hidden first; TDIsland reads its active state each frame to restore
        // timeScale.
        Game.current.upgrades[(int)tdUpgrade.upgType]++;

        foreach(TDBuilding building in TDBuildingManager.instance.buildings)
        {
            building.RecalculateStats();
        }

    }
}

public class UM
{
    /// <summary>
    /// True once the upgrade has been bought at least once.
    /// </summary>
    public static bool Has(UpgType upgType)
    {
        return Game.current.upgrades[(int)upgType] > 0;
    }

    public static int GetLevel(UpgType upgType)
    {
        return Game.current.upgrades[(int)upgType];
    }
}
