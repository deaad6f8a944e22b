/// <summary>
/// The crafting output slot: it knows whether its item was crafted or put there by the player.
/// </summary>
public class NGuiInvGridCrafted : NGuiInvGrid
{
	private bool itemPlacedByUser;

	public bool IsItemPlacedByUser()
	{
		return this.itemPlacedByUser;
	}

	/// <summary>Crafting puts its output into the slot.</summary>
	public new void SetItemInSlot(int _idx, ItemStack _itemStack)
	{
		base.SetItemInSlot(_idx, _itemStack);
		this.itemPlacedByUser = false;
	}

	/// <summary>Emptied, the slot forgets that the player's item was in it.</summary>
	public override void SetContent(ItemStack[] _items, bool _bResetPage)
	{
		base.SetContent(_items, _bResetPage);
		if (this.items[0].IsEmpty())
		{
			this.itemPlacedByUser = false;
		}
	}

	public override void OnItemAdded(int _idx, ItemStack _itemStack)
	{
		this.itemPlacedByUser = true;
		base.OnItemAdded(_idx, _itemStack);
	}

	/// <summary>The listeners still see whether the item was the player's.</summary>
	public override void OnItemRemoved(int _idx)
	{
		base.OnItemRemoved(_idx);
		this.itemPlacedByUser = false;
	}
}
