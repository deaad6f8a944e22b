/*
 * Loot container grid that keeps its slots in step with a container tile entity in both
 * directions. It listens for changes to the container and copies them into the slots. Item moves
 * made by the player are written back to the container, which then ignores server updates until
 * the grid is detached. It also handles "take all", by button or by key, and closes the loot
 * window once everything has been moved.
 */
using System;
using System.Collections;
using UnityEngine;

public class NGuiInvGridLootContainer : NGuiInvGrid, ITileEntityChangedListener
{
	protected override void Awake()
	{
		base.Awake();
		this.isClosing = false;
		this.gameManager = (UnityEngine.Object.FindObjectOfType(typeof(GameManager)) as GameManager);
		this.windowTransform = base.transform.parent.transform;
		string str = this.windowTransform.FindChild("ButtonTakeAll/Label").GetComponent<UILabel>().text;
		// Appends the bound key to the localized button label in quotes. This is the same input
		// slot that Update polls.
		str = string.Format("{0}  '{1}'", Localization.Get(str), CustomInputs.Instance.inputKey[11].ToString());
		this.windowTransform.FindChild("ButtonTakeAll/Label").GetComponent<UILabel>().text = str;
	}

	public void SetTileEntityLootContainer(string _lootContainerName, TileEntityLootContainer _te)
	{
		// A null container detaches the grid. The container stops ignoring server updates and this
		// grid is removed from its listeners. GUIWindowLoot.OnClose uses this path.
		if (_te == null)
		{
			if (this.lootContainer != null)
			{
				this.lootContainer.IgnoreServerUpdates(false);
				this.lootContainer.listeners.Remove(this);
			}
			return;
		}
		this.lootContainer = _te;
		this.lootContainer.listeners.Add(this);
		base.col = this.lootContainer.GetContainerSize().x;
		base.row = this.lootContainer.GetContainerSize().y;
		// Sets maxPerLine to the column count so that the slots wrap into the container's grid
		// shape.
		this.uiGrid.maxPerLine = base.col;
		this.createSlots();
		base.SetContent(this.lootContainer.GetItems());
		Transform titleLabel = this.windowTransform.Find("Title/UILabel");
		if (titleLabel != null && titleLabel.GetComponent<UILabel>() != null)
		{
			titleLabel.GetComponent<UILabel>().text = _lootContainerName;
		}
		this.ResizeBackground();
	}

	/// <summary>
	/// Resizes the background to fit the grid and places the grid, button and title. It returns
	/// without changes if any of the four children is missing.
	/// </summary>
	protected void ResizeBackground()
	{
		Transform background = this.windowTransform.Find("Background/Sprite");
		Transform gridTransform = this.windowTransform.Find("InvGridLootContainer");
		Transform buttonTakeAll = this.windowTransform.Find("ButtonTakeAll");
		Transform title = this.windowTransform.Find("Title");
		if (background == null || gridTransform == null || buttonTakeAll == null || title == null)
		{
			return;
		}
		int padding = 32;
		// For example, with 5 columns, 3 rows and 60-pixel cells, the width is 332 and the height
		// is 292. The sprite is then 276 high, because padding/2 uses integer division and gives
		// 16.
		float width = base.col * this.uiGrid.cellWidth + padding;
		float height = base.row * this.uiGrid.cellHeight + padding * 3.5f;
		UISprite backgroundSprite = background.GetComponent<UISprite>();
		backgroundSprite.width = (int)width;
		backgroundSprite.height = (int)(height - padding / 2);
		// Half of the grid's width, less half a cell, gives the first cell's centre. In the
		// example that is 120, so the grid is centred on x = 0.
		float gridOffsetX = base.col * this.uiGrid.cellWidth / 2f - this.uiGrid.cellWidth / 2f;
		float topY = height / 2f - padding;
		float titleY = height / 2f - padding;
		// In the example topY is 114, so the grid goes at y = 41.2, the title at 114 and the
		// button at -104.
		Vector3 localPosition = new Vector3(-gridOffsetX, topY - this.uiGrid.cellHeight - padding / 2.5f, gridTransform.localPosition.z);
		Vector3 localPosition2 = new Vector3(buttonTakeAll.localPosition.x, -(topY - 10f), buttonTakeAll.localPosition.z);
		Vector3 localPosition3 = new Vector3(title.localPosition.x, titleY, title.localPosition.z);
		gridTransform.localPosition = localPosition;
		buttonTakeAll.localPosition = localPosition2;
		title.localPosition = localPosition3;
	}

	public override void OnItemRemoved(int _idx)
	{
		base.OnItemRemoved(_idx);
		this.updateTileEntitySlot(_idx);
	}

	/// <summary>
	/// Moves every non-empty stack to its quick-take target. A count that changed counts as a move,
	/// even if only part of the stack moved. One failed move keeps the window open.
	/// </summary>
	public void TakeAll()
	{
		bool allMoved = true;
		bool anyMoved = false;
		for (int i = 0; i < base.grid.childCount; i++)
		{
			Transform child = base.grid.GetChild(i);
			if (child != null)
			{
				NGuiDragAndDropItem dragAndDropItem = NGuiDragAndDropContainer.GetDragAndDropItem(child);
				if (dragAndDropItem != null && !dragAndDropItem.itemStack.IsEmpty())
				{
					int amount = dragAndDropItem.itemStack.count;
					if (!dragAndDropItem.MoveItemToQuickTakeTarget())
					{
						allMoved = false;
					}
					// The count before and after the move is compared, so a partial move still
					// plays the sound.
					anyMoved = (anyMoved || amount != dragAndDropItem.itemStack.count);
				}
			}
		}
		if (anyMoved)
		{
			this.gameManager.World.audioManager.PlayOneShot(this.gameManager.World.GetLocalPlayerId(), "UseActions/takeall1");
		}
		// allMoved starts true, so a grid with nothing in it also closes the window.
		if (allMoved)
		{
			// isClosing stops Update from starting TakeAll again during the close delay.
			this.isClosing = true;
			base.StartCoroutine(this.closeInventoryLater());
		}
	}

	protected void Update()
	{
		if (!this.isClosing && CustomInputs.Instance.isInputDown[11])
		{
			this.TakeAll();
		}
	}

	/// <summary>
	/// After a quarter-second delay it closes the bag and the loot window. The loot window's
	/// OnClose then detaches this grid from the container.
	/// </summary>
	protected IEnumerator closeInventoryLater()
	{
		yield return new WaitForSeconds(0.25f);
		this.gameManager.windowManager.Close(EnumNGUIWindow.Bag.ToString());
		this.gameManager.windowManager.Close(GUIWindowLoot.ID);
		this.isClosing = false;
	}

	public void OnTileEntityChanged(TileEntity _te, object _dataObject)
	{
		// The change is treated as coming from a loot container, and its items are copied into the
		// slots with the same index.
		ItemStack[] items = ((TileEntityLootContainer)_te).items;
		for (int i = 0; i < items.Length; i++)
		{
			this.SetItemInSlot(i, items[i]);
		}
	}

	public override void OnItemAdded(int _idx, ItemStack _itemStack)
	{
		base.OnItemAdded(_idx, _itemStack);
		this.updateTileEntitySlot(_idx);
	}

	/// <summary>
	/// Each local change sets the container to ignore server updates, so they do not overwrite it.
	/// Detaching the grid turns this off again.
	/// </summary>
	private void updateTileEntitySlot(int _idx)
	{
		this.lootContainer.IgnoreServerUpdates(true);
		this.lootContainer.UpdateSlot(_idx, this.items[_idx]);
	}

	private bool isClosing;

	private GameManager gameManager;

	private TileEntityLootContainer lootContainer;

	private Transform windowTransform;
}
