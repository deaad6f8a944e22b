using UnityEngine;

/// <summary>
/// Sits on the UI root and opens and closes the NGUI windows of the scene: each window is the child
/// named like its EnumNGUIWindow value, shown while it is active. The windows come up with the scene,
/// so that each one's scripts wake, and are closed on the first frame.
/// </summary>
public class NGUIWindowManager : MonoBehaviour
{
	public static NGUIWindowManager Instance;

	/// <summary>The loot window's grid.</summary>
	public Transform NGuiInvGridLootContainer;

	/// <summary>
	/// The crafting grid is set up before anything of it wakes: the bag and belt that it finds are
	/// where picked up blocks go. The entity editor, the respawn window and the chat, which hold on
	/// to their NGUI objects, and the keypad are registered with the game's windows.
	/// </summary>
	protected void Awake()
	{
		NGUIWindowManager.Instance = this;
		GameManager gameManager = (GameManager)UnityEngine.Object.FindObjectOfType(typeof(GameManager));
		if (this.GetWindow(EnumNGUIWindow.EditEntity) != null)
		{
			gameManager.windowManager.Add(new NGuiWdwEntityEdit());
		}
		if (this.GetWindow(EnumNGUIWindow.Respawn) != null)
		{
			gameManager.windowManager.Add(new GUIWindowRespawn(gameManager));
		}
		if (base.GetComponentsInChildren<NGuiWindowChat>(true).Length > 0)
		{
			gameManager.windowManager.Add(new GUIWindowChat(gameManager));
		}
		if (this.GetWindow(EnumNGUIWindow.Keypad) != null)
		{
			gameManager.windowManager.Add(new GUIWindowNGUI(EnumNGUIWindow.Keypad));
		}
		foreach (NGuiInvGridCrafting crafting in base.GetComponentsInChildren<NGuiInvGridCrafting>(true))
		{
			crafting.Initialize();
		}
	}

	protected void Start()
	{
		foreach (EnumNGUIWindow window in System.Enum.GetValues(typeof(EnumNGUIWindow)))
		{
			this.Close(window);
		}
	}

	/// <summary>The window's object, open or not; null when the scene has none.</summary>
	public Transform GetWindow(EnumNGUIWindow _window)
	{
		return base.transform.Find(_window.ToString());
	}

	public Transform Open(EnumNGUIWindow _window)
	{
		Transform window = this.GetWindow(_window);
		if (window != null)
		{
			window.gameObject.SetActive(true);
		}
		return window;
	}

	public void Close(EnumNGUIWindow _window)
	{
		Transform window = this.GetWindow(_window);
		if (window != null)
		{
			window.gameObject.SetActive(false);
		}
	}
}
