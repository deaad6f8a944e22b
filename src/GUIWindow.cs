using UnityEngine;

/// <summary>
/// A window that GUIWindowManager opens, updates, draws and closes.
/// </summary>
public class GUIWindow
{
	public string ID;

	public GUIWindowManager windowManager;

	public Rect windowRect;

	public bool isModal;

	protected bool bDrawBackground;

	public GUIWindow(string _id, int _w, int _h, bool _bDrawBackground) : this(_id, new Rect((float)((Screen.width - _w) / 2), (float)((Screen.height - _h) / 2), (float)_w, (float)_h), _bDrawBackground)
	{
	}

	public GUIWindow(string _id, Rect _rect) : this(_id, _rect, false)
	{
	}

	public GUIWindow(string _id, Rect _rect, bool _bDrawBackground)
	{
		this.ID = _id;
		this.windowRect = _rect;
		this.bDrawBackground = _bDrawBackground;
	}

	public virtual void OnOpen()
	{
	}

	public virtual void OnClose()
	{
	}

	public virtual void OnGUI(bool _inputActive)
	{
		if (this.bDrawBackground)
		{
			GUI.Box(this.windowRect, string.Empty);
		}
	}

	public virtual void Update()
	{
	}

	/// <summary>The manager calls it when the window opens: it sizes itself to what it shows.</summary>
	public virtual void ResizeWindow()
	{
	}

	/// <summary>The manager calls it when the window has closed.</summary>
	public virtual void OnHidden()
	{
	}

	/// <summary>Keeps the window centred on the screen.</summary>
	public void SetSize(float _width, float _height)
	{
		this.windowRect = new Rect(((float)Screen.width - _width) / 2f, ((float)Screen.height - _height) / 2f, _width, _height);
	}

	/// <summary>A toggle of the window's layout.</summary>
	public bool GUILayoutToggle(bool _value, string _text)
	{
		return GUILayout.Toggle(_value, _text);
	}

	public bool GUILayoutButton(string _text)
	{
		return GUILayout.Button(_text);
	}
}
