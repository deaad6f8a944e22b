using UnityEngine;

/// <summary>
/// A slot of an inventory grid: its grid and its index there. Pressing it while an item is dragged
/// drops the dragged stack (right button: one of it) into the slot, onto a stack of the same item
/// when it fits, else in exchange for what the slot holds.
/// </summary>
public class NGuiDragAndDropContainer : MonoBehaviour
{
	public NGuiInvGrid grid;

	public int Index;

	/// <summary>The item shown in the slot, or null.</summary>
	public static NGuiDragAndDropItem GetDragAndDropItem(Transform _slot)
	{
		return _slot.GetComponentInChildren<NGuiDragAndDropItem>();
	}

	protected void OnPress(bool _isPressed)
	{
		NGuiDragAndDropItem dragged = NGuiDragAndDropItemRoot.item;
		if (!_isPressed || dragged == null || !this.grid.IsDropEnabled())
		{
			return;
		}
		int count = (UICamera.currentTouchID == -2) ? 1 : dragged.itemStack.count;
		ItemStack stack = new ItemStack(dragged.itemStack.itemValue, count);
		NGuiDragAndDropItem item = NGuiDragAndDropContainer.GetDragAndDropItem(base.transform);
		if (item != null && !item.itemStack.IsEmpty())
		{
			if (item.AddToItemStack(stack.itemValue, count))
			{
				this.grid.OnItemAdded(this.Index, item.itemStack);
				dragged.DecItemStack(count);
				return;
			}
			if (count < dragged.itemStack.count)
			{
				return;
			}
			ItemStack old = item.itemStack;
			NGuiInvGrid.SetItemInSlot(this.grid, base.gameObject, stack);
			this.grid.OnItemAdded(this.Index, stack);
			// A piece of gear puts the one it replaces away itself; any other slot hands its stack over.
			if (!(this.grid is NGuiInvGridEquipment))
			{
				dragged.SetItemStack(old);
				return;
			}
		}
		else
		{
			NGuiInvGrid.SetItemInSlot(this.grid, base.gameObject, stack);
			this.grid.OnItemAdded(this.Index, stack);
		}
		dragged.DecItemStack(count);
	}
}
