/*
 * Upgrade panel for one ship. Each time it opens, its part buttons are mapped by index to the
 * ship's parts. Selecting a part through ShowShipPart shows its name, description and cost, shows
 * either the build or the upgrade button, and frames that part's slot with a wireframe box.
 * Upgrading spends gold, raises the part's level, recalculates part and ship stats, and refreshes
 * the display.
 */
using UnityEngine;
using TMPro;
using NaughtyAttributes;
using UnityEngine.UI;

public class BattleshipPanel : MonoBehaviour
{
    public bool isOpen => gameObject.activeSelf;

    [Header("Scene references")]
    public BattleShip battleShip;
    public Transform boxWireframe;

    [Header("UI")]
    public bool isBuilding;
    public TextMeshProUGUI nameText, descText, goldText, costText;
    public Button buildBtn, upgradeBtn;
    public Transform shipPartButtonsGroup;
    public ShipAbilityButton[] shipAbilityButtons;

    [Header("Assigned at runtime")]
    public ShipPart selectedShipPart;
    public ShipPartButton selectedShipPartButton;
    public ShipPartButton[] shipPartButtons;

    void Awake()
    {
        // Buttons are collected once in hierarchy order; button i stands for ship part i.
        shipPartButtons = shipPartButtonsGroup.GetComponentsInChildren<ShipPartButton>();

        buildBtn.onClick.AddListener(Build);
        upgradeBtn.onClick.AddListener(Upgrade);
    }

    public void SetActive(bool activeSelf)
    {
        gameObject.SetActive(activeSelf);
    }
    void OnEnable()
    {
        int buttonIndex = 0;
        foreach (ShipPartButton button in shipPartButtons)
        {
            // With 7 parts and 10 buttons, buttons 0 to 6 are filled and shown and 7 to 9 are
            // hidden.
            if (buttonIndex < battleShip.shipParts.Count)
            {
                button.Initialize(this, battleShip.shipParts[buttonIndex]);
                button.gameObject.SetActive(true);
            }
            else
                button.gameObject.SetActive(false);
            buttonIndex++;
        }

        selectedShipPartButton = null;
        buildBtn.gameObject.SetActive(false);
        upgradeBtn.gameObject.SetActive(false);
        UpdateUITexts();
    }
    public void ShowShipPart(ShipPart part, int partIndex)
    {
        selectedShipPart = part;
        // partIndex doubles as the button index and the slot index, so it must be below both array
        // lengths.
        selectedShipPartButton = shipPartButtons[partIndex];
        buildBtn.gameObject.SetActive(isBuilding);
        upgradeBtn.gameObject.SetActive(!isBuilding);

        nameText.text = part.nameWithLevel;
        descText.text = part.description;
        boxWireframe.gameObject.SetActive(true);
        boxWireframe.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        boxWireframe.transform.position = battleShip.partPositions[partIndex].position;

        UpdateUITexts();
    }
    void Build()
    {
        // Skips a part the ship already lists, so a part is never added twice.
        if (battleShip.shipParts.Contains(selectedShipPartButton.shipPart))
            return;
        battleShip.shipParts.Add(selectedShipPartButton.shipPart);
        battleShip.RecalculateStats();
    }
    bool CheckIfEnoughGold(float cost)
    {
        // On success the selected part's upgrade cost is deducted here, before the caller raises
        // the level.
        if (Game.current.gold >= selectedShipPart.upgradeCost)
        {
            Game.current.gold -= selectedShipPart.upgradeCost;
            return true;
        }else
        {
            MessageScript.instance.displayMessage("Not enough gold", 2);
            return false;
        }
    }
    void Upgrade()
    {
        if(CheckIfEnoughGold(selectedShipPart.upgradeCost))
        {
            selectedShipPart.level++;
            // The part's own stats change first, then the ship sums the new values.
            selectedShipPart.RecalculateStats();
            battleShip.RecalculateStats();
            // Showing the part again refreshes the name, description and cost text for the new
            // level.
            ShowShipPart(selectedShipPart, selectedShipPartButton.index);
            selectedShipPartButton.UpdateUI();
        }
    }
    void UpdateUITexts()
    {
        goldText.text = Game.ConvertToString(Game.current.gold);
        if(selectedShipPart != null)
        {
            costText.text = Game.ConvertToString(selectedShipPart.upgradeCost);
            costText.gameObject.SetActive(true);
        }
        else
            costText.gameObject.SetActive(false);
    }
}
