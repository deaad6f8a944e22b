using System.Collections.Generic;

/// <summary>
/// What crafting makes (count of itemValue) from its ingredients by grid position (the grid's centre
/// is 0, 0), where, with what tool and in how many seconds.
/// </summary>
public class Recipe
{
	public ItemValue itemValue;

	public int count = 1;

	public float craftingTime;

	public string craftingArea = string.Empty;

	public ItemValue craftingTool = ItemValue.None;

	public bool scrapable;

	public bool wildcardForgeCategory;

	public string tooltip;

	public Dictionary<Vector2i, ItemStack> ingredients = new Dictionary<Vector2i, ItemStack>();

	public void AddIngredient(Vector2i _pos, ItemValue _itemValue, int _count)
	{
		this.ingredients[_pos] = new ItemStack(_itemValue, _count);
	}

	public string GetName()
	{
		return ItemClass.list[this.itemValue.type].GetItemName(this.itemValue);
	}

	public string GetIcon()
	{
		return ItemClass.list[this.itemValue.type].GetIconName(this.itemValue);
	}

	/// <summary>How many of each item the ingredients need in all.</summary>
	private Dictionary<ItemValue, int> neededItems()
	{
		Dictionary<ItemValue, int> needed = new Dictionary<ItemValue, int>();
		foreach (ItemStack ingredient in this.ingredients.Values)
		{
			int n;
			needed.TryGetValue(ingredient.itemValue, out n);
			needed[ingredient.itemValue] = n + ingredient.count;
		}
		return needed;
	}

	/// <summary>Whether the items at hand (count by item) cover every ingredient.</summary>
	public bool CanBeCraftedWith(Dictionary<ItemValue, int> _items)
	{
		foreach (KeyValuePair<ItemValue, int> need in this.neededItems())
		{
			int have;
			if (!_items.TryGetValue(need.Key, out have) || have < need.Value)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>How many times over the stacks hold the ingredients.</summary>
	public int CanCraft(ItemStack[] _stacks)
	{
		return this.RemoveRecipeFromItemStack(ItemStack.Clone(_stacks), -1);
	}

	/// <summary>
	/// Takes the ingredients of up to _maxCount crafts (-1: as many as there are) out of the stacks
	/// and returns how many crafts' worth it took.
	/// </summary>
	public int RemoveRecipeFromItemStack(ItemStack[] _stacks, int _maxCount = 1)
	{
		Dictionary<ItemValue, int> needed = this.neededItems();
		int crafts = 0;
		while (_maxCount < 0 || crafts < _maxCount)
		{
			Dictionary<ItemValue, int> have = new Dictionary<ItemValue, int>();
			foreach (ItemStack stack in _stacks)
			{
				if (!stack.IsEmpty())
				{
					int n;
					have.TryGetValue(stack.itemValue, out n);
					have[stack.itemValue] = n + stack.count;
				}
			}
			if (needed.Count == 0 || !this.CanBeCraftedWith(have))
			{
				break;
			}
			foreach (KeyValuePair<ItemValue, int> need in needed)
			{
				int left = need.Value;
				for (int i = 0; i < _stacks.Length && left > 0; i++)
				{
					if (!_stacks[i].IsEmpty() && _stacks[i].itemValue.Equals(need.Key))
					{
						int taken = System.Math.Min(left, _stacks[i].count);
						_stacks[i].count -= taken;
						left -= taken;
						if (_stacks[i].count == 0)
						{
							_stacks[i] = ItemStack.Empty.Clone();
						}
					}
				}
			}
			crafts++;
		}
		return crafts;
	}
}
