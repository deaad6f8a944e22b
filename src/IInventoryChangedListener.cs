/// <summary>
/// Inventory.SetItem calls implementers with itself after any slot is set.
/// </summary>
public interface IInventoryChangedListener
{
	void OnInventoryChanged(Inventory _inventory);
}
