/*
 * Moves the first produced resource of a source building into whatever building stands one unit
 * along the pipe's forward direction. Start hooks the source's events, and UpdateTargetBs finds
 * the target and hooks its events. DepositWater runs whenever either side gains output or frees
 * space, so transfers are driven by events rather than each frame. Update only retries the lookup
 * while no target exists, and OnDestroy unhooks both buildings.
 */
using UnityEngine;
using System.Collections.Generic;
using NaughtyAttributes;

public class Pipe : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        distiller.onOutputIncreased += DepositWater;
        distiller.onMove += UpdateTargetBs;
        distiller.onRotate += UpdateTargetBs;
        distiller.onSelect += ShowSquare;
        distiller.onAddPipe += ShowSquare;
        distiller.onDeselect += HideSquare;

        HideSquare();
        UpdateTargetBs();
    }

    private void OnDestroy()
    {
        distiller.onOutputIncreased -= DepositWater;
        distiller.onMove -= UpdateTargetBs;
        distiller.onRotate -= UpdateTargetBs;
        distiller.onSelect -= ShowSquare;
        distiller.onAddPipe -= ShowSquare;
        distiller.onDeselect -= HideSquare;
        RemoveDelegateFromTargetBuilding();
    }

    [Tooltip("the building this pipe is attached to (source)")]
    public BuildingScript distiller;
    public GameObject square;
    public SpriteRenderer spriteIcon;


    [ReadOnly]
    [Tooltip("the building to transfer to (destination)")]
    public BuildingScript targetBs;
    public const int distillerOutputIndexToTakeFrom = 0;

    public const int pipeCostQuantity = 10;

    // the fuels being spawned in weird positions when hovering over it
    // i was making the pipe GO inactive before giving it a parent so i guess the parent still got messed up
    bool hasUnparentedSquareToVisualEntity;
    /// <summary>
    /// Reparents the square under the pipe's parent the first time it is shown, then just toggles
    /// it on later calls.
    /// </summary>
    public void ShowSquare()
    {
        if (!hasUnparentedSquareToVisualEntity) // put it in the same scene as the pipe so we can spawn the fuels
        {
            hasUnparentedSquareToVisualEntity = true;
            square.transform.SetParent(transform.parent);
        }

        square.SetActive(true);
    }

    public void HideSquare()
    {
        square.SetActive(false);
    }

    [ReadOnly]
    Vector3 targetBuildingPos;

    public bool isActiveSelf
    {
        get
        {
            return gameObject.activeSelf;
        }
    }

    public void Activate()
    {
        gameObject.SetActive(true);
        // Uses the icon of the source's first produced resource, the same slot DepositWater
        // transfers.
        spriteIcon.sprite = Inventory.instance.getItemData(distiller.resourcesProduced[0]).icon;
    }

    public ItemType GetPipeItemTypeCost()
    {
        // The cost item depends on whether the source building is underwater.
        if (!distiller.isUnderwater)
        {
            return ItemType.Water_Drop;
        }
        else
        {
            return ItemType.Conductive_Slime;
        }
    }

    bool canTransferOptionalInputs;

    private void Reset()
    {
        distiller = transform.parent.GetComponentInParent<BuildingScript>();
        distiller.pipe = this;
    }

    private void DepositFuel()
    {
        int amount = targetBs.data.maxFuel - targetBs.currFuel;

        if (targetBs != null && amount > 0 && canTransferOptionalInputs)
        {
            distiller.TakeOutResources(0, amount);
            targetBs.InsertFuel(amount);
        }
    }

    void Update()
    {
        // Keeps polling each frame until a building appears ahead of the pipe.
        if (targetBs == null)
        {
            UpdateTargetBs();
        }
    }

    private void DepositWater()
    {
        // An inactive pipe transfers nothing, even though its event handlers stay subscribed.
        if (!gameObject.activeSelf)
        {
            return;
        }
        
        // Requires a target and stock in the source's first output slot.
        if (targetBs != null && distiller.resourcesProduced.Length > 0 && distiller.currResources.Length > 0 && distiller.currResources[0] > 0)
        {
            for (int i = 0; i < targetBs.resourcesConsumed.Length; i++)
            {
                if (targetBs.resourcesConsumed[i] == distiller.resourcesProduced[0])
                {
                    // Moves no more than the slot can hold or the source has, e.g. 5 free and 8
                    // stored moves 5. currResources[0] is re-read for each slot, so later matching
                    // slots get what remains.
                    int currAmount = Mathf.Min(targetBs.GetAvailableSpaceAtInputSlotIndex(i), distiller.currResources[0]);
                    //redo for storage boxes
                    if (targetBs.buildingType == BuildingType.Storage_Box)
                    {
                        // Storage boxes are sized by their output slot at the same index instead
                        // of the input slot.
                        currAmount = Mathf.Min(targetBs.GetAvailableSpaceAtOutputSlotIndex(i), distiller.currResources[0]);
                    }

                    if (currAmount > 0)
                    {
                        distiller.TakeOutResources(distillerOutputIndexToTakeFrom, currAmount);

                        targetBs.insertInputItem(i, currAmount);

                        if (targetBs.buildingType == BuildingType.Storage_Box)
                        {
                            // Moves the inserted items from the box's inputs into its outputs
                            // straight away.
                            targetBs.GetComponent<StorageBox>().TransferInputsIntoOutputsInstantly();
                        }
                    }
                }
            }
        }
    }

    private void UpdateTargetBs()
    {
        // Unhooks the previous target first, so moving or rotating never leaves duplicate
        // subscriptions or a stale supplier entry.
        RemoveDelegateFromTargetBuilding();
        // The target cell is one unit ahead of the pipe in world space.
        targetBuildingPos =  transform.position + transform.forward;
        targetBs = BuildingManager.instance.GetBuildingAtPositionImproved(targetBuildingPos);

        if (targetBs)
        {
            targetBs.onInputDecreased += DepositWater;
            targetBs.onFuelDecreased += DepositFuel;
            targetBs.onMove += UpdateTargetBs;
            targetBs.onRecipeChanged += DepositWater;
            targetBs.onRecipeChanged += DepositFuel;
            targetBs.onUpgraded += DepositWater;
            targetBs.onOutputDecreased += DepositWater;

            // Registers the source as a pipe supplier on the target;
            // RemoveDelegateFromTargetBuilding removes it again.
            targetBs.buildingsSupplyingLiquidByPipe.Add(distiller);

            // Pushes any stock already waiting as soon as a target is linked.
            DepositWater();
        }
    }

    private void RemoveDelegateFromTargetBuilding()
    {
        if (targetBs != null)
        {
            targetBs.onInputDecreased -= DepositWater;
            targetBs.onFuelDecreased -= DepositFuel;
            targetBs.onMove -= UpdateTargetBs;
            targetBs.onRecipeChanged -= DepositWater;
            targetBs.onRecipeChanged -= DepositFuel;
            targetBs.onUpgraded -= DepositWater;
            targetBs.onOutputDecreased -= DepositWater;

            targetBs.buildingsSupplyingLiquidByPipe.Remove(distiller);
        }
    }
}
