/*
 * Panel for the selected building. SelectBuilding fills the title and description and shows the
 * panel. Update then refreshes the stats and upgrade cost each frame and maps T to move and Delete
 * to delete. Move mode shows the grids, raises TDBuildingManager.isMoving and creates a ghost,
 * after which a TDGridButton press relocates the building.
 */
using NaughtyAttributes;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TDInfoPanel : MonoBehaviour
{
    public TextMeshProUGUI titleText;
    public TextMeshProUGUI bodyText;
    public TextMeshProUGUI statsText;
    public TextMeshProUGUI upgradeText;
    public Button upgradeButton;

    [Header("Auto assigned")]
    public TDBuilding building;

    private void Start()
    {
        upgradeButton.onClick.AddListener(Upgrade);
    }

    void Upgrade()
    {
        //don't upgrade if balance is too low
        if (TDIsland.instance.CheckIfEnoughAtoms(building.UpgradeCost))
        {
            // Reached only after CheckIfEnoughAtoms has already deducted UpgradeCost.
            building.Upgrade();
        }
    }

    public void SelectBuilding(TDBuilding building)
    {
        this.building = building;
        titleText.text = building.buildingData.displayName;
        bodyText.text = building.buildingData.displayDesc;
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    private void Update()
    {
        // Update reads building every frame, so the panel must only be active after SelectBuilding
        // has assigned one.
        statsText.text = string.Format("HP: {0}/{1}\nDmg: {2}\nAttack Interval: {3}s",
            building.hp, building.maxHP, building.dmg, building.attackInterval);
        upgradeText.text = string.Format("Upgrade\n{0} <sprite name=Nylon>", building.UpgradeCost);

        if (Input.GetKeyDown(KeyCode.T))
        {
            ClickedMoveBtn();
        }

        if (Input.GetKeyDown(KeyCode.Delete))
        {
            DeleteSelectedBuilding();
        }
    }

    public void DeleteSelectedBuilding()
    {
        building.Delete();
    }

    public void ClickedMoveBtn()
    {
        // With no building assigned, the move key does nothing.
        if (building != null)
        {
            TDBuildingManager.instance.SetGridsActiveSelf(true);
            TDBuildingManager.instance.isMoving = true;
            TDBuildingManager.instance.CreateGhost(building.buildingData);
        }
    }
}
