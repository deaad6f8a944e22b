/// <summary>
/// The inventory: it shows one of its tabs (the character, crafting or friends window, each with the
/// bag) and switches between them; the character tab comes first.
/// </summary>
public class GUIWindowInventory : GUIWindow
{
	public static string ID = typeof(GUIWindowInventory).Name;

	private string openTab = GUIWindowCharacter.ID;

	public GUIWindowInventory() : base(GUIWindowInventory.ID, 0, 0, false)
	{
	}

	/// <summary>The window ID of the tab shown.</summary>
	public string GetOpenTab()
	{
		return this.openTab;
	}

	/// <summary>Closes the tab shown and opens the one with this window ID.</summary>
	public void OpenTab(string _id)
	{
		this.windowManager.Close(this.openTab);
		this.openTab = _id;
		this.windowManager.Open(_id, false);
	}

	public override void OnOpen()
	{
		this.windowManager.Open(this.openTab, false);
	}

	public override void OnClose()
	{
		this.windowManager.Close(this.openTab);
	}
}
