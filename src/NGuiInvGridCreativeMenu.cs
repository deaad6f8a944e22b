/*
 * Creative-menu inventory grid that fills itself with one full stack of every holdable block
 * variant and lets page buttons switch pages. Awake loads the block list, finds a sibling
 * ListGroups list and registers itself as the click handler on each page button. Item adds and
 * removals go to the base grid first and are then mirrored to that list group when it exists.
 */
using System.Collections.Generic;

using UnityEngine;


public class NGuiInvGridCreativeMenu : NGuiInvGrid, INGuiButtonOnClick
{
	public Transform[] PageButtons;


	private NGuiListItemGroup lig;


	protected override void Awake()
	{
		base.Awake();
		SetContent(GetAllBlocks());

		Transform tGroup = transform.parent.Find("ListGroups");
		if (tGroup != null)
		{
			lig = tGroup.GetComponent<NGuiListItemGroup>();
		}

		foreach (Transform t in PageButtons)
		{
			var onClick = t.GetComponent<NGuiButtonOnClickHandler>();
			if (onClick)
			{
				onClick.OnClickDelegate = this;
			}
		}
	}


	public ItemStack[] GetAllBlocks()
	{
		List<ItemStack> allBlocks = new List<ItemStack>();
		// Index 0 is skipped. Each holdable block type yields one stack per allowed block
		// instance, and each stack holds StackNumber items.
		for (int i = 1; i < ItemClasses.MaxBlockTypes; i++)
		{
			if (ItemClass.list[i] is ItemUnknown)
			{
				continue;
			}
			if (!ItemClass.list[i].CanHold())
			{
				continue;
			}
			byte[] allowedBlockInst = ItemClasses.AllowedBlockInst[i].ToArray();
			foreach (byte b in allowedBlockInst)
			{
				ItemValue itemValue = new ItemValue();
				itemValue.type = i;
				itemValue.blockinst = b;
				allBlocks.Add(new ItemStack(itemValue, ItemClass.list[i].StackNumber));
			}
		}
		return allBlocks.ToArray();
	}


	public ItemStack[] GetAllItems()
	{
		List<ItemStack> allBlocks = new List<ItemStack>();
		// Item types follow block types in ItemClass.list. Each gets block instance 0 and its
		// class's initial metadata.
		for (int i = ItemClasses.MaxBlockTypes; i < ItemClasses.MaxItemTypeTypes; i++)
		{
			if (ItemClass.list[i] is ItemUnknown)
			{
				continue;
			}
			if (!ItemClass.list[i].CanHold())
			{
				continue;
			}
			ItemValue itemValue = new ItemValue();
			itemValue.type = i;
			itemValue.blockinst = 0;
			itemValue.meta = ItemClass.list[itemValue.type].GetInitialMetadata(itemValue);
			allBlocks.Add(new ItemStack(itemValue, ItemClass.list[i].StackNumber));
		}
		return allBlocks.ToArray();
	}


	public override void OnItemRemoved(int _idx)
	{
		base.OnItemRemoved(_idx);
		if (lig != null)
		{
			lig.OnItemRemoved(_idx);
		}
	}


	public override void OnItemAdded(int _idx, ItemStack _itemStack)
	{
		base.OnItemAdded(_idx, _itemStack);
		if (lig != null)
		{
			lig.OnItemAdded(_idx, _itemStack);
		}
	}


	public override void SetContent(ItemStack[] _items, bool _bResetPage)
	{
		base.SetContent(_items, _bResetPage);

		for (int i = 0; i < PageButtons.Length; i++)
		{
			// Only the first numPages buttons stay visible; for example, 3 pages with 5 buttons
			// shows buttons 0 to 2.
			PageButtons[i].gameObject.SetActive(i < numPages);
		}
	}


	public void NGuiButtonOnClick(Transform _t)
	{
		for (int i = 0; i < PageButtons.Length; i++)
		{
			// The button's position in PageButtons is the page index.
			if (PageButtons[i] == _t)
			{
				SetPage(i);
				break;
			}
		}
	}


}
