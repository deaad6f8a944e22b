/*
 * Builds the crafting recipe list shown next to the crafting grid, grouped into collapsible
 * item-group headers plus a fixed Scrap and Repair section. Availability comes from the combined
 * counts in the bag grid, the belt grid and the dragged item. The list is rebuilt on enable, on
 * every bag or belt change and on each header toggle, and categoryStates holds each header's open
 * or closed state between rebuilds. Selecting a recipe row outlines it on the crafting grid and,
 * for recipes in the crafted list, moves ingredients from bag and belt onto the grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityForms;

public class NGuiListCraftableItems : NGuiList, IInvGridChangedListener
{
	/// <summary>
	/// Per-row data stored in NGuiListItem.userData. As a struct it is copied out, so edits must be
	/// written back, as AddRecipe and OnSelected do.
	/// </summary>
	private struct ListItemData
	{
		public ListItemState State;

		public string Name;

		public Recipe Recipe;

		public ListItemData(ListItemState _state, string _name, Recipe _recipe)
		{
			State = _state;
			Name = _name;
			Recipe = _recipe;
		}

		public ListItemData(ListItemState _state, string _name)
		{
			State = _state;
			Name = _name;
			Recipe = null;
		}

		public ListItemData(ListItemState _state)
		{
			State = _state;
			Name = string.Empty;
			Recipe = null;
		}
	}

	/// <summary>
	/// Header rows use the two Category states, recipe rows use NotCrafted or Crafted, and the two
	/// Scrap and Repair actions use Breakdown and Repair.
	/// </summary>
	private enum ListItemState
	{
		NotCrafted,
		Craftable,
		Crafted,
		ClosedCategory,
		OpenCategory,
		Breakdown,
		Repair
	}

	public Transform InvGridCraftingGrid;

	public Transform InvGridBag;

	public Transform InvGridQuickAccess;

	public AudioClip ClickItemSound;

	private Color colorCrafted = Color.green;

	private Color colorDefault = Color.white;

	private Color colorCategory = new Color(225f / 255f, 1f, 124f / 255f);

	/// <summary>
	/// Cleared and refilled on each rebuild: an empty string per header and a recipe name per
	/// visible recipe row.
	/// </summary>
	private List<string> listRecipeNames = new List<string>();

	private Dictionary<string, Recipe> recipesByName = new Dictionary<string, Recipe>();

	/// <summary>
	/// Keyed by group name plus the Scrap and Repair literal; holds each header's open or closed
	/// state.
	/// </summary>
	private Dictionary<string, ListItemData> categoryStates = new Dictionary<string, ListItemData>();

	private NGuiInvGridCrafting craftingGrid;

	private NGuiInvGrid bagGrid;

	private NGuiInvGrid quickAccessGrid;

	private GameManager gameManager;

	protected override void Awake()
	{
		base.Awake();
		gameManager = (GameManager)FindObjectOfType(typeof(GameManager));
		if (InvGridCraftingGrid != null)
		{
			craftingGrid = InvGridCraftingGrid.GetComponent<NGuiInvGridCrafting>();
		}
		if (InvGridBag != null)
		{
			bagGrid = InvGridBag.GetComponent<NGuiInvGrid>();
			// Listening to bag and belt makes every item change there rebuild the list.
			bagGrid.AddChangeListener(this);
		}
		if (InvGridQuickAccess != null)
		{
			quickAccessGrid = InvGridQuickAccess.GetComponent<NGuiInvGrid>();
			quickAccessGrid.AddChangeListener(this);
		}
		string[] groupNameArray = Groups.GetGroupNameArray(true, false);
		foreach (string groupName in groupNameArray)
		{
			categoryStates.Add(groupName, new ListItemData(ListItemState.ClosedCategory, groupName));
		}
		// Not a real item group, so it is added by hand and must match the literal used in
		// UpdateRecipeList and the groupName parsed in OnSelected.
		categoryStates.Add("Scrap and Repair", new ListItemData(ListItemState.ClosedCategory, "Scrap and Repair"));
		base.IsLocalized = true;
	}

	protected void OnEnable()
	{
		UpdateRecipeList();
	}

	private void UpdateRecipeList()
	{
		Dictionary<ItemValue, int> sumOfItems = GetSumOfItems();
		string[] categories = Groups.GetGroupNameArray(true, false);
		List<NGuiListItem> list = new List<NGuiListItem>();
		listRecipeNames.Clear();
		for (int i = 0; i < categories.Length; i++)
		{
			ListItemData categoryData = categoryStates[categories[i]];
			// Header text is the group name with a + prefix when closed and a - prefix when open,
			// e.g. +Tools; OnSelected strips these again.
			NGuiListItem categoryItem = new NGuiListItem(string.Format("{1}{0}", categories[i], categoryData.State.Equals(ListItemState.ClosedCategory) ? "+" : "-"), colorCategory);
			// userData gets a copy of the state as it was at build time.
			categoryItem.userData = categoryStates[categories[i]];
			list.Add(categoryItem);
			listRecipeNames.Add(string.Empty);
			bool showAll = true;
			// A recipe belongs to its block's group when its item is a block, and to its item's
			// group otherwise; recipes tied to a crafting area and wildcard forge recipes are
			// excluded here.
			List<Recipe> categoryRecipes = CraftingManager.GetRecipes().Where((Recipe r) => ((!ItemClass.list[r.itemValue.type].IsBlock()) ? ItemClass.list[r.itemValue.type].GroupName : Block.list[Block.GetBlockValue(r.GetName()).type].GroupName).Equals(categories[i]) && r.craftingArea.Equals(string.Empty) && !r.wildcardForgeCategory && (showAll || r.CanBeCraftedWith(sumOfItems) || CraftingManager.AlreadyCraftedList.Contains(r.GetName()))).ToList();
			IOrderedEnumerable<Recipe> byCraftable = categoryRecipes.OrderByDescending((Recipe r) => r.CanBeCraftedWith(sumOfItems));
			// Order: craftable first, then already crafted, then by localized name.
			List<Recipe> sorted = byCraftable.ThenByDescending((Recipe r) => CraftingManager.AlreadyCraftedList.Contains(r.GetName())).ThenBy((Recipe r) => Localization.Get(r.GetName())).ToList();
			int craftableCount = 0;
			// A category with no recipes loses its header row.
			if (sorted.Count == 0)
			{
				list.Remove(categoryItem);
				continue;
			}
			for (int j = 0; j < sorted.Count; j++)
			{
				string name = sorted[j].GetName();
				Recipe recipe = sorted[j];
				bool crafted = CraftingManager.AlreadyCraftedList.Contains(name);
				bool craftable = recipe.CanBeCraftedWith(sumOfItems);
				// Dimmed white with full alpha, used for recipes that are neither crafted nor
				// craftable.
				Color dimmed = colorDefault * 0.7f;
				dimmed.a = 1f;
				Color craftedDimmed = colorCrafted * 0.6f;
				craftedDimmed.a = 1f;
				Color rowColor = dimmed;
				if (recipe.wildcardForgeCategory)
				{
					rowColor = colorCategory;
				}
				else if (crafted && craftable)
				{
					// craftableCount counts recipes craftable now; crafted-and-craftable shows bright green,
					// crafted-but-not-craftable dim green.
					craftableCount++;
					rowColor = colorCrafted;
				}
				else if (crafted && !craftable)
				{
					rowColor = craftedDimmed;
				}
				else if (craftable)
				{
					craftableCount++;
					rowColor = colorDefault;
				}
				// Recipe rows are added only when the header is open, but craftableCount and
				// sorted.Count still cover the whole category.
				if (categoryStates[categories[i]].State.Equals(ListItemState.OpenCategory))
				{
					NGuiListItem recipeItem = new NGuiListItem(string.Format("   {0}", Localization.Get(name)), rowColor);
					// Row state follows the crafted list only, not current craftability.
					recipeItem.userData = new ListItemData(crafted ? ListItemState.Crafted : ListItemState.NotCrafted, name, recipe);
					list.Add(recipeItem);
					listRecipeNames.Add(recipe.GetName());
				}
			}
			// Example: 3 of 7 craftable gives " ([FFFFFF]3[-]/7)", with NGUI colour markup around
			// the 3; with 0 the header is dimmed and the count is left plain.
			if (craftableCount == 0)
			{
				categoryItem.color *= 0.6f;
				categoryItem.color.a = 1f;
				categoryItem.text += $" ({craftableCount}/{sorted.Count})";
			}
			else
			{
				categoryItem.text += $" ([FFFFFF]{craftableCount}[-]/{sorted.Count})";
			}
		}
		ListItemData scrapData = categoryStates["Scrap and Repair"];
		NGuiListItem scrapItem = new NGuiListItem(string.Format("{0}Scrap and Repair", scrapData.State.Equals(ListItemState.ClosedCategory) ? "+" : "-"), colorCategory);
		scrapItem.userData = categoryStates["Scrap and Repair"];
		// Scrap and Repair always comes first: header at 0, Breakdown and Repair at 1 and 2,
		// wildcard recipes from 3.
		list.Insert(0, scrapItem);
		if (categoryStates["Scrap and Repair"].State.Equals(ListItemState.OpenCategory))
		{
			NGuiListItem breakdownItem = new NGuiListItem(string.Format("   {0}", Localization.Get("breakdownWeapon")), colorDefault);
			NGuiListItem repairItem = new NGuiListItem(string.Format("   {0}", Localization.Get("repairWeapon")), colorDefault);
			breakdownItem.userData = new ListItemData(ListItemState.Breakdown);
			repairItem.userData = new ListItemData(ListItemState.Repair);
			list.Insert(1, breakdownItem);
			list.Insert(2, repairItem);
			Recipe[] recipes = CraftingManager.GetRecipes();
			// Wildcard recipes are ordered crafted-and-craftable first, then
			// crafted-but-not-craftable, then the rest; OrderBy keeps the list order within each
			// group.
			List<Recipe> wildcardRecipes = recipes.Where((Recipe r) => r.craftingArea.Equals(string.Empty) && r.wildcardForgeCategory).OrderBy((Recipe r) => (CraftingManager.AlreadyCraftedList.Contains(r.GetName()) && r.CanBeCraftedWith(sumOfItems)) ? 0 : 1).ThenBy((Recipe r) => (CraftingManager.AlreadyCraftedList.Contains(r.GetName()) && !r.CanBeCraftedWith(sumOfItems)) ? 0 : 1)
				.ToList();
			int index = 3;
			foreach (Recipe item in wildcardRecipes)
			{
				string wildcardName = item.GetName();
				bool wildcardCrafted = CraftingManager.AlreadyCraftedList.Contains(wildcardName);
				NGuiListItem wildcardItem = new NGuiListItem(string.Format("   {0}", Localization.Get(wildcardName)), item.wildcardForgeCategory ? colorDefault : (wildcardCrafted ? colorCrafted : colorDefault));
				wildcardItem.userData = new ListItemData(wildcardCrafted ? ListItemState.Crafted : ListItemState.NotCrafted, wildcardName, item);
				list.Insert(index, wildcardItem);
				index++;
			}
		}
		SetContent(list.ToArray(), false);
	}

	/// <summary>
	/// Totals item counts per ItemValue over bag, belt and the dragged stack, e.g. 5 in the bag
	/// plus 3 on the belt give 8. Empty cells are added under their own value too, and the keys
	/// rely on ItemValue's equality.
	/// </summary>
	private Dictionary<ItemValue, int> GetSumOfItems()
	{
		Dictionary<ItemValue, int> sums = new Dictionary<ItemValue, int>();
		ItemStack[] bag = bagGrid.GetItemStack();
		for (int i = 0; i < bag.Length; i++)
		{
			ItemStack stack = bag[i];
			if (sums.ContainsKey(stack.itemValue))
			{
				sums[stack.itemValue] += stack.count;
			}
			else
			{
				sums[stack.itemValue] = stack.count;
			}
		}
		ItemStack[] belt = quickAccessGrid.GetItemStack();
		for (int i = 0; i < belt.Length; i++)
		{
			ItemStack stack = belt[i];
			if (sums.ContainsKey(stack.itemValue))
			{
				sums[stack.itemValue] += stack.count;
			}
			else
			{
				sums[stack.itemValue] = stack.count;
			}
		}
		// A stack held by drag and drop still counts as owned.
		if (NGuiDragAndDropItemRoot.item != null)
		{
			ItemStack held = NGuiDragAndDropItemRoot.item.itemStack;
			if (sums.ContainsKey(held.itemValue))
			{
				sums[held.itemValue] += held.count;
			}
			else
			{
				sums[held.itemValue] = held.count;
			}
		}
		return sums;
	}

	/// <summary>
	/// Marks a recipe as crafted and recolours its row in place without a full rebuild; only the
	/// first row that shows the name is touched.
	/// </summary>
	public void AddRecipe(Recipe _r)
	{
		string name = _r.GetName();
		CraftingManager.AlreadyCraftedList.Add(name);
		for (int i = 0; i < content.Length; i++)
		{
			// Matches the exact text a recipe row is built with: three spaces plus the localized
			// name.
			if (content[i].text.Equals(string.Format("   {0}", Localization.Get(name))))
			{
				content[i].color = colorCrafted;
				if (content[i].uiLabel)
				{
					content[i].uiLabel.color = colorCrafted;
				}
				ListItemData itemData = (ListItemData)content[i].userData;
				itemData.State = ListItemState.Crafted;
				content[i].userData = itemData;
				break;
			}
		}
	}

	/// <summary>
	/// Sends each non-empty crafting-grid stack back to bag and belt, drops whatever does not fit
	/// at the player's position, then empties the grid and redraws bag and belt, which the NoUpdate
	/// transfer leaves stale.
	/// </summary>
	private void ReturnCraftingGridItems()
	{
		for (int i = 0; i < craftingGrid.GetItemStack().Length; i++)
		{
			ItemStack item = craftingGrid.GetItemStack()[i];
			if (craftingGrid.uiInvGridCraftedItem.IsItemPlacedByUser())
			{
				continue;
			}
			if (!item.IsEmpty())
			{
				NGuiInvGrid.TransferItemStackToBagAndBeltNoUpdate(bagGrid, quickAccessGrid, ref item, null, null);
			}
			if (!item.IsEmpty())
			{
				DropItemStack(item);
			}
		}
		craftingGrid.ClearItemStack();
		bagGrid.UpdateContent();
		quickAccessGrid.UpdateContent();
	}

	private void DropItemStack(ItemStack _itemStack)
	{
		gameManager.DropEntityItemServer((int)_itemStack.itemValue.rawData, _itemStack.count, gameManager.World.GetLocalPlayer().GetPosition(), Vector3.zero, new Vector3(0.5f, 0f, 0.5f), Constants.ItemDropLifetime, gameManager.World.GetLocalPlayer().entityId);
		gameManager.World.audioManager.PlayOneShot(gameManager.World.GetLocalPlayer().entityId, "itemdropped");
	}

	protected override void OnSelected(int _idx, string _text)
	{
		if (craftingGrid == null || bagGrid == null)
		{
			return;
		}
		// Header text such as "+Tools (2/5)" is reduced to "Tools" so it can key categoryStates.
		if (_text.IndexOf(" (") > -1)
		{
			_text = _text.Substring(0, _text.IndexOf(" ("));
		}
		_text = _text.Trim().Replace("+", string.Empty).Replace("-", string.Empty);
		if (ClickItemSound != null)
		{
			NGUITools.PlaySound(ClickItemSound);
		}
		// The row's stored state, not its text, chooses the action.
		ListItemData itemData = (ListItemData)content[_idx].userData;
		if (itemData.State == ListItemState.Breakdown)
		{
			gameManager.ShowTooltip("ttBreakdownWeapon");
			// Breakdown and Repair deselect any recipe and highlight different grids: the
			// crafted-item grid for breakdown and the crafting grid for repair.
			craftingGrid.SetSelectedRecipe(null);
			craftingGrid.HightlightCraftedGrid();
			return;
		}
		if (itemData.State == ListItemState.Repair)
		{
			gameManager.ShowTooltip("ttRepairWeapon");
			craftingGrid.SetSelectedRecipe(null);
			craftingGrid.HightlightCraftingGrid();
			return;
		}
		if (itemData.State == ListItemState.ClosedCategory)
		{
			// Struct copy: the changed state is stored back before the rebuild shows the header
			// opened.
			ListItemData value = categoryStates[_text];
			value.State = ListItemState.OpenCategory;
			categoryStates[_text] = value;
			UpdateRecipeList();
			return;
		}
		if (itemData.State == ListItemState.OpenCategory)
		{
			ListItemData value2 = categoryStates[_text];
			value2.State = ListItemState.ClosedCategory;
			categoryStates[_text] = value2;
			UpdateRecipeList();
			return;
		}
		if (itemData.Recipe == null)
		{
			return;
		}
		craftingGrid.OutlineRecipe(itemData.Recipe);
		ItemStack[] bag = bagGrid.GetItemStack();
		ItemStack[] belt = quickAccessGrid.GetItemStack();
		// Bag cells come first, then belt cells, so the slices can split them back by bag.Length.
		ItemStack[] bagAndBelt = new ItemStack[bag.Length + belt.Length];
		for (int i = 0; i < bagAndBelt.Length; i++)
		{
			bagAndBelt[i] = ((i < bag.Length) ? bag[i] : belt[i - bag.Length]);
		}
		Recipe recipe = itemData.Recipe;
		// Switching to a different recipe first returns the old ingredients, then re-reads bag and
		// belt so the bagAndBelt reflects the returned items.
		if (!recipe.Equals(craftingGrid.GetCraftableRecipe()))
		{
			ReturnCraftingGridItems();
			craftingGrid.ClearItemStack();
			craftingGrid.SetSelectedRecipe(recipe);
			for (int i = 0; i < bagAndBelt.Length; i++)
			{
				bagAndBelt[i] = ((i < bag.Length) ? bag[i] : belt[i - bag.Length]);
			}
		}
		if (recipe.tooltip != null)
		{
			gameManager.ShowTooltip(recipe.tooltip);
		}
		craftingGrid.SetSelectedRecipe(recipe);
		// A recipe not yet in the crafted list only shows its result; no ingredients leave bag or
		// belt.
		if (itemData.State == ListItemState.NotCrafted)
		{
			ReturnCraftingGridItems();
			craftingGrid.UpdateCraftedItem();
			return;
		}
		// Shift takes as many sets as the stacks allow (-1); otherwise one set. sets is how many
		// sets were removed and scales each ingredient placed on the grid.
		int sets = ((!Input.GetKey(KeyCode.LeftShift)) ? recipe.RemoveRecipeFromItemStack(bagAndBelt, 1) : recipe.RemoveRecipeFromItemStack(bagAndBelt, -1));
		// The combined bagAndBelt is split back: the first bag.Length entries go to the bag, the
		// rest to the belt.
		bagGrid.SetContent(ItemStack.GetSlice(bagAndBelt, 0, bag.Length));
		quickAccessGrid.SetContent(ItemStack.GetSlice(bagAndBelt, bag.Length, belt.Length));
		foreach (Vector2i key in recipe.ingredients.Keys)
		{
			// Each ingredient keeps its grid position; e.g. 2 per set with sets equal to 3 places
			// a stack of 6.
			craftingGrid.AddItemStackNoUpdate(key, new ItemStack(recipe.ingredients[key].itemValue, recipe.ingredients[key].count * sets));
		}
		craftingGrid.UpdateContent();
		craftingGrid.UpdateCraftedItem();
	}

	public void OnInvGridItemRemoved(NGuiInvGrid _invGrid, int _idx, ItemStack _itemStack)
	{
		OnInvGridChanged();
	}

	public void OnInvGridItemAdded(NGuiInvGrid _invGrid, int _idx, ItemStack _itemStack)
	{
		OnInvGridChanged();
	}

	/// <summary>
	/// Rebuilds the list after any bag or belt change, once both grids are known, so counts and
	/// colours follow the inventory.
	/// </summary>
	private void OnInvGridChanged()
	{
		if (bagGrid == null || quickAccessGrid == null)
		{
			return;
		}
		UpdateRecipeList();
	}
}
