public partial class Recipe
{
	/// <summary>
	/// Parallel to ingredientCounts: entry i is consumed ingredientCounts[i] times.
	/// </summary>
	public ItemType[] ingredients;

	public int[] ingredientCounts;

	public ItemType[] outputs;

	public ItemType[] trapOutputs;

	public int[] outputCounts;

	public int recipeID;

	public int powerPlantPowerProductionMult = 1;

	public float duration;

	public int[] chances;

	public bool isAbsoluteChances;

	public ResearchType requiredResearch = (ResearchType)(-1);

	public bool exists = true;

	public bool doesNotRequireCharcoal;

	public int index;

	public Recipe()
	{
		recipeID = -100;
		ingredients = new ItemType[0];
		outputs = new ItemType[0];
		ingredientCounts = new int[0];
		outputCounts = new int[0];
		chances = new int[0];
	}

	/// <summary>
	/// Splits each CostData into the parallel arrays; recipeID keeps its default of 0.
	/// </summary>
	public Recipe(CostData[] itemsConsumed, CostData[] itemsProduced)
	{
		ingredients = new ItemType[itemsConsumed.Length];
		ingredientCounts = new int[itemsConsumed.Length];
		outputs = new ItemType[itemsProduced.Length];
		outputCounts = new int[itemsProduced.Length];
		chances = new int[itemsProduced.Length];
		for (int i = 0; i < ingredients.Length; i++)
		{
			ingredients[i] = itemsConsumed[i].itemType;
			ingredientCounts[i] = itemsConsumed[i].cost;
		}
		for (int j = 0; j < outputs.Length; j++)
		{
			outputs[j] = itemsProduced[j].itemType;
			outputCounts[j] = itemsProduced[j].cost;
			chances[j] = itemsProduced[j].success;
		}
	}

	public Recipe(ItemType itemType, int index = 0)
	{
		Initialize(itemType, index);
	}

	public Recipe(int recipeID)
	{
		Initialize(recipeID);
	}

	/// <summary>
	/// Rebuilds CostData from outputs, outputCounts and chances, so all three must have equal
	/// length.
	/// </summary>
	public CostData[] GetOutputCostDatas()
	{
		CostData[] array = new CostData[outputs.Length];
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = new CostData(outputs[i], outputCounts[i], chances[i]);
		}
		return array;
	}

	public CostData[] GetIngredientCostDatas()
	{
		CostData[] array = new CostData[ingredients.Length];
		for (int i = 0; i < array.Length; i++)
		{
			// Ingredients have no chance field, so each gets a fixed success of 100.
			array[i] = new CostData(ingredients[i], ingredientCounts[i], 100);
		}
		return array;
	}

	/// <summary>
	/// Re-runs setup from the stored recipeID; a recipe from the parameterless constructor (-100)
	/// is left unchanged.
	/// </summary>
	public void Reinitialize()
	{
		Initialize(recipeID);
	}

	private void Initialize(int recipeID)
	{
		// Negative IDs, such as the -100 sentinel, skip setup.
		if (recipeID < 0)
		{
			return;
		}
		int index = 0;
		// IDs of 1000 or more carry an index in the thousands, e.g. 3005 gives index 3 and item
		// type 5.
		if (recipeID >= 1000)
		{
			index = recipeID / 1000;
			// Only the parameter changes here; the recipeID field is untouched.
			recipeID %= 1000;
		}
		Initialize((ItemType)recipeID, index);
	}
}
