/// <summary>
/// Reading a book that teaches a recipe.
/// </summary>
public class ItemActionLearnRecipe : ItemAction
{
	public string Title;

	public string Description;

	/// <summary>The name of the recipe that the book teaches.</summary>
	public string RecipeToLearn;

	/// <summary>The book is read: its recipe is learned, as laying the recipe's pattern learns it, and one book is used.</summary>
	public override void ExecuteAction(EntityAlive _holder)
	{
		CraftingManager.AlreadyCraftedList.Add(this.RecipeToLearn);
		_holder.inventory.DecHoldingItem();
	}
}
