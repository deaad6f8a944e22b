/*
 * Campfire recipe list. It shows the campfire recipes that need the current utensil and can be
 * made from what the player holds, and selecting one moves that recipe's ingredients from the bag
 * and quick-access bar into the campfire grid. Awake finds the four grids and registers this list
 * as their change listener, so an add or removal rebuilds the list once bag, quick access and
 * utensil are all known. Names already in CraftingManager.AlreadyCraftedList are drawn green and
 * carry true as userData; AddRecipe marks a newly crafted one the same way without a rebuild.
 */
using System.Collections.Generic;

using UnityEngine;


public class NGuiListCookableItems : NGuiList, IInvGridChangedListener
{
	public Transform InvGridCraftingGrid;
	public Transform InvGridBag;
	public Transform InvGridQuickAccess;
	public Transform InvGridUtensil;
	public AudioClip ClickItemSound;


	private NGuiListCraftableItems ncci;

	private NGuiInvGridCampfire invGridCraftingGrid;
	private NGuiInvGridCampfire invGridUtensil;
	private NGuiInvGrid invGridBag;
	private NGuiInvGrid invGridQuickAccess;

	public HashSet<string> AlreadyCraftedList = new HashSet<string>();

	private Color CUnlocking = Color.green;
	private Color white = Color.white;

	private Color colorCookingRecipe = new Color(225f / 255f, 1f, 124f / 255f);

	private GameManager gm;

	private List<string> cookableItems = new List<string>();
	private Dictionary<string, Recipe> nameRecipes = new Dictionary<string, Recipe>();


	protected override void Awake()
	{
		base.Awake();
		gm = (GameManager)FindObjectOfType(typeof(GameManager));

		// The crafting window and its ListCrafted child are optional; ncci stays null when either
		// is absent.
		if (NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Crafting) != null)
		{
			Transform t;
			if ((t = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Crafting).Find("ListCrafted")) != null)
			{
				ncci = t.GetComponent<NGuiListCraftableItems>();
			}
		}

		if (InvGridCraftingGrid != null)
		{
			invGridCraftingGrid = InvGridCraftingGrid.GetComponent<NGuiInvGridCampfire>();
			invGridCraftingGrid.AddChangeListener(this);
		}

		if (InvGridBag != null)
		{
			invGridBag = InvGridBag.GetComponent<NGuiInvGrid>();
			invGridBag.AddChangeListener(this);
		}

		if (InvGridQuickAccess != null)
		{
			invGridQuickAccess = InvGridQuickAccess.GetComponent<NGuiInvGrid>();
			invGridQuickAccess.AddChangeListener(this);
		}

		if (InvGridUtensil != null)
		{
			invGridUtensil = InvGridUtensil.GetComponent<NGuiInvGridCampfire>();
			invGridUtensil.AddChangeListener(this);
		}

		IsLocalized = true;
	}


	protected void OnEnable()
	{
		updateCookableItems();
	}


	public void UpdateCookableItems()
	{
		updateCookableItems();
	}


	protected void updateCookableItems()
	{
		if (invGridUtensil != null)
		{
			ItemStack[] utensil = invGridUtensil.GetItemStack();
			// The tool is the first utensil slot's item. When there are no utensil slots at all,
			// recipes whose tool type equals ItemValue.None's are matched.
			if (utensil.Length > 0)
			{
				updateCookableItems(utensil[0].itemValue);
			}
			else
			{
				updateCookableItems(ItemValue.None);
			}
		}
	}


	protected void updateCookableItems(ItemValue craftingTool)
	{
		// Counts are summed per ItemValue over the campfire grid, bag, quick access and the
		// dragged item; for example, 2 in the grid plus 3 in the bag gives 5.
		Dictionary<ItemValue, int> allAvailableIngredients = new Dictionary<ItemValue, int>();

		foreach (ItemStack invSlotCraftingGrid in invGridCraftingGrid.GetItemStack())
		{
			if (allAvailableIngredients.ContainsKey(invSlotCraftingGrid.itemValue))
			{
				allAvailableIngredients[invSlotCraftingGrid.itemValue] += invSlotCraftingGrid.count;
			}
			else
			{
				allAvailableIngredients[invSlotCraftingGrid.itemValue] = invSlotCraftingGrid.count;
			}
		}

		foreach (ItemStack invSlotBag in invGridBag.GetItemStack())
		{
			if (allAvailableIngredients.ContainsKey(invSlotBag.itemValue))
			{
				allAvailableIngredients[invSlotBag.itemValue] += invSlotBag.count;
			}
			else
			{
				allAvailableIngredients[invSlotBag.itemValue] = invSlotBag.count;
			}
		}

		foreach (ItemStack invSlotQuickAccess in invGridQuickAccess.GetItemStack())
		{
			if (allAvailableIngredients.ContainsKey(invSlotQuickAccess.itemValue))
			{
				allAvailableIngredients[invSlotQuickAccess.itemValue] += invSlotQuickAccess.count;
			}
			else
			{
				allAvailableIngredients[invSlotQuickAccess.itemValue] = invSlotQuickAccess.count;
			}
		}

		// An item held on the cursor is in no grid, so it is counted separately.
		if (NGuiDragAndDropItemRoot.item != null)
		{
			ItemStack dndIs = NGuiDragAndDropItemRoot.item.itemStack;
			if (allAvailableIngredients.ContainsKey(dndIs.itemValue))
			{
				allAvailableIngredients[dndIs.itemValue] += dndIs.count;
			}
			else
			{
				allAvailableIngredients[dndIs.itemValue] = dndIs.count;
			}
		}

		cookableItems.Clear();
		nameRecipes.Clear();
		foreach (Recipe _r in CraftingManager.GetRecipes())
		{
			// With nothing to cook from, no recipe is checked and the list ends up empty.
			if (allAvailableIngredients.Count == 0)
			{
				break;
			}
			// Once a recipe of a given name has matched, later recipes with that name are skipped,
			// so names stay unique in the list.
			if (!nameRecipes.ContainsKey(_r.GetName()))
			{
				if (_r.craftingArea.Equals("campfire"))
				{
					if (_r.craftingTool.type.Equals(craftingTool.type))
					{
						if (_r.CanBeCraftedWith(allAvailableIngredients))
						{
							cookableItems.Add(_r.GetName());
							nameRecipes.Add(_r.GetName(), _r);
						}
					}
				}
			}
		}

		cookableItems.Sort();
		List<NGuiListItem> l = new List<NGuiListItem>();
		for (int i = 0; i < cookableItems.Count; i++)
		{
			string name = cookableItems[i];
			bool isAlreadyUnlocked = CraftingManager.AlreadyCraftedList.Contains(name);
			Recipe r = nameRecipes[name];
			if (r.craftingArea.Equals("campfire"))
			{
				NGuiListItem nlli = new NGuiListItem(name, isAlreadyUnlocked ? CUnlocking : white);
				nlli.userData = isAlreadyUnlocked;

				l.Add(nlli);
			}
		}

		SetContent(l.ToArray());
	}


	public void AddRecipe(Recipe _r)
	{
		string strName = _r.GetName();
		CraftingManager.AlreadyCraftedList.Add(strName);

		for (int i = 0; i < content.Length; i++)
		{
			// Rows may hold the raw name or its localized text, so both are compared. Only the
			// first match is recolored.
			if (content[i].text.Equals(Localization.Get(strName)) || content[i].text.Equals(strName))
			{
				content[i].color = CUnlocking;
				// The live label is recolored too, because the content color is only read when
				// SetContent builds rows.
				if (content[i].uiLabel)
				{
					content[i].uiLabel.color = CUnlocking;
				}
				content[i].userData = true;
				break;
			}
		}
	}


	protected void putItemsBackInBagAndQuickAccess()
	{
		foreach (ItemStack invSlotCraftingGrid in invGridCraftingGrid.GetItemStack())
		{
			ItemStack tis = invSlotCraftingGrid;
			if (!tis.IsEmpty())
			{
				// Each stack goes back to bag then belt without a refresh; both grids are
				// refreshed once after the campfire grid is cleared. What does not fit is dropped.
				NGuiInvGrid.TransferItemStackToBagAndBeltNoUpdate(invGridBag, invGridQuickAccess, ref tis);
			}
			// Anything the bag and belt could not take is dropped as an entity at the local
			// player's position.
			if (!tis.IsEmpty())
			{
				gm.DropEntityItemServer((int)tis.itemValue.rawData, tis.count, gm.World.GetLocalPlayer().GetPosition(), Vector3.zero, new Vector3(0.5f, 0f, 0.5f), Constants.ItemDropLifetime, gm.World.GetLocalPlayer().entityId);
			}
		}

		invGridCraftingGrid.ClearItemStack();

		invGridBag.UpdateContent();
		invGridQuickAccess.UpdateContent();
	}


	/// <summary>
	/// Both the campfire grid and the bag are required; without them a selection does nothing, not
	/// even the sound.
	/// </summary>
	protected override void OnSelected(int _idx, string _text)
	{
		if (invGridCraftingGrid == null)
		{
			return;
		}
		if (invGridBag == null)
		{
			return;
		}

		if (ClickItemSound != null)
		{
			NGUITools.PlaySound(ClickItemSound);
		}

		Recipe[] nr = CraftingManager.GetRecipes(_text);
		if (nr.Length == 0)
		{
			return;
		}

		ItemStack[] nis1 = invGridBag.GetItemStack();
		ItemStack[] nis2 = invGridQuickAccess.GetItemStack();

		// Bag slots come first, then quick-access slots. For example, a 24-slot bag and an 8-slot
		// belt give 32 entries, with entry 24 being belt slot 0; the slices below split them at
		// the same boundary.
		ItemStack[] allAvailableIngredients = new ItemStack[nis1.Length + nis2.Length];
		for (int i = 0; i < allAvailableIngredients.Length; i++)
		{
			allAvailableIngredients[i] = (i < nis1.Length ? nis1[i] : nis2[i - nis1.Length]);
		}

		Recipe _cookingRecipe = null;
		// The recipe used is the first one with this name that can be made at least once from bag
		// and belt alone. The campfire grid's contents are not counted here.
		for (int i = 0; i < nr.Length; i++)
		{
			if (nr[i].CanCraft(allAvailableIngredients) > 0)
			{
				_cookingRecipe = nr[i];
				break;
			}
		}

		// If nothing is craftable, the grid's items go back to the player and the grid is reset to
		// four empty input slots with no selected recipe.
		if (_cookingRecipe == null)
		{
			putItemsBackInBagAndQuickAccess();

			invGridCraftingGrid.SetInput(new ItemStack[]{ new ItemStack(), new ItemStack(), new ItemStack(), new ItemStack() });
			invGridCraftingGrid.SetSelectedRecipe(null);

			return;
		}

		if (_cookingRecipe.tooltip != null)
		{
			gm.ShowTooltip(_cookingRecipe.tooltip);
		}

		bool _isAlreadyUnlocked = CraftingManager.AlreadyCraftedList.Contains(_cookingRecipe.GetName());
		// A locked recipe stops after its tooltip, and no items are moved.
		if (!_isAlreadyUnlocked)
		{
			return;
		}

		// Switching to a different recipe first returns the grid's current items, then refills the
		// combined array from the bag and belt arrays read earlier.
		if (!_cookingRecipe.Equals(invGridCraftingGrid.GetCraftableRecipe()))
		{
			putItemsBackInBagAndQuickAccess();
			for (int i = 0; i < allAvailableIngredients.Length; i++)
			{
				allAvailableIngredients[i] = (i < nis1.Length ? nis1[i] : nis2[i - nis1.Length]);
			}
		}

		// The ingredients are taken out of the combined array, which is then written back to the
		// bag and belt as two slices.
		_cookingRecipe.RemoveRecipeFromItemStack(allAvailableIngredients);

		invGridBag.SetContent(ItemStack.GetSlice(allAvailableIngredients, 0, nis1.Length));
		invGridQuickAccess.SetContent(ItemStack.GetSlice(allAvailableIngredients, nis1.Length, nis2.Length));

		ItemStack[] ofromCrafting = ItemStack.Clone(invGridCraftingGrid.GetItemStack());
		//set all available ingredients
		foreach (Vector2i key in _cookingRecipe.ingredients.Keys)
		{
			for (int i = 0; i < invGridCraftingGrid.GetItemStack().Length; i++)
			{
				// Each ingredient goes to the first slot that is either empty in the copy or holds
				// the same item type in the live grid, in slot order. In a matching slot, the
				// ingredient's count is added to what is there.
				if (ofromCrafting[i].itemValue.type.Equals(ItemValue.None.type))
				{
					ofromCrafting[i] = _cookingRecipe.ingredients[key];
					break;
				}
				if (invGridCraftingGrid.GetItemStack()[i].itemValue.type.Equals(_cookingRecipe.ingredients[key].itemValue.type))
				{
					ofromCrafting[i].count += _cookingRecipe.ingredients[key].count;
					break;
				}
			}
		}

		invGridCraftingGrid.SetInput(ItemStack.Clone(ofromCrafting));
		invGridCraftingGrid.SetSelectedRecipe(_cookingRecipe);
		if (CraftingManager.AlreadyCraftedList.Contains(ItemClass.list[_cookingRecipe.itemValue.type].GetItemName(_cookingRecipe.itemValue)))
		{
			invGridCraftingGrid.SetSelectedRecipe(_cookingRecipe);
		}

		updateCookableItems();
	}


	public void OnInvGridItemRemoved(NGuiInvGrid _invGrid, int _idx, ItemStack _itemStack)
	{
		onBagOrQuickAccessChanged();
	}


	public void OnInvGridItemAdded(NGuiInvGrid _invGrid, int _idx, ItemStack _itemStack)
	{
		onBagOrQuickAccessChanged();
	}


	protected void onBagOrQuickAccessChanged()
	{
		// Rebuilds wait until bag, quick access and utensil are all resolved.
		if (invGridBag == null || invGridQuickAccess == null || invGridUtensil == null)
		{
			return;
		}

		updateCookableItems();
	}


}
