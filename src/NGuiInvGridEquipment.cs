/*
 * Binds one equipment slot of the local player to a single-cell inventory grid. Awake and OnEnable
 * copy the slot's item into cell 0, and drops are accepted only for items whose class fits the
 * slot. Adding an item first pushes the old one into the bag and belt grids, dropping any overflow
 * into the world, then writes the new value to the player's equipment. Every change recomputes
 * five per-armor-type absorption values and asks the grandparent object to refresh its protection
 * display.
 */
using UnityEngine;

public class NGuiInvGridEquipment : NGuiInvGrid
{
	public EnumEquipmentSlot Slot;

	public Transform InvGridBag;

	public Transform InvGridQuickAccess;

	private GameManager gameManager;

	private World world;

	private NGuiInvGrid bagGrid;

	private NGuiInvGrid quickAccessGrid;

	private float[] defenseValues;

	protected override void Awake()
	{
		base.Awake();
		gameManager = (GameManager)FindObjectOfType(typeof(GameManager));
		world = gameManager.World;
		// The equipment keeps only an ItemValue, so the grid shows it as a stack of one.
		SetItemInSlot(0, new ItemStack(gameManager.World.GetLocalPlayer().equipment.GetSlotItem(Slot), 1));
		UpdateContent();
		if (InvGridBag != null)
		{
			bagGrid = InvGridBag.GetComponent<NGuiInvGrid>();
		}
		if (InvGridQuickAccess != null)
		{
			quickAccessGrid = InvGridQuickAccess.GetComponent<NGuiInvGrid>();
		}
		defenseValues = new float[5];
		updateDefenseValues();
	}

	protected void OnEnable()
	{
		SetItemInSlot(0, new ItemStack(gameManager.World.GetLocalPlayer().equipment.GetSlotItem(Slot), 1));
		UpdateContent();
	}

	public override bool IsDropEnabled()
	{
		if (!base.IsDropEnabled())
		{
			return false;
		}
		if (NGuiDragAndDropItemRoot.item == null)
		{
			return false;
		}
		return ItemClass.list[NGuiDragAndDropItemRoot.item.itemStack.itemValue.type].EquipSlot.Equals(Slot);
	}

	public override void OnItemAdded(int _idx, ItemStack _itemStack)
	{
		MoveCurrentItemToBag();
		SetItemInSlot(_idx, _itemStack);
		gameManager.World.GetLocalPlayer().equipment.SetSlotItem(Slot, _itemStack.itemValue);
		updateDefenseValues();
	}

	public override void OnItemRemoved(int _idx)
	{
		gameManager.World.GetLocalPlayer().equipment.SetSlotItem(Slot, ItemValue.None);
		ClearItemStack();
		updateDefenseValues();
	}

	private void MoveCurrentItemToBag()
	{
		ItemStack item = items[0];
		// IsEmpty true means nothing remains, so the slot is simply reset to the default stack.
		if (item.IsEmpty())
		{
			items[0] = default(ItemStack);
		}
		else
		{
			TransferItemStackToBagAndBeltNoUpdate(bagGrid, quickAccessGrid, ref item, null, null);
			// items[0] must hold the leftover before DropCurrentItem runs, because that method
			// reads the stack from this cell.
			items[0] = item;
			if (!item.IsEmpty())
			{
				DropCurrentItem();
			}
		}
		// The transfer skips the UI refresh, so all three grids are redrawn here.
		UpdateContent();
		if (bagGrid != null)
		{
			bagGrid.UpdateContent();
		}
		if (quickAccessGrid != null)
		{
			quickAccessGrid.UpdateContent();
		}
	}

	private void DropCurrentItem()
	{
		gameManager.DropEntityItemServer((int)items[0].itemValue.rawData, items[0].count, gameManager.World.GetLocalPlayer().GetPosition(), Vector3.zero, new Vector3(0.5f, 0f, 0.5f), Constants.ItemDropLifetime, gameManager.World.GetLocalPlayer().entityId);
		gameManager.World.audioManager.PlayOneShot(gameManager.World.GetLocalPlayer().entityId, "itemdropped");
	}

	protected void updateDefenseValues()
	{
		for (int i = 0; i < 5; i++)
		{
			EnumDamageSourceType damageSourceFromArmorType = Equipment.GetDamageSourceFromArmorType((EnumArmorTypes)i);
			// The loop bound and the array size are both 5, and each index is cast to an armor
			// type.
			defenseValues[i] = Equipment.CalcAbsorbtion(items[0].itemValue, damageSourceFromArmorType, EnumArmorDamageModifier.ItemDegradation);
		}
		base.transform.parent.parent.gameObject.SendMessage("CalcDisplayProtectionValues", SendMessageOptions.DontRequireReceiver);
	}

	public int GetPercentProtectionValue(EnumArmorTypes _armorType)
	{
		if (defenseValues == null)
		{
			return 0;
		}
		// Fractions become truncated percentages, e.g. 0.356 gives 35; before Awake the array is
		// null and 0 is returned.
		return (int)(defenseValues[(int)_armorType] * 100f);
	}
}
