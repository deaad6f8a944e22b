/*
 * Add registers each window by its ID and links the window back to this manager. Open and Close
 * then work by ID or by instance. Both check the open list first, so OnOpen with ResizeWindow, and
 * OnClose with OnHidden, run once per real change of state. Update and OnGUI walk a copy of the
 * open list.
 */
using System.Collections.Generic;

/// <summary>
/// Holds every window under its ID and keeps the open ones, which it updates and draws in the order
/// they were opened.
/// </summary>
public class GUIWindowManager
{
	private Dictionary<string, GUIWindow> windows = new Dictionary<string, GUIWindow>();

	private List<GUIWindow> openWindows = new List<GUIWindow>();

	public void Add(GUIWindow _window)
	{
		_window.windowManager = this;
		// A second window with the same ID replaces the first in the lookup, but the first keeps
		// its link to this manager.
		this.windows[_window.ID] = _window;
	}

	public T GetWindow<T>(string _id) where T : GUIWindow
	{
		// Gives null both when no window has the ID and when that window is not a T.
		return this.GetWindow(_id) as T;
	}

	public GUIWindow GetWindow(string _id)
	{
		GUIWindow window;
		// TryGetValue leaves window null on a missing ID, so callers get null rather than an
		// exception.
		this.windows.TryGetValue(_id, out window);
		return window;
	}

	public void Open(string _id, bool _bModal)
	{
		GUIWindow window = this.GetWindow(_id);
		if (window != null)
		{
			this.Open(window, _bModal);
		}
	}

	public void Open(GUIWindow _window, bool _bModal)
	{
		// Reopening an open window keeps its old modal flag and skips OnOpen and ResizeWindow.
		if (this.openWindows.Contains(_window))
		{
			return;
		}
		_window.isModal = _bModal;
		this.openWindows.Add(_window);
		_window.OnOpen();
		_window.ResizeWindow();
	}

	public void Close(string _id)
	{
		GUIWindow window = this.GetWindow(_id);
		if (window != null)
		{
			this.Close(window);
		}
	}

	public void Close(GUIWindow _window)
	{
		// Remove is false when the window was not open, so the close hooks fire only once.
		if (this.openWindows.Remove(_window))
		{
			_window.OnClose();
			_window.OnHidden();
		}
	}

	public bool IsWindowOpen(string _id)
	{
		return this.openWindows.Exists((GUIWindow w) => w.ID == _id);
	}

	public bool IsModalWindowOpen()
	{
		return this.openWindows.Exists((GUIWindow w) => w.isModal);
	}

	/// <summary>The screen has a new size: every window is centred on it again.</summary>
	public void RecenterAllWindows(int _width, int _height)
	{
		foreach (GUIWindow window in this.windows.Values)
		{
			// Walks all registered windows, closed ones too. Example: a 505-wide window on a
			// 1024-wide screen gets x = (1024 - 505) / 2 = 259.5.
			window.windowRect = new UnityEngine.Rect((_width - window.windowRect.width) / 2f, (_height - window.windowRect.height) / 2f, window.windowRect.width, window.windowRect.height);
		}
	}

	public void Update()
	{
		// Iterating a copy lets a window's Update open or close windows without changing the list
		// mid-loop.
		foreach (GUIWindow window in this.openWindows.ToArray())
		{
			window.Update();
		}
	}

	public void OnGUI()
	{
		foreach (GUIWindow window in this.openWindows.ToArray())
		{
			window.OnGUI(true);
		}
	}
}
