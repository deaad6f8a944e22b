/*
 * Lists block groups for the creative menu and fills the item grid with the chosen group. The
 * first three entries show all items, all blocks or all non-block items, and later entries stand
 * for groups loaded from group*.xml files. When the sibling edit checkbox is ticked, items added
 * to or removed from the grid are written into the chosen group. GUIWindowCreativeMenu saves
 * groups marked dirty when it closes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class NGuiListItemGroup : NGuiList
{
	protected override void Awake()
	{
		base.Awake();
		this.selectedIndex = 0;
		this.creativeMenuGrid = base.transform.parent.Find("InvGridItems").GetComponent<NGuiInvGridCreativeMenu>();
		for (int i = 0; i < base.transform.parent.childCount; i++)
		{
			Transform child = base.transform.parent.GetChild(i);
			// The first sibling that has a UICheckbox is used as the group edit switch. It starts
			// unticked.
			if (child.GetComponent<UICheckbox>() != null)
			{
				this.editGroupCheckbox = child.GetComponent<UICheckbox>();
				break;
			}
		}
		if (this.editGroupCheckbox != null)
		{
			this.editGroupCheckbox.isChecked = false;
		}
		this.loadGroups();
	}

	protected void OnEnable()
	{
		if (this.selectedIndex >= 0)
		{
			// Selecting the last index again refills the grid each time the list is shown.
			this.OnSelected(this.selectedIndex, string.Empty);
		}
	}

	private void loadGroups()
	{
		this.groups.Clear();
		string fileName = string.Empty;
		try
		{
			// The loop is inside the try block, so one file that fails to parse stops the loading.
			// Groups loaded before it are kept, and the error names that file.
			object[] files = DataLoader.GetFiles(DataLoader.PreferredDataPath("Data/Config/Groups"), "group*.xml");
			foreach (FileInfo fileInfo in files)
			{
				fileName = fileInfo.Name;
				// Each group is built to the grid's column and row count.
				GroupBlock item = GroupBlock.FromXml(fileName, this.creativeMenuGrid.col, this.creativeMenuGrid.row);
				this.groups.Add(item);
			}
		}
		catch (Exception ex)
		{
			Log.Error("Loading and parsing block group file '" + fileName + "': " + ex.Message);
		}
		// The three fixed entries come first, so list index i stands for groups[i - 3].
		List<string> names = new List<string>();
		names.Add("[All]");
		names.Add("[All Blocks]");
		names.Add("[All Items]");
		foreach (GroupBlock groupBlock in this.groups)
		{
			names.Add(groupBlock.name);
		}
		base.SetContent(NGuiListItem.ToArray(names.ToArray()));
		base.Select(0);
	}

	private ItemStack[] toItemStackArray(List<ItemValue> _itemList)
	{
		ItemStack[] stacks = new ItemStack[_itemList.Count];
		for (int i = 0; i < _itemList.Count; i++)
		{
			// Every item gets a stack of 99.
			stacks[i] = new ItemStack(_itemList[i], 99);
		}
		return stacks;
	}

	protected override void OnSelected(int _idx, string _text)
	{
		if (this.creativeMenuGrid == null)
		{
			return;
		}
		this.selectedIndex = _idx;
		// For example, index 4 selects groups[1]. An index past the last group changes only
		// selectedIndex, and the grid is left as it was.
		if (_idx > 2 && _idx - 3 < this.groups.Count)
		{
			this.selectedGroup = _idx - 3;
			this.creativeMenuGrid.SetContent(this.toItemStackArray(this.groups[this.selectedGroup].items), true);
		}
		else if (_idx == 0)
		{
			// selectedGroup is -1 for the fixed entries, which blocks group editing in OnItemAdded
			// and OnItemRemoved.
			this.selectedGroup = -1;
			ItemStack[] allBlocks = this.creativeMenuGrid.GetAllBlocks();
			ItemStack[] allItems = this.creativeMenuGrid.GetAllItems();
			List<ItemStack> list = new List<ItemStack>(allBlocks);
			list.AddRange(allItems);
			this.creativeMenuGrid.SetContent(list.ToArray(), true);
		}
		else if (_idx == 1)
		{
			this.selectedGroup = -1;
			this.creativeMenuGrid.SetContent(this.creativeMenuGrid.GetAllBlocks(), true);
		}
		else if (_idx == 2)
		{
			this.selectedGroup = -1;
			this.creativeMenuGrid.SetContent(this.creativeMenuGrid.GetAllItems(), true);
		}
	}

	public void OnItemRemoved(int _idx)
	{
		if (this.editGroupCheckbox.isChecked && this.selectedGroup >= 0 && this.selectedGroup < this.groups.Count)
		{
			// A removed item leaves an empty value at its slot index, so the other entries keep
			// their places.
			this.groups[this.selectedGroup].AddBlock(ItemStack.Empty.itemValue, _idx);
		}
	}

	public void OnItemAdded(int _idx, ItemStack _itemStack)
	{
		if (this.editGroupCheckbox.isChecked && this.selectedGroup >= 0 && this.selectedGroup < this.groups.Count)
		{
			this.groups[this.selectedGroup].AddBlock(_itemStack.itemValue, _idx);
		}
	}

	public List<GroupBlock> groups = new List<GroupBlock>();

	private NGuiInvGridCreativeMenu creativeMenuGrid;

	private UICheckbox editGroupCheckbox;

	private int selectedGroup;

	private int selectedIndex;
}
