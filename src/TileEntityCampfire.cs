/// <summary>
/// The tile entity of a campfire: fuel, the cooking input, the utensil, the output and the recipe
/// being cooked. Each second of cooking burns a second of fuel and takes a second off the recipe's
/// time; a finished item moves from input to output.
/// </summary>
public class TileEntityCampfire : TileEntityFueled
{
	public bool isCooking;

	public bool isOpeningUI;

	public bool isClosingUI;

	private ItemStack utensil = ItemStack.Empty;

	private Recipe currentRecipe;

	private float cookingTimeLeft;

	public TileEntityCampfire(Chunk _chunk) : base(_chunk, 4)
	{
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

	/// <summary>A second of cooking burns a second of fuel; without fuel the cooking stops.</summary>
	protected override void workSecond(ref int _flags)
	{
		if (!this.isCooking || this.currentRecipe == null)
		{
			return;
		}
		if (!this.burnSecond(ref _flags))
		{
			this.isCooking = false;
			return;
		}
		this.cookingTimeLeft -= 1f;
		if (this.cookingTimeLeft <= 0f)
		{
			this.currentRecipe.RemoveRecipeFromItemStack(this.input, 1);
			this.output = new ItemStack(this.currentRecipe.itemValue, (this.output.IsEmpty() ? 0 : this.output.count) + this.currentRecipe.count);
			this.cookingTimeLeft = this.currentRecipe.craftingTime;
			this.isCooking = this.currentRecipe.CanCraft(this.input) > 0;
			_flags |= 4;
		}
	}
}
