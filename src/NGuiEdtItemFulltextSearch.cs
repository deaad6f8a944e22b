/*
 * Filters the creative menu's item grid by the text typed into this input. Each change to the
 * input checks the query against every block and item and then puts only the matches into the
 * grid.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NGuiEdtItemFulltextSearch : MonoBehaviour
{
	protected void Awake()
	{
		if (this.invGridCreativeMenu)
		{
			this.creativeMenuGrid = this.invGridCreativeMenu.GetComponent<NGuiInvGridCreativeMenu>();
		}
		if (this.lstGroups)
		{
			this.groupList = this.lstGroups.GetComponent<NGuiList>();
		}
		this.input = base.transform.GetComponent<UIInput>();
		// Runs OnInput on each change of the text.
		EventDelegate.Add(this.input.onChange, new EventDelegate.Callback(this.OnInput));
	}

	public void OnInput()
	{
		// The full list of blocks and items is built once, on the first search, and then reused.
		if (this.allItems == null && this.creativeMenuGrid)
		{
			ItemStack[] allBlocks = this.creativeMenuGrid.GetAllBlocks();
			ItemStack[] allItemStacks = this.creativeMenuGrid.GetAllItems();
			this.allItems = new List<ItemStack>();
			this.allItems.AddRange(allBlocks);
			this.allItems.AddRange(allItemStacks);
		}
		string search = this.input.text.ToLower();
		List<ItemStack> found = new List<ItemStack>();
		foreach (ItemStack itemStack in this.allItems)
		{
			string name = ItemClass.list[itemStack.itemValue.type].GetItemName(itemStack.itemValue);
			// A name is matched both as it stands and in its localized form, both in lower case.
			// An empty query matches every entry.
			string localizedName = (!Localization.Exists(name)) ? name : Localization.Get(name).ToLower();
			if (name.ToLower().Contains(search) || localizedName.Contains(search))
			{
				found.Add(itemStack);
			}
		}
		if (this.creativeMenuGrid)
		{
			this.creativeMenuGrid.SetContent(found.ToArray(), true);
		}
		if (this.groupList)
		{
			// The grid no longer shows any one group, so all group entries are deselected.
			this.groupList.UnSelectAll();
		}
	}

	public Transform invGridCreativeMenu;

	public Transform lstGroups;

	private NGuiInvGridCreativeMenu creativeMenuGrid;

	private NGuiList groupList;

	private UIInput input;

	private List<ItemStack> allItems;
}
