/// <summary>
/// Implementers are told of a stack added to or removed from a grid slot.
/// </summary>
public interface IInvGridChangedListener
{
	void OnInvGridItemAdded(NGuiInvGrid _invGrid, int _idx, ItemStack _itemStack);

	void OnInvGridItemRemoved(NGuiInvGrid _invGrid, int _idx, ItemStack _itemStack);
}
