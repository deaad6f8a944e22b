using System.Collections.Generic;

/// <summary>
/// The tile entity of a campfire: fuel, the cooking input, the utensil, the output and the recipe
/// being cooked. Each second of cooking burns a second of fuel (a new fuel item when the burning one
/// is spent) and takes a second off the recipe's time; a finished item moves from input to output.
/// </summary>
public class TileEntityCampfire : TileEntity
{
	/// <summary>World ticks in a second.</summary>
	private const int cTicksPerSecond = 20;

	public List<ITileEntityChangedListener> listeners = new List<ITileEntityChangedListener>();

	public bool isCooking;

	public bool isOpeningUI;

	public bool isClosingUI;

	private ItemStack[] fuel = TileEntityCampfire.emptyStacks(3);

	private ItemStack[] input = TileEntityCampfire.emptyStacks(4);

	private ItemStack utensil = ItemStack.Empty;

	private ItemStack output = ItemStack.Empty;

	private Recipe currentRecipe;

	private float cookingTimeLeft;

	private int fuelLeft;

	private ItemValue burningItemValue = ItemValue.None;

	private ulong lastTickTime;

	public TileEntityCampfire(Chunk _chunk) : base(_chunk)
	{
	}

	public static ItemStack[] emptyStacks(int _count)
	{
		ItemStack[] stacks = new ItemStack[_count];
		for (int i = 0; i < _count; i++)
		{
			stacks[i] = ItemStack.Empty.Clone();
		}
		return stacks;
	}

	public ItemStack[] GetFuel()
	{
		return this.fuel;
	}

	public void SetFuel(ItemStack[] _fuel)
	{
		this.fuel = ItemStack.Clone(_fuel);
		this.setModified(0);
	}

	public ItemStack[] GetInput()
	{
		return this.input;
	}

	public void SetInput(ItemStack[] _input)
	{
		this.input = ItemStack.Clone(_input);
		this.setModified(0);
	}

	public bool IsInputEmpty()
	{
		return System.Array.TrueForAll(this.input, (ItemStack s) => s.IsEmpty());
	}

	public ItemStack GetUtensil()
	{
		return this.utensil;
	}

	public void SetUtensil(ItemStack _utensil)
	{
		this.utensil = _utensil;
		this.setModified(0);
	}

	public ItemStack GetOutput()
	{
		return this.output;
	}

	public void SetOutput(ItemStack _output)
	{
		this.output = _output;
		this.setModified(0);
	}

	public Recipe GetCurrentRecipe()
	{
		return this.currentRecipe;
	}

	public void SetCurrentRecipe(Recipe _recipe)
	{
		this.currentRecipe = _recipe;
	}

	/// <summary>The campfire recipe that the utensil and the input allow, or null.</summary>
	public Recipe GetRecipeFromInputGrid()
	{
		return CraftingManager.recipes.Find((Recipe r) => r.craftingArea == "campfire" && r.craftingTool.type == this.utensil.itemValue.type && r.CanCraft(this.input) > 0);
	}

	public float GetCookingTimeLeft()
	{
		return this.cookingTimeLeft;
	}

	/// <summary>Seconds left of the fuel item that burns; the same for every player.</summary>
	public int GetFuelLeft(ulong _playerId)
	{
		return this.fuelLeft;
	}

	/// <summary>Seconds of fuel in the fuel slots.</summary>
	public int GetFuelInStorage()
	{
		int seconds = 0;
		foreach (ItemStack stack in this.fuel)
		{
			if (!stack.IsEmpty())
			{
				seconds += ItemClass.GetFuelValue(stack.itemValue) * stack.count;
			}
		}
		return seconds;
	}

	public ItemValue GetBurningItemValue()
	{
		return this.burningItemValue;
	}

	public bool CanOperate(ulong _playerId)
	{
		return this.GetFuelLeft(_playerId) + this.GetFuelInStorage() > 0;
	}

	public void Cook()
	{
		this.isCooking = true;
		this.cookingTimeLeft = this.currentRecipe.craftingTime;
		this.setModified(0);
	}

	/// <summary>Works off the whole seconds of world time since the last tick, whoever calls it.</summary>
	public override void UpdateTick(World _world)
	{
		if (this.lastTickTime == 0)
		{
			this.lastTickTime = _world.gameTime;
		}
		int flags = 0;
		for (; _world.gameTime - this.lastTickTime >= TileEntityCampfire.cTicksPerSecond; this.lastTickTime += TileEntityCampfire.cTicksPerSecond)
		{
			if (!this.isCooking || this.currentRecipe == null)
			{
				continue;
			}
			if (this.fuelLeft == 0)
			{
				int slot = System.Array.FindIndex(this.fuel, (ItemStack s) => !s.IsEmpty());
				if (slot < 0)
				{
					this.isCooking = false;
					continue;
				}
				this.burningItemValue = this.fuel[slot].itemValue;
				this.fuelLeft = ItemClass.GetFuelValue(this.burningItemValue);
				if (--this.fuel[slot].count == 0)
				{
					this.fuel[slot] = ItemStack.Empty.Clone();
				}
				flags |= 1;
			}
			this.fuelLeft--;
			this.cookingTimeLeft -= 1f;
			if (this.cookingTimeLeft <= 0f)
			{
				this.currentRecipe.RemoveRecipeFromItemStack(this.input, 1);
				this.output = new ItemStack(this.currentRecipe.itemValue, (this.output.IsEmpty() ? 0 : this.output.count) + this.currentRecipe.count);
				this.cookingTimeLeft = this.currentRecipe.craftingTime;
				this.isCooking = this.currentRecipe.CanCraft(this.input) > 0;
				flags |= 4;
			}
		}
		if (flags != 0)
		{
			this.setModified(flags);
		}
	}

	private void setModified(int _flags)
	{
		foreach (ITileEntityChangedListener listener in this.listeners.ToArray())
		{
			listener.OnTileEntityChanged(this, _flags);
		}
	}
}
