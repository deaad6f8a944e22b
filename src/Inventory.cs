/// <summary>
/// What an entity carries; holdingItem is the item in its hands.
/// </summary>
public class Inventory
{
	public ItemClass holdingItem;
}
