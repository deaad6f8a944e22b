/*
 * OnGUI draws the base window first and then DrawWindow, which subclasses override; the protected
 * helpers wrap Unity's GUI and GUILayout buttons and toggles, returning whether a button was
 * clicked or a toggle's new value.
 */
using UnityEngine;

/// <summary>
/// A GUIWindow whose content a subclass draws in DrawWindow.
/// </summary>
public abstract class ConsoleWindow : GUIWindow
{
	protected bool isClosable = true;

	public ConsoleWindow(string _id, Rect _rect) : base(_id, _rect)
	{
	}

	public ConsoleWindow(string _id, int _w, int _h, bool _bDrawBackground) : base(_id, _w, _h, _bDrawBackground)
	{
	}

	protected bool addButtonAt(Rect _rect, string _text)
	{
		return GUI.Button(_rect, _text);
	}

	protected bool addButtonToggleAt(Rect _rect, bool _value, string _text)
	{
		return GUI.Toggle(_rect, _value, _text);
	}

	protected bool addButtonToggleAt(bool _value, string _text, params GUILayoutOption[] _options)
	{
		return GUILayout.Toggle(_value, _text, _options);
	}

	protected bool addButtonNoChecked(string _text, params GUILayoutOption[] _options)
	{
		return GUILayout.Button(_text, _options);
	}

	public override void OnGUI(bool _inputActive)
	{
		base.OnGUI(_inputActive);
		this.DrawWindow(_inputActive);
	}

	/// <summary>
	/// Empty by default, so a subclass that does not override it shows only what base.OnGUI draws.
	/// </summary>
	public virtual void DrawWindow(bool _inputActive)
	{
	}
}
