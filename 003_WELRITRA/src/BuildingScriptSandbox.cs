using UnityEngine;

/// <summary>
/// The deck sandbox's names for what the colony building already does (level B is the second
/// upgrade path, level2), plus the slots the sandbox saves.
/// </summary>
public partial class BuildingScript
{
    public int levelB { get { return level2; } set { level2 = value; } }

    /// <summary>
    /// The sandbox's input and output slots; the colony building keeps its counts in
    /// currConsumables and currResources instead, so these stay empty here.
    /// </summary>
    public CostData[] currentInputs = new CostData[0];
    public CostData[] currentOutputs = new CostData[0];

    public Transform visualEntity => buildingObj;

    public void Initialize()
    {
        initialize();
    }

    /// <summary>
    /// Applies the effects of the loaded levels.
    /// </summary>
    public void JustLoaded()
    {
        RecalculateAndApplyUpgradeEffects();
    }

    /// <summary>
    /// The sandbox saves a recipe as its place in the building's recipe list.
    /// </summary>
    public void SetRecipe(int recipeIndex)
    {
        if (recipeIndex < 0 || recipeIndex >= data.recipeDatas.Length)
        {
            return;
        }
        RecipeData recipeData = data.recipeDatas[recipeIndex];
        SetRecipe(new Recipe(recipeData.output.itemType, recipeData.index), false);
    }

    public void TryToRotate90Degrees()
    {
        RotateInPlace();
    }

    public bool TryToUpgradeB()
    {
        return TryToUpgrade2();
    }

    /// <summary>
    /// Puts what the building holds back into the inventory and empties its slots.
    /// </summary>
    public void RefundItemsInInputAndOutputSlots()
    {
        for (int i = 0; i < currConsumables.Length && i < resourcesConsumed.Length; i++)
        {
            if (currConsumables[i] > 0) Inventory.instance.AddItem(resourcesConsumed[i], currConsumables[i], true);
            currConsumables[i] = 0;
        }
        for (int i = 0; i < currResources.Length && i < resourcesProduced.Length; i++)
        {
            if (currResources[i] > 0) Inventory.instance.AddItem(resourcesProduced[i], currResources[i], true);
            currResources[i] = 0;
        }
    }
}
