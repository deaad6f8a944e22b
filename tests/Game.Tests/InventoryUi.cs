/*
 * Builds in code the NGUI hierarchy that the inventory tests need, then simulates the pointer and
 * keys on it. Build creates every window under one inactive root, adds the components and sets
 * their inspector fields, and cross-links grids: bag and belt serve as each other's quick-take,
 * and the equipment slots are linked to both. It then activates the root and runs one frame, so
 * the components start with their fields already in place. Tests call Scene.Start, then Build,
 * then drive the UI through Key, Click and Press and read it back with Slot and Shown, all around
 * the static drag item that Build resets.
 */
using UnityEngine;

/// <summary>
/// The host's part: the inventory's NGUI objects as the scene's prefabs hold them, built under an
/// inactive UI root with their inspector fields set, then activated as the engine loads a scene; and
/// the pointer's and the keys' events.
/// </summary>
public class InventoryUi
{
	/// <summary>
	/// Carries NGuiDropDraggedItemInWorld: a press here while a stack is dragged drops it into the
	/// world.
	/// </summary>
	public GameObject background;

	/// <summary>
	/// 4 columns by 2 rows over 2 pages, so 8 slots are shown and 16 stacks are held.
	/// </summary>
	public NGuiInvGrid bag;

	/// <summary>
	/// One row of Inventory.cSlotCount slots showing the local player's inventory, with a highlight
	/// on the held slot.
	/// </summary>
	public NGuiInvGridQuickAccess belt;

	/// <summary>
	/// Head and chest equipment grids, each a single slot, made by Gear.
	/// </summary>
	public NGuiInvGridEquipment head;

	public NGuiInvGridEquipment chest;

	/// <summary>
	/// Moves the bag forward by PageAdd pages; the tests show it stops at the last page.
	/// </summary>
	public NGuiInvGridPageButton nextPage;

	public Transform btnCrafting;

	public Transform btnCharacter;

	public Transform btnFriends;

	public NGuiInvGridCrafting crafting;

	public NGuiInvGridCrafted crafted;

	public NGuiListCraftableItems recipes;

	public NGuiInvGridCreativeMenu creative;

	/// <summary>
	/// The same six-element array the creative grid receives as PageButtons.
	/// </summary>
	public Transform[] creativePages;

	public NGuiListItemGroup groups;

	public UICheckbox editGroup;

	public UIInput search;

	/// <summary>
	/// Quick-takes into the bag, and its transform is handed to the window manager.
	/// </summary>
	public NGuiInvGridLootContainer loot;

	public UISprite timer;

	public NGuiInvGridCampfire campfireFuel;

	public NGuiInvGridCampfire campfireInput;

	public NGuiInvGridCampfire campfireUtensil;

	public NGuiInvGridCampfire campfireOutput;

	public NGuiInvGridForge forgeFuel;

	public NGuiInvGridForge forgeInput;

	public NGuiInvGridForge forgeMold;

	public NGuiInvGridForge forgeOutput;

	public UISlider yaw;

	public UISlider health;

	public GameObject editMove;

	public NGuiWindowChat chat;

	public NGuiRadialMenu radial;

	public UIInput keypad;

	/// <summary>Builds the UI of a client start and runs its first frame.</summary>
	public static InventoryUi Build()
	{
		InventoryUi ui = new InventoryUi();
		// The dragged item is static and would otherwise carry over from an earlier test.
		NGuiDragAndDropItemRoot.item = null;
		GameObject root = new GameObject("UI Root");
		// While the root is inactive, added components do not start; they start when the root is
		// activated at the end, after every field is set.
		root.SetActive(false);
		UIRoot uiRoot = root.AddComponent<UIRoot>();
		root.AddComponent<NGUIWindowManager>();
		// The drag root is given the UI root's transform; its static item is what Press and the
		// tests check.
		InventoryUi.Child(root, "DragAndDrop").AddComponent<NGuiDragAndDropItemRoot>().UIRootTransform = root.transform;
		ui.background = InventoryUi.Child(root, "Background");
		ui.background.AddComponent<NGuiDropDraggedItemInWorld>();
		GameObject popup = InventoryUi.Child(root, "InfoPopup");
		NGuiWdwInfoPopup info = popup.AddComponent<NGuiWdwInfoPopup>();
		info.uiHeader = InventoryUi.Child(popup, "Header").AddComponent<UILabel>();
		info.uiContent = InventoryUi.Child(popup, "Content").AddComponent<UILabel>();
		info.uiBackground = InventoryUi.Child(popup, "Background").AddComponent<UISprite>();
		info.uiDivider = InventoryUi.Child(popup, "Divider").AddComponent<UISprite>();
		info.uiRoot = uiRoot;

		GameObject bagWindow = InventoryUi.Child(root, "Bag");
		ui.bag = InventoryUi.Child(bagWindow, "InvGridBag").AddComponent<NGuiInvGrid>();
		ui.bag.col = 4;
		ui.bag.row = 2;
		ui.bag.numPages = 2;
		ui.nextPage = InventoryUi.Child(bagWindow, "NextPage").AddComponent<NGuiInvGridPageButton>();
		ui.nextPage.PageAdd = 1;
		GameObject tabs = InventoryUi.Child(bagWindow, "Tabs");
		NGuiInventoryMenu menu = tabs.AddComponent<NGuiInventoryMenu>();
		// Each tab button is wired to the menu and also kept on ui so tests can click it.
		menu.btnCrafting = ui.btnCrafting = InventoryUi.Button(tabs, "Crafting");
		menu.btnCharacter = ui.btnCharacter = InventoryUi.Button(tabs, "Character");
		menu.btnFriends = ui.btnFriends = InventoryUi.Button(tabs, "Friends");

		GameObject toolbelt = InventoryUi.Child(root, "Toolbelt");
		ui.belt = toolbelt.AddComponent<NGuiInvGridQuickAccess>();
		ui.belt.col = Inventory.cSlotCount;
		ui.belt.row = 1;
		ui.belt.TransformHighlightSlot = InventoryUi.Child(toolbelt, "Highlight").transform;
		// Each grid quick-takes into the other, so a shift press on either one sends the stack
		// across.
		ui.bag.UiGridQuickTake = ui.belt;
		ui.belt.UiGridQuickTake = ui.bag;

		GameObject gear = InventoryUi.Child(InventoryUi.Child(root, "Character"), "Gear");
		ui.head = InventoryUi.Gear(gear, EnumEquipmentSlot.Head, ui);
		ui.chest = InventoryUi.Gear(gear, EnumEquipmentSlot.Chest, ui);

		GameObject crafting = InventoryUi.Child(root, "Crafting");
		NGuiInvGridCrafting craftingGrid = ui.crafting = InventoryUi.Child(crafting, "InvGridCrafting").AddComponent<NGuiInvGridCrafting>();
		craftingGrid.col = 3;
		craftingGrid.row = 3;
		// The crafted grid is reached through the crafting grid's CraftedGrid transform, and
		// ui.crafted is read back from that transform.
		craftingGrid.CraftedGrid = InventoryUi.Child(crafting, "InvGridCrafted").AddComponent<NGuiInvGridCrafted>().transform;
		ui.crafted = craftingGrid.CraftedGrid.GetComponent<NGuiInvGridCrafted>();
		ui.crafted.col = 1;
		ui.crafted.row = 1;
		GameObject recipes = InventoryUi.Child(crafting, "RecipeList");
		NGuiListCraftableItems recipeList = ui.recipes = recipes.AddComponent<NGuiListCraftableItems>();
		// The recipe list gets a row prefab from ListRows plus the transforms of the crafting
		// grid, bag and belt.
		recipeList.prefabListItem = InventoryUi.ListRows(recipes);
		recipeList.InvGridCraftingGrid = craftingGrid.transform;
		recipeList.InvGridBag = ui.bag.transform;
		recipeList.InvGridQuickAccess = ui.belt.transform;
		craftingGrid.RecipeList = recipes.transform;
		craftingGrid.btnCraft = InventoryUi.Button(crafting, "Craft");
		craftingGrid.sprPreview = InventoryUi.Child(crafting, "Preview").AddComponent<UISprite>().transform;
		craftingGrid.sprPreviewFilled = InventoryUi.Child(crafting, "PreviewFilled").AddComponent<UISprite>().transform;
		craftingGrid.sprPreviewPercentage = InventoryUi.Child(crafting, "PreviewPercentage").AddComponent<UISprite>().transform;
		craftingGrid.lblTimeValue = InventoryUi.Child(crafting, "Time").AddComponent<UILabel>().transform;
		craftingGrid.lblCountValue = InventoryUi.Child(crafting, "Count").AddComponent<UILabel>().transform;
		craftingGrid.lblOutput = InventoryUi.Child(crafting, "Output").AddComponent<UILabel>().transform;
		// Friends is a bare object with no components; the tab test only checks that it becomes
		// active.
		InventoryUi.Child(root, "Friends");

		GameObject creative = InventoryUi.Child(root, "CreativeMenu");
		ui.creative = InventoryUi.Child(creative, "InvGridItems").AddComponent<NGuiInvGridCreativeMenu>();
		ui.creative.col = 4;
		ui.creative.row = 2;
		// Six page buttons, kept on ui and given to the creative grid as one shared array.
		ui.creativePages = ui.creative.PageButtons = new Transform[] { InventoryUi.Button(creative, "Page1"), InventoryUi.Button(creative, "Page2"), InventoryUi.Button(creative, "Page3"), InventoryUi.Button(creative, "Page4"), InventoryUi.Button(creative, "Page5"), InventoryUi.Button(creative, "Page6") };
		GameObject groups = InventoryUi.Child(creative, "ListGroups");
		ui.groups = groups.AddComponent<NGuiListItemGroup>();
		ui.groups.prefabListItem = InventoryUi.ListRows(groups);
		ui.editGroup = InventoryUi.Child(creative, "EditGroup").AddComponent<UICheckbox>();
		GameObject search = InventoryUi.Child(creative, "Search");
		ui.search = search.AddComponent<UIInput>();
		NGuiEdtItemFulltextSearch fulltextSearch = search.AddComponent<NGuiEdtItemFulltextSearch>();
		fulltextSearch.invGridCreativeMenu = ui.creative.transform;
		fulltextSearch.lstGroups = groups.transform;

		GameObject lootWindow = InventoryUi.Child(root, "LootContainer");
		ui.loot = InventoryUi.Child(lootWindow, "InvGridLootContainer").AddComponent<NGuiInvGridLootContainer>();
		ui.loot.UiGridQuickTake = ui.bag;
		// The window manager holds the loot grid's transform.
		root.GetComponent<NGUIWindowManager>().NGuiInvGridLootContainer = ui.loot.transform;
		InventoryUi.Child(InventoryUi.Child(lootWindow, "ButtonTakeAll"), "Label").AddComponent<UILabel>().text = "Take All";
		InventoryUi.Labels(lootWindow, "Title/UILabel");
		GameObject timerWindow = InventoryUi.Child(root, "Timer");
		ui.timer = InventoryUi.Child(timerWindow, "Sprite").AddComponent<UISprite>();
		InventoryUi.Labels(timerWindow, "Title/UILabel", "UILabelTimeLeft");

		GameObject campfire = InventoryUi.Child(root, "Campfire");
		// Campfire and forge are deactivated on their own, so they stay inactive when the root is
		// activated and their grids do not start with it.
		campfire.SetActive(false);
		ui.campfireFuel = InventoryUi.Station<NGuiInvGridCampfire>(campfire, "InvFuel", 3, 1);
		ui.campfireInput = InventoryUi.Station<NGuiInvGridCampfire>(campfire, "InvInput", 2, 2);
		// Only the campfire's input grid gets a GridPanel/UIGrid child of its own as its grid
		// transform.
		ui.campfireInput.grid = InventoryUi.Child(InventoryUi.Child(ui.campfireInput.gameObject, "GridPanel"), "UIGrid").transform;
		ui.campfireInput.grid.gameObject.AddComponent<UIGrid>();
		ui.campfireUtensil = InventoryUi.Station<NGuiInvGridCampfire>(campfire, "InvUtensil", 1, 1);
		ui.campfireOutput = InventoryUi.Station<NGuiInvGridCampfire>(campfire, "InvOutput", 1, 1);
		ui.campfireInput.GridType = EnumCampfireGridType.Input;
		ui.campfireUtensil.GridType = EnumCampfireGridType.Utensil;
		ui.campfireOutput.GridType = EnumCampfireGridType.Output;
		NGuiListCookableItems cookable = InventoryUi.Child(campfire, "ListCookable").AddComponent<NGuiListCookableItems>();
		cookable.prefabListItem = InventoryUi.ListRows(cookable.gameObject);
		cookable.InvGridBag = ui.bag.transform;
		cookable.InvGridQuickAccess = ui.belt.transform;
		cookable.InvGridCraftingGrid = ui.campfireInput.transform;
		cookable.InvGridUtensil = ui.campfireUtensil.transform;
		InventoryUi.Button(campfire, "btnCook");
		InventoryUi.Labels(campfire, "Background/TextureLit", "Background/TextureNotLit", "fuelGlobalTimer/lblFuel", "lblInput", "lblUtensil", "lblOutput", "lblTime", "lblCount");
		// These Find calls rely on Labels above having made lblTime and lblCount; run before it,
		// they would return null.
		ui.campfireOutput.lblTimeValue = campfire.transform.Find("lblTime");
		ui.campfireOutput.lblCountValue = campfire.transform.Find("lblCount");
		InventoryUi.Sprites(campfire, "sprItemBurning", "sprPreview", "sprPreviewFilled", "sprPreviewPercentage");

		GameObject forge = InventoryUi.Child(root, "Forge");
		forge.SetActive(false);
		ui.forgeFuel = InventoryUi.Station<NGuiInvGridForge>(forge, "InvFuel", 3, 1);
		ui.forgeInput = InventoryUi.Station<NGuiInvGridForge>(forge, "InvInput", 3, 1);
		ui.forgeMold = InventoryUi.Station<NGuiInvGridForge>(forge, "InvMold", 1, 1);
		ui.forgeOutput = InventoryUi.Station<NGuiInvGridForge>(forge, "InvOutput", 1, 1);
		ui.forgeInput.GridType = EnumForgeGridType.Input;
		ui.forgeMold.GridType = EnumForgeGridType.Mold;
		ui.forgeOutput.GridType = EnumForgeGridType.Output;
		InventoryUi.Labels(forge, "Background/TextureLit", "Background/TextureNotLit", "lblFuel", "lblInput", "lblMetalType", "lblMold", "lblOutput");
		InventoryUi.Sprites(forge, "sprItemBurning", "sprPreview", "sprPreviewFilled", "sprPreviewPercentage");

		GameObject editor = InventoryUi.Child(root, "EditEntity");
		ui.yaw = InventoryUi.Child(editor, "sldYaw").AddComponent<UISlider>();
		ui.health = InventoryUi.Child(editor, "sldHealth").AddComponent<UISlider>();
		InventoryUi.Labels(editor, "lblYawDegree", "lblHealthValue", "lblEntityName");
		InventoryUi.Button(editor, "btnDeleteEntity");
		InventoryUi.Button(editor, "btnClose");
		ui.editMove = InventoryUi.Child(editor, "chkMove");
		ui.editMove.AddComponent<UICheckbox>();
		ui.editMove.AddComponent<NGuiEditEntityMove>();

		GameObject chat = InventoryUi.Child(root, "Chat");
		ui.chat = chat.AddComponent<NGuiWindowChat>();
		ui.chat.chatOutput = InventoryUi.Child(chat, "Output").AddComponent<UITextList>();
		ui.chat.chatOutputLabel = ui.chat.chatOutput.gameObject.AddComponent<UILabel>();
		ui.chat.chatInput = InventoryUi.Child(chat, "Input").AddComponent<UIInput>();
		ui.chat.chatInput.label = InventoryUi.Child(ui.chat.chatInput.gameObject, "Label").AddComponent<UILabel>();
		// Submitting the chat input calls the chat window's OnChatInput.
		EventDelegate.Add(ui.chat.chatInput.onSubmit, ui.chat.OnChatInput);
		ui.chat.chatOutputBG = InventoryUi.Child(chat, "Background").transform;
		ui.chat.chatChannel = InventoryUi.Child(chat, "Channel").transform;
		ui.chat.chatOutputScrollbar = InventoryUi.Child(chat, "Scrollbar").transform;
		ui.chat.chatOutputScrollbar.gameObject.AddComponent<UIScrollBar>();
		GameObject respawn = InventoryUi.Child(root, "Respawn");
		InventoryUi.Labels(respawn, "lblTitle", "lblInfo");
		InventoryUi.Button(respawn, "btnSpawnNearBedroll").gameObject.AddComponent<UIButton>();
		InventoryUi.Button(respawn, "btnSpawnOnBedroll").gameObject.AddComponent<UIButton>();
		GameObject radial = InventoryUi.Child(root, "RadialMenu");
		ui.radial = radial.AddComponent<NGuiRadialMenu>();
		ui.radial.Buttons = new Transform[] { InventoryUi.Button(radial, "Button0"), InventoryUi.Button(radial, "Button1"), InventoryUi.Button(radial, "Button2"), InventoryUi.Button(radial, "Button3") };
		GameObject keypad = InventoryUi.Child(root, "Keypad");
		ui.keypad = InventoryUi.Child(keypad, "Input").AddComponent<UIInput>();
		// Submitting the keypad input calls OnCodeInput on the keypad's NGuiKeypad.
		EventDelegate.Add(ui.keypad.onSubmit, keypad.AddComponent<NGuiKeypad>().OnCodeInput);
		InventoryUi.Child(root, "TitleMenu");

		// Activating the root enables everything under it except the campfire and forge subtrees;
		// one frame then runs so Build returns a UI already past its first frame.
		root.SetActive(true);
		Scene.Frames(1);
		return ui;
	}

	private static NGuiInvGridEquipment Gear(GameObject _parent, EnumEquipmentSlot _slot, InventoryUi _ui)
	{
		// The grid's object is named after its slot, such as Head; the bag and belt transforms are
		// where a replaced piece goes, and when neither has room the piece falls into the world,
		// as the tests check.
		NGuiInvGridEquipment grid = InventoryUi.Child(_parent, _slot.ToString()).AddComponent<NGuiInvGridEquipment>();
		grid.col = 1;
		grid.row = 1;
		grid.Slot = _slot;
		grid.InvGridBag = _ui.bag.transform;
		grid.InvGridQuickAccess = _ui.belt.transform;
		return grid;
	}

	/// <summary>A grid of a campfire or a forge window.</summary>
	private static T Station<T>(GameObject _window, string _name, int _col, int _row) where T : NGuiInvGrid
	{
		// Station grids get only their size; unlike Gear, nothing links them to the bag or belt.
		T grid = InventoryUi.Child(_window, _name).AddComponent<T>();
		grid.col = _col;
		grid.row = _row;
		return grid;
	}

	/// <summary>A label at each path (parents made as needed).</summary>
	private static void Labels(GameObject _parent, params string[] _paths)
	{
		foreach (string path in _paths)
		{
			InventoryUi.Path(_parent, path).AddComponent<UILabel>();
		}
	}

	private static void Sprites(GameObject _parent, params string[] _paths)
	{
		foreach (string path in _paths)
		{
			InventoryUi.Path(_parent, path).AddComponent<UISprite>();
		}
	}

	private static GameObject Path(GameObject _parent, string _path)
	{
		// Each name is looked up among the current object's direct children and created when
		// missing, so parents are shared: "Background/TextureLit" then "Background/TextureNotLit"
		// give one Background holding two children.
		foreach (string name in _path.Split('/'))
		{
			Transform child = _parent.transform.Find(name);
			_parent = (child != null) ? child.gameObject : InventoryUi.Child(_parent, name);
		}
		return _parent;
	}

	/// <summary>The rows' panel of a list, and the prefab of a row.</summary>
	private static Transform ListRows(GameObject _list)
	{
		// The list gets a GridPanel/UIGrid child, which is where Row looks for rows.
		InventoryUi.Child(InventoryUi.Child(_list, "GridPanel"), "UIGrid").AddComponent<UIGrid>();
		// The row prefab is a separate top-level object, outside the list and the UI root, with a
		// collider, a checkbox and a Label child.
		GameObject row = new GameObject("ListItem");
		row.AddComponent<BoxCollider>();
		row.AddComponent<UICheckbox>();
		InventoryUi.Child(row, "Label").AddComponent<UILabel>();
		return row.transform;
	}

	/// <summary>The row of the list that shows the text.</summary>
	public static Transform Row(NGuiList _list, string _text)
	{
		// Rows are checked in child order by label prefix, so the first row whose text begins with
		// _text wins, and null comes back when none does.
		foreach (Transform row in _list.transform.Find("GridPanel/UIGrid"))
		{
			if (row.Find("Label").GetComponent<UILabel>().text.StartsWith(_text))
			{
				return row;
			}
		}
		return null;
	}

	/// <summary>Drags the whole stack of one slot onto another.</summary>
	public static void Move(NGuiInvGrid _from, int _fromSlot, NGuiInvGrid _to, int _toSlot)
	{
		// Two left presses: the first picks up the whole stack and the second drops it; if the
		// target holds a stack that does not merge, the two change places and that stack stays
		// dragged.
		InventoryUi.Press(InventoryUi.Slot(_from, _fromSlot), -1);
		InventoryUi.Press(InventoryUi.Slot(_to, _toSlot), -1);
	}

	private static GameObject Child(GameObject _parent, string _name)
	{
		GameObject go = new GameObject(_name);
		// The child is placed through its transform, so it is active in the hierarchy only while
		// its parents are.
		go.transform.parent = _parent.transform;
		return go;
	}

	private static Transform Button(GameObject _parent, string _name)
	{
		GameObject button = InventoryUi.Child(_parent, _name);
		// Each button gets an NGuiButtonOnClickHandler and a Label child, whose colour the tab
		// test reads.
		button.AddComponent<NGuiButtonOnClickHandler>();
		InventoryUi.Child(button, "Label").AddComponent<UILabel>();
		return button.transform;
	}

	/// <summary>The key goes down for the next frame, which runs.</summary>
	public static void Key(KeyCode _key)
	{
		// Key returns after that frame has run, so a test can check the effect straight away, as
		// the Tab checks do.
		Input.keysDown.Add(_key);
		Scene.Frames(1);
	}

	public static void Click(Transform _t)
	{
		// OnClick is sent straight to the object without running a frame; a test that needs the UI
		// to update runs Scene.Frames itself.
		UICamera.Notify(_t.gameObject, "OnClick", null);
	}

	/// <summary>
	/// A press of the button (-1 left, -2 right) on the object, as the pointer over it gives it: on a
	/// slot, its item takes the press unless an item is dragged, when the slots take the pointer.
	/// </summary>
	public static void Press(GameObject _go, int _button)
	{
		NGuiDragAndDropItem item = NGuiDragAndDropContainer.GetDragAndDropItem(_go.transform);
		// With nothing dragged, a press on a filled slot goes to its item so the item is picked
		// up; while a stack is dragged, the press goes to the slot itself, which takes the drop;
		// an empty slot gets the press in either case.
		if (NGuiDragAndDropItemRoot.item == null && item != null)
		{
			_go = item.gameObject;
		}
		// The touch ID carries the button, -1 or -2, which decides between taking the whole stack
		// and taking one item.
		UICamera.currentTouchID = _button;
		UICamera.hoveredObject = _go;
		// Down and up are sent back to back, with no frame in between.
		UICamera.Notify(_go, "OnPress", true);
		UICamera.Notify(_go, "OnPress", false);
	}

	public static GameObject Slot(NGuiInvGrid _grid, int _slot)
	{
		// Slots are children named Slot0, Slot1 and so on under the grid's grid transform,
		// numbered on the shown page; a name that is not found makes Find return null, and reading
		// gameObject from it throws NullReferenceException.
		return _grid.grid.Find("Slot" + _slot).gameObject;
	}

	/// <summary>The stack that the slot shows, or empty.</summary>
	public static ItemStack Shown(NGuiInvGrid _grid, int _slot)
	{
		NGuiDragAndDropItem item = NGuiDragAndDropContainer.GetDragAndDropItem(InventoryUi.Slot(_grid, _slot).transform);
		// An empty slot has no drag item, and ItemStack.Empty is returned in its place.
		return item == null ? ItemStack.Empty : item.itemStack;
	}

	public static ItemStack Stack(string _name, int _count)
	{
		// The item is looked up by name, and tests compare these stacks with Assert.Equal against
		// grid and inventory contents.
		return new ItemStack(ItemClass.GetItem(_name), _count);
	}
}
