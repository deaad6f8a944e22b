/*
 * Runs the chest, campfire and forge tile entities through the inventory UI on a client.
 * PlaceAndLook builds the UI, puts the local player at the start pose facing north and sets the
 * block straight into the world at (0,11,2). Each test then casts that spot's tile entity to the
 * matching type. Fill overwrites a grid with copies of one stack so that the bag or belt is full.
 * InventoryUi.Move carries stacks from the bag into station slots, and frames are then run so
 * timers move on.
 */
using UnityEngine;
using Xunit;

public class StationTests
{
	/// <summary>A client start with the UI, the block put in front of the local player, who looks at it.</summary>
	private static InventoryUi PlaceAndLook(GameManager _gm, string _block)
	{
		InventoryUi ui = InventoryUi.Build();
		EntityPlayer player = _gm.World.GetLocalPlayer();
		player.position = new Vector3(0.5f, 11f, 0.5f);
		// Pitch 30 makes the block at (0,11,2) the one looked at, which the tests' E presses rely
		// on.
		player.rotation = new Vector3(30f, 0f, 0f);
		_gm.World.SetBlockRPC(new Vector3i(0, 11, 2), Block.GetBlockValue(_block));
		Scene.Frames(1);
		return ui;
	}

	private static void Fill(NGuiInvGrid _grid, string _name, int _count, int _slots)
	{
		ItemStack[] stacks = new ItemStack[_slots];
		for (int i = 0; i < _slots; i++)
		{
			stacks[i] = InventoryUi.Stack(_name, _count);
		}
		_grid.SetContent(stacks);
	}

	[Fact]
	public void SearchingAChestOpensItsLootAfterTheSearchTimeAndTakeAllEmptiesItIntoTheBag()
	{
		GameManager gm = Scene.Start(false);
		InventoryUi ui = StationTests.PlaceAndLook(gm, "storageChest");
		// E starts a search: the loot window opens in the window manager with its timer shown,
		// while the NGUI container stays hidden.
		InventoryUi.Key(KeyCode.E);
		Assert.True(gm.windowManager.IsWindowOpen(GUIWindowLoot.ID));
		Assert.True(NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Timer).gameObject.activeSelf);
		// The container is still hidden after 35 frames and shown after 41, so the search time
		// ends between those two counts.
		Scene.Frames(35);
		Assert.False(NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.LootContainer).gameObject.activeSelf);
		Scene.Frames(6);
		Assert.True(NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.LootContainer).gameObject.activeSelf);
		// The newly placed chest holds six rock in slot 0 and a stone axe in slot 1.
		Assert.Equal(InventoryUi.Stack("rock", 6), InventoryUi.Shown(ui.loot, 0));
		Assert.Equal(InventoryUi.Stack("stoneAxe", 1), InventoryUi.Shown(ui.loot, 1));
		// R takes everything. A few frames later both stacks sit in the bag's first two slots,
		// every chest slot is empty, the window has closed and the chest's lock entry is gone.
		InventoryUi.Key(KeyCode.R);
		Scene.Frames(6);
		Assert.Equal(InventoryUi.Stack("rock", 6), ui.bag.GetItemStack()[0]);
		Assert.Equal(InventoryUi.Stack("stoneAxe", 1), ui.bag.GetItemStack()[1]);
		Assert.True(System.Array.TrueForAll(((TileEntityLootContainer)gm.World.GetTileEntity(new Vector3i(0, 11, 2))).items, (ItemStack s) => s.IsEmpty()));
		Assert.False(gm.windowManager.IsWindowOpen(GUIWindowLoot.ID));
		Assert.Empty(gm.lockedTileEntities);
	}

	[Fact]
	public void WhatTheBagCannotTakeStaysInTheChestWhichNoOtherPlayerOpensMeanwhile()
	{
		GameManager gm = Scene.Start(false);
		InventoryUi ui = StationTests.PlaceAndLook(gm, "storageChest");
		// With the bag filled by rock, taking all empties the chest's rock slot but leaves the
		// axe, and the window stays open.
		StationTests.Fill(ui.bag, "rock", 10, 15);
		InventoryUi.Key(KeyCode.E);
		Scene.Frames(45);
		// A lock request for another entity id, made while the local player holds the chest,
		// leaves the lock with the local player.
		gm.TELockServer(0, 11, 2, -1, gm.World.GetLocalPlayerId() + 1);
		Assert.Equal(gm.World.GetLocalPlayerId(), gm.lockedTileEntities[new Vector3i(0, 11, 2)]);
		InventoryUi.Key(KeyCode.R);
		Scene.Frames(6);
		Assert.True(gm.windowManager.IsWindowOpen(GUIWindowLoot.ID));
		// Closing the window releases the lock. A later E then shows the container after one
		// frame, with no new search wait.
		gm.windowManager.Close(GUIWindowLoot.ID);
		TileEntityLootContainer chest = (TileEntityLootContainer)gm.World.GetTileEntity(new Vector3i(0, 11, 2));
		Assert.Equal(InventoryUi.Stack("stoneAxe", 1), chest.items[1]);
		Assert.True(chest.items[0].IsEmpty());
		Assert.Empty(gm.lockedTileEntities);
		InventoryUi.Key(KeyCode.E);
		Scene.Frames(1);
		Assert.True(NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.LootContainer).gameObject.activeSelf);
	}

	[Fact]
	public void CrouchingSearchesLongerAndAnAttackCutsTheSearchOff()
	{
		GameManager gm = Scene.Start(false);
		InventoryUi ui = StationTests.PlaceAndLook(gm, "storageChest");
		EntityPlayer player = gm.World.GetLocalPlayer();
		player.Crouching = true;
		InventoryUi.Key(KeyCode.E);
		// Right after E the timer is almost full.
		Assert.InRange(ui.timer.fillAmount, 0.95f, 1f);
		// Crouched, 50 frames are not enough to finish, though the standing search was done within
		// 41.
		Scene.Frames(50);
		Assert.False(NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.LootContainer).gameObject.activeSelf);
		// One point of damage cancels the search, so the timer and the container both stay hidden.
		player.DamageEntity(1);
		Scene.Frames(20);
		Assert.False(NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Timer).gameObject.activeSelf);
		Assert.False(NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.LootContainer).gameObject.activeSelf);
	}

	[Fact]
	public void TheCampfireBurnsFuelAndCooksTheInputIntoTheOutputAfterTheRecipesTime()
	{
		GameManager gm = Scene.Start(false);
		InventoryUi ui = StationTests.PlaceAndLook(gm, "campfire");
		ui.bag.SetContent(new ItemStack[] { InventoryUi.Stack("wood", 3), InventoryUi.Stack("cookingPot", 1), InventoryUi.Stack("meat", 2) });
		InventoryUi.Key(KeyCode.E);
		Assert.True(gm.windowManager.IsWindowOpen(GUIWindowCampfire.ID));
		// Fuel, utensil and input each go to their own slot. One frame later the burning sprite's
		// fill is a number, not NaN.
		InventoryUi.Move(ui.bag, 0, ui.campfireFuel, 0);
		InventoryUi.Move(ui.bag, 1, ui.campfireUtensil, 0);
		InventoryUi.Move(ui.bag, 2, ui.campfireInput, 0);
		Scene.Frames(1);
		Assert.False(float.IsNaN(ui.campfireFuel.transform.parent.Find("sprItemBurning").GetComponent<UISprite>().fillAmount));
		TileEntityCampfire campfire = (TileEntityCampfire)gm.World.GetTileEntity(new Vector3i(0, 11, 2));
		// Meat with the pot selects the grilledMeat recipe.
		Assert.Equal("grilledMeat", campfire.GetCurrentRecipe().GetName());
		InventoryUi.Click(ui.campfireInput.transform.parent.Find("btnCook"));
		// The output is still empty 50 frames after Cook and holds one grilled meat by 80, so the
		// recipe's time falls between.
		Scene.Frames(50);
		Assert.True(campfire.GetOutput().IsEmpty());
		Scene.Frames(30);
		Assert.Equal(InventoryUi.Stack("grilledMeat", 1), campfire.GetOutput());
		Assert.Equal(InventoryUi.Stack("grilledMeat", 1), InventoryUi.Shown(ui.campfireOutput, 0));
		// One meat and one wood are used up: the input drops from 2 to 1 and the fuel from 3 to 2.
		Assert.Equal(InventoryUi.Stack("meat", 1), campfire.GetInput()[0]);
		Assert.Equal(InventoryUi.Stack("wood", 2), campfire.GetFuel()[0]);
	}

	[Fact]
	public void ACampfireWithoutFuelCooksNothing()
	{
		GameManager gm = Scene.Start(false);
		InventoryUi ui = StationTests.PlaceAndLook(gm, "campfire");
		ui.bag.SetContent(new ItemStack[] { InventoryUi.Stack("cookingPot", 1), InventoryUi.Stack("meat", 2) });
		InventoryUi.Key(KeyCode.E);
		InventoryUi.Move(ui.bag, 0, ui.campfireUtensil, 0);
		InventoryUi.Move(ui.bag, 1, ui.campfireInput, 0);
		InventoryUi.Click(ui.campfireInput.transform.parent.Find("btnCook"));
		// Even 100 frames, more than the fuelled run needed, cook nothing without fuel.
		Scene.Frames(100);
		TileEntityCampfire campfire = (TileEntityCampfire)gm.World.GetTileEntity(new Vector3i(0, 11, 2));
		Assert.False(campfire.isCooking);
		Assert.True(campfire.GetOutput().IsEmpty());
	}

	[Fact]
	public void ChoosingARecipeThatTheBagCannotMakeReturnsTheInputAndDropsWhatDoesNotFit()
	{
		GameManager gm = Scene.Start(false);
		InventoryUi ui = StationTests.PlaceAndLook(gm, "campfire");
		ui.bag.SetContent(new ItemStack[] { InventoryUi.Stack("cookingPot", 1), InventoryUi.Stack("meat", 2) });
		InventoryUi.Key(KeyCode.E);
		InventoryUi.Move(ui.bag, 0, ui.campfireUtensil, 0);
		InventoryUi.Move(ui.bag, 1, ui.campfireInput, 0);
		// Bag and belt are filled after the meat has moved. When the chosen recipe hands the input
		// back, there is no room, and the two meat land in the world as one dropped item.
		StationTests.Fill(ui.bag, "rock", 10, 16);
		StationTests.Fill(ui.belt, "rock", 10, Inventory.cSlotCount);
		InventoryUi.Click(InventoryUi.Row(ui.campfireInput.transform.parent.GetComponentInChildren<NGuiListCookableItems>(), "grilledMeat"));
		Assert.True(ui.campfireInput.IsItemStackEmpty());
		EntityItem dropped = (EntityItem)Object.FindObjectOfType(typeof(EntityItem));
		Assert.Equal(InventoryUi.Stack("meat", 2), dropped.itemStack);
	}

	[Fact]
	public void TheForgeMeltsMetalByWeightAndCastsTheMoldsTargetAndTakingTheMoldOutGivesTheMetalBack()
	{
		GameManager gm = Scene.Start(false);
		InventoryUi ui = StationTests.PlaceAndLook(gm, "forge");
		ui.bag.SetContent(new ItemStack[] { InventoryUi.Stack("wood", 2), InventoryUi.Stack("ironBarMold", 1), InventoryUi.Stack("scrapIron", 5) });
		InventoryUi.Key(KeyCode.E);
		Assert.True(gm.windowManager.IsWindowOpen(GUIWindowForge.ID));
		InventoryUi.Move(ui.bag, 0, ui.forgeFuel, 0);
		InventoryUi.Move(ui.bag, 1, ui.forgeMold, 0);
		InventoryUi.Move(ui.bag, 2, ui.forgeInput, 0);
		Scene.Frames(1);
		Assert.False(float.IsNaN(ui.forgeMold.transform.parent.Find("sprItemBurning").GetComponent<UISprite>().fillAmount));
		TileEntityForge forge = (TileEntityForge)gm.World.GetTileEntity(new Vector3i(0, 11, 2));
		// Five scrap iron give an input weight of 40, and the mold's target asks for 16.
		Assert.Equal(40, forge.GetInputWeight());
		Assert.Equal(16, forge.GetOutputWeight());
		// Within 65 frames one bar is cast.
		Scene.Frames(65);
		Assert.Equal(InventoryUi.Stack("ironBar", 1), forge.GetOutput());
		Assert.Equal(InventoryUi.Stack("ironBar", 1), InventoryUi.Shown(ui.forgeOutput, 0));
		// Taking the mold out clears the input weight to 0 and drops the remaining metal as scrap
		// iron.
		InventoryUi.Move(ui.forgeMold, 0, ui.bag, 1);
		Assert.Equal(0, forge.GetInputWeight());
		// The drop is matched by its item value, and its count is expected to be between 1 and 3.
		EntityItem metal = System.Array.Find(Object.FindObjectsOfType(typeof(EntityItem)), (Object o) => ((EntityItem)o).itemStack.itemValue.Equals(ItemClass.GetItem("scrapIron"))) as EntityItem;
		Assert.NotNull(metal);
		Assert.InRange(metal.itemStack.count, 1, 3);
	}
}
