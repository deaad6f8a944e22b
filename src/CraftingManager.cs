using System.Collections.Generic;
using System.Globalization;
using System.Xml;

/// <summary>
/// The game's recipes and the names of those that the player has crafted.
/// </summary>
public class CraftingManager
{
	public static List<Recipe> recipes = new List<Recipe>();

	public static HashSet<string> AlreadyCraftedList = new HashSet<string>();

	/// <summary>
	/// Each &lt;recipe name="" count="" craft_time="" craft_area="" craft_tool="" scrapable=""
	/// wildcard_forge_category="" tooltip=""&gt; (name: the item made) with its &lt;ingredient name=""
	/// count="" x="" y=""/&gt; at their grid positions (the grid's centre is 0, 0).
	/// None of them is learned yet.
	/// </summary>
	public static void LoadRecipes(string _path)
	{
		XmlDocument doc = new XmlDocument();
		doc.Load(_path);
		CraftingManager.recipes.Clear();
		CraftingManager.AlreadyCraftedList.Clear();
		foreach (XmlElement e in doc.DocumentElement.SelectNodes("recipe"))
		{
			Recipe recipe = new Recipe();
			recipe.itemValue = ItemClass.GetItem(e.GetAttribute("name"));
			recipe.count = e.HasAttribute("count") ? int.Parse(e.GetAttribute("count")) : 1;
			recipe.craftingTime = e.HasAttribute("craft_time") ? float.Parse(e.GetAttribute("craft_time"), CultureInfo.InvariantCulture) : 0f;
			recipe.craftingArea = e.GetAttribute("craft_area");
			recipe.craftingTool = e.HasAttribute("craft_tool") ? ItemClass.GetItem(e.GetAttribute("craft_tool")) : ItemValue.None;
			recipe.scrapable = e.GetAttribute("scrapable") == "true";
			recipe.wildcardForgeCategory = e.GetAttribute("wildcard_forge_category") == "true";
			recipe.tooltip = e.HasAttribute("tooltip") ? e.GetAttribute("tooltip") : null;
			foreach (XmlElement ingredient in e.SelectNodes("ingredient"))
			{
				recipe.AddIngredient(new Vector2i(int.Parse(ingredient.GetAttribute("x")), int.Parse(ingredient.GetAttribute("y"))), ItemClass.GetItem(ingredient.GetAttribute("name")), int.Parse(ingredient.GetAttribute("count")));
			}
			CraftingManager.recipes.Add(recipe);
		}
	}

	public static Recipe[] GetRecipes()
	{
		return CraftingManager.recipes.ToArray();
	}

	/// <summary>The recipes that make the item of that name.</summary>
	public static Recipe[] GetRecipes(string _name)
	{
		return CraftingManager.recipes.FindAll((Recipe r) => r.GetName() == _name).ToArray();
	}

	/// <summary>The first recipe that the grid holds, and how many times over it holds it.</summary>
	public static Recipe GetCraftableRecipe(CraftingGrid _grid, out int _count)
	{
		_count = 0;
		foreach (Recipe recipe in CraftingManager.recipes)
		{
			while (recipe.ingredients.Count > 0 && _grid.CanCraft(recipe))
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
