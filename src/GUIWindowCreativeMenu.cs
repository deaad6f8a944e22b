/*
 * Links this window to the NGUI creative menu, so this window draws nothing itself. Opening
 * focuses and clears the item search field. Closing writes to disk every block group whose bDirty
 * flag is set, then plays a sound and hides the menu.
 */
using UnityEngine;

public class GUIWindowCreativeMenu : GUIWindow
{
	public GUIWindowCreativeMenu(GameManager _gm) : base(GUIWindowCreativeMenu.ID, 0, 0, false)
	{
		// Keeps the x position, width and height, and pins the window 10 pixels from the top.
		this.windowRect = new Rect(this.windowRect.x, 10f, this.windowRect.width, this.windowRect.height);
		this.gameManager = _gm;
	}

	/// <summary>
	/// Left empty so this window draws nothing itself. The NGUI menu draws the screen.
	/// </summary>
	public override void OnGUI(bool _inputActive)
	{
	}

	public override void OnOpen()
	{
		Transform window = NGUIWindowManager.Instance.Open(EnumNGUIWindow.CreativeMenu);
		NGuiEdtItemFulltextSearch searchField = window.gameObject.GetComponentInChildren<NGuiEdtItemFulltextSearch>();
		if (searchField && searchField.transform.GetComponent<UIInput>())
		{
			// Gives the search field focus and clears any earlier query, so typing starts a new
			// search at once.
			searchField.transform.GetComponent<UIInput>().selected = true;
			searchField.transform.GetComponent<UIInput>().text = string.Empty;
		}
		this.gameManager.World.audioManager.PlayOneShot(this.gameManager.World.GetLocalPlayerId(), "Crafting/open_block_menu");
	}

	public override void OnClose()
	{
		base.OnClose();
		Transform listGroups = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.CreativeMenu).Find("ListGroups");
		if (listGroups != null)
		{
			NGuiListItemGroup groupList;
			if ((groupList = listGroups.GetComponent<NGuiListItemGroup>()) != null)
			{
				// Group edits made in the menu stay in memory until this point, so closing the
				// menu is when they are saved.
				foreach (GroupBlock groupBlock in groupList.groups)
				{
					if (groupBlock.bDirty)
					{
						groupBlock.SaveToFile();
					}
				}
			}
		}
		this.gameManager.World.audioManager.PlayOneShot(this.gameManager.World.GetLocalPlayerId(), "Crafting/close_block_menu");
		NGUIWindowManager.Instance.Close(EnumNGUIWindow.CreativeMenu);
	}

	public new static string ID = typeof(GUIWindowCreativeMenu).Name;

	private GameManager gameManager;
}
