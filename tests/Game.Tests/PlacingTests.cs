/*
 * Runs the client's placing, radial-menu and keypad flows through Scene and InventoryUi, then
 * checks the world's blocks and tile entities. Hold puts the local player at a fixed spot and
 * angle with a stack in belt slot 0, and runs one frame so that pose and slot take effect.
 * PlaceChest builds on Hold: a right click puts a chest at (0,11,2). Radial and TypeCode each
 * drive one UI step and read back button labels or printed text. The tests call them in the order
 * a player would: open the menu, click a button by its index, then type.
 */
using UnityEngine;
using Xunit;

public class PlacingTests
{
	/// <summary>The local player holds the block on the belt and looks down at the ground two blocks north, or east at yaw 90; a frame moves it there.</summary>
	private static EntityPlayer Hold(GameManager _gm, string _block, int _count, float _yaw)
	{
		EntityPlayer player = _gm.World.GetLocalPlayer();
		// The player stands at the centre of column (0,0), one block above the dirt at y 10. The
		// tests show where the held block lands: yaw 0 puts it at (0,11,2) and yaw 90 at (2,11,0).
		player.position = new Vector3(0.5f, 11f, 0.5f);
		player.rotation = new Vector3(45f, _yaw, 0f);
		player.inventory.SetItem(0, ItemClass.GetItem(_block), _count);
		// Without this frame the new pose and belt stack would not yet be in use when the next key
		// press arrives.
		Scene.Frames(1);
		return player;
	}

	/// <summary>A client start with the UI and a chest placed from the belt, which the player looks at.</summary>
	private static SecureTileEntity PlaceChest(GameManager _gm)
	{
		PlacingTests.Hold(_gm, "storageChest", 1, 0f);
		// Mouse1 is the right mouse button, the use key that places the held block.
		InventoryUi.Key(KeyCode.Mouse1);
		// This is the spot that Hold aims at with yaw 0.
		return (SecureTileEntity)_gm.World.GetTileEntity(new Vector3i(0, 11, 2));
	}

	/// <summary>Q opens the radial menu: the labels of its shown buttons.</summary>
	private static string Radial(InventoryUi _ui)
	{
		InventoryUi.Key(KeyCode.Q);
		// Only active buttons are joined, in their order in Buttons. With none active the result
		// is the empty string, which the last check of the radial test expects.
		Transform[] shown = System.Array.FindAll(_ui.radial.Buttons, (Transform b) => b.gameObject.activeSelf);
		return string.Join(",", System.Array.ConvertAll(shown, (Transform b) => b.Find("Label").GetComponent<UILabel>().text));
	}

	/// <summary>The code typed into the keypad and submitted; what the game printed.</summary>
	private static string TypeCode(InventoryUi _ui, string _code)
	{
		_ui.keypad.text = _code;
		// Submit runs inside Scene.Output, so whatever is printed while the code is checked, such
		// as the wrong-code key, comes back as the result.
		return Scene.Output(_ui.keypad.Submit);
	}

	[Fact]
	public void UsingAHeldBlockPlacesItAgainstTheFaceLookedAtWhereItsRuleAllows()
	{
		GameManager gm = Scene.Start(false);
		InventoryUi ui = InventoryUi.Build();
		// The dirt under the target is swapped for stone, so the plant is refused: the spot stays
		// air and both items stay on the belt.
		gm.World.SetBlockRPC(new Vector3i(0, 10, 2), Block.GetBlockValue("stone"));
		EntityPlayer player = PlacingTests.Hold(gm, "grassPlant", 2, 0f);
		InventoryUi.Key(KeyCode.Mouse1);
		Assert.Equal("air", Scene.BlockAt(gm.World, 0, 11, 2));
		Assert.Equal(2, player.inventory.CloneItemStack()[0].count);

		// The chest is allowed on stone and takes one of the two items, which the belt's shown
		// slot then reflects.
		PlacingTests.Hold(gm, "storageChest", 2, 0f);
		InventoryUi.Key(KeyCode.Mouse1);
		Assert.Equal("storageChest", Scene.BlockAt(gm.World, 0, 11, 2));
		// The placer becomes the owner, looked up by the id that the authenticator holds for the
		// player's name.
		Assert.True(((SecureTileEntity)gm.World.GetTileEntity(new Vector3i(0, 11, 2))).IsOwner(SingletonMonoBehaviour<Authenticator>.Instance.GetPlayerId(player.EntityName)));
		Assert.Equal(InventoryUi.Stack("storageChest", 1), InventoryUi.Shown(ui.belt, 0));

		// With yaw 90 the block goes to (2,11,0). It carries damage 2, and placing the single item
		// leaves slot 0 empty.
		PlacingTests.Hold(gm, "spikesStage2", 1, 90f);
		InventoryUi.Key(KeyCode.Mouse1);
		Assert.Equal("spikesStage2", Scene.BlockAt(gm.World, 2, 11, 0));
		Assert.Equal(2, gm.World.GetBlock(2, 11, 0).damage);
		Assert.True(player.inventory.CloneItemStack()[0].IsEmpty());
	}

	[Fact]
	public void TheRadialMenuOffersTheEnabledCommandsOfTheBlockLookedAtAndRunsTheOneClicked()
	{
		GameManager gm = Scene.Start(false);
		InventoryUi ui = InventoryUi.Build();
		SecureTileEntity chest = PlacingTests.PlaceChest(gm);
		// With the chest looked at, three commands are shown, and Buttons[1] is the second one,
		// lock.
		Assert.Equal("Search,lock,keypad", PlacingTests.Radial(ui));
		InventoryUi.Click(ui.radial.Buttons[1]);
		// The click runs the command and closes the menu in both the window manager and the NGUI
		// layer.
		Assert.True(chest.IsLocked());
		Assert.False(gm.windowManager.IsWindowOpen(GUIWindowRadialMenu.ID));
		Assert.False(NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.RadialMenu).gameObject.activeSelf);
		// Once the chest is locked, the same slot reads unlock, so a second click on index 1
		// toggles the lock back.
		Assert.Equal("Search,unlock,keypad", PlacingTests.Radial(ui));
		InventoryUi.Click(ui.radial.Buttons[1]);
		Assert.False(chest.IsLocked());
		// Pitch -45 looks up at empty air, so there is no block to offer commands for.
		gm.World.GetLocalPlayer().rotation = new Vector3(-45f, 0f, 0f);
		Assert.Equal(string.Empty, PlacingTests.Radial(ui));
	}

	[Fact]
	public void TheOwnerSetsTheKeypadsCodeWhichLetsInAnotherPlayerWhoTypesIt()
	{
		GameManager gm = Scene.Start(false);
		InventoryUi ui = InventoryUi.Build();
		SecureTileEntity chest = PlacingTests.PlaceChest(gm);
		PlacingTests.Radial(ui);
		// Lock first; on the next open, index 2 is keypad, which opens the keypad window. A
		// submitted code sets the password and closes that window.
		InventoryUi.Click(ui.radial.Buttons[1]);
		PlacingTests.Radial(ui);
		InventoryUi.Click(ui.radial.Buttons[2]);
		Assert.True(NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Keypad).gameObject.activeSelf);
		PlacingTests.TypeCode(ui, "1234");
		Assert.False(NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Keypad).gameObject.activeSelf);
		Assert.True(chest.HasPassword());

		// Another player takes the client.
		SingletonMonoBehaviour<Authenticator>.Instance.AddPlayer("Dora", "444444");
		// Renaming the local player makes the same client act as the new, non-owning player.
		gm.World.GetLocalPlayer().EntityName = "Dora";
		InventoryUi.Key(KeyCode.E);
		// The locked chest refuses a non-owner, so E opens no loot.
		Assert.False(gm.windowManager.IsWindowOpen(GUIWindowLoot.ID));
		// A non-owner is offered no lock command, so keypad moves up to index 1.
		Assert.Equal("Search,keypad", PlacingTests.Radial(ui));
		InventoryUi.Click(ui.radial.Buttons[1]);
		// A wrong code prints the wrong-code key and adds nobody to the allowed users.
		Assert.Contains("ttKeypadWrongCode", PlacingTests.TypeCode(ui, "9999"));
		Assert.False(chest.IsUserAllowed("444444"));
		PlacingTests.Radial(ui);
		InventoryUi.Click(ui.radial.Buttons[1]);
		PlacingTests.TypeCode(ui, "1234");
		// The right code adds the new player's id to the allowed users, after which E opens the
		// loot.
		Assert.True(chest.IsUserAllowed("444444"));
		InventoryUi.Key(KeyCode.E);
		Assert.True(gm.windowManager.IsWindowOpen(GUIWindowLoot.ID));
	}
}
