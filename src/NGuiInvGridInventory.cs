/// <summary>
/// Mirrors a grid's cells into an attached Inventory, slot by slot with matching indices.
/// Additions, removals, UpdateContent and changed cells in SetContent are written to the inventory
/// while isUpdatingInventory is set, so any change notification raised during those writes is
/// ignored. A change coming from elsewhere reloads the grid from a clone of the inventory through
/// base.SetContent, which avoids writing it straight back. SetContent expects _items to be at least
/// as long as items.
/// </summary>
public class NGuiInvGridInventory : NGuiInvGrid, IInventoryChangedListener
{
	protected Inventory attachedInventory;

	private bool isUpdatingInventory;

	public void SetInventory(Inventory _inventory)
	{
		attachedInventory = _inventory;
		attachedInventory.AddChangeListener(this);
	}

	public override void OnItemAdded(int _idx, ItemStack _itemStack)
	{
		base.OnItemAdded(_idx, _itemStack);
		if (attachedInventory != null)
		{
			isUpdatingInventory = true;
			attachedInventory.SetItem(_idx, _itemStack);
			isUpdatingInventory = false;
		}
	}

	public override void OnItemRemoved(int _idx)
	{
		base.OnItemRemoved(_idx);
		if (attachedInventory != null)
		{
			isUpdatingInventory = true;
			attachedInventory.SetItem(_idx, ItemValue.None, 0);
			isUpdatingInventory = false;
		}
	}

	public override void UpdateContent()
	{
		if (attachedInventory != null)
		{
			for (int i = 0; i < items.Length; i++)
			{
				isUpdatingInventory = true;
				attachedInventory.SetItem(i, items[i]);
				isUpdatingInventory = false;
			}
		}
		base.UpdateContent();
	}

	public override void SetContent(ItemStack[] _items, bool _bResetPage)
	{
		if (attachedInventory != null)
		{
			for (int i = 0; i < items.Length; i++)
			{
				if (!items[i].Equals(_items[i]))
				{
					isUpdatingInventory = true;
					attachedInventory.SetItem(i, _items[i]);
					isUpdatingInventory = false;
				}
			}
		}
		base.SetContent(_items, _bResetPage);
	}

	public void OnInventoryChanged(Inventory _inventory)
	{
		if (!isUpdatingInventory)
		{
			base.SetContent(ItemStack.Clone(_inventory.CloneItemStack()), _bResetPage: false);
		}
	}
}
