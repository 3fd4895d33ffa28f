/*
 * Connects the condominium panel's buttons to the Condominium passed to Open. Start collects the
 * buttons once. The listeners read the condominium field only when clicked, so Open must run
 * before a button is pressed, and a later Open points the same buttons at another building.
 */
using UnityEngine;
using UnityEngine.UI;

public class CondominiumUI : UIPanel
{
    [HideInInspector] public Condominium condominium;

    public Button addFloorBtn;

    public Transform furnitureBtnGroup;
    Button[] furnitureBtns;

    public Transform roomBtnGroup;
    Button[] roomBtns;

    private void Start()
    {
        // Room buttons are used by child order: the first three map to kitchen, TV and bathroom,
        // so the group needs at least three buttons.
        roomBtns = roomBtnGroup.GetComponentsInChildren<Button>();
        furnitureBtns = furnitureBtnGroup.GetComponentsInChildren<Button>();

        addFloorBtn.onClick.AddListener(() => condominium.UpgradeFloor());

        foreach(Button btn in furnitureBtns)
        {
            btn.onClick.AddListener(() => 
            {
                ClickedFurnitureBtn(btn);
            });
        }

        roomBtns[0].onClick.AddListener(() => condominium.GetKitchen());

        roomBtns[1].onClick.AddListener(() => condominium.GetTv());

        roomBtns[2].onClick.AddListener(() => condominium.GetBathroom());
    }

    void ClickedFurnitureBtn(Button btn)
    {
        // Furniture buttons are mapped by the index from their name, not by child order: 0 sofas,
        // 1 paintings, 2 dressers, 3 plants, 4 carpets. Any other index only redraws.
        switch (Toolbox.getIndex(btn.name))
        {
            case 0:
                condominium.hasSofas = true;
                break;

            case 1:
                condominium.hasPaintings = true;
                break;

            case 2:
                condominium.hasDressers = true;
                break;

            case 3:
                condominium.hasPlants = true;
                break;

            case 4:
                condominium.hasCarpets = true;
                break;
        }

        condominium.UpdateVisuals();
    }

    public void Open(Condominium condominium)
    {
        this.condominium = condominium;
        UpdateUI();
    }

    private void UpdateUI()
    {
    }
}
