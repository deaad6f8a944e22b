using System.Collections.Generic;

/// <summary>
/// The game's recipes and the names of those that the player has crafted.
/// </summary>
public class CraftingManager
{
	public static List<Recipe> recipes = new List<Recipe>();

	public static HashSet<string> AlreadyCraftedList = new HashSet<string>();

	public static Recipe[] GetRecipes()
	{
		return CraftingManager.recipes.ToArray();
	}

	/// <summary>The first recipe that the grid holds, and how many times over it holds it.</summary>
	public static Recipe GetCraftableRecipe(CraftingGrid _grid, out int _count)
	{
		_count = 0;
		foreach (Recipe recipe in CraftingManager.recipes)
		{
			while (_grid.CanCraft(recipe))
			{
				_grid.Remove(recipe, 1);
				_count++;
			}
			if (_count > 0)
			{
				return recipe;
			}
		}
		return null;
	}

	/// <summary>The first scrapable recipe that makes the item: breaking the item down gives its ingredients.</summary>
	public static Recipe GetFirstScrapableRecipe(ItemValue _itemValue)
	{
		return CraftingManager.recipes.Find((Recipe r) => r.scrapable && r.itemValue.type == _itemValue.type);
	}
}
