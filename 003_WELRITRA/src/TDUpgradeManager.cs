/*
 * Owns the upgrade panel, whose active state pauses the game through TDIsland; OpenPanel shows it
 * and gives every button a random upgrade.
 */
using UnityEngine;

public class TDUpgradeManager : MonoBehaviour
{
    public static TDUpgradeManager instance;

    [Header("Game Objects")]
    public GameObject upgradePanel;
    public Transform upgBtnGroup;
    public TDUpgradeButton[] upgradeButtons;

    [Header("Game Design")]
    public int enemiesPerUpgrade = 5;

    public bool isPanelOpen => upgradePanel.activeSelf;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        // Passing true also collects buttons on inactive objects.
        upgradeButtons = upgBtnGroup.GetComponentsInChildren<TDUpgradeButton>(true);
    }

    public void OpenPanel()
    {
        upgradePanel.SetActive(true);

        foreach(TDUpgradeButton upgButton in upgradeButtons)
        {
            // Each button draws from 0 to 6 on its own, so two buttons can offer the same upgrade.
            upgButton.Initialize(Random.Range(0, 7));
        }
    }
}
