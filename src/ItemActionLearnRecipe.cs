/// <summary>
/// Reading a book that teaches a recipe.
/// </summary>
public class ItemActionLearnRecipe : ItemAction
{
	public string Title;

	public string Description;
}
