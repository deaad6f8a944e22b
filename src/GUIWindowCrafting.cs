/*
 * Drives the crafting screen. Opening plays a sound, shows the crafting panel (or the crafting
 * editor panel in edit mode) and makes sure the bag is open beside it. Closing reverses this, and
 * outside edit mode it first tells the crafting grid to clear its bad items.
 */
using UnityEngine;

public class GUIWindowCrafting : GUIWindow
{
	public GUIWindowCrafting(GameManager _gameManager) : base(GUIWindowCrafting.ID, 0, 0, false)
	{
		this.gameManager = _gameManager;
	}

	public override void OnOpen()
	{
		base.OnOpen();
		this.gameManager.World.audioManager.PlayOneShot(this.gameManager.World.GetLocalPlayerId(), "Crafting/open_inventory");
		if (!this.gameManager.IsEditMode())
		{
			NGUIWindowManager.Instance.Open(EnumNGUIWindow.Crafting);
		}
		else
		{
			NGUIWindowManager.Instance.Open(EnumNGUIWindow.CraftingEditor);
		}
		// The bag may already be open, so it is only opened when it is not already open.
		if (!this.windowManager.IsWindowOpen(EnumNGUIWindow.Bag.ToString()))
		{
			this.windowManager.Open(EnumNGUIWindow.Bag.ToString(), false);
		}
	}

	public override void OnClose()
	{
		this.gameManager.World.audioManager.PlayOneShot(this.gameManager.World.GetLocalPlayerId(), "Crafting/close_inventory");
		if (!this.gameManager.IsEditMode())
		{
			// This runs before the crafting panel is closed, while its grid can still be found.
			this.clearBadCraftingItems();
			NGUIWindowManager.Instance.Close(EnumNGUIWindow.Crafting);
		}
		else
		{
			NGUIWindowManager.Instance.Close(EnumNGUIWindow.CraftingEditor);
		}
		this.windowManager.Close(EnumNGUIWindow.Bag.ToString());
	}

	/// <summary>
	/// Walks from the crafting window to its "InvGridCrafting" child and that child's grid
	/// component, and returns quietly if any step is missing.
	/// </summary>
	private void clearBadCraftingItems()
	{
		Transform window = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Crafting);
		if (window == null)
		{
			return;
		}
		Transform transform = window.Find("InvGridCrafting");
		if (transform == null)
		{
			return;
		}
		NGuiInvGridCrafting component = transform.GetComponent<NGuiInvGridCrafting>();
		if (component == null)
		{
			return;
		}
		component.ClearBadItems();
	}

	public new static string ID = typeof(GUIWindowCrafting).Name;

	private GameManager gameManager;
}
