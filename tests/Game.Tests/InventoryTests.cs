/*
 * Drives the inventory UI built by InventoryUi through simulated keys, clicks and presses, then
 * checks both the NGUI objects and the game state behind them. Each test starts a scene, builds
 * the UI, and usually opens the inventory with Tab before acting. Stacks move through the static
 * NGuiDragAndDropItemRoot.item, which holds whatever is dragged between two presses. Bag contents
 * are set on the grid itself, while the belt's contents are read back from the local player's
 * inventory, so several tests check that a grid change reaches the player.
 */
using UnityEngine;
using Xunit;

public class InventoryTests
{
	[Fact]
	public void TheInventoryKeyOpensTheBagWithTheCharacterTabAndTheTabsSwitch()
	{
		GameManager gm = Scene.Start(false);
		InventoryUi ui = InventoryUi.Build();
		InventoryUi.Key(KeyCode.Tab);
		// Tab opens the inventory as a modal window, with the Character tab shown beside the bag.
		Assert.True(gm.windowManager.IsModalWindowOpen());
		Assert.True(NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Bag).gameObject.activeSelf);
		Assert.True(NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Character).gameObject.activeSelf);
		InventoryUi.Click(ui.btnCrafting);
		// The crafting click is followed by one frame before the windows are checked; the later
		// tab clicks are checked at once, with no frame between.
		Scene.Frames(1);
		Assert.False(NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Character).gameObject.activeSelf);
		Assert.True(NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Crafting).gameObject.activeSelf);
		Assert.True(NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Bag).gameObject.activeSelf);
		// Only the crafting tab's label colour is checked, and only that it is no longer white.
		Assert.NotEqual(Color.white, ui.btnCrafting.Find("Label").GetComponent<UILabel>().color);
		InventoryUi.Click(ui.btnFriends);
		Assert.True(NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Friends).gameObject.activeSelf);
		Assert.False(NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Crafting).gameObject.activeSelf);
		InventoryUi.Click(ui.btnCharacter);
		Assert.True(NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Character).gameObject.activeSelf);
		// A second Tab closes the inventory and hides the bag together with the tab that was
		// shown.
		InventoryUi.Key(KeyCode.Tab);
		Assert.False(gm.windowManager.IsWindowOpen(GUIWindowInventory.ID));
		Assert.False(NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Bag).gameObject.activeSelf);
		Assert.False(NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Character).gameObject.activeSelf);
	}

	[Fact]
	public void TheBeltShowsThePlayersInventoryAndMarksTheHeldSlot()
	{
		GameManager gm = Scene.Start(false);
		InventoryUi ui = InventoryUi.Build();
		EntityPlayer player = gm.World.GetLocalPlayer();
		player.inventory.SetItem(2, InventoryUi.Stack("rock", 5));
		// Marking slot 2 as held is what makes holdingItem return the rock placed there.
		player.inventory.holdingItemIdx = 2;
		// One frame lets the belt redraw from the player's inventory before it is read.
		Scene.Frames(1);
		Assert.Equal(InventoryUi.Stack("rock", 5), InventoryUi.Shown(ui.belt, 2));
		Assert.Equal("rock", player.inventory.holdingItem.name);
		Assert.True(ui.belt.TransformHighlightSlot.gameObject.activeSelf);
		// The highlight's x offset is the slot index times 127, so slot 2 sits at 254.
		Assert.Equal(2 * 127f, ui.belt.TransformHighlightSlot.localPosition.x);
	}

	[Fact]
	public void AStackIsDraggedWholeOrOneAtATimeAndMovesToTheBeltsInventory()
	{
		GameManager gm = Scene.Start(false);
		InventoryUi ui = InventoryUi.Build();
		InventoryUi.Key(KeyCode.Tab);
		ui.bag.SetContent(new ItemStack[] { InventoryUi.Stack("rock", 7) });
		// A right press (-2) takes one item: the 7 rocks split into 1 dragged and 6 left in the
		// slot.
		InventoryUi.Press(InventoryUi.Slot(ui.bag, 0), -2);
		Assert.Equal(1, NGuiDragAndDropItemRoot.item.itemStack.count);
		Assert.Equal(InventoryUi.Stack("rock", 6), ui.bag.GetItemStack()[0]);
		// Dropping on the belt writes into the player's inventory, which is what the belt grid
		// shows.
		InventoryUi.Press(InventoryUi.Slot(ui.belt, 0), -1);
		Assert.Null(NGuiDragAndDropItemRoot.item);
		Assert.Equal(InventoryUi.Stack("rock", 1), gm.World.GetLocalPlayer().inventory.CloneItemStack()[0]);
		// A left press (-1) takes the whole remaining 6, leaving the bag slot empty.
		InventoryUi.Press(InventoryUi.Slot(ui.bag, 0), -1);
		Assert.Equal(6, NGuiDragAndDropItemRoot.item.itemStack.count);
		Assert.True(ui.bag.GetItemStack()[0].IsEmpty());
		// Dropping 6 onto the belt's 1 merges them to 7, both in the inventory and in the
		// displayed slot.
		InventoryUi.Press(InventoryUi.Slot(ui.belt, 0), -1);
		Assert.Equal(InventoryUi.Stack("rock", 7), gm.World.GetLocalPlayer().inventory.CloneItemStack()[0]);
		Assert.Equal(InventoryUi.Stack("rock", 7), InventoryUi.Shown(ui.belt, 0));
	}

	[Fact]
	public void ADroppedStackMergesWhenItFitsElseChangesPlacesWithTheSlotsStack()
	{
		Scene.Start(false);
		InventoryUi ui = InventoryUi.Build();
		InventoryUi.Key(KeyCode.Tab);
		ui.bag.SetContent(new ItemStack[] { InventoryUi.Stack("rock", 3), InventoryUi.Stack("rock", 5), InventoryUi.Stack("leatherHelmet", 1), InventoryUi.Stack("rock", 5) });
		// 3 rocks dropped on 5 make 8, which fits, so the drop merges and nothing stays dragged.
		InventoryUi.Press(InventoryUi.Slot(ui.bag, 0), -1);
		InventoryUi.Press(InventoryUi.Slot(ui.bag, 1), -1);
		Assert.Null(NGuiDragAndDropItemRoot.item);
		Assert.Equal(InventoryUi.Stack("rock", 8), ui.bag.GetItemStack()[1]);
		InventoryUi.Press(InventoryUi.Slot(ui.bag, 1), -1);
		// 8 rocks dropped on 5 would make 13, which does not fit, so the two stacks change places:
		// the slot takes the 8 and the 5 become the dragged stack.
		InventoryUi.Press(InventoryUi.Slot(ui.bag, 3), -1);
		Assert.Equal(InventoryUi.Stack("rock", 8), ui.bag.GetItemStack()[3]);
		Assert.Equal(InventoryUi.Stack("rock", 5), NGuiDragAndDropItemRoot.item.itemStack);
		// A different item does not merge: the dragged rocks take the helmet's slot and the helmet
		// is dragged instead.
		InventoryUi.Press(InventoryUi.Slot(ui.bag, 2), -1);
		Assert.Equal(InventoryUi.Stack("rock", 5), ui.bag.GetItemStack()[2]);
		Assert.Equal(InventoryUi.Stack("leatherHelmet", 1), NGuiDragAndDropItemRoot.item.itemStack);
	}

	[Fact]
	public void ShiftMovesAStackBetweenBagAndBeltAndKeepsWhatDoesNotFit()
	{
		GameManager gm = Scene.Start(false);
		InventoryUi ui = InventoryUi.Build();
		InventoryUi.Key(KeyCode.Tab);
		// Every belt slot starts with 9 rocks, leaving room for only one more in each.
		ItemStack[] belt = new ItemStack[Inventory.cSlotCount];
		for (int i = 0; i < belt.Length; i++)
		{
			belt[i] = InventoryUi.Stack("rock", 9);
		}
		ui.belt.SetContent(belt, false);
		ui.bag.SetContent(new ItemStack[] { InventoryUi.Stack("rock", 10) });
		// Held shift turns a press into a quick move to the grid linked through UiGridQuickTake;
		// the finally block takes shift out of the shared key set again even when an assertion
		// fails.
		Input.keysHeld.Add(KeyCode.LeftShift);
		try
		{
			InventoryUi.Press(InventoryUi.Slot(ui.bag, 0), -1);
			// Of the 10 rocks, 8 fit onto the belt and 2 stay in the bag; belt slot 0 goes from 9
			// to 10.
			Assert.Equal(InventoryUi.Stack("rock", 10), gm.World.GetLocalPlayer().inventory.CloneItemStack()[0]);
			Assert.Equal(InventoryUi.Stack("rock", 2), ui.bag.GetItemStack()[0]);
			// With the belt now full, a shift right press moves nothing, so the bag and its
			// display still hold 2 afterwards.
			InventoryUi.Press(InventoryUi.Slot(ui.bag, 0), -2);
		}
		finally
		{
			Input.keysHeld.Remove(KeyCode.LeftShift);
		}
		Assert.Equal(InventoryUi.Stack("rock", 2), ui.bag.GetItemStack()[0]);
		Assert.Equal(InventoryUi.Stack("rock", 2), InventoryUi.Shown(ui.bag, 0));
	}

	[Fact]
	public void AStackDroppedOutsideTheGridsFallsIntoTheWorld()
	{
		GameManager gm = Scene.Start(false);
		InventoryUi ui = InventoryUi.Build();
		InventoryUi.Key(KeyCode.Tab);
		ui.bag.SetContent(new ItemStack[] { InventoryUi.Stack("rock", 4) });
		InventoryUi.Press(InventoryUi.Slot(ui.bag, 0), -1);
		// The background carries NGuiDropDraggedItemInWorld, so a press there while a stack is
		// dragged drops it into the world.
		InventoryUi.Press(ui.background, -1);
		Assert.Null(NGuiDragAndDropItemRoot.item);
		// The dropped world entity keeps the whole stack of 4.
		EntityItem dropped = (EntityItem)Object.FindObjectOfType(typeof(EntityItem));
		Assert.Equal(InventoryUi.Stack("rock", 4), dropped.itemStack);
	}

	[Fact]
	public void ArmorGoesIntoItsOwnSlotOnlyAndTheOldPieceBackToTheBag()
	{
		GameManager gm = Scene.Start(false);
		InventoryUi ui = InventoryUi.Build();
		InventoryUi.Key(KeyCode.Tab);
		ItemStack helmet = InventoryUi.Stack("leatherHelmet", 1);
		ItemStack worn = new ItemStack(helmet.itemValue, 1);
		worn.itemValue.usetimes = 0;
		ui.bag.SetContent(new ItemStack[] { helmet, helmet });
		InventoryUi.Press(InventoryUi.Slot(ui.bag, 0), -1);
		// The chest slot rejects a helmet: it stays dragged and the chest stays empty.
		InventoryUi.Press(InventoryUi.Slot(ui.chest, 0), -1);
		Assert.NotNull(NGuiDragAndDropItemRoot.item);
		Assert.True(gm.World.GetLocalPlayer().equipment.GetSlotItem(EnumEquipmentSlot.Chest).Equals(ItemValue.None));
		// The head slot accepts the helmet and writes it into the player's equipment; the slot
		// then reports the expected protection percentages.
		InventoryUi.Press(InventoryUi.Slot(ui.head, 0), -1);
		Assert.Equal(helmet.itemValue, gm.World.GetLocalPlayer().equipment.GetSlotItem(EnumEquipmentSlot.Head));
		Assert.Equal(25, ui.head.GetPercentProtectionValue(EnumArmorTypes.Melee));
		Assert.Equal(10, ui.head.GetPercentProtectionValue(EnumArmorTypes.Bullet));
		// A second helmet dropped on the occupied head slot replaces the first, which goes back
		// into bag slot 0 (emptied by the first pick-up), so nothing stays dragged.
		InventoryUi.Press(InventoryUi.Slot(ui.bag, 1), -1);
		InventoryUi.Press(InventoryUi.Slot(ui.head, 0), -1);
		Assert.Null(NGuiDragAndDropItemRoot.item);
		Assert.Equal(helmet, ui.bag.GetItemStack()[0]);
		Assert.Equal(helmet, InventoryUi.Shown(ui.head, 0));
	}

	[Fact]
	public void AReplacedPieceThatFitsNowhereFallsToTheGroundWhole()
	{
		GameManager gm = Scene.Start(false);
		InventoryUi ui = InventoryUi.Build();
		InventoryUi.Key(KeyCode.Tab);
		ItemStack[] full = new ItemStack[16];
		for (int i = 0; i < full.Length; i++)
		{
			full[i] = InventoryUi.Stack("rock", 10);
		}
		ItemStack helmet = InventoryUi.Stack("leatherHelmet", 1);
		// Belt and bag are filled with full stacks of 10 so that no slot has room for the helmet
		// that gets replaced.
		ui.belt.SetContent(ItemStack.GetSlice(full, 0, Inventory.cSlotCount), false);
		full[0] = helmet;
		ui.bag.SetContent(full);
		// The helmet is equipped on both sides: in the player's equipment and in the head grid's
		// slot.
		gm.World.GetLocalPlayer().equipment.SetSlotItem(EnumEquipmentSlot.Head, helmet.itemValue);
		ui.head.SetItemInSlot(0, helmet);
		// Picking up the bag's helmet empties slot 0, which is then refilled with rocks so the bag
		// is full again.
		InventoryUi.Press(InventoryUi.Slot(ui.bag, 0), -1);
		ui.bag.SetItemInSlot(0, InventoryUi.Stack("rock", 10));
		// Dropping onto the head slot swaps the helmets; the old one fits nowhere and falls as a
		// world entity carrying its whole stack.
		InventoryUi.Press(InventoryUi.Slot(ui.head, 0), -1);
		EntityItem dropped = (EntityItem)Object.FindObjectOfType(typeof(EntityItem));
		Assert.Equal(helmet, dropped.itemStack);

		// A slot with no bag or belt beside it takes a piece, and drops the one that it replaces.
		GameObject slot = new GameObject("Bare");
		// The object is built inactive so the grid's fields are set before the component starts.
		slot.SetActive(false);
		slot.transform.parent = ui.head.transform.parent;
		NGuiInvGridEquipment bare = slot.AddComponent<NGuiInvGridEquipment>();
		bare.col = 1;
		bare.row = 1;
		bare.Slot = EnumEquipmentSlot.Chest;
		slot.SetActive(true);
		// The first add fills the empty slot and drops nothing; the second replaces that piece and
		// drops it, so the world holds this drop plus the earlier one, two entities.
		bare.OnItemAdded(0, helmet);
		bare.OnItemAdded(0, helmet);
		Assert.Equal(2, Object.FindObjectsOfType(typeof(EntityItem)).Length);
	}

	[Fact]
	public void ThePageButtonShowsTheNextPageOfTheBag()
	{
		Scene.Start(false);
		InventoryUi ui = InventoryUi.Build();
		InventoryUi.Key(KeyCode.Tab);
		// The bag is 4x2 over 2 pages, so index 9 is slot 1 of the second page (9 - 8).
		ItemStack[] content = new ItemStack[16];
		content[9] = InventoryUi.Stack("rock", 3);
		ui.bag.SetContent(content);
		// On the first page, slot 1 is index 1, which is empty.
		Assert.True(InventoryUi.Shown(ui.bag, 1).IsEmpty());
		InventoryUi.Click(ui.nextPage.transform);
		Assert.Equal(1, ui.bag.GetPage());
		Assert.Equal(InventoryUi.Stack("rock", 3), InventoryUi.Shown(ui.bag, 1));
		// A second click stays on page 1, the last page.
		InventoryUi.Click(ui.nextPage.transform);
		Assert.Equal(1, ui.bag.GetPage());
		// Slots are addressed by their position on the shown page, so slot 1 now picks up index 9.
		InventoryUi.Press(InventoryUi.Slot(ui.bag, 1), -1);
		Assert.True(ui.bag.GetItemStack()[9].IsEmpty());
	}

	[Fact]
	public void HoveringAStackShowsItsTooltipWhileTheInventoryIsOpen()
	{
		GameManager gm = Scene.Start(false);
		InventoryUi ui = InventoryUi.Build();
		gm.windowManager.Close(EnumNGUIWindow.Respawn.ToString());
		InventoryUi.Key(KeyCode.Tab);
		ui.bag.SetContent(new ItemStack[] { InventoryUi.Stack("leatherHelmet", 1) });
		GameObject item = NGuiDragAndDropContainer.GetDragAndDropItem(InventoryUi.Slot(ui.bag, 0).transform).gameObject;
		// Hover is simulated by setting the hovered object and sending OnHover; the popup is
		// checked only after 20 frames have run.
		UICamera.hoveredObject = item;
		UICamera.Notify(item, "OnHover", true);
		Scene.Frames(20);
		NGuiWdwInfoPopup popup = NGuiWdwInfoPopup.Instance;
		Assert.True(popup.gameObject.activeSelf);
		Assert.Equal("leatherHelmet", popup.uiHeader.text);
		// The content wraps each value in NGUI colour markup, matched here exactly as written.
		Assert.Contains("Gear Slot: [e9db68]Head[-]", popup.uiContent.text);
		Assert.Contains("Melee Protection: [e9db68]25%[-]", popup.uiContent.text);
		// Closing the inventory hides the popup as well.
		InventoryUi.Key(KeyCode.Tab);
		Assert.False(popup.gameObject.activeSelf);
	}

	[Fact]
	public void ActivatingAPickUpBlockPutsItsItemIntoTheBagOrTheBeltWhenTheBagIsFull()
	{
		GameManager gm = Scene.Start(false);
		InventoryUi ui = InventoryUi.Build();
		EntityPlayer player = gm.World.GetLocalPlayer();
		// The player stands above the origin column at height 11, and the rotation's x tilts the
		// view toward the plants placed ahead on z.
		player.position = new Vector3(0.5f, 11f, 0.5f);
		player.rotation = new Vector3(30f, 0f, 0f);
		gm.World.SetBlockRPC(new Vector3i(0, 11, 2), Block.GetBlockValue("grassPlant"));
		gm.World.SetBlockRPC(new Vector3i(0, 11, 3), Block.GetBlockValue("grassPlant"));
		Scene.Frames(1);
		InventoryUi.Key(KeyCode.E);
		// At a tilt of 30 the view meets the plant at z 2, which is removed, and its item lands in
		// bag slot 0.
		Assert.Equal("air", Scene.BlockAt(gm.World, 0, 11, 2));
		Assert.Equal(InventoryUi.Stack("grassPlant", 1), ui.bag.GetItemStack()[0]);
		ItemStack[] full = new ItemStack[16];
		for (int i = 0; i < full.Length; i++)
		{
			full[i] = InventoryUi.Stack("rock", 10);
		}
		ui.bag.SetContent(full);
		// With the bag full, a tilt of 20 aims at the plant at z 3, and its item goes to belt slot
		// 0 in the player's inventory.
		player.rotation = new Vector3(20f, 0f, 0f);
		InventoryUi.Key(KeyCode.E);
		Assert.Equal("air", Scene.BlockAt(gm.World, 0, 11, 3));
		Assert.Equal(InventoryUi.Stack("grassPlant", 1), player.inventory.CloneItemStack()[0]);
		gm.World.SetBlockRPC(new Vector3i(0, 11, 2), Block.GetBlockValue("stone"));
		player.rotation = new Vector3(30f, 0f, 0f);
		// Stone is not a pick-up block, so E leaves it in place.
		InventoryUi.Key(KeyCode.E);
		Assert.Equal("stone", Scene.BlockAt(gm.World, 0, 11, 2));
	}
}
