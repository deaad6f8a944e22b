using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A grid of col x row item slots (bag, belt, crafting grid, ...), maybe over several pages: it holds
/// their stacks, shows the page's stacks in its slots (one NGuiDragAndDropItem in each slot that holds
/// one) and tells its listeners when a stack is added or removed.
/// </summary>
public class NGuiInvGrid : MonoBehaviour
{
	public int col = 5;

	public int row = 5;

	public int numPages = 1;

	/// <summary>The object that the slots are made under; the grid's own when not set.</summary>
	public Transform grid;

	public NGuiInvGrid UiGridQuickTake;

	public NGuiInvGrid UiGridQuickTake2;

	public AudioClip TakeSound;

	public bool IsShowItemId;

	protected ItemStack[] items;

	/// <summary>Lays the slots out.</summary>
	protected UIGrid uiGrid;

	private int page;

	private NGuiDragAndDropContainer[] slots = new NGuiDragAndDropContainer[0];

	private List<IInvGridChangedListener> listeners = new List<IInvGridChangedListener>();

	protected virtual void Awake()
	{
		this.items = new ItemStack[this.col * this.row * this.numPages];
		this.createSlots();
	}

	/// <summary>Makes the col x row slots of a page, in place of those that there were.</summary>
	protected virtual void createSlots()
	{
		if (this.grid == null)
		{
			this.grid = base.transform;
		}
		this.uiGrid = this.grid.GetComponent<UIGrid>() ?? this.grid.gameObject.AddComponent<UIGrid>();
		foreach (NGuiDragAndDropContainer old in this.slots)
		{
			UnityEngine.Object.Destroy(old.gameObject);
		}
		this.slots = new NGuiDragAndDropContainer[this.col * this.row];
		for (int i = 0; i < this.slots.Length; i++)
		{
			GameObject slot = new GameObject("Slot" + i);
			slot.transform.parent = this.grid;
			slot.AddComponent<BoxCollider>();
			this.slots[i] = slot.AddComponent<NGuiDragAndDropContainer>();
			this.slots[i].grid = this;
			this.slots[i].Index = i;
		}
	}

	public ItemStack[] GetItemStack()
	{
		return this.items;
	}

	/// <summary>Takes the stacks; a longer or shorter content changes the number of pages.</summary>
	public virtual void SetContent(ItemStack[] _items, bool _bResetPage)
	{
		int pageSize = this.col * this.row;
		if (_items.Length != this.items.Length)
		{
			this.numPages = System.Math.Max(1, (_items.Length + pageSize - 1) / pageSize);
			this.items = new ItemStack[this.numPages * pageSize];
		}
		for (int i = 0; i < this.items.Length; i++)
		{
			this.items[i] = (i < _items.Length) ? _items[i] : ItemStack.Empty.Clone();
		}
		if (_bResetPage || this.page >= this.numPages)
		{
			this.page = 0;
		}
		this.UpdateContent();
	}

	public void SetContent(ItemStack[] _items)
	{
		this.SetContent(_items, false);
	}

	/// <summary>Shows the page's stacks in the slots.</summary>
	public virtual void UpdateContent()
	{
		for (int i = 0; i < this.slots.Length; i++)
		{
			this.slots[i].Index = this.page * this.slots.Length + i;
			NGuiInvGrid.SetItemInSlot(this, this.slots[i].gameObject, this.items[this.slots[i].Index]);
		}
	}

	public int GetPage()
	{
		return this.page;
	}

	/// <summary>Shows another page; one past the first or last is not taken.</summary>
	public void SetPage(int _page)
	{
		if (_page >= 0 && _page < this.numPages)
		{
			this.page = _page;
			this.UpdateContent();
		}
	}

	/// <summary>Puts the stack into the slot and shows it there.</summary>
	public void SetItemInSlot(int _idx, ItemStack _itemStack)
	{
		this.items[_idx] = _itemStack;
		int slot = _idx - this.page * this.slots.Length;
		if (slot >= 0 && slot < this.slots.Length)
		{
			NGuiInvGrid.SetItemInSlot(this, this.slots[slot].gameObject, _itemStack);
		}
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

	/// <summary>Empties every slot and shows it.</summary>
	public void ClearItemStack()
	{
		System.Array.Clear(this.items, 0, this.items.Length);
		this.UpdateContent();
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
	/// allowed, into empty slots, and shows what changed. What does not fit stays in _itemStack.
	/// </summary>
	public bool AddItemStack(ref ItemStack _itemStack, bool _bAllowEmptySlots)
	{
		bool changed = this.addItemStackNoUpdate(ref _itemStack, _bAllowEmptySlots);
		if (changed)
		{
			this.UpdateContent();
		}
		return changed;
	}

	/// <summary>Puts the whole stack onto a stack of the same item or into an empty slot; the slot, or -1 when it fits nowhere.</summary>
	public virtual int AddItemStackNoUpdate(ItemStack _itemStack)
	{
		for (int i = 0; i < this.items.Length; i++)
		{
			if (this.items[i].IsEmpty() || (this.items[i].itemValue.Equals(_itemStack.itemValue) && this.items[i].CanStack(_itemStack.count)))
			{
				this.items[i] = new ItemStack(_itemStack.itemValue, (this.items[i].IsEmpty() ? 0 : this.items[i].count) + _itemStack.count);
				return i;
			}
		}
		return -1;
	}

	private bool addItemStackNoUpdate(ref ItemStack _itemStack, bool _bAllowEmptySlots)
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

	/// <summary>Adds the stack to the slot at the grid position (the grid's centre is 0, 0): onto the same item, else in place of what is there.</summary>
	public void AddItemStackNoUpdate(Vector2i _pos, ItemStack _itemStack)
	{
		int idx = CraftingGrid.GridPosToIdx(_pos.x, _pos.y, this.col, this.row);
		if (!this.items[idx].IsEmpty() && this.items[idx].itemValue.Equals(_itemStack.itemValue))
		{
			_itemStack.count += this.items[idx].count;
		}
		this.items[idx] = _itemStack;
	}

	/// <summary>Moves the stack into the bag, then what is left into the belt; true when anything moved.</summary>
	public static bool TransferItemStackToBagAndBeltNoUpdate(NGuiInvGrid _bag, NGuiInvGrid _belt, ref ItemStack _itemStack, NGuiInvGrid _bagTakeTarget = null, NGuiInvGrid _beltTakeTarget = null)
	{
		int before = _itemStack.count;
		if (_bag != null)
		{
			_bag.addItemStackNoUpdate(ref _itemStack, true);
		}
		if (_itemStack.count > 0 && _belt != null)
		{
			_belt.addItemStackNoUpdate(ref _itemStack, true);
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

	/// <summary>Shows the stack in the slot: makes, updates or removes the slot's item.</summary>
	public static void SetItemInSlot(NGuiInvGrid _grid, GameObject _slot, ItemStack _itemStack)
	{
		NGuiDragAndDropItem item = NGuiDragAndDropContainer.GetDragAndDropItem(_slot.transform);
		if (_itemStack.IsEmpty())
		{
			if (item != null)
			{
				UnityEngine.Object.Destroy(item.gameObject);
			}
			return;
		}
		if (item == null)
		{
			GameObject go = new GameObject("Item");
			go.transform.parent = _slot.transform;
			go.AddComponent<BoxCollider>();
			GameObject name = new GameObject("Name");
			name.transform.parent = go.transform;
			item = go.AddComponent<NGuiDragAndDropItem>();
			item.uilabelName = name.AddComponent<UILabel>();
		}
		item.SetItemStack(_itemStack);
	}

	/// <summary>While an item is dragged the slots take the pointer, so that it can be dropped on them.</summary>
	public static void EnableSlotColliders(bool _enable)
	{
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(NGuiDragAndDropContainer)))
		{
			((NGuiDragAndDropContainer)o).collider.enabled = _enable;
		}
	}
}
