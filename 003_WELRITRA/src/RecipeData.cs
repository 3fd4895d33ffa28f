/*
 * Asset that describes a crafting recipe: its ingredient items, one output item and an animal
 * item. The index tells apart recipes that produce the same output.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Recipe", menuName = "ScriptableObjects/RecipeData")]
public class RecipeData : ScriptableObject
{
    public RecipeData recipeData;
    public ItemData[] ingredients;
    public ItemData output;
    public ItemData animal;
    [Tooltip("Unique ID for this recipe. Defaults at 0. Use other values if you have the same output but costing different ingredients. Like coops giving eggs from either Chicken or Peacock.")]
    public int index = 0;
}
