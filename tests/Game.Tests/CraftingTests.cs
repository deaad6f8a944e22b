/*
 * Checks crafting and the creative menu through the inventory UI, by moving stacks between bag,
 * grid and output slots and reading labels, row colours and stack contents. OpenCrafting starts a
 * client, builds the UI, fills the bag and opens the crafting tab. At maps grid offsets to slot
 * indices. Tests step frames to let crafting time pass and compare stacks by item and count. The
 * creative test points persistentDataPath to a temporary folder, so a group edited there is saved
 * apart from the shipped data, and puts the old path back afterwards.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class CraftingTests
{
	/// <summary>A client start with the inventory open on the crafting tab and the stacks in the bag.</summary>
	private static InventoryUi OpenCrafting(System.Func<ItemStack[]> _bag)
	{
		Scene.Start(false);
		InventoryUi ui = InventoryUi.Build();
		// The bag contents come from a delegate that is called only after the scene has started
		// and the UI has been built.
		ui.bag.SetContent(_bag());
		// Tab opens the inventory and the click switches it to the crafting tab, in that order.
		InventoryUi.Key(KeyCode.Tab);
		InventoryUi.Click(ui.btnCrafting);
		return ui;
	}

	private static string Label(Transform _t)
	{
		return _t.GetComponent<UILabel>().text;
	}

	/// <summary>The crafting grid's slot at a grid position (the centre is 0, 0).</summary>
	private static int At(int _x, int _y)
	{
		// A 3 by 3 grid is assumed for every index the tests use.
		return CraftingGrid.GridPosToIdx(_x, _y, 3, 3);
	}

	[Fact]
	public void LaidIngredientsShowTheOutputAndCraftMakesItAfterTheCraftingTime()
	{
		InventoryUi ui = CraftingTests.OpenCrafting(() => new[] { InventoryUi.Stack("rock", 5), InventoryUi.Stack("treeTrunk", 3) });
		InventoryUi.Move(ui.bag, 0, ui.crafting, CraftingTests.At(0, 1));
		InventoryUi.Move(ui.bag, 1, ui.crafting, CraftingTests.At(0, 0));
		Assert.Equal("stoneAxe", CraftingTests.Label(ui.crafting.lblOutput));
		// The count is how many times the grid can be crafted: the leftovers show 2 rocks and 1
		// trunk used per craft, so 5 rocks allow 2 and 3 trunks allow 3, and the smaller value, 2,
		// is shown.
		Assert.Equal("2", CraftingTests.Label(ui.crafting.lblCountValue));
		InventoryUi.Click(ui.crafting.btnCraft);
		// At 30 frames nothing has come out yet, and at 42 the axe is in the output, so the
		// crafting time falls between the two.
		Scene.Frames(30);
		Assert.True(ui.crafted.GetItemStack()[0].IsEmpty());
		Scene.Frames(12);
		Assert.Equal(InventoryUi.Stack("stoneAxe", 1), ui.crafted.GetItemStack()[0]);
		Assert.Equal(InventoryUi.Stack("stoneAxe", 1), InventoryUi.Shown(ui.crafted, 0));
		Assert.Equal(InventoryUi.Stack("rock", 3), ui.crafting.GetItemStack()[CraftingTests.At(0, 1)]);
		Assert.Equal(InventoryUi.Stack("treeTrunk", 2), ui.crafting.GetItemStack()[CraftingTests.At(0, 0)]);
	}

	[Fact]
	public void AWrongPatternOrAnEmptyGridShowsNothing()
	{
		InventoryUi ui = CraftingTests.OpenCrafting(() => new[] { InventoryUi.Stack("rock", 5), InventoryUi.Stack("treeTrunk", 3) });
		// The same items placed one column to the side no longer match the recipe, so no recipe is
		// found and the preview stays hidden.
		InventoryUi.Move(ui.bag, 0, ui.crafting, CraftingTests.At(1, 1));
		InventoryUi.Move(ui.bag, 1, ui.crafting, CraftingTests.At(1, 0));
		Assert.Null(ui.crafting.GetCraftableRecipe());
		Assert.False(ui.crafting.sprPreview.gameObject.activeSelf);
		InventoryUi.Click(ui.crafting.btnCraft);
		Scene.Frames(5);
		// Pressing craft with no match leaves the count at "0".
		Assert.Equal("0", CraftingTests.Label(ui.crafting.lblCountValue));
		InventoryUi.Move(ui.crafting, CraftingTests.At(1, 1), ui.bag, 0);
		InventoryUi.Move(ui.crafting, CraftingTests.At(1, 0), ui.bag, 1);
		Assert.True(ui.crafting.IsItemStackEmpty());
		Assert.True(ui.crafted.GetItemStack()[0].IsEmpty());
	}

	[Fact]
	public void TheRecipeListShowsWhatTheBagAllowsByCategoryAndMarksACraftedRecipe()
	{
		InventoryUi ui = CraftingTests.OpenCrafting(() => new[] { InventoryUi.Stack("treeTrunk", 3) });
		Scene.Frames(1);
		// With only 3 trunks in the bag, one Building recipe can be made and no Tools recipe, so
		// the labels read 1/1 and 0/1, with colour markup around the number that can be made.
		Assert.NotNull(InventoryUi.Row(ui.recipes, "+Building ([FFFFFF]1[-]/1)"));
		Assert.NotNull(InventoryUi.Row(ui.recipes, "+Tools (0/1)"));
		InventoryUi.Click(InventoryUi.Row(ui.recipes, "+Building"));
		InventoryUi.Click(InventoryUi.Row(ui.recipes, "   woodColumn"));
		// The row is white while selected, and turns green once the grid matches it, which also
		// adds woodColumn to the crafted list.
		Assert.Equal(Color.white, InventoryUi.Row(ui.recipes, "   woodColumn").Find("Label").GetComponent<UILabel>().color);
		InventoryUi.Move(ui.bag, 0, ui.crafting, CraftingTests.At(0, 0));
		Assert.Contains("woodColumn", CraftingManager.AlreadyCraftedList);
		Assert.Equal(Color.green, InventoryUi.Row(ui.recipes, "   woodColumn").Find("Label").GetComponent<UILabel>().color);
		InventoryUi.Click(ui.crafting.btnCraft);
		Scene.Frames(22);
		Assert.Equal(InventoryUi.Stack("woodColumn", 2), ui.crafted.GetItemStack()[0]);
		// Pressing the output slot with -2 takes one of the two crafted columns, and the recipe
		// row stays selected.
		InventoryUi.Press(InventoryUi.Slot(ui.crafted, 0), -2);
		Assert.Equal(InventoryUi.Stack("woodColumn", 1), ui.crafted.GetItemStack()[0]);
		Assert.Equal("   woodColumn", ui.recipes.SelectedListEntry);
	}

	[Fact]
	public void ChoosingALearnedRecipeLaysItIntoTheGridAndShiftLaysAllThatTheBagHolds()
	{
		InventoryUi ui = CraftingTests.OpenCrafting(() => new[] { InventoryUi.Stack("rock", 7), InventoryUi.Stack("treeTrunk", 4) });
		Scene.Frames(1);
		InventoryUi.Click(InventoryUi.Row(ui.recipes, "+Tools"));
		InventoryUi.Click(InventoryUi.Row(ui.recipes, "   stoneAxe"));
		// Choosing a recipe that has not been learned lays nothing into the grid.
		Assert.True(ui.crafting.IsItemStackEmpty());
		CraftingManager.AlreadyCraftedList.Add("stoneAxe");
		// Closing and reopening Tools rebuilds the list, so the recipe just added to the crafted
		// list is picked up.
		InventoryUi.Click(InventoryUi.Row(ui.recipes, "-Tools"));
		InventoryUi.Click(InventoryUi.Row(ui.recipes, "+Tools"));
		InventoryUi.Click(InventoryUi.Row(ui.recipes, "   stoneAxe"));
		Assert.Equal(InventoryUi.Stack("rock", 2), ui.crafting.GetItemStack()[CraftingTests.At(0, 1)]);
		Assert.Equal(InventoryUi.Stack("treeTrunk", 1), ui.crafting.GetItemStack()[CraftingTests.At(0, 0)]);
		Assert.Equal(InventoryUi.Stack("rock", 5), ui.bag.GetItemStack()[0]);
		Input.keysHeld.Add(KeyCode.LeftShift);
		try
		{
			// With Shift held, the click lays as many sets as the bag allows: 7 rocks at 2 each
			// give 3 sets with 1 rock left, and the 4 trunks are capped at 3 to match, so the
			// count reads 3.
			InventoryUi.Click(InventoryUi.Row(ui.recipes, "   stoneAxe"));
		}
		finally
		{
			// The key is released in finally so that a failed click does not leave Shift held for
			// later tests.
			Input.keysHeld.Remove(KeyCode.LeftShift);
		}
		Assert.Equal(InventoryUi.Stack("rock", 6), ui.crafting.GetItemStack()[CraftingTests.At(0, 1)]);
		Assert.Equal(InventoryUi.Stack("treeTrunk", 3), ui.crafting.GetItemStack()[CraftingTests.At(0, 0)]);
		Assert.Equal(InventoryUi.Stack("rock", 1), ui.bag.GetItemStack()[0]);
		Assert.Equal("3", CraftingTests.Label(ui.crafting.lblCountValue));
	}

	[Fact]
	public void ARecipeWithoutIngredientsMatchesNoGrid()
	{
		InventoryUi ui = CraftingTests.OpenCrafting(() => new[] { InventoryUi.Stack("treeTrunk", 1) });
		Recipe empty = new Recipe();
		empty.itemValue = ItemClass.GetItem("rock");
		// A recipe with no ingredients is put first in the list; the grid holding a trunk still
		// resolves to woodColumn, so the empty recipe is never picked.
		CraftingManager.recipes.Insert(0, empty);
		InventoryUi.Move(ui.bag, 0, ui.crafting, CraftingTests.At(0, 0));
		Assert.Equal("woodColumn", ui.crafting.GetCraftableRecipe().GetName());
	}

	[Fact]
	public void AnItemDroppedOnTheOutputIsScrappedIntoItsPartsAndTakingItBackTakesThemAway()
	{
		InventoryUi ui = CraftingTests.OpenCrafting(() => new[] { InventoryUi.Stack("stoneAxe", 1) });
		// Dropping an axe on the output shows its parts in the grid, and taking the axe back out
		// removes those parts from both the stacks and the shown slots.
		InventoryUi.Move(ui.bag, 0, ui.crafted, 0);
		Assert.Equal(InventoryUi.Stack("rock", 2), ui.crafting.GetItemStack()[CraftingTests.At(0, 1)]);
		Assert.Equal(InventoryUi.Stack("treeTrunk", 1), InventoryUi.Shown(ui.crafting, CraftingTests.At(0, 0)));
		InventoryUi.Move(ui.crafted, 0, ui.bag, 0);
		Assert.True(ui.crafting.IsItemStackEmpty());
		Assert.True(InventoryUi.Shown(ui.crafting, CraftingTests.At(0, 1)).IsEmpty());
		Assert.Equal(InventoryUi.Stack("stoneAxe", 1), ui.bag.GetItemStack()[0]);
	}

	[Fact]
	public void TakingAPartOfAScrappedItemLeavesTheGridOpenToDrops()
	{
		InventoryUi ui = CraftingTests.OpenCrafting(() => new[] { InventoryUi.Stack("stoneAxe", 1), InventoryUi.Stack("treeTrunk", 1) });
		InventoryUi.Move(ui.bag, 0, ui.crafted, 0);
		// Taking the rock part out of the grid empties the output, after which the grid takes a
		// new trunk and matches woodColumn.
		InventoryUi.Move(ui.crafting, CraftingTests.At(0, 1), ui.bag, 2);
		Assert.True(ui.crafted.GetItemStack()[0].IsEmpty());
		InventoryUi.Move(ui.bag, 1, ui.crafting, CraftingTests.At(0, 0));
		Assert.Equal("woodColumn", CraftingTests.Label(ui.crafting.lblOutput));
	}

	[Fact]
	public void ReadingABookFromTheBeltTeachesItsRecipeWhichTheRecipeListShows()
	{
		Scene.Start(false);
		InventoryUi ui = InventoryUi.Build();
		EntityPlayer player = ((GameManager)Object.FindObjectOfType(typeof(GameManager))).World.GetLocalPlayer();
		player.inventory.SetItem(0, ItemClass.GetItem("stoneAxeBook"), 2);
		// Reading uses one of the two books.
		InventoryUi.Key(KeyCode.Mouse1);
		Assert.Equal(1, player.inventory.CloneItemStack()[0].count);
		InventoryUi.Key(KeyCode.Tab);
		InventoryUi.Click(ui.btnCrafting);
		InventoryUi.Click(InventoryUi.Row(ui.recipes, "+Tools"));
		// The learned recipe is shown in a darker green than the Color.green used for a recipe
		// matched in the grid.
		Assert.Equal(new Color(0f, 0.6f, 0f, 1f), InventoryUi.Row(ui.recipes, "   stoneAxe").Find("Label").GetComponent<UILabel>().color);
	}

	[Fact]
	public void AToolIsRepairedWithItsMaterialTakenFromEachOfItsStacks()
	{
		InventoryUi ui = CraftingTests.OpenCrafting(() => new[] { InventoryUi.Stack("stoneAxe", 1), InventoryUi.Stack("rock", 1), InventoryUi.Stack("rock", 2) });
		ItemStack axe = ui.bag.GetItemStack()[0];
		// A usetimes of 75 marks the axe as worn, and the repaired axe comes back with 0.
		axe.itemValue.usetimes = 75;
		ui.bag.SetItemInSlot(0, axe);
		InventoryUi.Move(ui.bag, 0, ui.crafting, 0);
		InventoryUi.Move(ui.bag, 1, ui.crafting, 1);
		// The rock needed comes from both rock stacks, which are used up entirely along with the
		// axe, so the grid ends empty.
		InventoryUi.Move(ui.bag, 2, ui.crafting, 2);
		InventoryUi.Click(ui.crafting.btnCraft);
		Scene.Frames(70);
		ItemStack repaired = ui.crafted.GetItemStack()[0];
		Assert.Equal("stoneAxe", ItemClass.list[repaired.itemValue.type].name);
		Assert.Equal(0, repaired.itemValue.usetimes);
		Assert.True(ui.crafting.IsItemStackEmpty());
	}

	[Fact]
	public void TheCreativeMenuPagesAndSearchesTheItemsAndAGroupEditedInItIsSavedForTheUser()
	{
		string dataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-tests-" + System.Guid.NewGuid());
		// The shipped group file is read first so the test can show it is left unchanged after the
		// edit.
		string shipped = File.ReadAllText(System.IO.Path.Combine(System.AppContext.BaseDirectory, "Data/Config/Groups/groupBuilding.xml"));
		string before = Application.persistentDataPath;
		Application.persistentDataPath = dataPath;
		try
		{
			Scene.Start(false);
			InventoryUi ui = InventoryUi.Build();
			InventoryUi.Key(KeyCode.B);
			Assert.True(NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.CreativeMenu).gameObject.activeSelf);
			ItemStack[] items = ui.creative.GetAllItems();
			int all = ui.creative.GetAllBlocks().Length + items.Length;
			// Entries are shown 8 per page and the page count rounds up: for example 20 entries
			// give (20 + 7) / 8 = 3 pages, and the last entry sits in slot (20 - 1) % 8 = 3 of the
			// last page.
			Assert.Equal((all + 7) / 8, ui.creative.numPages);
			// The page button just past the last page is hidden.
			Assert.False(ui.creativePages[ui.creative.numPages].gameObject.activeSelf);
			InventoryUi.Click(ui.creativePages[ui.creative.numPages - 1]);
			Assert.Equal(items[items.Length - 1], InventoryUi.Shown(ui.creative, (all - 1) % 8));
			// The search ignores case: "ROCK" finds only the rock stack of 10.
			ui.search.text = "ROCK";
			Assert.Equal(InventoryUi.Stack("rock", 10), InventoryUi.Shown(ui.creative, 0));
			Assert.True(InventoryUi.Shown(ui.creative, 1).IsEmpty());
			ui.search.text = "nothing like it";
			Assert.True(ui.creative.IsItemStackEmpty());
			InventoryUi.Click(InventoryUi.Row(ui.groups, "Building"));
			// With group editing switched on, moving slot 0 to slot 2 changes the Building group's
			// order.
			ui.editGroup.isChecked = true;
			InventoryUi.Move(ui.creative, 0, ui.creative, 2);
			// Closing the menu saves the edited group under the user data path and leaves the
			// shipped file as it was.
			InventoryUi.Key(KeyCode.B);
			Assert.False(NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.CreativeMenu).gameObject.activeSelf);
			Assert.True(File.Exists(System.IO.Path.Combine(dataPath, "Data/Config/Groups/groupBuilding.xml")));
			Assert.Equal(shipped, File.ReadAllText(System.IO.Path.Combine(System.AppContext.BaseDirectory, "Data/Config/Groups/groupBuilding.xml")));

			// A second start loads the user's Building group with the new order, while the other
			// groups, such as Resources, still load.
			Scene.Start(false);
			ui = InventoryUi.Build();
			GroupBlock group = ui.groups.groups.Find((GroupBlock g) => g.name == "Building");
			Assert.Equal("woodColumn", ItemClass.list[group.items[1].type].name);
			Assert.Equal("stone", ItemClass.list[group.items[2].type].name);
			Assert.NotNull(ui.groups.groups.Find((GroupBlock g) => g.name == "Resources"));
		}
		finally
		{
			Application.persistentDataPath = before;
			// The temporary data folder is removed together with everything saved in it.
			Directory.Delete(dataPath, true);
		}
	}
}
