using System.Collections.Generic;

/// <summary>
/// What an entity carries in its belt; holdingItem is the item of the held slot.
/// </summary>
public class Inventory
{
	public const int cSlotCount = 8;

	public int holdingItemIdx;

	private ItemStack[] slots = new ItemStack[Inventory.cSlotCount];

	private List<IInventoryChangedListener> listeners = new List<IInventoryChangedListener>();

	public ItemClass holdingItem
	{
		get { return this.slots[this.holdingItemIdx].IsEmpty() ? null : ItemClass.list[this.slots[this.holdingItemIdx].itemValue.type]; }
	}

	public void AddChangeListener(IInventoryChangedListener _listener)
	{
		this.listeners.Add(_listener);
	}

	public int GetFocusedItemIdx()
	{
		return this.holdingItemIdx;
	}

	public void SetItem(int _idx, ItemValue _itemValue, int _count)
	{
		this.SetItem(_idx, new ItemStack(_itemValue, _count));
	}

	public void SetItem(int _idx, ItemStack _itemStack)
	{
		this.slots[_idx] = _itemStack;
		foreach (IInventoryChangedListener listener in this.listeners.ToArray())
		{
			listener.OnInventoryChanged(this);
		}
	}

	/// <summary>One of the held stack is used up.</summary>
	public void DecHoldingItem()
	{
		ItemStack held = this.slots[this.holdingItemIdx];
		this.SetItem(this.holdingItemIdx, held.itemValue, held.count - 1);
	}

	public ItemStack[] CloneItemStack()
	{
		return ItemStack.Clone(this.slots);
	}
}
