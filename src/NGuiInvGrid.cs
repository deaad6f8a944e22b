using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A grid of col x row item slots (bag, belt, crafting grid, ...): it holds their stacks and tells its
/// listeners when a stack is added or removed. The slots' objects are the scene's.
/// </summary>
public class NGuiInvGrid : MonoBehaviour
{
	public int col = 5;

	public int row = 5;

	public NGuiInvGrid UiGridQuickTake;

	public NGuiInvGrid UiGridQuickTake2;

	public AudioClip TakeSound;

	public bool IsShowItemId;

	protected ItemStack[] items;

	private List<IInvGridChangedListener> listeners = new List<IInvGridChangedListener>();

	protected virtual void Awake()
	{
		this.items = new ItemStack[this.col * this.row];
		for (int i = 0; i < this.items.Length; i++)
		{
			this.items[i] = ItemStack.Empty.Clone();
		}
		this.createSlots();
	}

	/// <summary>The slots' objects come with the scene.</summary>
	protected virtual void createSlots()
	{
	}

	public ItemStack[] GetItemStack()
	{
		return this.items;
	}

	public void SetContent(ItemStack[] _items, bool _bNotify)
	{
		this.SetContent(_items);
	}

	public void SetContent(ItemStack[] _items)
	{
		for (int i = 0; i < this.items.Length && i < _items.Length; i++)
		{
			this.items[i] = _items[i];
		}
		this.UpdateContent();
	}

	/// <summary>Shows the stacks in the slots; drawing is the UI kit's.</summary>
	public void UpdateContent()
	{
	}

	public void AddChangeListener(IInvGridChangedListener _listener)
	{
		this.listeners.Add(_listener);
	}

	public virtual void OnItemAdded(int _idx, ItemStack _itemStack)
	{
		this.items[_idx] = _itemStack;
		foreach (IInvGridChangedListener listener in this.listeners.ToArray())
		{
			listener.OnInvGridItemAdded(this, _idx, _itemStack);
		}
	}

	public virtual void OnItemRemoved(int _idx)
	{
		ItemStack old = this.items[_idx];
		this.items[_idx] = ItemStack.Empty.Clone();
		foreach (IInvGridChangedListener listener in this.listeners.ToArray())
		{
			listener.OnInvGridItemRemoved(this, _idx, old);
		}
	}

	public void ClearItemStack()
	{
		for (int i = 0; i < this.items.Length; i++)
		{
			this.items[i] = ItemStack.Empty.Clone();
		}
	}

	public bool IsItemStackEmpty()
	{
		foreach (ItemStack stack in this.items)
		{
			if (!stack.IsEmpty())
			{
				return false;
			}
		}
		return true;
	}

	public virtual bool IsDropEnabled()
	{
		return true;
	}

	public virtual bool IgnoreStackLimits()
	{
		return false;
	}

	public virtual bool IsRMBPickupSingleItem()
	{
		return true;
	}

	/// <summary>
	/// Puts as much of the stack as fits into the grid: onto stacks of the same item first, then, if
	/// allowed, into empty slots. What does not fit stays in _itemStack.
	/// </summary>
	public bool AddItemStack(ref ItemStack _itemStack, bool _bAllowEmptySlots)
	{
		int before = _itemStack.count;
		for (int i = 0; i < this.items.Length && _itemStack.count > 0; i++)
		{
			if (!this.items[i].IsEmpty() && this.items[i].itemValue.Equals(_itemStack.itemValue))
			{
				int moved = System.Math.Min(_itemStack.count, ItemClass.list[_itemStack.itemValue.type].StackNumber - this.items[i].count);
				if (moved > 0)
				{
					this.items[i].count += moved;
					_itemStack.count -= moved;
				}
			}
		}
		for (int i = 0; i < this.items.Length && _itemStack.count > 0 && _bAllowEmptySlots; i++)
		{
			if (this.items[i].IsEmpty())
			{
				int moved = System.Math.Min(_itemStack.count, ItemClass.list[_itemStack.itemValue.type].StackNumber);
				this.items[i] = new ItemStack(_itemStack.itemValue, moved);
				_itemStack.count -= moved;
			}
		}
		return _itemStack.count < before;
	}

	/// <summary>Puts the stack into the slot at the grid position (the grid's centre is 0, 0).</summary>
	public void AddItemStackNoUpdate(Vector2i _pos, ItemStack _itemStack)
	{
		this.items[CraftingGrid.GridPosToIdx(_pos.x, _pos.y, this.col, this.row)] = _itemStack;
	}

	/// <summary>Moves the stack into the bag, then what is left into the belt; true when anything moved.</summary>
	public static bool TransferItemStackToBagAndBeltNoUpdate(NGuiInvGrid _bag, NGuiInvGrid _belt, ref ItemStack _itemStack, NGuiInvGrid _bagTakeTarget, NGuiInvGrid _beltTakeTarget)
	{
		int before = _itemStack.count;
		_bag.AddItemStack(ref _itemStack, true);
		if (_itemStack.count > 0)
		{
			_belt.AddItemStack(ref _itemStack, true);
		}
		return _itemStack.count < before;
	}

	/// <summary>Lights a slot's background up, or not; drawing is the UI kit's.</summary>
	public void EnableBackground(int _idx, bool _enable)
	{
	}

	/// <summary>Shows the item that belongs in a slot, faintly; drawing is the UI kit's.</summary>
	public void EnableBackgroundPreview(int _idx, bool _enable, ItemValue _itemValue)
	{
	}

	/// <summary>Shows the stack in a slot's object; drawing is the UI kit's.</summary>
	public static void SetItemInSlot(NGuiInvGrid _grid, GameObject _slot, ItemStack _itemStack)
	{
	}

	/// <summary>Lets the pointer hit the slots, or not; the pointer is the UI kit's.</summary>
	public static void EnableSlotColliders(bool _enable)
	{
	}
}
