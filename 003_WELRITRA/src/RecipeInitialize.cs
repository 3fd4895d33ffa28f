/// <summary>
/// Fills a recipe from its output item: the ingredients come from the buildings' recipe data that
/// make that item (one of each, as the recipe data lists no amounts), and the building that makes it
/// gives the crafting duration and how many it yields (BuildingData.duration, produceAmt). No further
/// recipe table is held in this version.
/// </summary>
public partial class Recipe
{
	void Initialize(ItemType itemType, int index)
	{
		this.index = index;
		recipeID = (int)itemType + index * 1000;
		outputs = new ItemType[] { itemType };
		outputCounts = new int[] { 1 };
		chances = new int[] { 100 };
		trapOutputs = new ItemType[0];
		ingredients = new ItemType[0];
		ingredientCounts = new int[0];

		if (BuildingManager.instance == null)
		{
			return;
		}
		foreach (BuildingData building in BuildingManager.instance.buildingDatas)
		{
			foreach (RecipeData data in building.recipeDatas)
			{
				if (data != null && data.output != null && data.output.itemType == itemType && data.index == index)
				{
					ingredients = new ItemType[data.ingredients.Length];
					ingredientCounts = new int[data.ingredients.Length];
					for (int i = 0; i < ingredients.Length; i++)
					{
						ingredients[i] = data.ingredients[i].itemType;
						ingredientCounts[i] = 1;
					}
					duration = building.duration;
					outputCounts[0] = building.produceAmt;
					return;
				}
			}
		}
	}
}
