/*
 * Treats a flat ItemStack array as a cols×rows grid addressed by coordinates centred on the middle
 * cell. Recipes key their ingredients by these offsets: CanCraft checks the grid, Add places
 * scaled ingredients, and Remove consumes them. Forge-style recipes instead work by total weight
 * of items whose material shares a forge category.
 */
using System;

public class CraftingGrid
{
	private ItemStack[] items;

	private int cols;

	private int rows;

	public CraftingGrid(ItemStack[] _itemStack, int _cols, int _rows)
	{
		this.items = _itemStack;
		this.cols = _cols;
		this.rows = _rows;
	}

	public bool CanCraft(Recipe _recipe)
	{
		// Forge-area and wildcard recipes are never craftable through this check.
		if (_recipe.craftingArea.Equals("forge") || _recipe.wildcardForgeCategory)
		{
			return false;
		}
		// Campfire recipes ignore positions: each ingredient only needs an equal stack somewhere,
		// and one slot can satisfy several ingredients.
		if (_recipe.craftingArea.Equals("campfire"))
		{
			foreach (ItemStack current in _recipe.ingredients.Values)
			{
				bool found = false;
				for (int i = 0; i < this.items.Length; i++)
				{
					if (current.Equals(this.items[i]))
					{
						found = true;
						break;
					}
				}
				if (!found)
				{
					return false;
				}
			}
			return true;
		}
		// Positional match: an off-grid key reads as ItemStack.Empty, and the slot needs the same
		// item value and at least the required count.
		foreach (Vector2i current2 in _recipe.ingredients.Keys)
		{
			ItemStack itemStack = this.GetItem(current2);
			if (!itemStack.itemValue.Equals(_recipe.ingredients[current2].itemValue) || itemStack.count < _recipe.ingredients[current2].count)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Returns 0 if any non-empty slot lacks a material or has another category; otherwise weight
	/// times count summed, e.g. 3 items of weight 2 plus 1 of weight 5 give 11.
	/// </summary>
	public int GetWeightForForgeCategory(string _forgeCategory)
	{
		int weight = 0;
		for (int i = 0; i < this.items.Length; i++)
		{
			if (!this.items[i].IsEmpty())
			{
				BlockMaterial madeOfMaterial = ItemClass.list[this.items[i].itemValue.type].MadeOfMaterial;
				if (madeOfMaterial == null || !_forgeCategory.Equals(madeOfMaterial.ForgeCategory))
				{
					return 0;
				}
				weight += ItemClass.GetWeight(this.items[i].itemValue) * this.items[i].count;
			}
		}
		return weight;
	}

	public void Add(Recipe _recipe, int _craftCount)
	{
		foreach (Vector2i current in _recipe.ingredients.Keys)
		{
			ItemStack itemStack = _recipe.ingredients[current];
			itemStack.count = _recipe.ingredients[current].count * _craftCount;
			this.SetItem(current, itemStack);
		}
	}

	/// <summary>
	/// Fixed recipes subtract count×craftCount and empty slots that reach zero or below. Wildcard
	/// recipes remove one unit at a time from matching slots until the recipe weight is covered;
	/// needing 10 from weight-3 items removes 4 units, consuming 12, and the surplus is not
	/// returned.
	/// </summary>
	public void Remove(Recipe _recipe, int _craftCount)
	{
		if (!_recipe.wildcardForgeCategory)
		{
			foreach (Vector2i current in _recipe.ingredients.Keys)
			{
				ItemStack itemStack = this.GetItem(current);
				itemStack.count = this.GetItem(current).count - _recipe.ingredients[current].count * _craftCount;
				this.SetItem(current, (itemStack.count <= 0) ? ItemStack.Empty : itemStack);
			}
			return;
		}
		int remainingWeight = ItemClass.GetWeight(_recipe.itemValue) * _craftCount;
		for (int i = 0; i < this.items.Length; i++)
		{
			if (!this.items[i].IsEmpty())
			{
				BlockMaterial madeOfMaterial = ItemClass.list[this.items[i].itemValue.type].MadeOfMaterial;
				if (madeOfMaterial != null && madeOfMaterial.ForgeCategory != null && madeOfMaterial.ForgeCategory.Equals(ItemClass.list[_recipe.itemValue.type].MadeOfMaterial.ForgeCategory))
				{
					int weight = ItemClass.GetWeight(this.items[i].itemValue);
					while (weight > 0 && remainingWeight > 0 && !this.items[i].IsEmpty())
					{
						remainingWeight -= ItemClass.GetWeight(this.items[i].itemValue);
						this.items[i].count--;
						if (this.items[i].count == 0)
						{
							this.items[i].Clear();
						}
					}
					if (remainingWeight <= 0)
					{
						remainingWeight = 0;
						break;
					}
				}
			}
		}
	}

	private void SetItem(Vector2i pos, ItemStack itemStack)
	{
		int idx = this.GridPosToIdx(pos.x, pos.y);
		this.items[idx] = itemStack;
	}

	private ItemStack GetItem(Vector2i pos)
	{
		if (!this.IsOnGrid(pos.x, pos.y))
		{
			return ItemStack.Empty;
		}
		int idx = this.GridPosToIdx(pos.x, pos.y);
		return this.items[idx];
	}

	public bool IsOnGrid(int _x, int _y)
	{
		// With 3 columns, x runs from -1 to 1.
		return _x >= -this.cols / 2 && _x <= this.cols / 2 && _y >= -this.rows / 2 && _y <= this.rows / 2;
	}

	public int GridPosToIdx(int _x, int _y)
	{
		return CraftingGrid.GridPosToIdx(_x, _y, this.cols, this.rows);
	}

	/// <summary>
	/// For a 3×3 grid, (-1,-1) maps to 0 and (1,1) to 1+1+2*3 = 8.
	/// </summary>
	public static int GridPosToIdx(int _x, int _y, int _cols, int _rows)
	{
		return _x + _cols / 2 + (_y + _rows / 2) * _cols;
	}

	/// <summary>
	/// Inverse of GridPosToIdx: index 8 on a 3×3 grid gives (8%3-1, 8/3-1) = (1,1).
	/// </summary>
	public Vector2i IdxToGridPos(int _idx)
	{
		return new Vector2i(_idx % this.cols - this.cols / 2, _idx / this.cols - this.rows / 2);
	}
}
